/*
 * Builds and runs the terminal's main window. The constructor shows or hides toolbar buttons from
 * global flags and sizes the quote and trade grids. It then hooks handlers onto static events of
 * the T2 connection, the quote service, the database, account changes and busy notices, before
 * loading menus and starting quotes. InitializeLockAndQuotes reads the idle-lock timeout and
 * refresh interval from system settings and starts the heartbeat timer, whose handler calls
 * Relogin when the server check fails. ReLoginMethod repeats that setup after a new login and
 * restores the account-dependent views. Replies from T2 queries are passed through the Dispatcher
 * before they touch controls.
 */
using AgreementLoading;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using DB.Database;
using EControl.Util;
using PRIVIRIO.Controls.Dialog.View;
using PRIVIRIO.Login.Window;
using H5SDK.Connection;
using Hundsun.Framework.H5Common;
using Hundsun.Framework.H5Service;
using Hundsun.Service.H5Sdk;
using HSUCF.Communication;
using HSUCF.Tools;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;
using Localization;
using SplitScrean.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition.Hosting;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Trading;

namespace PRIVIRIO
{
    /// <summary>
    /// MainWnd.xaml 的交互逻辑
    /// </summary>
    public partial class MainWnd : HsWindow, IHandle<String>, IHandle<int>
    {
        #region 窗口本身功能

        /// <summary>
        /// Mirrors the busy indicator: OnBusyChanged sets it to false while loading is shown and
        /// back to true when loading ends.
        /// </summary>
        private bool isIdle = true;

        private List<COM.Model.MenuInfo> menuInfos = new List<COM.Model.MenuInfo>();

        private Dictionary<Uri, ResourceDictionary> resourceDictionaries = new Dictionary<Uri, ResourceDictionary>();

        public int TimeCount;

        /// <summary>
        /// Heights captured in the constructor: the quote grid's minimum and starting height, and
        /// the trade grid's star height, kept so the panels can later be restored to them.
        /// </summary>
        private double optianlGridMinHeight;
        private GridLength optianlGridSavedHeight;
        private GridLength tradeDefaultHeight;

        private string HqInfoAddress = string.Empty;
        private string HqStatusText = string.Empty;
        private bool IsServerOnline = true;
        private bool IsH5Online;

        public COM.Model.MarketKey marketKey = new COM.Model.MarketKey();

        private Welcome WelcomeWindow;

        private string latestNotifyId;
        private int marqueeDuration;
        private int noticeListTicks;
        private int mailBlinkSteps = 10;
        private int refreshIntervalSeconds;
        private int tipNewsTicks;
        private DateTime lastRefreshTime;

        private List<COM.Model.NewsList> NewsItems = new List<COM.Model.NewsList>();
        private COM.Model.NewsInfo NewsDetail = new COM.Model.NewsInfo();

        private bool isLogoutConfirmed;

        public bool isBrowshMarket;
        public COM.Model.Stock browshLastStock;

        private List<TradeSection> tradeSections;

        /// <summary>
        /// Created once by StartHeartbeat; without a synchronizing object its Elapsed handler runs
        /// on a thread-pool thread, not the UI thread.
        /// </summary>
        private System.Timers.Timer heartbeatTimer;
        private bool isMenuReady = true;
        private DispatcherTimer refreshTimer;
        private bool IsUnlockedState = true;
        private bool isMailBlinking;
        private int noticeRotateInterval = 2;
        private int lastPanelIndex;

        private WndStockAgreement stockAgreementWnd;
        private bool isHqEnabled = true;
        private KeyboardWizard keyboardWizard;
        private WinT2Message T2MessageWindow;

        private List<Key> functionKeys = new List<Key>() { Key.F1, Key.F2, Key.F3, Key.F4, Key.F5, Key.F6, Key.F7, Key.F8, Key.F9, Key.F10, Key.F12 };

        /// <summary>
        /// Static, so one instance is shared by every MainWnd; ReLoginMethod refreshes it only when
        /// it has been set.
        /// </summary>
        private static Privirio.MeldaLia.Main.MeldaLiaMain meldaLia;

        /// <summary>
        /// 插件加载的交易主控件，重新登录时与 meldaLia 一同重新登录；本版本不加载插件，始终为空
        /// </summary>
        private Privirio.MeldaLia.Main.MeldaLiaMain MainCtrl;

        private System.Windows.Shapes.Rectangle statusRectangle;
        private TextBlock tb_clientName;
        private TextBlock accountNameBlock;
        private StackPanel sp_continuenmae;

        private bool isPluginLoaded;
        /// <summary>
        /// A zero GridLength, for collapsing a grid row.
        /// </summary>
        private GridLength collapsedHeight = new GridLength(0d);
        private string windowTitle = StringTable.Get(592);
        private PluginToolWdn pluginToolWnd;
        private CompositionContainer pluginContainer;
        private DirectoryCatalog pluginCatalog;
        private PanelState panelState;
        private bool isInitialized = true;

        /// <summary>
        /// Win32 imports; GetLastInputInfo fills the struct passed by reference with the tick count
        /// of the last user input.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "LockWorkStation")]
        public static extern bool LockWorkStation();

        [DllImport("User32.dll", EntryPoint = "GetLastInputInfo")]
        private static extern bool GetLastInputInfo(ref LastInputInfo lastInputInfo);

        [DllImport("Kernel32.dll", EntryPoint = "GetLastError")]
        private static extern uint GetLastError();

        /// <summary>
        /// Gets and sets the same list instance the window uses itself, so assigning it replaces
        /// the window's own list.
        /// </summary>
        public List<COM.Model.NewsList> MainNewsList
        {
            get { return NewsItems; }
            set { NewsItems = value; }
        }

        /// <summary>
        /// 主窗口构造函数
        /// </summary>
        public MainWnd(bool isbrowshmarket=false)
        {
            // Button visibility below is decided once, at construction, from GlobalData flags;
            // ReLoginMethod changes some of these buttons again later.
            InitializeComponent();

            // 撤单按钮
            if (COM.Model.GlobalData.CancelBtnIsVisble)
                this.bt_Cancel.Visibility = Visibility.Visible;
            else
                this.bt_Cancel.Visibility = Visibility.Collapsed;
            // 网址搜索按钮
            if (COM.Model.GlobalData.WebSitBtnIsVisble)
                this.bt_Website.Visibility = Visibility.Visible;
            else
                this.bt_Website.Visibility = Visibility.Collapsed;
            // 交易面板
            if (COM.Model.GlobalData.TradeBtnIsVisble)
                this.btnShowTrade.Visibility = Visibility.Visible;
            else
                this.btnShowTrade.Visibility = Visibility.Collapsed;
            // 行情面板
            if (COM.Model.GlobalData.QuoteBtnIsVisble)
                this.btnShowHq.Visibility = Visibility.Visible;
            else
                this.btnShowHq.Visibility = Visibility.Collapsed;
            // 联系我们
            if (COM.Model.GlobalData.ContactBtnIsVisble)
                this.btnShowAgree.Visibility = Visibility.Visible;
            else
                this.btnShowAgree.Visibility = Visibility.Collapsed;

            // SubscribeMessages runs here and again at the end of ReLoginMethod.
            this.SubscribeMessages();
            isBrowshMarket = isbrowshmarket;
            // The quote grid starts at the configured height, and that height is saved as the
            // value to restore to; the trade grid takes all remaining space as one star unit.
            optianlGrid.Height=new GridLength(COM.Model.GlobalData.QuotePanelHeight);
            //初始化自选股按钮最小高度
            optianlGridMinHeight = optianlGrid.MinHeight;
            //初始化自选股行高
            optianlGridSavedHeight = optianlGrid.Height;
            //初始化交易股按钮高度
            tradeGrid.Height = new GridLength(1, GridUnitType.Star);
            tradeDefaultHeight = tradeGrid.Height;
            // Stores the window's creation time in the Tag of dateTime before DateTimeIntial runs.
            dateTime.Tag = System.DateTime.Now;
            //订阅自定义事件

            UcfContext.T2.OnClose -= OnT2Closed;
            // Each handler is removed before it is added, so creating another window or running
            // this code again leaves one subscription on these static events, not duplicates.
            UcfContext.T2.OnRegister -= OnT2Registered;
            UcfContext.T2.OnClose += OnT2Closed;
            UcfContext.T2.OnRegister += OnT2Registered;
            //股票报价订阅
            QuoteService.OnConnectFail -= OnQuoteConnectFailed;
            QuoteService.OnConnectSuccess -= OnQuoteConnected;
            // A failed quote connection goes to OnQuoteConnectFailed; a successful one goes to
            // both OnQuoteConnected and onConnectSuccess, which is added further down.
            QuoteService.OnConnectFail += OnQuoteConnectFailed;
            QuoteService.OnConnectSuccess += OnQuoteConnected;
            //行情页面切换股票
            Database.OnQuoteStockChangeEvent -= OnQuoteStockChanged;
            Database.OnQuoteStockChangeEvent += OnQuoteStockChanged;

            LoadMenus();

            GlobalData.OnAccountChange -= OnAccountChanged;
            GlobalData.OnAccountChange += OnAccountChanged;

            LoadingHelper.OnBusyChanged -= OnBusyChanged;
            LoadingHelper.OnBusyChanged += OnBusyChanged;

            H5ServiceCaller.OnServerInfoChanged -= ServerInit_Success;
            H5ServiceCaller.OnServerInfoChanged += ServerInit_Success;

            QuoteService.OnConnectSuccess -= onConnectSuccess;
            QuoteService.OnConnectSuccess += onConnectSuccess;

            // Registers this window with the event aggregator as IHandle<String> and IHandle<int>,
            // so published strings and ints reach its Handle methods.
            UcfContext.EventAggregator.Subscribe(this);

            this.DateTimeIntial();
            // GetTradeStatus queries the first T2 market; if the market list is still empty at
            // this point, the status label only shows the fallback text.
            GetTradeStatus();
            this.Loaded -= OnWindowLoaded;
            this.Loaded += OnWindowLoaded;
            marqueeDuration = SetMarqueeDuration();
            this.InitializeLockAndQuotes();
            // In browse-market mode InitializeLockAndQuotes has already selected menu 11116, so
            // the first market menu is opened only otherwise.
            if (!isbrowshmarket)
                this.MainMenuChanged(COM.XmlOperate.XmlGrobal.marketBelongList[0].MenuID);
            //T2 显示F1画线
            if (COM.XmlOperate.XmlGrobal.OrdRansact[StringTable.Get(4030)]["TQDT2OPEN"])
                this.bt_FOne.Visibility = Visibility.Visible;
            else
                this.bt_FOne.Visibility = Visibility.Collapsed;
        }

        #endregion

        #region 交易状态

        /// <summary>
        /// 查询当前市场的交易状态
        /// </summary>
        private void GetTradeStatus()
        {
            // Only the first T2 market id is used; with no markets, or when
            // T2Operate.GetTradeStatus returns false, the label gets the fallback text and no
            // reply is expected.
            string marketId = "";
            if (SnapShotCaches.Instance.T2MarketIdList.Count > 0)
            {
                marketId = SnapShotCaches.Instance.T2MarketIdList[0];
            }
            if (marketId == "")
            {
                lbTradeStatus.Text = StringTable.Get(4130);
                return;
            }
            if (!T2Operate.GetTradeStatus(marketId, new OnReceivedDataTableDelegate(OnTradeStatusReceived)))
            {
                lbTradeStatus.Text = StringTable.Get(4130);
            }
        }

        /// <summary>
        /// 交易状态查询应答
        /// </summary>
        private void OnTradeStatusReceived(IT2ESBMessage message, DataTable dataTable)
        {
            // The context starts with the fallback status text, but a null table returns before
            // anything is shown, leaving the label unchanged.
            TradeStatusContext context = new TradeStatusContext();
            context.Host = this;
            context.status = StringTable.Get(4130);
            if (dataTable == null)
            {
                return;
            }
            // Only the first row is read, and the label is updated only when the status column
            // exists and is non-empty; otherwise the previous text stays.
            if (dataTable.Rows.Count > 0)
            {
                TradeStatusRow statusRow = new TradeStatusRow();
                statusRow.State = context;
                statusRow.Row = dataTable.Rows[0];
                string column = StringTable.Get(4138);
                if (dataTable.Columns.Contains(column) && statusRow.Row[column].ToString() != "")
                {
                    // Invoke blocks the reply thread until the UI thread has run
                    // UpdateStatusLabel.
                    Dispatcher.Invoke(new Action(statusRow.UpdateStatusLabel), new object[0]);
                }
            }
        }

        #endregion

        #region 资金登录相关操作
        public void GetStockByStockXMLIn()
        {
            // For each saved watch-list plate, each entry is matched to the live Stock object in
            // the snapshot cache by quote type code and then by code; entries whose type is not
            // cached or whose code is not found are dropped without notice.
            foreach (KeyValuePair<string, List<COM.Model.StockXMLIn>> keyValuePair in COM.XmlOperate.XmlGrobal.GB_OptionalPlate)
            {
                string plateName = keyValuePair.Key;
                System.Collections.ObjectModel.ObservableCollection<COM.Model.Stock> stocks = new System.Collections.ObjectModel.ObservableCollection<COM.Model.Stock>();
                foreach (COM.Model.StockXMLIn stockxml in keyValuePair.Value)
                {
                    if (SnapShotCaches.Instance.AllsnapshotList.ContainsKey(stockxml.HqTypeCode))
                    {
                        COM.Model.Stock s = SnapShotCaches.Instance.AllsnapshotList[stockxml.HqTypeCode].Where(t1 => t1.ProdCode == stockxml.ProdCode).FirstOrDefault();
                        if (s != null)
                        {
                            stocks.Add(s);
                        }
                    }
                }
            
                // A plate already in OptionStockList is kept as it is, so calling this again adds
                // only new plate names and never refreshes existing lists.
                if(!DB.Database.Database.OptionStockList.ContainsKey(plateName))
                    DB.Database.Database.OptionStockList.Add(plateName, stocks);
            }
        }
        #endregion

        #region 资金登录界面前后的窗口设置

        /// <summary>
        /// Called from the constructor and from ReLoginMethod, so every step must cope with running
        /// twice: handlers are detached before they are attached, and StartHeartbeat reuses an
        /// existing timer.
        /// </summary>
        private void InitializeLockAndQuotes()
        {
            if (!isBrowshMarket)
            {
                //初始化行情
                quotaMain.InitialQuotions();

                {//初始化空闲锁定时间
                    HSUCF.Tools.LockWindowService.AutoLockTimeout = 36000;
                    string outContent = "36000";
                    //操作系统是否设置了系统参数（系统参数那边有值的时候读系统参数 没有的时候再读公告中配置的值）
                    if (XmlGrobal.OperateSystem.ContainsKey(StringTable.Get(4188)))
                    {
                        outContent = XmlGrobal.OperateSystem[StringTable.Get(4188)];
                    }

                    // The system setting is used when present, else 36000; an empty value also
                    // falls back to 36000, but a non-numeric or negative string makes
                    // Convert.ToUInt32 throw.
                    uint lockTimeout = string.IsNullOrEmpty(outContent) ? 36000U : Convert.ToUInt32(outContent);

                    HSUCF.Tools.LockWindowService.AutoLockEvent -= OnAutoLock;
                    HSUCF.Tools.LockWindowService.AutoLockEvent += OnAutoLock;

                    HSUCF.Tools.LockWindowService.AutoLockTimeout = lockTimeout;

                    // AutoLock turns idle locking on, while ActiveLockWindow set to false keeps
                    // the window unlocked at start-up.
                    HSUCF.Tools.LockWindowService.AutoLock = true;

                    HSUCF.Tools.LockWindowService.ActiveLockWindow = false; //打开程序不锁定

                    HSUCF.Tools.LockWindowService.LockWindowCloseEvent -= OnLockWindowClosing;
                    HSUCF.Tools.LockWindowService.LockWindowCloseEvent += OnLockWindowClosing;
                }
                //获取在线通知
                this.latestNotifyId = COM.XmlOperate.LatestNotifyIdSetter.Get();

                {//初始化刷新间隔
                    string outContent = "30";
                    //操作系统是否设置了系统参数（系统参数那边有值的时候读系统参数 没有的时候再读公告中配置的值）
                    if (XmlGrobal.OperateSystem.ContainsKey(StringTable.Get(4220)))
                    {
                        outContent = XmlGrobal.OperateSystem[StringTable.Get(4220)];
                    }

                    // Same fallback pattern as the lock timeout: the system value if set, 30 if
                    // empty; the result is stored in refreshIntervalSeconds.
                    int refreshSecond = string.IsNullOrEmpty(outContent) ? 30 : Convert.ToInt32(outContent);

                    this.refreshIntervalSeconds = refreshSecond;
                }
                //初始化心跳线程
                this.StartHeartbeat();
            }
            else
            {
                // Browse-market mode skips quotes, auto-lock and the heartbeat, and goes straight
                // to menu 11116.
                DB.Database.Database.CurMainMenuID = Const.BROWSE_QUOTE;
                MainMenuChanged(Const.BROWSE_QUOTE);
            }
        }

        #region ReLogin

        public void ReLoginMethod()
        {
            // Repeats the lock and quote setup, hides the lock screen and rebuilds the quote grid
            // before the account-dependent parts are restored.
            InitializeLockAndQuotes();
            //隐藏锁定界面
            this.Unlock();
            quotaMain.InitialQuotaGrid();

            //刷新协议状态
            if (!string.IsNullOrEmpty(COM.Model.GlobalData.Account))
            {
                // Agreement status is refreshed only when an account is set; the results come back
                // through OnOpenAgreementsReceived.
                AgreementLoader agreementLoader = new AgreementLoader(new Action<List<AgreementItem>, string>(OnOpenAgreementsReceived));
                agreementLoader.RefreshPactStatus();
            }

            //资金栏重置为空
            if (meldaLia != null)
            {
                // The account bar is reset first and refreshed again only when an account is set.
                meldaLia.refershAccount();
            }
            //右上角客户名称图片显示
            if (!string.IsNullOrEmpty(COM.Model.GlobalData.Account))
            {
                if (meldaLia != null)
                {
                    meldaLia.RefreshCur();
                }
            }
            if (!isBrowshMarket)
            {
                // Remembers the quote stock currently shown, restores the trading controls and
                // opens the first market menu.
                browshLastStock = DB.Database.Database.QuoteStock;
                this.btnSet.Visibility = Visibility.Visible;
                this.btnLock.Visibility = Visibility.Visible;
                this.btnEMail.Visibility = Visibility.Visible;
                this.sp_BuySell.Visibility = Visibility.Visible;
                MainMenuChanged(XmlGrobal.marketBelongList[0].MenuID);
            }
            else
            {
                // Browse-market mode hides btnSet, btnLock, btnEMail, sp_BuySell and bt_Cancel and
                // brings the quote grid of menu 11116 to the front.
                this.btnSet.Visibility = Visibility.Collapsed;
                this.btnLock.Visibility = Visibility.Collapsed;
                this.btnEMail.Visibility = Visibility.Collapsed;
                this.sp_BuySell.Visibility = Visibility.Collapsed;
                this.bt_Cancel.Visibility = Visibility.Collapsed;
                DB.Database.Database.CurMainMenuID = Const.BROWSE_QUOTE;
                quotaMain.SetZindexMaxQuotaGrid(Const.BROWSE_QUOTE, ShowQuickBuy, ShowQuickSell);
            }
            // Only when a text block was found before is it looked up again by the name "QuickLogin"
            // in the visual tree and set to the current user's account.
            if (this.accountNameBlock != null)
            {
                accountNameBlock = TreeHelper.FindChild<TextBlock>(this, "QuickLogin");
                accountNameBlock.Text = COM.Model.GlobalData.CurrentUser.Account;
            }
            this.SubscribeMessages();
        }
        #endregion

        private void OnBusyChanged(bool isBusy)
        {
            // When called from another thread, the changes go through a blocking
            // Dispatcher.Invoke, so both branches apply the same three changes on the UI thread.
            if (!this.CheckAccess())
            {
                Dispatcher.Invoke(new Action(() =>
                    {
                        this.pgrLoading.Visibility = isBusy ? Visibility.Visible : Visibility.Collapsed;
                        this.MinWind.Cursor = isBusy ? Cursors.Wait : Cursors.Arrow;

                        this.isIdle = !isBusy;
                    }), null);
            }
            else
            {
                this.pgrLoading.Visibility = isBusy ? Visibility.Visible : Visibility.Collapsed;
                this.MinWind.Cursor = isBusy ? Cursors.Wait : Cursors.Arrow;

                this.isIdle = !isBusy;
            }
        }
        #endregion

        #region 帐户活动状态改变
        /// <summary>
        /// 账户活动状态改变
        /// </summary>
        /// <param name="account"></param>
        void OnAccountChanged(string account)
        {
            // SetCurrentUser runs for every change; an empty account also reopens the trend panel
            // unless the layout already has it open.
            SetCurrentUser(account);
            if (account == string.Empty && COM.Layout.LayoutOperation.CurLayout.IsTrendOpen != COM.Layout.LayoutOperation.TrendState.Open)
            ShowTrendPanel();
        }

        #endregion

        #region 设置心跳定时器Elapsed事件

        private void StartHeartbeat()
        {
            // The timer is created once and reused, so later calls only restart it; the interval
            // is PrivirioConfig.HeartInterval seconds in milliseconds, for example 30 gives 30000.
            if (this.heartbeatTimer == null)
            {
                this.heartbeatTimer = new System.Timers.Timer();
                this.heartbeatTimer.Enabled = true;
                this.heartbeatTimer.Interval = COM.Model.PrivirioConfig.HeartInterval * 1000;
                this.heartbeatTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnHeartbeatElapsed);
            }
            this.heartbeatTimer.Start();
        }

        void OnHeartbeatElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // A failed server check is ignored while T2 still reports a connection; otherwise the
            // disconnect is logged and Relogin is called, except while GlobalData.IsLock is set.
            if (!COM.Model.GlobalData.CheckServeStatus())
            {
                if (HSUCF.WPF.Core.UcfContext.T2.Connected)
                    return;
                string info = "您的账户：" + COM.Model.GlobalData.Account + "已断开连接";
                HSUCF.WPF.Core.UcfContext.LogInfo("心跳线程检测到：" + info,null);
                
                if (!COM.Model.GlobalData.IsLock)
                {
                    Relogin(info);
                }
            }
        }

        #endregion

        #region 查询公告通知

        /// <summary>
        /// 公告数据应答
        /// </summary>
        private void OnSysNoticeListReceived(IT2ESBMessage message, DataTable dataTable)
        {
            NoticeContext context = new NoticeContext();
            context.Host = this;
            // Returns without building a notice list when there are no rows, when the packed field
            // is DBNull or when the buffer is null.
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                return;
            }
            Convert.ToInt32(dataTable.Rows[0][StringTable.Get(4336)]);
            object packed = dataTable.Rows[0][StringTable.Get(4360)];
            if (packed == DBNull.Value)
            {
                return;
            }
            byte[] buffer = (byte[])packed;
            if (buffer == null)
            {
                return;
            }
            // The packed field holds a nested T2 message; it is unpacked into a table, and the
            // notice list is built later on the UI thread through BeginInvoke, which does not
            // block this thread.
            IT2UnPacker unPacker = new T2UnPacker(buffer);
            context.dtNotice = unPacker.ToDataTable((List<string>)null);
            Dispatcher.BeginInvoke(new Action(context.BuildNoticeList), new object[0]);
        }

        /// <summary>
        /// 生成滚动公告条目
        /// </summary>
        private TextBlock CreateNewsTextBlock(COM.Model.NewsList news)
        {
            // Each entry keeps its NewsList in Tag so OpenNoticeDialog can tell which notice was
            // clicked; the foreground is a resource reference, so it follows later changes to that
            // resource.
            TextBlock textBlock = new TextBlock() { Text = string.Format(StringTable.Get(4396), news.NoticeTitle), Tag = news };
            textBlock.SetResourceReference(TextBlock.ForegroundProperty, StringTable.Get(4418));
            textBlock.MouseLeftButtonDown += OpenNoticeDialog;
            textBlock.MouseEnter += SetHandCursor;
            textBlock.MouseLeave += SetArrowCursor;
            return textBlock;
        }

        #endregion

        #region 锁定

        /// <summary>
        /// 空闲自动锁定
        /// </summary>
        private void OnAutoLock(object sender, AutoLockEventArgs e)
        {
            // Marks the window as locked, then locks all trade panels only if the current main
            // menu is a child of the first menu root; that lock runs synchronously on the UI
            // thread.
            IsUnlockedState = false;
            if (COM.XmlOperate.XmlGrobal.GB_menuInfoList != null)
            {
                foreach (COM.Model.MenuInfo menu in COM.XmlOperate.XmlGrobal.GB_menuInfoList[0].Children)
                {
                    if (DB.Database.Database.CurMainMenuID == menu.ID)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(CachedCallbacks.Instance.LockAllTradeAction), new object[0]);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 锁定窗口关闭确认
        /// </summary>
        private void OnLockWindowClosing(object sender, CancelEventArgs e)
        {
            // Answering No cancels the close and keeps the lock window open; Yes marks the logout
            // as confirmed and saves all settings before the close goes on.
            if (UIElementHelper.ShowWarning(COM.XmlOperate.XmlGrobal.GB_MessageBoxDic[StringTable.Get(4456)], MessageBoxButton.YesNo, this) == MessageBoxResult.No)
            {
                e.Cancel = true;
                return;
            }
            isLogoutConfirmed = true;
            SaveAllSettings();
        }

        #endregion

        #region 行情切换股票

        /// <summary>
        /// 行情页面切换股票时更新交易时段
        /// </summary>
        private void OnQuoteStockChanged(COM.Model.Stock stock, EventArgs e)
        {
            if (stock == null)
            {
                return;
            }
            // The market key is the text before the first '.' of the quote type code, for example
            // "A.B" gives "A", and it is compared with each market's FinanceMic.
            string financeMic = stock.HqTypeCode.Split('.').First();
            foreach (MarketInfo market in SnapShotCaches.Instance.AllmarketList)
            {
                if (market.FinanceMic == financeMic)
                {
                    // Trade sections come from the first quote type group of the first matching
                    // market; if no market matches, the previous sections stay, and
                    // UpdateTradeStatus runs either way.
                    tradeSections = market.HQTypeGroup[0].TradeSectionGroup;
                    break;
                }
            }
            UpdateTradeStatus();
        }

        #endregion

        #region 回调上下文

        /// <summary>
        /// 交易状态查询应答的上下文
        /// </summary>
        private class TradeStatusContext
        {
            public MainWnd Host;
            public string status;
        }

        /// <summary>
        /// 交易状态应答的一行
        /// </summary>
        private class TradeStatusRow
        {
            public TradeStatusContext State;
            public DataRow Row;

            /// <summary>
            /// 在界面线程上显示交易状态
            /// </summary>
            public void UpdateStatusLabel()
            {
                State.Host.lbTradeStatus.Text = Row[StringTable.Get(4138)].ToString();
            }
        }

        /// <summary>
        /// 系统公告应答的上下文
        /// </summary>
        private class NoticeContext
        {
            public MainWnd Host;
            public DataTable dtNotice;

            /// <summary>
            /// 在界面线程上用公告生成资讯列表，状态栏从第一条开始轮流显示
            /// </summary>
            public void BuildNoticeList()
            {
                List<COM.Model.NewsList> news = new List<COM.Model.NewsList>();
                if (dtNotice != null)
                {
                    foreach (DataRow row in dtNotice.Rows)
                    {
                        news.Add(new COM.Model.NewsList
                        {
                            NoticeCode = row["code"].ToString(),
                            NoticeTitle = row["title"].ToString(),
                            NoticeType = row["type"].ToString(),
                            GmtModify = row["gmtcreate"].ToString()
                        });
                    }
                }
                Host.NewsItems = news;
                Host.newsIndex = 0;
            }
        }

        /// <summary>
        /// 缓存的回调
        /// </summary>
        private class CachedCallbacks
        {
            public static readonly CachedCallbacks Instance = new CachedCallbacks();

            /// <summary>
            /// 锁定全部交易面板
            /// </summary>
            public readonly Action LockAllTradeAction = () => LoadingHelper.LockAllTrade(string.Empty);
        }

        #endregion
    }
}
