#pragma warning disable 1591

namespace PRIVIRIO.Properties {
    using Localization;
    
    
    /// <summary>
    ///   Provides strongly-typed string resources, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PRIVIRIO.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string blueThemeText {
            get {
                return ResourceManager.GetString(StringTable.Get(7642), resourceCulture);
            }
        }
        
        public static string btnChangeBuy {
            get {
                return ResourceManager.GetString(StringTable.Get(7672), resourceCulture);
            }
        }
        
        public static string btnChangeFallback {
            get {
                return ResourceManager.GetString(StringTable.Get(7700), resourceCulture);
            }
        }
        
        public static string btnChangeFOne {
            get {
                return ResourceManager.GetString(StringTable.Get(7738), resourceCulture);
            }
        }
        
        public static string btnChangeFten {
            get {
                return ResourceManager.GetString(StringTable.Get(7768), resourceCulture);
            }
        }
        
        public static string btnChangeKLine {
            get {
                return ResourceManager.GetString(StringTable.Get(7798), resourceCulture);
            }
        }
        
        public static string btnChangeMarket {
            get {
                return ResourceManager.GetString(StringTable.Get(7830), resourceCulture);
            }
        }
        
        public static string btnChangeOption {
            get {
                return ResourceManager.GetString(StringTable.Get(7864), resourceCulture);
            }
        }
        
        public static string btnChangeSell {
            get {
                return ResourceManager.GetString(StringTable.Get(7898), resourceCulture);
            }
        }
        
        public static string btnChangeSkinText {
            get {
                return ResourceManager.GetString(StringTable.Get(7928), resourceCulture);
            }
        }
        
        public static string btnChangeTimeChart {
            get {
                return ResourceManager.GetString(StringTable.Get(7966), resourceCulture);
            }
        }
        
        public static string ChangeLanguageChiText {
            get {
                return ResourceManager.GetString(StringTable.Get(8006), resourceCulture);
            }
        }
        
        public static string ChangeLanguageEngText {
            get {
                return ResourceManager.GetString(StringTable.Get(8052), resourceCulture);
            }
        }
        
        public static string ChangeLanguageText {
            get {
                return ResourceManager.GetString(StringTable.Get(8098), resourceCulture);
            }
        }
        
        public static string ChangeLanguageTradChiText {
            get {
                return ResourceManager.GetString(StringTable.Get(8138), resourceCulture);
            }
        }
        
        public static string CustomMenuItem {
            get {
                return ResourceManager.GetString(StringTable.Get(8192), resourceCulture);
            }
        }
        
        public static string CustomMenuItemNotice {
            get {
                return ResourceManager.GetString(StringTable.Get(8224), resourceCulture);
            }
        }
        
        public static string darkThemeText {
            get {
                return ResourceManager.GetString(StringTable.Get(8268), resourceCulture);
            }
        }
        
        public static string lbLinkStatusText {
            get {
                return ResourceManager.GetString(StringTable.Get(8298), resourceCulture);
            }
        }
        
        public static string lightThemeText {
            get {
                return ResourceManager.GetString(StringTable.Get(8334), resourceCulture);
            }
        }
        
        public static string strAutoUpdateTest {
            get {
                return ResourceManager.GetString(StringTable.Get(8366), resourceCulture);
            }
        }
        
        public static string strBrowseQuota {
            get {
                return ResourceManager.GetString(StringTable.Get(8404), resourceCulture);
            }
        }
        
        public static string strCancelLogin {
            get {
                return ResourceManager.GetString(StringTable.Get(8436), resourceCulture);
            }
        }
        
        public static string strCaptcha {
            get {
                return ResourceManager.GetString(StringTable.Get(8468), resourceCulture);
            }
        }
        
        public static string strConnectFail {
            get {
                return ResourceManager.GetString(StringTable.Get(8492), resourceCulture);
            }
        }
        
        public static string strConnecting {
            get {
                return ResourceManager.GetString(StringTable.Get(8524), resourceCulture);
            }
        }
        
        public static string strConnectSuccess {
            get {
                return ResourceManager.GetString(StringTable.Get(8554), resourceCulture);
            }
        }
        
        public static string strH5Connect {
            get {
                return ResourceManager.GetString(StringTable.Get(8592), resourceCulture);
            }
        }
        
        public static string strH5ConnectError {
            get {
                return ResourceManager.GetString(StringTable.Get(8620), resourceCulture);
            }
        }
        
        public static string strH5ConnectSuccess {
            get {
                return ResourceManager.GetString(StringTable.Get(8658), resourceCulture);
            }
        }
        
        public static string strInputPassword {
            get {
                return ResourceManager.GetString(StringTable.Get(8700), resourceCulture);
            }
        }
        
        public static string strInputUsername {
            get {
                return ResourceManager.GetString(StringTable.Get(8736), resourceCulture);
            }
        }
        
        public static string strLater {
            get {
                return ResourceManager.GetString(StringTable.Get(8772), resourceCulture);
            }
        }
        
        public static string strLogin {
            get {
                return ResourceManager.GetString(StringTable.Get(8792), resourceCulture);
            }
        }
        
        public static string strNow {
            get {
                return ResourceManager.GetString(StringTable.Get(8812), resourceCulture);
            }
        }
        
        public static string strPassword {
            get {
                return ResourceManager.GetString(StringTable.Get(8828), resourceCulture);
            }
        }
        
        public static string strQuota {
            get {
                return ResourceManager.GetString(StringTable.Get(8854), resourceCulture);
            }
        }
        
        public static string strQuotaWater {
            get {
                return ResourceManager.GetString(StringTable.Get(8874), resourceCulture);
            }
        }
        
        public static string strRemmeberPwd {
            get {
                return ResourceManager.GetString(StringTable.Get(8904), resourceCulture);
            }
        }
        
        public static string strServerSet {
            get {
                return ResourceManager.GetString(StringTable.Get(8936), resourceCulture);
            }
        }
        
        public static string strUsername {
            get {
                return ResourceManager.GetString(StringTable.Get(8964), resourceCulture);
            }
        }
        
        public static string strVersion {
            get {
                return ResourceManager.GetString(StringTable.Get(8990), resourceCulture);
            }
        }
        
        public static string WorkAreaLayoutModeText {
            get {
                return ResourceManager.GetString(StringTable.Get(9014), resourceCulture);
            }
        }
        
        public static string WorkAreaLayoutModeTextHorizontalMode {
            get {
                return ResourceManager.GetString(StringTable.Get(9062), resourceCulture);
            }
        }
        
        public static string WorkAreaLayoutModeTextVerticalMode {
            get {
                return ResourceManager.GetString(StringTable.Get(9138), resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
