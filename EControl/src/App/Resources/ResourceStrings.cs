using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace App.Resources {
    
    
    [DebuggerNonUserCode()]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class ResourceStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ResourceStrings() {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceLookup {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager manager = new global::System.Resources.ResourceManager("ReffKeysmfBCDxIMFw.nxptCrGzQ1wXHKuKxp.x8xf6pZBU9JA0PDZV8", typeof(ResourceStrings).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo ResourceCulture {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return resourceCulture;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                resourceCulture = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string LocalizedStringOne() {
            return ResourceLookup.GetString("200", resourceCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string LocalizedStringTwo() {
            return ResourceLookup.GetString("210", resourceCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ErrorTitle() {
            return ResourceLookup.GetString("220", resourceCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string LocalizedStringThree() {
            return ResourceLookup.GetString("230", resourceCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string LocalizedStringFour() {
            return ResourceLookup.GetString("240", resourceCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string WarningTitle() {
            return ResourceLookup.GetString("250", resourceCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string LocalizedStringFive() {
            return ResourceLookup.GetString("260", resourceCulture);
        }
    }
}
