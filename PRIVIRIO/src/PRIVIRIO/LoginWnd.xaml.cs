/*
 * Drives the login window. At construction it copies settings from the application config and from
 * XML files read through DESCryptoService into static configuration holders, applies a skin and
 * subscribes to quote-service connection events. After loading, a background thread fetches MAC
 * and IP and logs in to the H5 quote service. The T2 connection starts at once, or from the
 * quote-connect callback when licenseFlag is 1, and the login button is enabled once
 * isEveMarketCnnSuccess and isEveT2CnnSuccess are both true. A login checks credentials on a
 * thread-pool thread and then, on the UI thread, opens MainWnd or AssetMain and hides this window;
 * the market buttons open MainWnd without a trade login. User.xml keeps the remembered accounts
 * per login type, and the static reLoginWnd lets this window be shown again for a later login.
 */
using Privirio.MeldaLia.AssetMain;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.Main;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.ContrlOperate;
using PRIVIRIO.Controls.Dialog.View;
using PRIVIRIO.Controls.View;
using EControl.Util;
using H5SDK.Connection;
using Hundsun.Framework.H5Service;
using Hundsun.Service.H5Sdk;
using HSUCF.Communication;
using HSUCF.Tools;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;
using Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using COM.Model;
using COM.T2;
using COM.XmlOperate;

namespace PRIVIRIO
{
    public partial class LoginWnd : HsWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Selected login type: btnAsset_Click sets YW and btnTrade_Click sets SP, and until either
        /// runs it holds the enum's default value. Its ToString() is the AccountType attribute used
        /// to filter and store User.xml entries. DoLogin sends YW to AssetLogin and any other value
        /// to CheckLogin.
        /// </summary>
        private LoginMode AccountType;
        #region Field
        /// <summary>
        /// Login service created in the constructor with ShowMessage as its message callback;
        /// ShowReLoginDialog replaces it on reLoginWnd before showing the window again.
        /// </summary>
        private LoginBiz loginBiz;
        private bool isEveMarketCnnSuccess;//行情服务器是否连接成功
        private bool isEveT2CnnSuccess;//T2服务器是否连接成功
        private bool isSpotInitial = false;
        #endregion
        /// <summary>
        /// Window reused for re-login. EnterOnlineMarket, quto_Click and DealInitialSetting set it
        /// to this window while it is null. ShowReLoginDialog works on it, not on the instance it
        /// is called on.
        /// </summary>
        public static LoginWnd reLoginWnd;
        /// <summary>
        /// Set by Restart just before the application shuts down; LoginWnd_Closed and
        /// OnMainWndClosed then start a new process of the executable.
        /// </summary>
        public static bool isNeedRestart = false;
        /// <summary>
        /// Main window shared by market browsing and trade login. It is created once,
        /// GlobalData.IsOpenOptional records that it exists, and later logins reuse it instead of
        /// creating another.
        /// </summary>
        private MainWnd browshMarketWindow; //浏览行情窗体
        /// <summary>
        /// Window opened by a successful YW login in AssetLogin; closing it closes this window too.
        /// </summary>
        private AssetMain assetWindow;
        /// <summary>
        /// Version of the executing assembly, set by each constructor call and shown as "Ver
        /// x.y.z.w" in txtVersion.
        /// </summary>
        public static String version;

        /// <summary>
        /// Accounts taken out of the drop-down that still have to be removed from User.xml. They
        /// are written out by UpdateOperatorSaveSortList after a login, or by
        /// SaveLstDelOperatorToXml when the window closes.
        /// </summary>
        private List<Operator> lstDelOperator = new List<Operator>();
        private List<NewsList> lstSpotAlert = new List<NewsList>();    //现货提示信息对象
        private NewsInfo newsInfo = new NewsInfo();            //现货新闻细节对象
        /// <summary>
        /// Accounts of the selected login type bound to cmbOperator; ReadOperatorList refills it
        /// and RemoveOperator takes items out of it.
        /// </summary>
        private ObservableCollection<Operator> LstOperator = new ObservableCollection<Operator>();

        /// <summary>
        /// 皮肤字典集合，key为皮肤文件的Uri。
        /// </summary>
        private readonly Dictionary<Uri, ResourceDictionary> skinDictionaries = new Dictionary<Uri, ResourceDictionary>();

        /// <summary>
        /// 提示信息自动清除的定时器
        /// </summary>
        private DispatcherTimer _keepPromptTiper;

        /// <summary>
        /// Background of btBrowshMarket, captured once by InitLoginTypeButtons and used as the
        /// colour of the unselected login-type button.
        /// </summary>
        private Brush accentBrush;
        /// <summary>
        /// Backing field of LoginFail, which raises PropertyChanged for bindings because
        /// DataContext is this window.
        /// </summary>
        private bool loginFail;
        /// <summary>
        /// Seconds counted by promptTiper_Tick since the prompt timer started; only StopPromptTimer
        /// resets it to 0.
        /// </summary>
        private int keepPromptVal;
        /// <summary>
        /// Account text seen when cmbOperator last lost focus. It starts null, so the first loss of
        /// focus always counts as a change and clears the password.
        /// </summary>
        private string _OldOperator;

        /// <summary>
        /// ReadPara and the BankType.xml settings run before InitializeComponent, so the static
        /// settings are already filled when the controls are created. The red skin is applied
        /// unconditionally before the Skin node is read, so the window has a skin even when
        /// BankType.xml is not returned.
        /// </summary>
        public LoginWnd()
        {
            version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Only the exact text "true" enables encryption; a missing key or "True" leaves
            // GlobalData.IsEncrypt false.
            if(ConfigurationManager.AppSettings["IsEncrypt"] == "true")
            {
                GlobalData.IsEncrypt = true;
            }
            else
            {
                GlobalData.IsEncrypt = false;
            }
            GlobalData.lastPageType = ConfigurationManager.AppSettings["LastPageType"];
            ReadPara();
            HSUCF.Tools.HSXmlReader hsXmlReader = new HSUCF.Tools.HSXmlReader();
            // When BankType.xml is not returned, ReadPosPara and the skin lookup are both skipped
            // and the static defaults stay as they were.
            XmlDocument configXml = DESCryptoService.GetDocument("BankType.xml");
            if (configXml != null)
            {
                hsXmlReader.Document = configXml;
                XmlNode xn = hsXmlReader.GetXmlNode("BankTypeValue", 0);
                ReadPosPara(hsXmlReader);
            }
            this.InitializeComponent();
            // ShowMessage is passed as the callback so the login service can put text into msg
            // from any thread; ShowMessage marshals to the UI thread itself.
            loginBiz = LoginBiz.GetLoginBiz(null, ShowMessage);
            this.DataContext = this;
            // Removing the handler before adding it keeps a single subscription.
            board.EveInputCharClick -= board_EveInputCharClick;
            board.EveInputCharClick += board_EveInputCharClick;
            // Characters typed on the on-screen keyboard go into the password box.
            board.SetUser(txtPasswd);
            // Red is applied first as the default. Applying it again below for "red" returns early
            // in ApplySkin, because that dictionary is already merged.
            this.ApplySkin(new Uri("Theme/Red/LoginSkin.xaml", UriKind.RelativeOrAbsolute));
            txtVersion.Text = string.Format("Ver {0}", version);
            XmlNode skinNode = configXml == null ? null : hsXmlReader.GetXmlNode("Skin", 0);//读取皮肤选择
            if (null != skinNode && skinNode.InnerText == "red")
            {
                this.ApplySkin(new Uri("Theme/Red/LoginSkin.xaml", UriKind.RelativeOrAbsolute));
            }
            else if (null != skinNode && skinNode.InnerText == "dark")
            {
                // The dark skin replaces the red one in the application resources, and GlobalData
                // is told to switch theme; any other Skin value keeps red.
                this.ApplySkin(new Uri("Theme/Dark/LoginSkin.xaml", UriKind.RelativeOrAbsolute));
                GlobalData.ChangeTheme(true);
            }

            // The connection events are subscribed here, before Window_Loaded starts any
            // connection from this window, so early callbacks reach this window.
            Loaded += new RoutedEventHandler(LoginWnd_Loaded);
            RegeditH5Event();

            InitLoginTypeButtons();
        }

        /// <summary>
        /// 初始化登录类型按钮的颜色
        /// </summary>
        private void InitLoginTypeButtons()
        {
            // The initial colours match btnTrade_Click: the trade button white with black text,
            // and the asset button in the accent colour.
            accentBrush = btBrowshMarket.Background;
            btnTrade.Background = Brushes.White;
            btnAsset.Background = accentBrush;
            btnTrade.Foreground = Brushes.Black;
            btnAsset.Foreground = Brushes.White;
        }

        private void ReadPara()
        {
            // Trade key values and T2 parameters are loaded from files named through StringTable.
            // LoadTelCommunData then sets licenseFlag and the other Communication.xml flags, which
            // Window_Loaded and ConnectT2 read later.
            TradeKeyValues.LoadTradeKeyValuesFromXml(StringTable.hmbAs1beRv(790));
            T2FuncPara.ReadT2Para(StringTable.hmbAs1beRv(884));
            LoadTelCommunData();
            XMLForTxtHelper.SaveMainTxt();

            // Values are copied as they are; a missing key leaves null in the matching
            // PrivirioConfig field.
            PrivirioConfig.MsgError = ConfigurationManager.AppSettings["MsgError"];
            PrivirioConfig.MsgInfo = ConfigurationManager.AppSettings["MsgInfo"];
            PrivirioConfig.T2Disconnect = ConfigurationManager.AppSettings["T2Disconnect"];
            PrivirioConfig.T2ReturnNull = ConfigurationManager.AppSettings["T2ReturnNull"];
            PrivirioConfig.NotSelect = ConfigurationManager.AppSettings["NotSelect"];

            double timeInterval = 0d;
            // KeepConnectTime is multiplied by 60 and truncated, so 1.5 gives 90. A missing,
            // unparsable, zero or negative value gives 5.
            double.TryParse(ConfigurationManager.AppSettings["KeepConnectTime"], out timeInterval);
            PrivirioConfig.H5ServerInterval = timeInterval > 0 ? (int)(timeInterval * 60) : 5;

            int logincount = 0;
            // Any parsable number is kept, including 0 or a negative one, and such a value makes
            // StartPromptTimer do nothing. An unparsable or missing value gives 5.
            PrivirioConfig.LoginClearCount = int.TryParse(ConfigurationManager.AppSettings["LoginClearCount"], out logincount) ? logincount : 5;

            // logincount is reused as the parse target. TryParse writes 0 on failure, so a missing
            // or unparsable PushData turns ShowFollow off, and any nonzero number turns it on.
            int.TryParse(ConfigurationManager.AppSettings["PushData"], out logincount);
            PrivirioConfig.ShowFollow = logincount == 0 ? false : true;

            // A missing, unparsable, zero or negative QueryMinAmount gives 5.
            int.TryParse(ConfigurationManager.AppSettings["QueryMinAmount"], out logincount);
            T2Data.OnceQueryAmount = logincount > 0 ? logincount : 5;

            //数据排序开关、超时时间。
            PrivirioConfig.PushSort = Convert.ToBoolean(ConfigurationManager.AppSettings["PushSort"]);
            // For PushSort, SortSpan and IsOffLine, Convert turns a missing key (null) into false
            // or 0. Any other non-matching text throws FormatException, and nothing here catches
            // it, so the constructor fails.
            PrivirioConfig.SortSpan = Convert.ToInt32(ConfigurationManager.AppSettings["SortSpan"]);

            PrivirioConfig.IsOffLine = Convert.ToBoolean(ConfigurationManager.AppSettings["IsOffLine"]);
        }

        /// <summary>
        /// Copies payment, default-user and button-visibility settings from BankType.xml into
        /// static holders; the node names come from StringTable. Every flag is true for any text
        /// except the exact "False", so "false" or an empty node counts as true. The three numeric
        /// nodes go through Convert.ToInt32, which throws FormatException on non-numeric text.
        /// </summary>
        private void ReadPosPara(HSXmlReader hsXmlReader)
        {
            if (hsXmlReader.GetXmlNode("PayWay", 0).InnerText != "False")
            {
                PrivirioConfig.IsRightPayWay = true;
            }
            else
            {
                PrivirioConfig.IsRightPayWay = false;
            }
            // DefaultUserIndex, read a few lines below, decides later in CheckLogin whether this
            // DefaultUser is replaced by an account from the trade-account list.
            Userdata.DefaultUser = hsXmlReader.GetXmlNode(StringTable.hmbAs1beRv(1308), 0).InnerText;
            Userdata.DefaultAmount = Convert.ToInt32(hsXmlReader.GetXmlNode(StringTable.hmbAs1beRv(1368), 0).InnerText);
            Userdata.DefaultWay = Convert.ToInt32(hsXmlReader.GetXmlNode(StringTable.hmbAs1beRv(1426), 0).InnerText);
            Userdata.DefaultUserIndex = Convert.ToInt32(hsXmlReader.GetXmlNode(StringTable.hmbAs1beRv(1478), 0).InnerText);
            if (hsXmlReader.GetXmlNode(StringTable.hmbAs1beRv(1548), 0).InnerText != "False")
            {
                GlobalData.CancelBtnIsVisble = true;
            }
            else
            {
                GlobalData.CancelBtnIsVisble = false;
            }
            if (hsXmlReader.GetXmlNode(StringTable.hmbAs1beRv(1628), 0).InnerText != "False")
            {
                GlobalData.QuoteBtnIsVisble = true;
            }
            else
            {
                GlobalData.QuoteBtnIsVisble = false;
            }
            if (hsXmlReader.GetXmlNode(StringTable.hmbAs1beRv(1706), 0).InnerText != "False")
            {
                GlobalData.WebSitBtnIsVisble = true;
            }
            else
            {
                GlobalData.WebSitBtnIsVisble = false;
            }
            if (hsXmlReader.GetXmlNode(StringTable.hmbAs1beRv(1786), 0).InnerText != "False")
            {
                GlobalData.TradeBtnIsVisble = true;
            }
            else
            {
                GlobalData.TradeBtnIsVisble = false;
            }
            if (hsXmlReader.GetXmlNode(StringTable.hmbAs1beRv(1864), 0).InnerText != "False")
            {
                GlobalData.ContactBtnIsVisble = true;
            }
            else
            {
                GlobalData.ContactBtnIsVisble = false;
            }
            if (hsXmlReader.GetXmlNode(StringTable.hmbAs1beRv(1946), 0).InnerText != "False")
            {
                GlobalData.HotSetBtnIsVisble = true;
            }
            else
            {
                GlobalData.HotSetBtnIsVisble = false;
            }
        }

        /// <summary>
        /// Reads Communication.xml into PrivirioConfig and SystemConfig. When the document is not
        /// returned, the early return inside the try also skips the licenseFlag assignment after
        /// it, so licenseFlag keeps its previous value. When an exception is logged, licenseFlag
        /// still gets intTempNumber: 0 if the first node failed to convert, otherwise the number
        /// already read.
        /// </summary>
        private void LoadTelCommunData()
        {
            int intTempNumber = 0;
            try
            {
                HSUCF.Tools.HSXmlReader xReader = new HSUCF.Tools.HSXmlReader();
                XmlDocument configXml = DESCryptoService.GetDocument("Communication.xml");
                if (configXml == null)
                {
                    return;
                }
                xReader.Document = configXml;
                // This number becomes licenseFlag. With 0, Window_Loaded connects T2 at once
                // through the fast gateway; with 1, onConnectSuccess connects T2 using a license.
                intTempNumber = Convert.ToInt32(xReader.GetXmlNode(StringTable.hmbAs1beRv(2108), 0).InnerText);

                // Only the exact "False" hides the up/down display; any other text shows it.
                if (xReader.GetXmlNode(StringTable.hmbAs1beRv(2162), 0).InnerText == "False")
                {
                    PrivirioConfig.IsShowUpDown = false;
                }
                else
                {
                    PrivirioConfig.IsShowUpDown = true;
                }

                int intTemp = 0;
                int.TryParse(xReader.GetXmlNode(StringTable.hmbAs1beRv(2214), 0).InnerText, out intTemp);
                // This only turns the flag on; a zero or unparsable value leaves
                // SystemConfig.IsShowT2Cmd as it was.
                if (intTemp != 0)
                {
                    SystemConfig.IsShowT2Cmd = true;
                }

                int.TryParse(xReader.GetXmlNode(StringTable.hmbAs1beRv(2270), 0).InnerText, out intTemp);
                if (intTemp != 0)
                {
                    PrivirioConfig.IsEncrypt = true;
                    // The encryption string is read only when the flag node holds a nonzero
                    // number.
                    PrivirioConfig.StrEncrypt = xReader.GetXmlNode(StringTable.hmbAs1beRv(2320), 0).InnerText;
                }
                else
                {
                    PrivirioConfig.IsEncrypt = false;
                }
                // The path is relative, so the file is looked up in the process's current
                // directory. When it exists, LoginWnd_Loaded keeps btOffMarket enabled.
                if (File.Exists("OffFile"))
                {
                    PrivirioConfig.OffEnable = true;
                }
            }
            catch (Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString(), null);
            }
            PrivirioConfig.licenseFlag = intTempNumber;//融通证书标志
        }

        /// <summary>
        /// Refills LstOperator, in file order, with the User.xml entries whose AccountType
        /// attribute equals operatorSet, then binds it to cmbOperator. A node missing any of the
        /// four attributes throws NullReferenceException; this is logged and leaves the entries
        /// added so far.
        /// </summary>
        private void ReadOperatorList(string operatorSet)
        {
            try
            {
                HSUCF.Tools.HSXmlReader xReader = new HSUCF.Tools.HSXmlReader();
                XmlDocument configXml = DESCryptoService.GetDocument("User.xml");
                if (configXml == null)
                {
                    return;
                }
                xReader.Document = configXml;

                XmlNodeList xNodelist = xReader.GetXmlNodeList("SingleUser");
                // Clearing the same ObservableCollection, instead of replacing it, keeps one
                // collection bound to cmbOperator across login-type switches.
                LstOperator.Clear();

                foreach (XmlNode node in xNodelist)
                {
                    // The comparison is exact and case-sensitive against the enum name passed in.
                    if (node.Attributes["AccountType"].Value == operatorSet)
                    {
                        LstOperator.Add(new Operator()
                        {
                            Account = node.Attributes["Account"].Value,
                            Name = node.Attributes["Name"].Value,
                            LoginRole = node.Attributes["AccountType"].Value,
                            MenuName = node.Attributes["MenuName"].Value
                        });
                    }
                }
                cmbOperator.Key = "-";
                cmbOperator.ItemsSource = LstOperator;

                if (LstOperator.Count > 0)
                {
                    // The last entry is selected. UpdateOperatorSaveSortList appends the account
                    // of each successful login at the end, so the most recent login of this type
                    // is preselected. With no entries, nothing is selected.
                    cmbOperator.SelectedIndex = (LstOperator.Count - 1);
                }

            }
            catch(Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString(), null);
            }

        }

        /// <summary>
        /// 保存当前登录用户到用户列表
        /// </summary>
        private void UpdateOperatorSaveSortList(bool blFull)
        {
            // Moves the logged-in account to the end of UserList in User.xml. Queued removals are
            // applied first, then any entry with the same Account and AccountType is removed, and
            // a new SingleUser entry with the holder name and an empty MenuName is appended.
            // Example: entries A, B, C of one type and a login as A leave B, C, A.
            HSUCF.Tools.HSXmlReader xReader = new HSUCF.Tools.HSXmlReader();
            var configXml = DESCryptoService.GetDocument(AppDomain.CurrentDomain.BaseDirectory + "User.xml");
            if (configXml == null)
            {
                return;
            }
            xReader.Document = configXml;
            XmlNodeList xNodelist = xReader.GetXmlNodeList("SingleUser");

            RemoveToXmlFile(lstDelOperator, xReader);
            // The removals are saved with this document below, so the list is done with; kept,
            // it would remove an account logged in again since at the window's close.
            lstDelOperator.Clear();

            foreach (XmlNode nodeItem in xNodelist)
            {
                // The match uses both Account and the current login type, so the same account
                // under the other login type keeps its entry. Only the first match is removed.
                if (nodeItem.Attributes["Account"].Value == cmbOperator.Text.Trim() && nodeItem.Attributes["AccountType"].Value == AccountType.ToString())
                {
                    nodeItem.ParentNode.RemoveChild(nodeItem);
                    // The file is saved right after the removal and again after the new entry is
                    // appended.
                    XMLOperate.SaveFile(configXml, "User.xml");
                    break;
                }
            }
            // The new entry is appended under the first UserList node.
            XmlNode xParentNode = xReader.GetXmlNode("UserList", 0);
            XmlNode xNode = configXml.CreateElement("SingleUser");
            var Account = configXml.CreateAttribute("Account");
            Account.Value = cmbOperator.Text.Trim();
            var Name = configXml.CreateAttribute("Name");
            Name.Value = GlobalData.holderName;
            var AccountTypeAttr = configXml.CreateAttribute("AccountType");
            AccountTypeAttr.Value = AccountType.ToString();
            var MenuName = configXml.CreateAttribute("MenuName");
            MenuName.Value = "";
            xNode.Attributes.Append(Account);
            xNode.Attributes.Append(Name);
            xNode.Attributes.Append(AccountTypeAttr);
            xNode.Attributes.Append(MenuName);

            xParentNode.AppendChild(xNode);
            XMLOperate.SaveFile(configXml, "User.xml");
        }

        /// <summary>
        /// Login and online-market buttons start disabled; the connection callbacks enable them
        /// once the quote connection is up, and for login the T2 connection too.
        /// </summary>
        void LoginWnd_Loaded(object sender, RoutedEventArgs e)
        {
            cmbOperator.Focus();
            btnLogin.IsEnabled = false;
            btOnlineMarket.IsEnabled = false;
            // The offline market stays available only when LoadTelCommunData found OffFile.
            if (!PrivirioConfig.OffEnable)
            {
                btOffMarket.IsEnabled = false;
            }
            FormatterHelper.InitHorAliStyle();
            XMLForTxtHelper.SaveSpotSaleTxt();
            // The update check runs on a background thread. CallbackAutoFunc later blocks that
            // thread, not the UI thread, while the update notice is open.
            new Thread(() => { CheckForUpdate(); }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Shows the loading animation and starts XML initialization on a task that is not awaited.
        /// It connects T2 right away for licenseFlag 0 (licenseFlag 1 waits for onConnectSuccess),
        /// fills the account list for the current login type, and starts the MAC/IP lookup that
        /// leads to the quote login.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // btOffMarket is hidden unless IsOffLine is set in the app config; LoginWnd_Loaded
            // separately disables it when OffFile is absent.
            if (!PrivirioConfig.IsOffLine)
            {
                btOffMarket.Visibility = Visibility.Collapsed;
            }
            // The progress bar lives on its own UI thread, so it keeps animating while this thread
            // is busy, for example in EnterMarket.
            visualWrapper.Child = CreateLoadingVisual();//显示加载动画

            Task[] tasks = new Task[2];
            tasks[0] = Task.Factory.StartNew(() => XmlGrobal.InitialXml());

            if (PrivirioConfig.licenseFlag == 0)
            {
                new Thread(ConnectT2) { IsBackground = true }.Start();
            }

            ReadOperatorList(AccountType.ToString());

            StartMacAndIpQuery();
        }

        /// <summary>
        /// 后台获取本机MAC和IP，取得后登录行情
        /// </summary>
        private void StartMacAndIpQuery()
        {
            // Both steps run in order on one background thread, so ConnectMarketMQ reads the IP
            // and MAC only after getMacAndIP has returned.
            new Thread(() => { MembershipBiz.getMacAndIP(); ConnectMarketMQ(); }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Runs after the user confirms. Without an open main window, the login window closes. With
        /// one, a hidden main window closes together with this one, while a visible main window
        /// keeps running and this window is only hidden.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (UIElementHelper.ShowWarning(XMLForTxtHelper.GetMainContent("PRIVIRIOMessage", StringTable.hmbAs1beRv(2838)), MessageBoxButton.YesNo, this) == MessageBoxResult.Yes)
            {
                if (GlobalData.IsOpenOptional)
                {
                    if (browshMarketWindow.Visibility != Visibility.Visible)
                    {
                        browshMarketWindow.Close();
                        this.Close();
                        return;
                    }
                    this.Hide();
                    return;
                }
                this.Close();
            }
        }

        /// <summary>
        /// Every close writes the pending account removals to User.xml and disconnects and disposes
        /// T2, including a close caused by the main window through OnWindowClosed.
        /// </summary>
        void LoginWnd_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.SaveLstDelOperatorToXml(lstDelOperator);
            UcfContext.T2.Disconnect();
            UcfContext.T2.Dispose();
        }

        /// <summary>
        /// Restarts the executable only when Restart was requested and GlobalData.IsOpenOptional is
        /// false, that is while no MainWnd has been opened.
        /// </summary>
        void LoginWnd_Closed(object sender, EventArgs e)
        {
            if (isNeedRestart && !GlobalData.IsOpenOptional)
            {
                Process.Start(Assembly.GetExecutingAssembly().Location);
            }
        }

        /// <summary>
        /// The dialog can request a restart through EveRestartApp, which runs Restart and shuts the
        /// application down.
        /// </summary>
        private void btnCommu_Click(object sender, RoutedEventArgs e)
        {
            CommunicateSet communicateSet = new CommunicateSet();
            communicateSet.EveRestartApp -= Restart;
            communicateSet.EveRestartApp += Restart;
            communicateSet.Owner = this;
            communicateSet.ShowDialog();
        }

        /// <summary>
        /// Opens the hcm_quto menu under this button; quto_Click handles its items.
        /// </summary>
        private void btBrowshMarket_Click(object sender, RoutedEventArgs e)
        {
            hcm_quto.Visibility = System.Windows.Visibility.Visible;
            hcm_quto.PlacementTarget = btBrowshMarket;
            hcm_quto.IsOpen = true;
        }

        /// <summary>
        /// Drops any context menu on the button, so a right click opens nothing and the menu
        /// appears only through the click handler.
        /// </summary>
        private void btBrowshMarket_Initialized(object sender, EventArgs e)
        {
            btBrowshMarket.ContextMenu = null;
        }

        /// <summary>
        /// The Tag of the clicked item picks the mode. "OffLine" sets OffLineFg and loads local
        /// data, "OnLine" goes through EnterOnlineMarket, and any other tag only closes the menu.
        /// </summary>
        private void quto_Click(object sender, RoutedEventArgs e)
        {
            HsButton bt = sender as HsButton;
            hcm_quto.IsOpen = false;
            if (bt.Tag.ToString() == "OffLine")
            {
                GlobalData.OffLineFg = true;//离线模式

                if (reLoginWnd == null)
                {
                    reLoginWnd = this;
                }
                IsLogin(true);
                StartMarketLogin();
            }
            else if (bt.Tag.ToString() == "OnLine")
            {
                EnterOnlineMarket();
            }
        }

        /// <summary>
        /// DoLogin is called with null arguments; it uses neither.
        /// </summary>
        private void Btn_Login_Click(object sender, RoutedEventArgs e)
        {
            DoLogin(null, null);
        }

        private void Bt_ReLogin_Click(object sender, RoutedEventArgs e)
        {
            EnterOnlineMarket();
        }

        /// <summary>
        /// Shows the loading overlay, clears OffLineFg and queues EnterMarket. The re-login button,
        /// the online menu item and Ctrl+Enter all use it.
        /// </summary>
        private void EnterOnlineMarket()
        {
            if (reLoginWnd == null)
            {
                reLoginWnd = this;
            }
            IsLogin(true);
            GlobalData.OffLineFg = false;
            StartMarketLogin();
        }

        private void StartMarketLogin()
        {
            // The 200 ms pause on a background thread leaves the dispatcher free to render the
            // overlay from IsLogin(true). EnterMarket then runs synchronously on the UI thread,
            // and this thread waits for it.
            new Thread(() =>
                {
                    Thread.Sleep(200);
                    Application.Current.Dispatcher.Invoke(new Action(() => { EnterMarket(); }), new object[0] { });
                }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 加载市场列表并打开行情窗口
        /// </summary>
        private void EnterMarket()
        {
            // Opens the quote-only main window (MainWnd with true), or switches an existing one to
            // browse mode. The market list is loaded once: when SnapShotCaches reports it
            // initialized, neither the server nor local data is read.
            Mouse.SetCursor(Cursors.Wait);
            // The message texts are read at a trade login; the quote windows use them too.
            if (XmlGrobal.GB_MessageBoxDic == null)
            {
                XmlGrobal.GB_MessageBoxDic = XMLOperate.Instance.GetMSGBoxShowNode("MessageBox.xml", "/MessageBoxList");
            }
            if (GlobalData.OffLineFg)
            {
                if (!SnapShotCaches.Instance.GetMarketInitFlag())
                {
                    //离线模式采用读取本地数据
                    SdkConnection.Instance.GetMarketListOffLine();
                }
            }
            else if (!SnapShotCaches.Instance.GetMarketInitFlag())
            {
                // A non-empty return is an error text. It is shown, the overlay is hidden, and the
                // login window stays open.
                string strError = SdkConnection.Instance.GetMarketList(false);
                if (!string.IsNullOrEmpty(strError))
                {
                    msg.Text = strError;
                    IsLogin(false);
                    return;
                }
            }

            // An existing main window is reused: it is set to browse mode, re-initialised through
            // ReLoginMethod, told about OffLineFg through the SwitchModule event, and shown again.
            if (GlobalData.IsOpenOptional)
            {
                browshMarketWindow.isBrowshMarket = true;
                browshMarketWindow.ReLoginMethod();
                HSUCF.WPF.Core.UcfContext.EventAggregator.Publish(COM.Model.GlobalData.OffLineFg, true, "SwitchModule");
                browshMarketWindow.Visibility = Visibility.Visible;
                IsLogin(false);
                this.Hide();
                return;
            }
            // On the first entry the main window is created in browse mode and
            // GlobalData.IsOpenOptional marks it open, so later logins reuse it.
            browshMarketWindow = new MainWnd(true);
            GlobalData.IsOpenOptional = true;
            browshMarketWindow.Show();
            IsLogin(false);
            this.Hide();
            UcfContext.LogInfo(StringTable.hmbAs1beRv(3956) + DateTime.Now, null);
        }

        private void keyboard_Click(object sender, RoutedEventArgs e)
        {
            keyBoard.IsOpen = true;
        }

        /// <summary>
        /// Ctrl加回车直接进入在线行情
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only Ctrl alone counts; with Shift or Alt also held, Modifiers is not equal to
            // Control and nothing happens here. The base handler runs in every case.
            if (e.Key == Key.Enter)
            {
                if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
                {
                    e.Handled = true;
                    EnterOnlineMarket();
                }
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// 当焦点在不是按钮上得时候，可使用回车，就可以moveFoucs 到下一个控件，按钮和输入框均可以
        /// 在密码输入框内则不要使用回车到下一个按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoveFoucsUseEnter_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to the next control unless the source is a button or the password
            // box has focus; in those cases the key is left unhandled here.
            if (!(e.OriginalSource is UIElement ele))
            {
                return;
            }

            if (!(ele is HsButton) && e.Key == Key.Enter && !txtPasswd.IsFocused)
            {
                e.Handled = true;
                ele.MoveFocus(new TraversalRequest((FocusNavigationDirection.Next)));
            }
        }

        private void btnDelOperator_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button button = sender as System.Windows.Controls.Button;
            if (button != null)
            {
                // The button's Tag holds the account to remove.
                RemoveOperator(button.Tag.ToString());
            }
        }

        private void RemoveOperator(string account)
        {
            // Takes the first item with this Account out of the visible list and queues it for
            // removal from User.xml; an account not in the list is ignored.
            var deleteItem = this.LstOperator.FirstOrDefault(item => item.Account == account);
            if (deleteItem != null)
            {
                this.lstDelOperator.Add(deleteItem);
                this.LstOperator.Remove(deleteItem);
            }
        }

        /// <summary>
        /// Applies queued removals when the window closes; an empty queue returns before User.xml
        /// is read. Nodes are matched by Account alone, so entries of that account under either
        /// login type are removed. The children are copied with ToList, because removing from the
        /// live ChildNodes would change the list being walked.
        /// </summary>
        private void SaveLstDelOperatorToXml(IList<Operator> operators)
        {
            if (operators.Count <= 0)
                return;
            HSUCF.Tools.HSXmlReader xReader = new HSUCF.Tools.HSXmlReader();
            XmlDocument configXml = DESCryptoService.GetDocument("User.xml");
            if (configXml == null)
                return;
            xReader.Document = configXml;
            XmlNode xParentNode = xReader.GetXmlNode("UserList", 0);
            XmlNodeList xNodelist = xParentNode.ChildNodes;

            int operatorsCount = operators.Count;//要删除的个数
            int deleteCount = 0; //已经删除的个数
            foreach (XmlNode nodeItem in xNodelist.Cast<XmlNode>().ToList())
            {
                // Checking stops once as many nodes have been removed as operators were queued.
                // With A and B queued and nodes A, A, B, both A nodes are removed, the count
                // reaches 2, and the B node stays.
                if (deleteCount < operatorsCount)
                {
                    foreach (var operatorItem in operators)
                    {
                        if (nodeItem.Attributes["Account"].Value == operatorItem.Account)
                        {
                            xParentNode.RemoveChild(nodeItem);
                            deleteCount++;
                        }
                    }
                }
            }

            XMLOperate.SaveFile(configXml, "User.xml");
        }

        /// <summary>
        /// The same removal as SaveLstDelOperatorToXml, with the same count rule, applied to a
        /// document the caller has already loaded; UpdateOperatorSaveSortList saves it afterwards.
        /// </summary>
        private void RemoveToXmlFile(IList<Operator> operators, HSUCF.Tools.HSXmlReader xReader)
        {
            if (operators.Count <= 0)
                return;
            XmlNode xParentNode = xReader.GetXmlNode("UserList", 0);
            XmlNodeList xNodelist = xParentNode.ChildNodes;

            int operatorsCount = operators.Count;//要删除的个数
            int deleteCount = 0; //已经删除的个数
            foreach (XmlNode nodeItem in xNodelist.Cast<XmlNode>().ToList())
            {
                if (deleteCount < operatorsCount)
                {
                    foreach (var operatorItem in operators)
                    {
                        if (nodeItem.Attributes["Account"].Value == operatorItem.Account)
                        {
                            xParentNode.RemoveChild(nodeItem);
                            deleteCount++;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Closes the on-screen keyboard popup whenever the board raises EveInputCharClick.
        /// </summary>
        private void board_EveInputCharClick()
        {
            keyBoard.IsOpen = false;
        }

        private void keyBoard_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape or Enter closes the popup and marks the preview handled, so the matching
            // KeyDown handlers do not run for that key.
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                keyBoard.IsOpen = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Logs in to the H5 quote service with this machine's IP and MAC. Without either, it logs
        /// and returns, leaving the buttons disabled. A failed login shows the error and disables
        /// login through a synchronous Invoke; on success this method changes nothing, and
        /// onConnectSuccess enables the buttons.
        /// </summary>
        private void ConnectMarketMQ()
        {
            if (string.IsNullOrEmpty(GlobalData.IpAddress) || string.IsNullOrEmpty(GlobalData.MacAddress))
            {
                UcfContext.LogError("获取IP和MAC为Null", null);
                return;
            }
            //连接行情
            if (H5ServiceCaller.H5LoginIn(GlobalData.IpAddress, GlobalData.MacAddress) != true)
            {
                isEveMarketCnnSuccess = false;
                Application.Current.Dispatcher.Invoke(new Action(
                    delegate
                    {
                        msg.Text = PRIVIRIO.Properties.Resources.strH5ConnectError;
                        btnLogin.IsEnabled = false;
                    }), null);
            }
        }

        /// <summary>
        /// 注册H5服务器事件
        /// </summary>
        public void RegeditH5Event()
        {
            // Each handler is removed before it is added, so calling this again leaves one
            // subscription per event. The removal works because delegates to the same method on
            // the same instance compare equal.
            QuoteService.ServerNameInitComplate -= new Action<string>(serverNameInitComplate);
            QuoteService.ServerNameInitComplate += new Action<string>(serverNameInitComplate);
            QuoteService.OnReConnectNtimesFail -= new EventHandler(onReConnectNtimesFail);
            QuoteService.OnConnectFail -= new EventHandler(onConnectFail);
            QuoteService.OnConnectSuccess -= new EventHandler(onConnectSuccess);
            QuoteService.OnReConnectNtimesFail += new EventHandler(onReConnectNtimesFail);
            QuoteService.OnConnectFail += new EventHandler(onConnectFail);
            QuoteService.OnConnectSuccess += new EventHandler(onConnectSuccess);
            //增加行情重连事件，针对非心跳错误包，重新登录
            QuoteService.OnH5ErrorData -= new QuoteService.H5ErrorDataEvent(onH5ErrorData);
            QuoteService.OnH5ErrorData += new QuoteService.H5ErrorDataEvent(onH5ErrorData);
        }

        /// <summary>
        /// 服务器返回请求主推数据的服务器名称时触发
        /// </summary>
        /// <param name="serverName"></param>
        public void serverNameInitComplate(string serverName)
        {
            // May be raised off the UI thread; BeginInvoke posts the cmbHq update to the
            // dispatcher without waiting.
            Application.Current.Dispatcher.BeginInvoke(
              new Action(delegate
              {
                  cmbHq.Text = serverName;
              }), null);
        }

        /// <summary>
        /// 超过最大重连次数时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void onReConnectNtimesFail(object sender, EventArgs e)
        {
            // After the reconnect attempts run out, login and online market stay disabled until a
            // later success callback enables them.
            Application.Current.Dispatcher.BeginInvoke(
              new Action(delegate
              {
                  btnLogin.IsEnabled = false;
                  btOnlineMarket.IsEnabled = false;
              }), null);
        }

        /// <summary>
        /// 行情连接失败回调方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void onConnectFail(object sender, EventArgs e)
        {

            // Every change, GlobalData.IsH5Connect included, is made on the UI thread.
            // btBrowshMarket.Tag goes back to false (onConnectSuccess sets it to true once both
            // connections are up), and LoginFail is reset to false.
            Application.Current.Dispatcher.BeginInvoke(
              new Action(delegate
              {
                  GlobalData.IsH5Connect = false;
                  this.btnLogin.IsEnabled = false;
                  this.btBrowshMarket.Tag = false;
                  btOnlineMarket.IsEnabled = false;
                  this.LoginFail = false;
                  this.msg.Text = PRIVIRIO.Properties.Resources.strH5ConnectError;
              }), null);
        }

        /// <summary>
        /// 服务器主推数据接收到错误字符时触发
        /// </summary>
        /// <param name="str_error"></param>
        public void onH5ErrorData(string str_error)
        {

            // Treated like a connection failure, except that the server's error text is shown and
            // GlobalData.IsH5Connect is left unchanged.
            Application.Current.Dispatcher.BeginInvoke(
              new Action(delegate
              {
                  this.btnLogin.IsEnabled = false;
                  this.btBrowshMarket.Tag = false;
                  btOnlineMarket.IsEnabled = false;
                  this.LoginFail = false;
                  this.msg.Text = str_error;
              }), null);
        }

        /// <summary>
        /// 行情连接成功回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void onConnectSuccess(object sender, EventArgs e)
        {
            // The flags are set on the calling thread, and for licenseFlag 1 the T2 connection is
            // started synchronously here, so in that mode T2 always starts after the quote
            // connection. Whichever of this callback and OnRegisterOnT2 runs its dispatched check
            // second finds both flags true and enables login.
            GlobalData.IsH5Connect = true;
            isEveMarketCnnSuccess = true;
            if (PrivirioConfig.licenseFlag == 1)
            {
                ConnectT2();
            }
            Application.Current.Dispatcher.BeginInvoke(
              new Action(delegate
              {
                  if (isEveMarketCnnSuccess && isEveT2CnnSuccess)
                  {
                      this.btnLogin.IsEnabled = true;
                      this.btBrowshMarket.Tag = true;
                  }
                  LoginFail = true;
                  // Online market needs only the quote connection, so it is enabled even while T2
                  // is not registered.
                  btOnlineMarket.IsEnabled = true;
                  if (!isSpotInitial)
                  {
                      isSpotInitial = true;
                  }
              }), null);
        }

        /// <summary>
        /// Sets up and opens the T2 connection. With licenseFlag 0 it initializes the fast gateway
        /// and connects at once. With 1 it initializes without it and connects only after a license
        /// is read, decoded and saved into a fresh T2Configuration that keeps the current server
        /// list. A T2CommunicationException shows an error and disables login; other exceptions are
        /// not caught here.
        /// </summary>
        public void ConnectT2()
        {
            try
            {
                IT2DataHandler client = UcfContext.T2;
                client.OnRegister += new OnRegisterEventHandler(OnRegisterOnT2);
                client.OnClose += new OnCloseEventHandler(OnCloseOnT2);
                //融通证书
                if (PrivirioConfig.licenseFlag == 0)
                {
                    client.Init("THSSettleCrypt||Privirio002", true);//快网关
                }
                else if (PrivirioConfig.licenseFlag == 1)
                {
                    client.Init("THSSettleCrypt||Privirio002", false);//非快网关,支持license
                    //加载证书的过程在登录界面完成
                    string strLicenseFile = Hundsun.Framework.H5Service.H5ServiceCaller.GetLicenseFile();
                    // No license file is available yet, so a loading message is shown and this
                    // call makes no connection.
                    if (strLicenseFile.Equals(string.Empty))
                    {
                        base.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            msg.Text = "正在加载证书...";
                        }));
                        return;
                    }
                    string license = DecodeLicenseFile(strLicenseFile);
                    license = DecodeTimeOut(license);//检测授权文件是否在有效期内
                    // An empty result returns without connecting and without a message.
                    if (license == string.Empty)
                    {
                        return;
                    }
                    // The server list is read before Configuration is replaced, so the new
                    // configuration carries the same servers.
                    string Servers = UcfContext.T2.Configuration.Servers;
                    client.Configuration = new T2Configuration();
                    client.Configuration.Servers = Servers;
                    client.Configuration.LicenseNo = license;
                    client.SaveConfiguration(true, null);
                }
                // Any licenseFlag other than 0 and 1 skips Init and only calls Connect.
                client.Connect(10000);
            }
            catch (HSUCF.Communication.T2CommunicationException)
            {
                base.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.msg.Text = XMLForTxtHelper.GetMainContent("PRIVIRIOMessage", StringTable.hmbAs1beRv(4000));
                    this.btnLogin.IsEnabled = false;
                }));
            }
        }

        /// <summary>
        /// 检查授权文件的有效期，过期时返回空串
        /// </summary>
        /// <param name="license"></param>
        /// <returns></returns>
        private string DecodeTimeOut(string license)
        {
            if (license.Substring(license.Length - 16) == "#@coffee@#52.96.233")
            {
                string startData = license.Substring(license.Length - 24, 8);
                string endData = license.Substring(license.Length - 32, 8);
                string val = GetLicenseStatus(endData, startData);
                if ((val != "") && (val.Contains("过期")))
                {
                    return "";
                }
                else
                {
                    license = license.Substring(0, license.Length - 32);
                }
            }
            return license;
        }
        /// <summary>
        /// 获取证书过期状态
        /// </summary>
        /// <param name="endData"></param>
        /// <param name="startData"></param>
        /// <returns></returns>
        private string GetLicenseStatus(string endData, string startData)
        {
            // start_time is parsed from endData and end_time from startData. After end_time it
            // returns the expired text, before start_time an empty string, and otherwise the
            // remaining days counted from one day before now: an end_time 10.5 days away gives an
            // 11.5-day span and reports 11.
            String val = "";
            DateTime start_time = ConvertDateTimeInt(endData);
            DateTime end_time = ConvertDateTimeInt(startData);
            if (System.DateTime.Compare(System.DateTime.Now, end_time) > 0)
            {
                val = "证书已过期";
                return val;
            }
            else if (System.DateTime.Compare(System.DateTime.Now, start_time) < 0)
            {
                return val;
            }
            else
            {
                TimeSpan ts = end_time - System.DateTime.Now.AddDays(-1);
                val = "证书剩余有效期" + ts.Days + "天";
                return val;
            }
        }
        /// <summary>
        /// string ==> datetime
        /// </summary>
        /// <param name="startData"></param>
        /// <returns></returns>
        private DateTime ConvertDateTimeInt(string startData)
        {
            // ParseExact needs exactly eight digits in yyyyMMdd order and throws FormatException
            // otherwise.
            return DateTime.ParseExact(startData, "yyyyMMdd", null);
        }
        /// <summary>  
        /// 解码授权文件  
        /// </summary>  
        /// <param name="strLicenseFile"></param>  
        /// <returns></returns>  
        private string DecodeLicenseFile(string strLicenseFile)
        {
            // The first eight characters, reversed, form the key; the rest is hex cipher text, and
            // the decrypted text is reversed again. Example: a prefix abcdefgh gives the key
            // hgfedcba. Any exception, such as from a file shorter than eight characters, is
            // logged and yields an empty string.
            try
            {
                if (strLicenseFile == "")
                {
                    return "";
                }
                string iv = strLicenseFile.Substring(0, 8);
                string key = StrReverse(iv);
                string license = DESDecrypt(strLicenseFile.Substring(8, strLicenseFile.Length - 8), key);//DES解密
                return StrReverse(license);
            }
            catch (Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString(), null);
                return "";
            }
        }

        /// <summary>
        /// DES解密
        /// </summary>
        public static string DESDecrypt(string pToDecrypt, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            // Each pair of hex digits becomes one byte, so "0AFF" gives 0x0A and 0xFF; an odd
            // final character is dropped, and a non-hex pair throws FormatException.
            byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
            for (int x = 0; x < pToDecrypt.Length / 2; x++)
            {
                int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }

            //建立加密对象的密钥和偏移量，此值重要，不能修改
            des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            // The same string supplies both key and IV. DES needs eight bytes for each, so sKey
            // must be eight ASCII characters, or the setters throw.
            des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock removes the padding and throws CryptographicException when the key
            // is wrong or the data is not whole blocks; DecodeLicenseFile catches it.
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            // The plain bytes are turned into text with Encoding.Default, the system ANSI code
            // page on .NET Framework.
            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }

        /// <summary> 
        /// 反转字符串 
        /// </summary> 
        /// <param name="strText">字符串</param> 
        /// <returns>反转后的字符串</returns> 
        public string StrReverse(string strText)
        {
            // Reverses UTF-16 chars one by one: "abc" becomes "cba".
            char[] arr = strText.ToCharArray();
            Array.Reverse(arr);
            return new string(arr);
        }

        /// <summary>
        /// 登录业务处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoLogin(object sender, RoutedEventArgs e)
        {
            // YW goes to AssetLogin and every other login type to CheckLogin, each on a
            // thread-pool thread with the account and the decoded password. The YW branch calls
            // IsLogin(false), so the overlay stays hidden and the login button enabled while it
            // runs. The other branch shows the overlay, and on invalid input starts the timer that
            // clears the message.
            if (AccountType == LoginMode.YW)
            {
                if (ValidateInput())
                {
                    IsLogin(false);

                    string strUserName = cmbOperator.Text.Trim();
                    string password = HsSecureTextBox.Decode(txtPasswd.Value);
                    String[] paras = new String[] { strUserName, password };
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(AssetLogin),
                                                                  paras);
                }
            }
            else
            {
                LoginFail = false;
                if (ValidateInput())
                {
                    IsLogin(true);
                    string strUserName = cmbOperator.Text.Trim();
                    string password = HsSecureTextBox.Decode(txtPasswd.Value);

                    String[] paras = new String[] { strUserName, password };
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(CheckLogin), paras);
                }
                else
                {
                    StartPromptTimer();
                }
            }
        }

        /// <summary>
        /// 重新显示登录窗口
        /// </summary>
        internal void ShowReLoginDialog()
        {
            // Works on the static reLoginWnd, which must already be set. It clears the password
            // and message and creates a new LoginBiz, then shows the window modally, so this call
            // returns only when that dialog ends.
            reLoginWnd.txtPasswd.Clear();
            reLoginWnd.msg.Text = string.Empty;
            reLoginWnd.loginBiz = LoginBiz.GetLoginBiz(null, ShowMessage);
            reLoginWnd.cmbOperator.Focus();
            reLoginWnd.ShowDialog();
        }
        
        /// <summary>
        /// Runs on a thread-pool thread. On success, AssetMain is created and shown through a
        /// synchronous Invoke; closing it also closes this window and may restart the application.
        /// On failure, the overlay is hidden, the error shown, the password cleared and the clear
        /// timer started.
        /// </summary>
        private void AssetLogin(object state)
        {
            string strErrorInfo = string.Empty;
            string[] paras = state as String[];
            // paras holds the account and the password, in that order, as set by DoLogin.
            if (loginBiz.AssetLogin(paras[0], paras[1], string.Empty, ref strErrorInfo))
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    assetWindow = new AssetMain();
                    assetWindow.Show();
                    assetWindow.Closed += new EventHandler(OnWindowClosed);
                    assetWindow.Closed += new EventHandler(OnMainWndClosed);
                    this.Hide();
                }));
                // Queued after the Invoke above has returned, so the account list is saved once
                // the asset window is showing.
                base.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UpdateOperatorSaveSortList(false);
                }));
            }
            else
            {
                IsLogin(false);
                LoginFail = true;
                base.Dispatcher.BeginInvoke(new Action(() =>
                {
                    cmbOperator.Focus();
                    msg.Text = strErrorInfo;
                    txtPasswd.Clear();
                    StartPromptTimer();
                }));
            }
        }

        private void CheckLogin(object state)
        {
            string strErrorInfo = string.Empty;
            string[] paras = state as String[];
            if (loginBiz.CheckLogin(paras[0], paras[1], string.Empty, ref strErrorInfo))
            {
                XMLOperate.Instance.ReadSystemSetting();

                if (!SnapShotCaches.Instance.GetMarketInitFlag())
                {
                    if (!string.IsNullOrEmpty(SdkConnection.Instance.GetMarketList(true)))
                    {
                        IsLogin(false);
                        return;
                    }
                    foreach (string marketId in SnapShotCaches.Instance.T2MarketIdList)
                    {
                        MembershipBiz.AddMarket(marketId);
                    }
                }
                else
                {
                    SdkConnection.Instance.GetOptionListOutLine();
                }

                // A positive DefaultUserIndex picks that trade account by index: index 2 with
                // three accounts gives the third account, while with two accounts it gives an
                // empty string. Otherwise DefaultUser from BankType.xml is kept only if it has
                // just letters and digits, and an empty value matches too.
                if (Userdata.DefaultUserIndex > 0)
                {
                    if (GlobalData.LstTradeAccouts != null && GlobalData.LstTradeAccouts.Count > Userdata.DefaultUserIndex) //默认用户
                    {
                        Userdata.DefaultUser = GlobalData.LstTradeAccouts[Userdata.DefaultUserIndex].Account;

                    }
                    else
                    {
                        Userdata.DefaultUser = string.Empty;
                    }
                }
                else if (!Regex.IsMatch(Userdata.DefaultUser, @"^[a-zA-Z\d]*$"))
                {
                    Userdata.DefaultUser = string.Empty;
                }

                // If the account appears more than once in LstOperator, the last match sets
                // LoginAccount and MenuName; without a match, both keep their earlier values.
                foreach (Operator item in LstOperator)
                {
                    if (item.Account == paras[0])
                    {
                        GlobalData.LoginAccount = item.Account;
                        GlobalData.MenuName = item.MenuName;
                    }
                }

                new Thread(ToDoInitialR) { IsBackground = true }.Start();
            }
            else
            {
                IsLogin(false);
                LoginFail = true;
                base.Dispatcher.BeginInvoke(new Action(() =>
                {
                    cmbOperator.Focus();
                    msg.Text = strErrorInfo;
                    txtPasswd.Clear();
                    StartPromptTimer();
                }));
            }
        }

        private bool ValidateInput()
        {
            // Checks the account first, then the password; the first empty one takes focus and its
            // message is shown. It must run on the UI thread because it reads and focuses
            // controls.
            bool isValid = false;
            if (string.IsNullOrEmpty(cmbOperator.Text.Trim()))
            {
                cmbOperator.Focus();
                msg.Text = XMLForTxtHelper.GetMainContent("PRIVIRIOMessage", StringTable.hmbAs1beRv(3394));
            }
            else if (string.IsNullOrEmpty(txtPasswd.Value))
            {
                txtPasswd.Focus();
                msg.Text = XMLForTxtHelper.GetMainContent("PRIVIRIOMessage", StringTable.hmbAs1beRv(3430));
            }
            else
            {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// 开启提醒信息清除计时
        /// </summary>
        private void StartPromptTimer()
        {
            // A LoginClearCount below 1 means messages are never cleared automatically.
            if (PrivirioConfig.LoginClearCount < 1) return;

            // The timer is created once and reused; each one-second tick goes to promptTiper_Tick.
            if (_keepPromptTiper == null)
            {
                _keepPromptTiper = new DispatcherTimer();
                _keepPromptTiper.Interval = TimeSpan.FromSeconds(1);
                _keepPromptTiper.Tick += promptTiper_Tick;
            }
            _keepPromptTiper.Start();
        }

        private void StopPromptTimer()
        {
            keepPromptVal = 0;
            if (_keepPromptTiper == null) return;
            _keepPromptTiper.Stop();
        }

        private void promptTiper_Tick(object sender, EventArgs e)
        {
            // The message is cleared on the tick after the count passes LoginClearCount: with 5,
            // on the sixth tick, about six seconds after start. The count resets only on stop, so
            // a new message shown while the timer runs gets only the remaining seconds.
            keepPromptVal++;

            if (keepPromptVal > PrivirioConfig.LoginClearCount)
            {
                StopPromptTimer();
                msg.Text = String.Empty;
            }
        }

        private void IsLogin(bool isVisible)
        {
            // isVisible true shows the loading overlay, hides the version text and disables login;
            // false does the reverse and restores the arrow cursor. Off the UI thread, the call
            // posts itself to the dispatcher and returns at once.
            if (base.CheckAccess())
            {
                this.btnLogin.IsEnabled = !isVisible;
                if (isVisible)
                {
                    this.visualWrapper.Visibility = System.Windows.Visibility.Visible;
                    this.txtVersion.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.visualWrapper.Visibility = System.Windows.Visibility.Collapsed;
                    this.txtVersion.Visibility = System.Windows.Visibility.Visible;
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
                }
            }
            else
            {
                base.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.IsLogin(isVisible);
                }));
            }
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            // Attached to the main window's Closed event, so closing that window also closes this
            // one, which runs LoginWnd_Closing.
            base.Close();
        }

        private void OnMainWndClosed(object sender, EventArgs e)
        {
            // When Restart was requested, starts a new process of this executable after the window
            // it is attached to closes.
            if (isNeedRestart)
            {
                Process.Start(Assembly.GetExecutingAssembly().Location);
            }
        }

        /// <summary>
        /// 登陆账户前的初始化
        /// </summary>
        private void ToDoInitialR()
        {
            // Runs on a background thread. After a 50 ms pause, DealInitialSetting runs on the UI
            // thread while this thread waits.
            System.Threading.Thread.Sleep(50);
            Application.Current.Dispatcher.Invoke(new Action(() => { DealInitialSetting(); })
                                                  , new object[0] { });
        }

        public void Restart()
        {
            // Sets the restart flag and shuts down; a Closed handler then starts the executable
            // again.
            isNeedRestart = true;
            System.Windows.Application.Current.Shutdown();
        }

        private void OnRegisterOnT2(object sender, EventArgs e)
        {
            // Raised by the T2 client, possibly off the UI thread. The flag is set on the
            // dispatcher, and login is enabled only if the quote connection is up too.
            base.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    this.isEveT2CnnSuccess = true;
                    if (isEveMarketCnnSuccess && isEveT2CnnSuccess)
                    {
                        this.btnLogin.IsEnabled = true;
                    }
                }));
        }

        private void OnCloseOnT2(object sender, EventArgs e)
        {
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Shows the disconnect text and leaves the buttons as they are.
                msg.Text = XMLForTxtHelper.GetMainContent("PRIVIRIOMessage", "T2Disconnect");
            }));
        }

        private void SaveTradeKeyValues(IT2ESBMessage message, DataTable table)
        {
            // Collects each row's key and value columns, named through StringTable, into pairs
            // stored under one key in TradeKeyValues; a null or empty table changes nothing.
            if (table == null || table.Rows.Count < 1)
                return;
            string key = StringTable.hmbAs1beRv(3458);
            List<Tuple<string, string>> values = new List<Tuple<string, string>>(table.Rows.Count);
            foreach (DataRow row in table.Rows)
            {
                string itemKey = row[StringTable.hmbAs1beRv(3482)].ToString();
                string itemValue = row[StringTable.hmbAs1beRv(3504)].ToString();
                values.Add(new Tuple<string, string>(itemKey, itemValue));
            }
            TradeKeyValues.Add2Ex(key, values);
        }

        /// <summary>
        /// 应用皮肤
        /// </summary>
        /// <param name="skinDictionaryUri">皮肤文件的Uri</param>
        public void ApplySkin(Uri skinDictionaryUri)
        {
            // Each Uri is loaded into a ResourceDictionary once and cached, so switching back
            // reuses the same instance, and an already merged dictionary returns early. The new
            // skin is added before the previous one is removed, so there is no moment with
            // neither. Last() throws when the skin has no merged dictionaries.
            ResourceDictionary skinDict = null;
            if (skinDictionaries.ContainsKey(skinDictionaryUri))
            {
                skinDict = skinDictionaries[skinDictionaryUri];
            }
            else
            {
                skinDict = new ResourceDictionary() { Source = skinDictionaryUri };
                skinDictionaries.Add(skinDictionaryUri, skinDict);
            }
            Collection<ResourceDictionary> mergedDicts = Application.Current.Resources.MergedDictionaries;
            if (mergedDicts.Contains(skinDict))
                return;
            mergedDicts.Add(skinDict);
            if (GlobalData.G_OldSkinDict != null)
            {
                mergedDicts.Remove(GlobalData.G_OldSkinDict);
            }
            GlobalData.G_OldSkinDict = skinDict;
            GlobalData.G_OldColorStyleDict = skinDict.MergedDictionaries.Last();
        }

        private void DealInitialSetting()
        {
            // Runs on the UI thread after a trade login. It saves the account list and loads local
            // data through SpotSaleXmlHelper and LocalData. It then either switches the existing
            // main window to trade mode and collapses this window, or creates the main window in
            // trade mode, ties its closing to this window and to the restart check, and hides this
            // window.
            Mouse.SetCursor(Cursors.Wait);
            LoginFail = false;
            UpdateOperatorSaveSortList(false);
            SpotSaleXmlHelper.LoadPreXml();
            Privirio.MeldaLia.Common.LocalData.getLocalPreEntrustInfo();

            if (reLoginWnd == null)
            {
                reLoginWnd = this;
            }
            //已打开交易页面时不用重新创建
            if (GlobalData.IsOpenOptional)
            {
                if (browshMarketWindow != null)
                {
                    browshMarketWindow.isBrowshMarket = false;
                    browshMarketWindow.ReLoginMethod();
                    HSUCF.WPF.Core.UcfContext.EventAggregator.Publish(COM.Model.GlobalData.OffLineFg, true, "SwitchModule");
                    browshMarketWindow.Visibility = Visibility.Visible;
                }
                // The re-login window is taken off the taskbar and collapsed rather than closed,
                // so ShowReLoginDialog can show it again.
                reLoginWnd.ShowInTaskbar = false;
                reLoginWnd.Visibility = Visibility.Collapsed;
                IsLogin(false);
            }
            else
            {
                browshMarketWindow = new MainWnd(false);
                GlobalData.IsOpenOptional = true;
                this.browshMarketWindow.Closed += new EventHandler(OnWindowClosed);
                this.browshMarketWindow.Closed += new EventHandler(OnMainWndClosed);
                this.browshMarketWindow.Show();
                this.Hide();
                IsLogin(false);
            }
        }

        private void ShowMessage(string message)
        {
            // Called from the login service on any thread. Off the UI thread it posts itself to
            // the dispatcher; on it, the text is shown and the clear timer started.
            if (base.CheckAccess())
            {
                msg.Text = message;
                StartPromptTimer();
            }
            else
            {
                base.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        ShowMessage(message);
                    }));
            }
        }

        private void imgCheck_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Requests a check code for the typed account text, and marks the click handled so it
            // does not bubble further.
            loginBiz.GetCheckCode(cmbOperator.Text);
            e.Handled = true;
        }

        private void logoImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the click handled so it does not bubble further.
            e.Handled = true;
        }

        private void btnAsset_Click(object sender, RoutedEventArgs e)
        {
            // Switches to YW login: the password label comes from the display settings, the
            // quote-server box is hidden, the button colours swap, and the account list is
            // reloaded for YW.
            txtPasswd.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("Account", "OptionalPassword", default(enumBizType));
            cmbHq.Visibility = Visibility.Hidden;
            btnAsset.Background = Brushes.White;
            btnTrade.Background = accentBrush;
            btnAsset.Foreground = Brushes.Black;
            btnTrade.Foreground = Brushes.White;
            AccountType = LoginMode.YW;
            ReadOperatorList(AccountType.ToString());
        }

        private void btnTrade_Click(object sender, RoutedEventArgs e)
        {
            // Switches to SP login, mirroring btnAsset_Click except that the quote-server box is
            // shown.
            txtPasswd.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("Account", "SpotPassword", default(enumBizType));
            cmbHq.Visibility = Visibility.Visible;
            btnTrade.Background = Brushes.White;
            btnAsset.Background = accentBrush;
            btnTrade.Foreground = Brushes.Black;
            btnAsset.Foreground = Brushes.White;
            AccountType = LoginMode.SP;
            ReadOperatorList(AccountType.ToString());
        }

        private void cmbOperator_LostFocus(object sender, RoutedEventArgs e)
        {
            // A changed account text clears the password, so a password typed for one account is
            // not left for another.
            if (_OldOperator != cmbOperator.Text)
            {
                this.txtPasswd.Clear();
                _OldOperator = cmbOperator.Text;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove throws unless the left button is down, so that is checked first; this lets
            // the window be dragged by its surface.
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void tbRegister_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // The registration window is modal and owned by this window.
            Window register = new PRIVIRIO.Login.Window.RegistorWnd();
            register.Owner = this;
            register.ShowDialog();
        }

        private void txtForget_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            UIElementHelper.ShowWarning(StringTable.hmbAs1beRv(3754));
        }

        /// <summary>
        /// 在独立的UI线程中创建加载动画
        /// </summary>
        private HostVisual CreateLoadingVisual()
        {
            // A separate STA thread builds the progress bar in a VisualTargetPresentationSource
            // tied to hostVisual and runs its own dispatcher. WaitOne blocks until RootVisual is
            // set, so the returned HostVisual already has content when placed in visualWrapper. As
            // a background thread it does not keep the process alive.
            AutoResetEvent notify = new AutoResetEvent(false);
            HostVisual hostVisual = new HostVisual();
            Thread thread = new Thread(arg => RunLoadingVisual(hostVisual, notify));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            notify.WaitOne();
            return hostVisual;
        }

        private FrameworkElement CreateProgressBar()
        {
            // Indeterminate, so the bar animates without progress values.
            return new HsProgressBar()
            {
                Width = 240,
                Height = 11,
                BorderCornerRadius = new CornerRadius(6),
                IsIndeterminate = true
            };
        }

        private void RunLoadingVisual(HostVisual hostVisual, AutoResetEvent notify)
        {
            VisualTargetPresentationSource source = new VisualTargetPresentationSource(hostVisual);
            source.RootVisual = CreateProgressBar();
            notify.Set();
            // Keeps this thread pumping messages for the animation; it returns only when this
            // thread's dispatcher shuts down.
            System.Windows.Threading.Dispatcher.Run();
        }

        private void CheckForUpdate()
        {
            try
            {
                //设置版本升级参数
                UpdaterStartInfo updateInfo = new UpdaterStartInfo();
                // The update server comes from the WenUpdateAddress setting. The app names,
                // folders and the 30000 argument are passed through to AutoUpdater, and exceptions
                // while starting are logged.
                updateInfo.HttpServer = System.Configuration.ConfigurationManager.AppSettings["WenUpdateAddress"];
                updateInfo.UpdateMode = UpdateMode.HttpUpdate;
                updateInfo.MainAppName = "PRIVIRIO.exe";
                updateInfo.UpdaterAppName = "HSUpdater中心托管应用程序.exe";
                updateInfo.LogDir = "log";
                updateInfo.WorkingPath = "workDir";
                updateInfo.DownLoadPath = "downDir";
                AutoUpdater.UpdateExceptionOccur += new EventHandler<UpdateExceptionEventArgs>(OnUpdateExceptionOccur);
                AutoUpdater.StartHttpUpdate(updateInfo, new HttpUpdateCallback(CallbackAutoFunc), 30000);
            }
            catch (Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString(), null);
            }
        }

        private void CallbackAutoFunc(UpdateCheckResult result)
        {
            // A null result counts as HasNotUpdated. In that case a topmost notice is shown on the
            // UI thread, and this callback's thread waits until the notice reports a state; Cancel
            // marks the result canceled. Closing the login window also closes the notice.
            FileUpdateMode fileResult = FileUpdateMode.HasNotUpdated;
            if (result != null)
                fileResult = result.Version.UpdateMode;
            if (fileResult == FileUpdateMode.HasNotUpdated)
            {
                AutoResetEvent areLock = new AutoResetEvent(false);
                base.Dispatcher.Invoke(new Action(() =>
                    {
                        UpdateNoticeWnd updateNotice = new UpdateNoticeWnd() { ShowActivated = false, ShowInTaskbar = false };
                        this.Closed += (s, ee) => { updateNotice.Close(); };
                        updateNotice.Topmost = true;
                        updateNotice.NoticeStateChanged += (s, e) =>
                            {
                                if (e.UpdateNoticeState == UpdateNoticeState.Cancel && result != null)
                                {
                                    result.IsCanceled = true;
                                }
                                areLock.Set();
                            };
                        updateNotice.Show();
                    }));
                areLock.WaitOne();
            }
        }

        private void OnUpdateExceptionOccur(object sender, UpdateExceptionEventArgs e)
        {
            // Logs a fixed message; the details in e are not written.
            HSUCF.WPF.Core.UcfContext.LogError("上传更行文件出现异常", null);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only on an actual change, for bindings through DataContext.
        /// Failed logins and quote-connect success set it true; a new login attempt and connection
        /// errors set it false.
        /// </summary>
        public bool LoginFail
        {
            get { return loginFail; }
            set
            {
                if (loginFail != value)
                {
                    loginFail = value;
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("LoginFail"));
                    }
                }
            }
        }
    }
}
