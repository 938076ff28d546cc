/*
 * Runs the terminal's main screen. The accordion menu and a configurable hotkey button bar each
 * pick a page ID, and ChangeContinousFrmeContent handles the switch: it unloads the old page,
 * loads the new one, rebuilds or hides the filter bar, and hands the control to AsyncPageLoader,
 * which puts it into the content host and then fires OnPageLoaded. Three floating order windows
 * (pgHEntrust, pgHArbiEntrust, f3Entrust) are kept mutually exclusive, because each Show method
 * closes the other two first. LocalData.curHoriPage records which window or page was last in use,
 * so later calls can reopen the right one. Pushed messages are parsed into tables for the response
 * pane. Lock closes any open order window and remembers it, and UnLock reopens it.
 */
namespace Privirio.MeldaLia.Main
{
    using COM.Interface;
    using COM.Model;
    using COM.T2.TradeCore;
    using Privirio.MeldaLia.Common;
    using Privirio.MeldaLia.EntrustTrade;
    using Privirio.MeldaLia.EntrustTrade.Trade;
    using EControl.Util;
    using HSUCF.WPF.Core;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using HSUCF.Communication;
    using HSUCF.WPF.Controls;
    using Microsoft.Win32;
    using PRIVIRIO.Controls.ContrlOperate;
    using PRIVIRIO.Controls;
    using PRIVIRIO.Controls.UIHelp;
    using PRIVIRIO.Controls.Dialog.View;
    using COM.Layout;
    using System.Diagnostics;
    using COM.XmlOperate;
    using COM.T2;
    using Caching;

    /// <summary>
    /// Interaction logic for MeldaLiaMain.xaml
    /// </summary>
    [TradePartExportInfo(typeof(ITradeMain), ID = 10)]
    public partial class MeldaLiaMain : UserControl, ITradePartFunc, ITradeMain, IHandle<EntrustModel>
    {
        #region 变量定义
        /// <summary>
        /// ScrollViewer inside the accordion's template. Menu_Loaded looks it up once; the arrow
        /// buttons and Scroll_ScrollChanged do nothing while it is null.
        /// </summary>
        private ScrollViewer scroll;
        public delegate void TradeMax();
        /// <summary>
        /// Callback run by the minimize button and also handed to the lock view when that view is
        /// first built; the button checks it for null before calling.
        /// </summary>
        public Action Mintrade;

        /// <summary>
        /// Callback run by the maximize button; SizeChange runs after it so the icon reflects the
        /// new layout state.
        /// </summary>
        public TradeMax MaxTrade;
        public delegate void TradeMin();
        /// <summary>
        /// 当前功能菜单窗口实例
        /// </summary>
        private UserControl curMenuUc;
        // 当前菜单
        private string curMenu = "";
        /// <summary>
        /// 当前功能菜单编号
        /// </summary>
        private string curUcID = PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl;
        /// <summary>
        /// Page ID last requested. It is set at the start of ChangeContinousFrmeContent and in
        /// MenuHyperlink_Click, while curMenu is set only when a switch finishes, so the two can
        /// differ during a switch.
        /// </summary>
        public string CurUcID
        {
            get { return curUcID; }
        }
        /// <summary>
        /// Captured from the accordion's background in the constructor.
        /// </summary>
        private Brush selectedBrush;
        /// <summary>
        /// 功能页面集合
        /// </summary>
        private Dictionary<string, UserControl> pages = new Dictionary<string, UserControl>();

        /// <summary>
        /// 是否最大化
        /// </summary>
        private bool isMax;

        /// <summary>
        /// 主菜单是否收起
        /// </summary>
        private bool isHideMenuX;

        /// <summary>
        /// 功能菜单按钮集合
        /// </summary>
        private List<HsButton> BtnCollection = new List<HsButton>();

        /// <summary>
        /// 功能菜单设置功能
        /// </summary>
        private PRIVIRIO.Controls.Dialog.frmFuncMenuSet frmMenuSet = new PRIVIRIO.Controls.Dialog.frmFuncMenuSet();

        /// <summary>
        /// Normal order window. ShowHEntrust replaces it with a new instance whenever it is
        /// collapsed or fails to show, so a reference kept elsewhere may point at a closed window.
        /// Each new instance gets the same delegate wiring as the constructor.
        /// </summary>
        public PgHorizontalEntrust pgHEntrust;

        /// <summary>
        /// Arbitrage order window; ShowHAbrEntrust replaces it the same way ShowHEntrust replaces
        /// the normal one.
        /// </summary>
        public PgHorizontalArbitrageEntrust pgHArbiEntrust = new PgHorizontalArbitrageEntrust();

        /// <summary>
        /// Quick order window. f3Entrust_NewOrder can set it to null, which is why most callers
        /// test it before use.
        /// </summary>
        private fmF3Entrust f3Entrust = new fmF3Entrust();

        /// <summary>
        /// 功能页面异步加载
        /// </summary>
        private AsyncPageLoader pageLoader;
        /// <summary>
        /// Time of the last pushed message handled while the StockOrd option is on.
        /// OnPubMessageHandler measures the gap to it to decide whether to refresh prices.
        /// </summary>
        private DateTime lastPushTime;

        /// <summary>
        /// 是否锁屏
        /// </summary>
        private bool IsLock = false;
        /// <summary>
        /// Lock view. It is built on the first Lock and reused afterwards, being added to and
        /// removed from gridRoot rather than recreated.
        /// </summary>
        PRIVIRIO.Controls.View.CtrlTradeLock lckWindow;

        /// <summary>
        /// 按钮样式
        /// </summary>
        private CornerRadius radius = new CornerRadius(3);
        /// <summary>
        /// Pools for the filter bar's text boxes and extension buttons. ShowFilter resets them
        /// before each rebuild, and the factories in InitTextBoxButton give new objects their
        /// default size and margin.
        /// </summary>
        private ObjectPool<HsTextBox> textBoxPool;
        /// <summary>
        /// Single query button, placed right after the text boxes each time the filter bar is
        /// rebuilt; btnQuery_Click relies on that position.
        /// </summary>
        private Button btnQuery;
        private ObjectPool<Button> buttonPool;
        /// <summary>
        /// Button-bar button currently drawn as selected; SelectedHsBtn restores its plain look
        /// before highlighting another.
        /// </summary>
        private HsButton _lastHsButton;
        /// <summary>
        /// Accordion button currently highlighted by UpdateCurrentMenu.
        /// </summary>
        private ButtonBase menuHyperlink;
        /// <summary>
        /// Last height passed to SegHeight, reused when the page or the root grid changes size.
        /// </summary>
        private double curHeight;
        /// <summary>
        /// 图标边距
        /// </summary>
        private readonly Thickness ImgMargin = new Thickness(5, 0, 5, 3);

        /// <summary>
        /// Page ID of the order window closed by SetLayoutFormLock, or empty when none was open.
        /// RestoreLockedForm and UnLockShowForm reopen the window it names.
        /// </summary>
        string lockingForm = "";

        /// <summary>
        /// Whether the notice column is open; Menu_Loaded and Notice_Click apply it to colNotcic.
        /// </summary>
        public bool isShowNotice = true;
        /// <summary>
        /// Width to restore when the notice column reopens. It is taken from GlobalData.NoticeWidth
        /// in eventInit and again each time the column is collapsed.
        /// </summary>
        int noticeWidth = 0;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public MeldaLiaMain()
        {
            // InitializeComponent must run first, because every step below touches named elements
            // such as btnFuncSet, imgfilter and frmContinuousPage.
            InitializeComponent();
#region 功能菜单
            // The button-bar settings button is shown only when GlobalData.HotSetBtnIsVisble is
            // set.
            if (GlobalData.HotSetBtnIsVisble)
            {
                btnFuncSet.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                btnFuncSet.Visibility = System.Windows.Visibility.Collapsed;
            }
#endregion

#region 加载过滤器图标
            // The filter icon is read from the image folder under the application base directory,
            // so the Uri is an absolute file path.
            string imgUri = AppDomain.CurrentDomain.BaseDirectory + FilePathManager.BaseImgPath + "/filter.png";
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.UriSource = new Uri(imgUri, UriKind.RelativeOrAbsolute);
            bi.EndInit();
            imgfilter.Source = bi;
#endregion
            // The accordion is filled here, but no page is shown until Menu_Loaded runs.
            IniMenu();

            // The loader puts pages into frmContinuousPage. OnPageLoaded runs after each switch
            // that a later switch has not superseded.
            pageLoader = new AsyncPageLoader(frmContinuousPage);

            pageLoader.Completed += new Action(OnPageLoaded);

            // Other parts of the program switch pages by raising TradeContext.Current.framer,
            // which lands in ChangeFrame.
            TradeContext.Current.framer += new Action<string, object>(ChangeFrame);

            selectedBrush = this.menu.Background;

            // Removing the handler before adding it keeps exactly one subscription on the dialog.
            frmMenuSet.ceateFuncMenu -= new PRIVIRIO.Controls.Dialog.CeateFuncMenuDelegate(frmMenuSet_ceateFuncMenu);
            frmMenuSet.ceateFuncMenu += new PRIVIRIO.Controls.Dialog.CeateFuncMenuDelegate(frmMenuSet_ceateFuncMenu);
            // Builds the button bar from the dialog's current list at once, without waiting for
            // the dialog to be opened.
            frmMenuSet_ceateFuncMenu(frmMenuSet.funcMenuList);

            // The inner trade row starts collapsed. Because isHideMenuX is still false,
            // btnMenuHideExShow takes its collapse branch: the side menu starts hidden and the
            // button shows its expand text.
            innerTrade.Height = new GridLength(0);
            SetInnerTradepnlTopHeight(false);
            btnMenuHideExShow();
            // Applies the saved response-row height and notice-column width.
            eventInit();
            
            // Registers this screen with the lock manager under a fixed label, so a global lock or
            // unlock reaches it.
            LoadingHelper.Add2LockerManager(new Tuple<string, ITradePartFunc>("功能区", this));
            // The pools and the query button must exist before any page with a filter is shown.
            InitTextBoxButton();

            // Wires the three order windows. Each one can ask for the quick window; the normal
            // window can also refresh the current page through Refresh and switch to the pre-order
            // page through setPreEntrustBtn. All three push order status to CNAPI_ArrivalOrOut,
            // which has an empty body.
            pgHEntrust = new PgHorizontalEntrust();
            pgHEntrust.showF3Entrust -= new ShowF3EntrustDelegat(f3Entrust_Set);
            pgHEntrust.showF3Entrust += new ShowF3EntrustDelegat(f3Entrust_Set);
            pgHEntrust.refreshEntrust = new refreshEntrustDelegate(Refresh);
            pgHEntrust.tradeVM.OpenPreEntrustPage = new OpenPreEntrustPageDelegate(setPreEntrustBtn);
            pgHEntrust.tradeVM.PushEntrustInfo = new PushEntrustStatusInfoDelegate(CNAPI_ArrivalOrOut);
            pgHArbiEntrust.showF3Entrust -= new ShowF3EntrustDelegat(f3Entrust_Set);
            pgHArbiEntrust.showF3Entrust += new ShowF3EntrustDelegat(f3Entrust_Set);
            pgHArbiEntrust.tradeVM.PushEntrustInfo = new PushEntrustStatusInfoDelegate(CNAPI_ArrivalOrOut);
            f3Entrust.showHorizontalEntrust -= new ShowHorizontalEntrustDelegat(f3Entrust_NewOrder);
            f3Entrust.showHorizontalEntrust += new ShowHorizontalEntrustDelegat(f3Entrust_NewOrder);
            f3Entrust.tradeVM.PushEntrustInfo = new PushEntrustStatusInfoDelegate(CNAPI_ArrivalOrOut);
            f3Entrust.tradeVM.PushEntrustInfo = new PushEntrustStatusInfoDelegate(CNAPI_ArrivalOrOut);

            // 消息注册
            UcfContext.EventAggregator.Subscribe(this);

            //订阅消息
            COM.T2.MCHelper.InitMCSubscriber(MCPubTopic.TRADE_INFO_PUBLISH_TANSACTOR, new OnReceivedPubMsgEventHandler(OnPubMessageHandler));

        }

        /// <summary>
        /// Registers OnPubMessageHandler for the same topic that the constructor's last step
        /// subscribes to.
        /// </summary>
        public void InitMCTradeSub()
        { 
        //订阅消息
            COM.T2.MCHelper.InitMCSubscriber(MCPubTopic.TRADE_INFO_PUBLISH_TANSACTOR, new OnReceivedPubMsgEventHandler(OnPubMessageHandler));
        }

        /// <summary>
        /// H5普通委托返回信息
        /// </summary>
        /// <param name="h5status"></param>
        /// <param name="isOk"></param>
        public void PushHQInfo(string h5status, bool isOk)
        {
            // Adds a status line to the response pane's view model, passing isOk along unchanged.
            ctlResponse.vm.AddResponseHQInfo(h5status, isOk);
        }

        /// <summary>
        /// Receives order status from all three order windows; the body is empty, so the status is
        /// dropped.
        /// </summary>
        void CNAPI_ArrivalOrOut(EntrustModel obj)
        {
        }

        /// <summary>
        /// 综合交易响应消息推送回调 包括委托通知回调
        /// </summary>
        /// <param name="id">MCTopicType主题类型</param>
        /// <param name="value">收到的订阅消息</param>
        /// <param name="e">订阅消息描述信息</param>
        private void OnPubMessageHandler(int id, byte[] value, SubscribeRecvData e)
        {
            // The log lines in this handler are written only when GlobalData.logLever is 1.
            if (GlobalData.logLever == 1)
            {
                UcfContext.LogInfo("------响应消息推送回调 开始解析数据------");
            }
            // MCHelper turns the raw message into a table. A null or empty table ends handling, so
            // nothing is shown and lastPushTime is left unchanged.
            DataTable dt = MCHelper.GetPublishedMsg(id, value, e);
            if (GlobalData.logLever == 1)
            {
                UcfContext.LogInfo("------响应消息推送回调 解析数据成功------");
            }
            if (dt == null || dt.Rows.Count < 1)
            {
                return;
            }
            
            // Only the first row's StreamID and RiskIndicate are logged, but the whole table goes
            // to the response pane.
            var streamid = dt.Rows[0]["StreamID"].ToString() + ": " + dt.Rows[0]["RiskIndicate"].ToString();
            if (GlobalData.logLever == 1)
            {
                UcfContext.LogInfo(streamid);
            }

            // Every non-empty message is shown in the response pane with type HQ, whatever the
            // throttle below decides.
            ctlResponse.Refresh(dt,ResponseMsgType.HQ);
            var ts = DateTime.Now - lastPushTime;
            if (GlobalData.logLever == 1)
            {
                UcfContext.LogInfo("------两次刷新 时间间隔为秒数&毫秒数------" + ts.Seconds + "---" + ts.Milliseconds + "---" + DateTime.Now.ToLongTimeString() + "---" + lastPushTime.ToLongTimeString(), null);
            }
            // The price refresh and the lastPushTime update happen only when the Common/StockOrd
            // option is on.
            if (XmlGrobal.OrdRansact["Common"]["StockOrd"])
            {
                    if (GlobalData.logLever == 1)
                    {
                        UcfContext.LogInfo("------响应消息org----- ------秒数------" + ts.Milliseconds);
                    }
                    // Throttle: a refresh starts if the whole gap exceeds 800 ms. For example, a
                    // gap of 1.2 s refreshes; 0.5 s is skipped. lastPushTime still moves forward on
                    // a skip, so messages that keep arriving under 800 ms apart start no refresh.
                    if (ts.TotalMilliseconds > 800)
                    {
                        // The background thread only posts the work to the dispatcher, so the
                        // refresh itself runs on the UI thread after this handler returns.
                        Thread t = new Thread(() =>
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (GlobalData.logLever == 1)
                                {
                                    UcfContext.LogInfo("------向下查价------" + ts.Milliseconds);
                                }

                                // Refreshes the quick window only if it is visible. A refresh
                                // event is published only when the current page, read from
                                // curUcID, is one of the two that listen for it.
                                if (this.f3Entrust != null && this.f3Entrust.Visibility == Visibility.Visible)
                                {
                                    this.f3Entrust.tradeVM.Refresh();
                                }

                                if (this.curUcID == PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl)
                                {
                                    UcfContext.EventAggregator.Publish<bool>(true, true, "RefreshQuotation", new string[] { "向下查价" });
                                }

                                if (this.curUcID == PrivirioMenuConfig.ExchangedClearingUserControl)
                                {
                                    UcfContext.EventAggregator.Publish<bool>(true, true, "RefreshExchanged", new string[] { "向下查价" });
                                }
                            }));
                        }
                        );
                        t.IsBackground = true;
                        t.Start();
                    }

                // lastPushTime is updated for every non-empty message handled with the option on,
                // whether or not a refresh was started.
                lastPushTime = DateTime.Now;
                return;
            }
        }
        /// <summary>
        /// 交易所响应消息推送回调
        /// </summary>
        /// <param name="id">MCTopicType主题类型</param>
        /// <param name="value">收到的订阅消息</param>
        /// <param name="e">订阅消息描述信息</param>
        private void OnPubMessageHandlerForExChanged(int id, byte[] value, SubscribeRecvData e)
        {
            // Parses like OnPubMessageHandler, but it always logs, shows the table in the response
            // pane with type ES, and has no refresh throttle.
            UcfContext.LogInfo("------ 交易所响应查价数据 刷新开始------");
            DataTable dt = MCHelper.GetPublishedMsg(id, value, e);
            UcfContext.LogInfo("------ 交易所响应查价数据 解析数据成功------");
            if (dt == null || dt.Rows.Count < 1)
            {
                return;
            }
            UcfContext.LogInfo("------交易所响应StreamID:-------" + dt.Rows[0]["StreamID"].ToString());
            ctlResponse.Refresh(dt, ResponseMsgType.ES);

        }
        /// <summary>
        /// 风控响应消息推送回调
        /// </summary>
        /// <param name="id">MCTopicType主题类型</param>
        /// <param name="value">收到的订阅消息</param>
        /// <param name="e">订阅消息描述信息</param>
        private void OnPubMessageHandlerForRisk(int id, byte[] value, SubscribeRecvData e)
        {
            // Same flow as the exchange handler, but the table is shown with type RW.
            UcfContext.LogInfo("------风控响应查价数据------解析数据开始");
            DataTable dt = MCHelper.GetPublishedMsg(id, value, e);
            UcfContext.LogInfo("------风控响应查价数据------解析数据成功");
            if (dt == null || dt.Rows.Count < 1)
            {
                return;
            }
            UcfContext.LogInfo("------风控响应查价数据StreamID:-------" + dt.Rows[0]["StreamID"].ToString() + "：" + dt.Rows[0]["StreamID"].ToString());
            ctlResponse.Refresh(dt, ResponseMsgType.RW);
        }       

        #region H5交易方法
        #region 横向普通委托
        /// <summary>
        /// 初始化横向委托界面控制变量是是否显示扩展区域
        /// </summary>
        void eventInit()
        {
            // If reading the config throws, the flag falls back to false. The row and column then
            // keep their XAML sizes of 100 and 200, because the size lines come after the config
            // read.
            try
            {
                GlobalData.IsShowHorizontalExpEntrust = XmlGrobal.OrdRansact["Common"]["IsShowHorizontalExpEntrust"];
                rowRespons.Height = new GridLength(GlobalData.ResponsHeight);
                colNotcic.Width = new GridLength(GlobalData.NoticeWidth);
                // noticeWidth starts from the same saved value, so the first reopen through
                // Notice_Click restores it.
                noticeWidth = GlobalData.NoticeWidth;
            }
            catch (Exception)
            {
                GlobalData.IsShowHorizontalExpEntrust = false;
            }
        }
        /// <summary>
        /// 查询并且下单
        /// </summary>
        /// <param name="isOpen"></param>
        private void setPreEntrustBtn(bool isOpen)
        {
            // true switches to the pre-order page and false to the default quote page. The content
            // switch is skipped when that page is already current, but the bar button and
            // accordion highlight are always refreshed.
            if (isOpen)
            {
                if (curUcID != PrivirioMenuConfig.PreEntrustUserControl)
                    ChangeContinousFrmeContent(PrivirioMenuConfig.PreEntrustUserControl);
                PreVisible(PrivirioMenuConfig.PreEntrustUserControl);
                SelectedBtn(PrivirioMenuConfig.PreEntrustUserControl);
            }
            else
            {
                if (curUcID != PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl)
                    ChangeContinousFrmeContent(PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl);
                PreVisible(PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl);
                SelectedBtn(PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// 页面加载完成后延迟加载数据
        /// </summary>
        private void OnPageLoaded()
        {
            // Runs after AsyncPageLoader has set the page. Only a page whose DataContext
            // implements IDelayLoad gets a delayed data load.
            UserControl child = frmContinuousPage.Content as UserControl;
            if (child == null)
            {
                return;
            }
            IDelayLoad loader = child.DataContext as IDelayLoad;
            if (loader != null)
            {
                // One-shot timer: LoadData runs once, 500 ms later, on a thread-pool thread, and
                // the period of -1 means it does not repeat. The page has time to render first,
                // but LoadData must not touch UI elements directly.
                System.Threading.Timer timer = new System.Threading.Timer(state => loader.LoadData());
                timer.Change(500, -1);
            }
        }

        /// <summary>
        /// 功能切换
        /// </summary>
        /// <param name="path">功能页面标识</param>
        /// <param name="data">传过去的数据</param>
        void ChangeFrame(string path, object data)
        {
            // 如果菜单路径不相同
            if (curMenu != path)
            {
                // 切换菜单
                ChangeContinousFrmeContent(path);
                // A new page is switched in, then the bar button and the accordion entry are
                // highlighted. The check compares against curMenu, which changes only when a
                // switch finishes.
                PreVisible(path);
                SelectedBtn(path);
            }
            else
            {
                // The same page is not reloaded; the data goes to Refresh, which hands it to the
                // page and refreshes it.
                Refresh(data);
            }
        }

        /// <summary>
        /// 设置当前交易子页标识
        /// </summary>
        /// <param name="pageFlag">当前交易子页标识</param>
        public void setCurPage(string pageFlag)
        {
            // 归类到整体下单界面
            if (pageFlag == PrivirioMenuConfig.ChargeEntrustUserControl)
            {
                // Maps the three order page IDs to HPage values. Any other ID leaves
                // LocalData.curHoriPage as it was.
                LocalData.curHoriPage = HPage.NormalEntrust;
            }
            else if (pageFlag == PrivirioMenuConfig.F3EntrustUserControl)
            {
                LocalData.curHoriPage = HPage.QuickEntrust;
            }
            else if (pageFlag == PrivirioMenuConfig.BatchOrderUserControl)
            {
                LocalData.curHoriPage = HPage.ArbitEntrust;
            }
        }

        /// <summary>
        /// 从横向委托返回到该界面
        /// </summary>
        /// <param name="isShow"></param>
        public void OpenOrCloseCurEntrust(bool isShow)
        {
            // true reopens the window that matches LocalData.curHoriPage. false collapses the
            // inner trade row and closes whichever order windows are visible.
            if (isShow)
            {
                // Clearing isHideMenuX makes the btnMenuHideExShow calls below take their collapse
                // branch, so reopening an order window always hides the side menu.
                isHideMenuX = false;

                // Arbitrage: btnNormalArbiEntrust_Click switches the main area to the exchange
                // clearing page, then the window opens and its stock field gets focus.
                if (LocalData.curHoriPage == HPage.ArbitEntrust)
                { 
                    // 新建委托
                    btnNormalArbiEntrust_Click(null, null);
                    ShowHAbrEntrust();
                    btnMenuHideExShow();
                    pgHArbiEntrust.Activate();
                    pgHArbiEntrust.SetStockFocus();
                }
                else if (LocalData.curHoriPage == HPage.NormalEntrust)
                {
                    // 委托查询
                    btnMenuHideExShow();
                    // Normal: the main page is chosen from the window's IsPreBuy before the window
                    // is shown.
                    setPreEntrustBtn(this.pgHEntrust.tradeVM.IsPreBuy);
                    ShowHEntrust();
                }
                else if (LocalData.curHoriPage == HPage.QuickEntrust)
                {
                    // 快速委托
                    if (pgHEntrust!=null)
                    {
                        // Quick: the other two windows are closed before f3Entrust_Set, and the
                        // inner row is collapsed afterwards.
                        if (pgHEntrust.IsActive || pgHEntrust.Visibility == Visibility.Visible)
                        {
                            pgHEntrust.Close();
                        }
                    }
                    if (pgHArbiEntrust != null)
                    {
                        if (pgHArbiEntrust.IsActive || pgHArbiEntrust.Visibility == Visibility.Visible)
                        {
                            pgHArbiEntrust.Close();
                        }
                    }
                    f3Entrust_Set();
                    isHideMenuX = false;
                    innerTrade.Height = new GridLength(0);
                    SetInnerTradepnlTopHeight(false);
                }
            }
            else
            {
                isHideMenuX = false;

                innerTrade.Height = new GridLength(0);
                SetInnerTradepnlTopHeight(false);
                // Each visible window is recorded in GlobalData.lastPageType before it closes. The
                // checks run normal, then arbitrage, then quick, so when several windows are
                // visible the last one checked is the one recorded.
                if (pgHEntrust != null)
                {
                    if (pgHEntrust.IsActive || pgHEntrust.Visibility == Visibility.Visible)
                    {
                        GlobalData.lastPageType = PrivirioMenuConfig.ChargeEntrustUserControl;
                        pgHEntrust.Close();
                    }
                }
                if (pgHArbiEntrust != null)
                {
                    if (pgHArbiEntrust.IsActive || pgHArbiEntrust.Visibility == Visibility.Visible)
                    {
                        GlobalData.lastPageType = PrivirioMenuConfig.BatchOrderUserControl;
                        pgHArbiEntrust.Close();
                    }
                }
                if (f3Entrust != null)
                {
                    if (f3Entrust.IsActive || f3Entrust.Visibility == Visibility.Visible)
                    {
                        GlobalData.lastPageType = PrivirioMenuConfig.F3EntrustUserControl;
                        f3Entrust.Close();
                    }
                }
            }
        }
        public void CloseEntrust()
        {
            if (pgHEntrust != null)
            {
                if (pgHEntrust.IsActive || pgHEntrust.Visibility == Visibility.Visible)
                {
                    pgHEntrust.Close();
                }
            }
            if (pgHArbiEntrust != null)
            {
                if (pgHArbiEntrust.IsActive || pgHArbiEntrust.Visibility == Visibility.Visible)
                {
                    pgHArbiEntrust.Close();
                }
            }
            if (f3Entrust != null)
            {
                if (f3Entrust.IsActive || f3Entrust.Visibility == Visibility.Visible)
                {
                    f3Entrust.Close();
                }
            }
        }
        /// <summary>
        /// 打开或者关闭横向委托界面
        /// </summary>
        /// <param name="isShow"></param>
        public void OpenOrCloseHorizontalEntrust(bool isShow)
        {
            // Builds the normal window if none exists yet.
            if (pgHEntrust == null)
            {
                pgHEntrust = new PgHorizontalEntrust();
            }
            if (isShow)
            {
                isHideMenuX = false;
                // With the expansion option on, the inner row is 130 high and the window shows its
                // extra area; otherwise the row takes LocalData.pnlHeight.
                if (GlobalData.IsShowHorizontalExpEntrust)
                {
                    pgHEntrust.tradeVM.IsShowExpendInfo = Visibility.Visible;
                    innerTrade.Height = new GridLength(130);
                    SetInnerTradepnlTopHeight(true);
                }
                else
                {
                    pgHEntrust.tradeVM.IsShowExpendInfo = Visibility.Collapsed;
                    innerTrade.Height = new GridLength(LocalData.pnlHeight);
                    SetInnerTradepnlTopHeight(true);
                }

                GlobalData.IsShowHorizontalEntrust = true;
                GlobalData.IsShowHorizontalArbitageEntrust = false;
                pgHEntrust.Visibility = System.Windows.Visibility.Visible;
                // ShowDialog is modal and returns only after the window closes, so the side-menu
                // collapse below runs after that.
                pgHEntrust.ShowDialog();
            }
            else
            {
                // Hiding collapses the inner row and the window but does not close the window.
                isHideMenuX = false;
                innerTrade.Height = new GridLength(0);
                SetInnerTradepnlTopHeight(false);
                GlobalData.IsShowHorizontalEntrust = false;
                pgHEntrust.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (isShow)
            {
                btnMenuHideExShow();
            }
        }

        /// <summary>
        /// 是否锁屏
        /// </summary>
        public bool IsLocked
        {
            get { return this.IsLock; }
        }

        /// <summary>
        /// 设置锁屏状态
        /// </summary>
        public void Lock(string msg)
        {
            // Visible order windows are closed first, and lockingForm records which one was
            // closed.
            SetLayoutFormLock();
            // When already locked, only the message changes, and the lock view is not added a
            // second time.
            if (IsLock)
            {
                lckWindow.SetMsg(msg);
                return;
            }

            if (lckWindow == null)
            {
                // Built once with UnLock as its unlock callback and Mintrade for minimizing. It
                // spans both columns and all four rows of gridRoot, so it covers the menu, the
                // page and the inner trade row.
                lckWindow = new PRIVIRIO.Controls.View.CtrlTradeLock(new Action(UnLock), Mintrade);
                Grid.SetColumnSpan(lckWindow, 2);
                Grid.SetRowSpan(lckWindow, 4);
            }

            lckWindow.ClearAndFoucus();
            lckWindow.SetMsg(msg);

            // Both flags are set before the view is added; while IsLock is true, OnKeyDown changes
            // how keys are handled.
            GlobalData.IsLock = true;
            IsLock = true;
            gridRoot.Children.Add(lckWindow);
        }
        /// <summary>
        /// Reopens the order window that Lock closed, removes the lock view, clears both flags,
        /// then asks LoadingHelper to unlock every registered part. Does nothing when not locked.
        /// </summary>
        private void UnLock()
        {
            if (IsLock)
            {
                RestoreLockedForm();
                gridRoot.Children.Remove(lckWindow);
                IsLock = false;
                GlobalData.IsLock = false;
                LoadingHelper.UnLockAllTrade();
            }
        }
        /// <summary>
        /// 连接断开或账户在别处登录时锁住交易区，重新登录后主窗口解锁
        /// </summary>
        public void Relogin()
        {
            Lock("");
        }

        /// <summary>
        /// 锁屏后解锁
        /// </summary>
        public void UnLockTrade()
        {
            if (IsLock)
            {
                UnLock();
            }
        }

        /// <summary>
        /// 给当前筛选条件区域填充数据
        /// </summary>
        /// <param name="num">总委托</param>
        /// <param name="types">委托类型</param>
        /// <param name="matchs">是否撮合</param>
        /// <param name="stocks">标的物代码</param>
        private void FilterContent(decimal num,decimal types, decimal matchs, decimal stocks)
        {
            // Makes the filter bar visible, then writes each value after the label held in the
            // matching TextBlock's Tag. For example, Tag "Total" and num 12 give "Total：12". A
            // TextBlock whose name is not found in rootFilter is skipped.
            if (rootFilter.Visibility == Visibility.Collapsed)
            {
                rootFilter.Visibility = Visibility.Visible;
                pnlFiter.Visibility = Visibility.Visible;
            }
            if (rootFilter.Children == null)
                return;
            var num_que = TreeHelper.FindChild<TextBlock>(rootFilter, "txtNum_Que");
            if (num_que!=null)
            {
                num_que.Text=num_que.Tag+"："+num;
            }
            var type_que = TreeHelper.FindChild<TextBlock>(rootFilter, "txtType_Que");
            if (type_que!=null)
            {
                type_que.Text = type_que.Tag + "：" + types;
            }
           var match = TreeHelper.FindChild<TextBlock>(rootFilter, "txtMatch_Que");
            if (match!=null)
            {
                match.Text = match.Tag + "：" + matchs;
            }
            var stock = TreeHelper.FindChild<TextBlock>(rootFilter, "txtStock_Que");
            if (stock != null)
            {
                stock.Text = stock.Tag + "：" + stocks;
            }
        }
        /// <summary>
        /// 菜单初始化和赋值
        /// </summary>
        private void IniMenu()
        {
            // The accordion's items are read from the Menus/Menu nodes of the menu XML file at
            // PrivirioConfig.funcMenuXmlPath.
            this.menu.ItemsSource = XMLOperate.GetMenuInfoByXml(PrivirioConfig.funcMenuXmlPath, @"Menus/Menu");
        }

        public UserControl GetMain()
        {
            return this;
        }

        /// <summary>
        /// 功能菜单点击事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void MenuHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Handles clicks that bubble up from any button in the accordion; OriginalSource is
            // the button that was clicked.
            string menuID = "";
            var btn = e.OriginalSource as ButtonBase;
            // The page ID comes from the button's MenuInfoStrID data context or, failing that,
            // from its Tag. A button with neither is ignored.
            MenuInfoStrID info = btn.DataContext as MenuInfoStrID;
            if (info == null)
            {
                if (btn.Tag == null)
                    return;
                menuID = btn.Tag.ToString();
                string menuName = btn.Content.ToString();
            }
            else
            {
                menuID = info.ID;
                string menuName = info.Name;
            }
            // These three IDs are not opened from the accordion. Button_Click gives the first two
            // their own handling.
            if (menuID == "230001" || menuID == "230004" || menuID == "230008")
            {
                return;
            }
            // The button bar and the accordion entry are highlighted before the content switches.
            curUcID = menuID;
            PreVisible(menuID);
            UpdateCurrentMenu(btn);
            ChangeContinousFrmeContent(menuID);
        }
        /// <summary>
        /// 最大化和恢复
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMaxRecover_Click(object sender, RoutedEventArgs e)
        {
            // MaxTrade changes the layout first, so SizeChange can then read the new state and set
            // the icon.
            if (this.MaxTrade != null)
            {
                this.MaxTrade();
            }
            SizeChange(isMax);
        }
        /// <summary>
        /// 改变最大化按钮的图片
        /// </summary>
        /// <param name="obj"></param>
        public void SizeChange(bool obj)
        {
            
            // The argument is not read. isMax comes from the layout's trend state and keeps its
            // previous value when the state is neither of the two checked.
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.最小化)
            {
                isMax = false;
            }
            else if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.最大化)
            {
                isMax = true;
            }

            // The button shows the restore icon while maximized and the maximize icon otherwise.
            if (isMax)
            {
                btnMaxOrRecover.ToolTip = "恢复";
                btnMaxOrRecover.IconResourceKey = "restore";
            }
            else
            {
                btnMaxOrRecover.ToolTip = "最大化";
                btnMaxOrRecover.IconResourceKey = "maximization";
            }
        }

        /// <summary>
        /// 最小化
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            if (this.Mintrade != null)
            {
                this.Mintrade();
 }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Refreshes the current page only when its DataContext implements ITradeFunc;
            // RefreshCur reaches this method with null arguments.
            FrameworkElement child = frmContinuousPage.Content as FrameworkElement;
            if (child == null)
            {
                return;
            }
            ITradeFunc func = child.DataContext as ITradeFunc;
            if (func != null)
            {
                func.Refresh();
            }
        }        
        /// <summary>
        /// 快捷键响应
        /// </summary>
        /// <param name="key">按键</param>
        public void doHotKey(Key key)
        {
            // Compares the key name with each bar button's Tag, which holds the menu hotkey text;
            // Key.F2, for example, becomes "F2". Every matching button is clicked, so two buttons
            // with the same hotkey both run.
            foreach (HsButton item in BtnCollection)
            {
                if (item.Tag.ToString() == key.ToString())
                {
                    Button_Click(item, null);
                }
            }
            return;

        }

        /// <summary>
        /// 延迟加载页面显示
        /// </summary>
        /// <param name="child">页面数据上下文</param>
        private void _isVisibleChanged(IDelayPage child)
        {
            // For a delay-load page: mark it visible, clear any filter by passing null when the
            // page can filter, then load it.
            child.SetCanSee(true);

            if (child.CanFilter())
            {
                child.SetFilterValue(null);
            }
            child.LoadPage();
        }

        private void VisiableUpadteNoDelay(ITradeFunc child)
        {
            // 开启刷新功能
            child.LoadPage();
        }
        private void VisiableUpdateNoDelay2(ITradeFunc child)
        {
            // 关闭刷新功能
            child.UnLoadPage();
        }
        /// <summary>
        /// A delay-load page leaving view is marked hidden before it unloads.
        /// </summary>
        private void VisiableUpdateDelay(IDelayPage child)
        {
            child.SetCanSee(false);
            child.UnLoadPage();
        }

        /// <summary>
        /// 切换成假
        /// </summary>
        /// <param name="child"></param>
        private void UnsetFrmVisible(UserControl child)
        {
            // Delay-load pages are handled first. A page whose DataContext has neither interface
            // is left as it is.
            IDelayPage idp = child.DataContext as IDelayPage;
            if (idp == null)
            {
                ITradeFunc iTradeFunc = child.DataContext as ITradeFunc;
                if (iTradeFunc != null)
                {
                    VisiableUpdateNoDelay2(iTradeFunc);
                    return;
                }
            }
            else
            {
                VisiableUpdateDelay(idp);
            }
        }

        /// <summary>
        /// 切换账户后刷新
        /// </summary>
        public void refershAccount()
        {
            // The response history is cleared only when a previous account is recorded and differs
            // from the current one; an empty LastAccount keeps it.
            if (GlobalData.LastAccount != "" && GlobalData.LastAccount != GlobalData.CurrentUser.Account)
            {
                ctlResponse.ClearAll();
            }
            // Each order window's DataContext is cast to HorizontalTradeViewModel, so it must be
            // of that type or the cast throws.
            if (pgHArbiEntrust != null)
            {
                ((HorizontalTradeViewModel)pgHArbiEntrust.DataContext).IniCustom();
            }
            if (pgHEntrust != null)
            {
                ((HorizontalTradeViewModel)pgHEntrust.DataContext).IniCustom();
            }
            if (f3Entrust != null)
            {
                ((HorizontalTradeViewModel)f3Entrust.DataContext).IniCustom();
            }
        }

        /// <summary>
        /// 切换成真
        /// </summary>
        /// <param name="child"></param>
        private void SetFrmVisible(UserControl child)
        {
            // The delay-load check reads curMenuUc and the fallback reads child. The only caller
            // passes curMenuUc, so both refer to the same page.
            IDelayPage idp = curMenuUc.DataContext as IDelayPage;
            IFilter ifilter;
            // 针对使用了延迟加载功能的界面进行的刷新
            if (idp != null)
            {
                _isVisibleChanged(idp);
            }
            else
            {
                ITradeFunc iTradeFunc = child.DataContext as ITradeFunc;
                if (iTradeFunc != null)
                {
                    VisiableUpadteNoDelay(iTradeFunc);
                }
            }

            // The filter bar is rebuilt for a page that can filter and hidden for every other
            // page.
            ifilter = curMenuUc.DataContext as IFilter;
            if (ifilter != null && ifilter.CanFilter())
            {
                ShowFilter(ifilter);
                return;
            }
            HiddenFilter();
        }

        /// <summary>
        /// 切换当前功能菜单
        /// </summary>
        /// <param name="ucID">功能菜单编号</param>
        private void ChangeContinousFrmeContent(string ucID)
        {
            // An empty ID is ignored, leaving the current page and curUcID unchanged.
            if (ucID == "")
            {
                return;
            }
            curUcID = ucID;
            // The old page is unloaded before the new one is fetched, so its refresh stops even if
            // the new ID yields no page.
            if (curMenuUc != null)
            {
                UnsetFrmVisible(curMenuUc);
            }
            // When no page comes back, the filter is hidden. LoadContentAsync, given null, cancels
            // any pending switch and leaves the old control on screen.
            curMenuUc = GetFuncMenu(ucID);
            if (curMenuUc != null)
            {
                SetFrmVisible(curMenuUc);
                // These three page IDs are recorded in LocalData.curHoriPage, which
                // OpenOrCloseCurEntrust, Button_Click and Resize read.
                if (ucID == PrivirioMenuConfig.EntrustDeailQueryUserControl)
                {
                    LocalData.curHoriPage = HPage.EntrustQuery;
                }
                else if (ucID == PrivirioMenuConfig.OwnOrderTraderUserControl)
                {
                    LocalData.curHoriPage = HPage.OwnOrderTrader;
                }
                else if (ucID == PrivirioMenuConfig.PreEntrustUserControl)
                {
                    LocalData.curHoriPage = HPage.PreEntrust;
                }
            }
            else
            {
                HiddenFilter();
            }
            
            // Reapplies the height limits with the last known height, because the filter bar may
            // have changed size.
            SegHeight(curHeight);
            // 后台异步加载
            pageLoader.LoadContentAsync(curMenuUc);
            // curMenu is set last; ChangeFrame compares against it.
            curMenu = ucID;
        }

        /// <summary>
        /// 取功能页面：按功能菜单编号第一次创建后缓存，没有该编号的页面时为 null
        /// </summary>
        /// <param name="ucID">功能菜单编号</param>
        private UserControl GetFuncMenu(string ucID)
        {
            UserControl page;
            if (!pages.TryGetValue(ucID, out page))
            {
                Func<FuncMenuPages.Host, object> create;
                if (!FuncMenuPages.Pages.TryGetValue(ucID, out create))
                {
                    return null;
                }
                page = (UserControl)create(new FuncMenuPages.Host { Show = ShowPage, Totals = FilterContent, ViewTotals = FilterContent });
                pages.Add(ucID, page);
            }
            return page;
        }

        /// <summary>
        /// 显示行情界面
        /// </summary>
        private void ShowQuotation(object sender, RoutedEventArgs e)
        {
            PreVisible(PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl);
            ChangeContinousFrmeContent(PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl);
        }

        /// <summary>
        /// Shows and highlights the exchange clearing page; Button_Click and OpenOrCloseCurEntrust
        /// call this when the arbitrage window opens.
        /// </summary>
        private void btnNormalArbiEntrust_Click(object sender, RoutedEventArgs e)
        {
            if (curUcID != PrivirioMenuConfig.ExchangedClearingUserControl)
                ChangeContinousFrmeContent(PrivirioMenuConfig.ExchangedClearingUserControl);
            PreVisible(PrivirioMenuConfig.ExchangedClearingUserControl);
            SelectedBtn(PrivirioMenuConfig.ExchangedClearingUserControl);
        }

        /// <summary>
        /// 导出当前页面数据
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            var page = GetFuncMenu(curUcID);
            object dataContext = page == null ? null : page.DataContext;
            // The pre-order page cannot be exported and gets a warning instead.
            if (curUcID == PrivirioMenuConfig.PreEntrustUserControl)
            {
                UIElementHelper.ShowWarning("");
                return;
            }
            // A page whose DataContext lacks IExport2File, or one that reports CanExport as false,
            // also gets a warning.
            IExport2File exporter = dataContext as IExport2File;
            if (exporter == null)
            {
                UIElementHelper.ShowWarning("");
                return;
            }
            if (exporter.CanExport())
            {
                // The default file name is the user ID followed by the current time as
                // yyyyMMddHHmmss, 14 digits. A page implementing IExport2FileWithName instead uses
                // the account, then its own name, then the timestamp.
                IExport2FileWithName namedExporter = dataContext as IExport2FileWithName;
                string fileName;
                if (namedExporter == null)
                {
                    fileName = string.Format("{0}{1}", GlobalData.UserId, DateTime.Now.ToString("yyyyMMddHHmmss"));
                }
                else
                {
                    fileName = string.Concat(new string[] { GlobalData.Account, "", namedExporter.FileDefaulName(), "", DateTime.Now.ToString("yyyyMMddHHmmss") });
                }
                // OverwritePrompt asks before an existing file is replaced, and CheckPathExists
                // rejects a folder that does not exist. The export starts only if the user
                // confirms the dialog.
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "";
                dialog.FileName = fileName;
                dialog.AddExtension = true;
                dialog.OverwritePrompt = true;
                dialog.CheckPathExists = true;
                if (dialog.ShowDialog() == true)
                {
                    ExportToFile(exporter, dialog.FileName);
                }
            }
            else
            {
                UIElementHelper.ShowWarning("");
            }
        }

        private void ExportToFile(IExport2File exporter, string path)
        {
            if (exporter == null)
            {
                return;
            }
            // Export2Excel runs on a background task so the UI stays responsive; its result is
            // posted back to the dispatcher, where the dialogs are shown.
            Task.Factory.StartNew(() =>
            {
                string result;
                bool isOk = exporter.Export2Excel(path, out result);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (isOk)
                    {
                        // On success the user may open the file. Process.Start uses the program
                        // associated with the file type, and any failure there is only logged.
                        if (MessageBoxResult.Yes == UIElementHelper.ShowWarning(string.Format("{0}", result), MessageBoxButton.YesNo))
                        {
                            try
                            {
                                Process.Start(path);
                            }
                            catch (Exception ex)
                            {
                                UcfContext.LogError(ex.Message);
                            }
                        }
                    }
                    else
                    {
                        // On failure the exporter's result text is shown in a message box.
                        HsMessageBox.Show(Application.Current.MainWindow, result, PrivirioConfig.MsgInfo, MessageBoxButton.OK);
                    }
                }));
            });
        }

        /// <summary>
        /// 更新功能菜单选中效果
        /// </summary>
        /// <param name="btn">按钮对象</param>
        private void UpdateCurrentMenu(ButtonBase btn)
        {
            // Paints the clicked accordion button with the CurrentPageBackground resource and
            // white text, then restores the previous one, so only one accordion button stays
            // highlighted.
            btn.Background = Application.Current.Resources["CurrentPageBackground"] as Brush;
            btn.Foreground = Brushes.White;
            if (menuHyperlink != null) {
                menuHyperlink.Background = Brushes.Transparent;
                menuHyperlink.Foreground = Brushes.Black;
            }
            menuHyperlink = btn;
        }

        /// <summary>
        /// 选中菜单中的功能按钮
        /// </summary>
        /// <param name="ucID">功能菜单编号</param>
        private void SelectedBtn(string ucID)
        {
            // Finds the accordion group that holds ucID, selects it, then highlights the matching
            // button inside it. The method stops early on a negative index, which also clears the
            // selection, on a container not yet generated, or when no button carries ucID as its
            // tag.
            MenuInfoStrID parent = default(MenuInfoStrID);
            // 查询父级的列表信息
            var index = UICommerHelp.IndexOfParent(menu.ItemsSource as List<MenuInfoStrID>, ucID, ref parent);
            menu.SelectedIndex = index;
            if (index < 0)
            {
                return;
            }
            // 获得当前的menu
            var item = menu.ItemContainerGenerator.ContainerFromIndex(index) as HsAccordionItem;
            if (item == null)
            {
                return;
            }
            var curbutton = UICommerHelp.GetChildObjectByTag<HsButton>(item, ucID.ToString());
            if (curbutton == null)
            {
                return;
            }

            UpdateCurrentMenu(curbutton);
        }

        /// <summary>
        /// 控制高度
        /// </summary>
        /// <param name="realHeight">界面必要高度</param>
        public void SegHeight(double realHeight)
        {
            // Example: realHeight 800 with a 130-high inner trade row gives defHeight 670. The
            // menu may then use 645 (670 - 25), and the page 590 when the filter bar is 30 high
            // (670 - 50 - 30). A limit is set only when positive, so a height that is too small
            // keeps the previous limits.
            this.curHeight = realHeight;

            // 减去上级条码高度
            double defHeight = realHeight - innerTrade.ActualHeight;
            
            // 菜单高度
            double menuHeight = defHeight - 25;
            if (menuHeight > 0)
            {
                menu.MaxHeight = menuHeight;
              
            }
            // 显示区域高度
            double displayHeight = defHeight - 50 - rootFilter.ActualHeight;
            if (displayHeight > 0)
            {
                frmContinuousPage.MaxHeight = displayHeight;
            }

        }
        /// <summary>
        /// 整体界面大小改变时调用
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void root_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Reapplies the limits with the stored height; the root grid's new size itself is not
            // used.
            SegHeight(curHeight);
        }

        #region 菜单方法

        /// <summary>
        /// 显示菜单
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void ShowMenuEx_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the side menu like btnMenuHideExShow but leaves the button text unchanged.
            if (isHideMenuX)
            {
                colMenuExBar.Width = new GridLength(150);
                isHideMenuX = false;
            }
            else
            {
                colMenuExBar.Width = new GridLength(0);
                isHideMenuX = true;
            }
        }

        #region 功能菜单
        /// <summary>
        /// 功能菜单设置功能
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void btnFuncSet_Click(object sender, RoutedEventArgs e)
        {
            // A new dialog is built each time it opens. After the modal dialog closes, the bar is
            // rebuilt from its list, even if its own event already rebuilt it.
            frmMenuSet = null;
            frmMenuSet= new PRIVIRIO.Controls.Dialog.frmFuncMenuSet();
            frmMenuSet.ceateFuncMenu -= new PRIVIRIO.Controls.Dialog.CeateFuncMenuDelegate(frmMenuSet_ceateFuncMenu);
            frmMenuSet.ceateFuncMenu += new PRIVIRIO.Controls.Dialog.CeateFuncMenuDelegate(frmMenuSet_ceateFuncMenu);
            frmMenuSet.redrawFuncSet();
            frmMenuSet.ShowDialog();

            frmMenuSet_ceateFuncMenu(frmMenuSet.funcMenuList);
        }

        /// <summary>
        /// 创建功能菜单
        /// </summary>
        /// <param name="funcMenuList">功能菜单集合</param>
        void frmMenuSet_ceateFuncMenu(List<FuncMenuModel> funcMenuList)
        {
            // Rebuilds the bar from scratch: the button list used by hotkeys and the panel are
            // both cleared first, and a null list leaves the bar empty.
            int i = 0;
            this.BtnCollection.Clear();
            this.wrapFuncBtn.Children.Clear();
            if (funcMenuList == null)
                return;

            foreach (FuncMenuModel fmodel in funcMenuList)
            {
                // At most 15 buttons are built. i counts only visible entries, so hidden entries
                // do not use up slots.
                if (i >= 15)
                {
                    return;
                }
                if (fmodel.IsVisble)
                {
                    HsButton Rbutton = new HsButton();
                    Rbutton.Click += new RoutedEventHandler(Button_Click);
                    if (fmodel.MenuName.Length > 5)
                    {
                        Rbutton.Content = fmodel.MenuName.Substring(0, 5);
                    }
                    // The caption is the menu name followed by its hotkey.
                    Rbutton.Content = fmodel.MenuName + fmodel.MenuHotKey;
                    Rbutton.CornerRadius = radius;
                    Rbutton.Background = System.Windows.Media.Brushes.White;
                    Rbutton.MinHeight = 20;
                    Rbutton.Height = 20;
                    Rbutton.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#d7e4f2"));
                    Rbutton.FontSize = 14;
                    Rbutton.Width = 40;
                    // Tag holds the hotkey text that doHotKey matches; Name holds the menu ID that
                    // Button_Click and PreVisible match.
                    Rbutton.Tag = fmodel.MenuHotKey;
                    var lenth = 4;
                    // Width grows with caption length: up to 4 characters gives 60, 5-6 gives 78,
                    // 7 gives 95, 8 gives 105, and more gives 118. For example, a four-character
                    // name with hotkey F5 has 6 characters and gets width 78.
                    lenth = Rbutton.Content.ToString().Length;
                    if (lenth <= 4)
                    {
                        Rbutton.FontSize = 14;
                        Rbutton.Width = 60;
                    }
                    else if (lenth > 4 && lenth <= 6)
                    {
                        Rbutton.FontSize = 14;
                        Rbutton.Width = 78;
                    }
                    else if (lenth > 6 && lenth <= 7)
                    {
                        Rbutton.FontSize = 14;
                        Rbutton.Width = 95;
                    }

                    if (lenth > 7 && lenth <= 8)
                    {
                        Rbutton.FontSize = 14;
                        Rbutton.Width = 105;
                    }
                    else if (Rbutton.Content.ToString().Length > 8)
                    {
                        Rbutton.FontSize = 14;
                        Rbutton.Width = 118;
                    }
                    Rbutton.Name = fmodel.MenuID;
                    Rbutton.Margin = new Thickness(5, 2, 0, 0);
                    this.BtnCollection.Add(Rbutton);
                    this.wrapFuncBtn.Children.Add(Rbutton);
                    i++;
                }
            }
        }
        /// <summary>
        /// 功能按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Button_Click(object sender, RoutedEventArgs e)
        {
            // Two IDs open order windows instead of pages. The first shows the arbitrage window
            // and the exchange clearing page. The second reopens the quick window when quick was
            // last used, and the normal window otherwise. Every other ID collapses the side menu
            // and switches the page.
            if (((HsButton)sender).Name == "230001")
            {
                isHideMenuX = false;
                LocalData.curHoriPage = HPage.ArbitEntrust;
                ShowHAbrEntrust();
                btnMenuHideExShow();
                btnNormalArbiEntrust_Click(null, null);
            }
            else if (((HsButton)sender).Name == "230004")
            {
                // 委托查询 W
                isHideMenuX = false;
                if (LocalData.curHoriPage == HPage.QuickEntrust)
                {
                    f3Entrust_Set();
                }
                else
                {
                    ShowHEntrust();
                }
            }
            else
            {
                isHideMenuX = false;
                btnMenuHideExShow();
                ChangeContinousFrmeContent(((HsButton)sender).Name);
            }
            // The clicked button is highlighted in every case.
            SelectedHsBtn((HsButton)sender);
        }
        #endregion

        /// <summary>
        /// 按钮点击跳转功能菜单
        /// </summary>
        /// <param name="v"></param>
        private void btnClick(string v)
        {
            ChangeContinousFrmeContent(v);
        }

        private void btnMenuHideEx_Click(object sender, RoutedEventArgs e)
        {
            btnMenuHideExShow();
        }

        /// <summary>
        /// 菜单显示事件
        /// </summary>
        private void btnMenuHideExShow()
        {
            // Switches the side menu between 150 wide and hidden, and the button text changes to
            // show which way the next click goes. Callers that set isHideMenuX to false first
            // always end in the hidden state.
            if (isHideMenuX)
            {
                colMenuExBar.Width = new GridLength(150);
                btnMenuHideEx.Content = "主菜单<<";
                isHideMenuX = false;
            }
            else
            {
                colMenuExBar.Width = new GridLength(0);
                btnMenuHideEx.Content = ">>主菜单";
                isHideMenuX = true;
            }
        }
        #endregion

        #region 输入框
        private void root_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+E with no other modifier flips the expansion option in both GlobalData and the
            // config. While isHideMenuX is set, the current order window is then reopened so the
            // new layout applies.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.E)
            {
                if (XmlGrobal.OrdRansact["Common"]["IsShowHorizontalExpEntrust"])
                {
                    GlobalData.IsShowHorizontalExpEntrust = false;
                    XmlGrobal.OrdRansact["Common"]["IsShowHorizontalExpEntrust"] = false;
                }
                else
                {
                    GlobalData.IsShowHorizontalExpEntrust = true;
                    XmlGrobal.OrdRansact["Common"]["IsShowHorizontalExpEntrust"] = true;
                }
                if (isHideMenuX)
                {
                    OpenOrCloseCurEntrust(true);
                }
            }
        }
        private void InitTextBoxButton()
        {
            // The pool factories only set defaults for new objects; ShowFilter sets the per-filter
            // values after each Acquire.
            buttonPool = new ObjectPool<Button>(() =>
            {
                Button button = new Button();
                button.Margin = ImgMargin;
                button.Width = 80;
                return button;

            });
            textBoxPool = new ObjectPool<HsTextBox>(() =>
            {
                HsTextBox hst = new HsTextBox();
                hst.MinHeight = 20;
                hst.Height = 27;
                hst.HostWidth = 90;
                hst.Margin = ImgMargin;
                return hst;

            });
            btnQuery = new Button();
            btnQuery.Content = "查询";
            btnQuery.Margin = ImgMargin;
            btnQuery.Padding = new Thickness(0);
            btnQuery.Width = 80;
            btnQuery.Click += new RoutedEventHandler(btnQuery_Click);
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // Marked handled so the click does not bubble further.
            e.Handled = true;
            var child = (this.frmContinuousPage.Content as Control).DataContext as IFilter;
            if (child == null)
            {
                return;

            }
            // One child or none means there are no text boxes, only the query button or nothing.
            if (this.rootFilter.Children.Count <= 1)
                return;
            var btnExButtons = child.GetExButtons();
            var extLenth = btnExButtons == null ? 0 : btnExButtons.Count;
            Dictionary<string, string> values = new Dictionary<string, string>();
            // rootFilter holds the text boxes, then the query button, then one element per
            // extension entry, so Count - extLenth - 1 is the number of text boxes. For example, 3
            // filters and 2 extension entries give 6 children, and the loop reads indices 0 to 2.
            for (int i = 0; i < this.rootFilter.Children.Count - extLenth - 1; i++)
            {
                var fiter = (HsTextBox)this.rootFilter.Children[i];

                string value = string.Empty;
                try
                {
                    // Values are upper-cased and keyed by the text box's Name, which is a filter
                    // key from GetFilters, so keys do not repeat.
                    value = fiter.Text.ToUpper();
                }
                catch
                {
                    value = fiter.Text;
                }
                values.Add(fiter.Name, value);


            }
            // The values are handed to the page before ButtonClick(0) starts the query.
            child.SetFilterValue(values);
            child.ButtonClick(0);
        }
        /// <summary>
        /// 显示过滤器
        /// </summary>
        /// <param name="child">内容区域当前控件</param>
        private void ShowFilter(IFilter child)
        {
            if (child == null)
            {
                return;

            }
            if (this.rootFilter.Visibility == Visibility.Collapsed)
            {
                this.rootFilter.Visibility = Visibility.Visible;
                this.pnlFiter.Visibility = Visibility.Visible;
            }

            // Existing children are removed and both pools reset before reuse. Each acquired box
            // then has its name, size and label set and its text cleared, rather than relying on
            // the pool's state.
            Dictionary<string, string> values = child.GetFilters();
            if (this.rootFilter.Children.Count > 0)
            {
                this.rootFilter.Children.Clear();
                this.textBoxPool.Reset();

                this.buttonPool.Reset();
            }
            this.rootFilter.Margin = new Thickness(2, 0, 0, 2);

            foreach (var item in values)
            {
                var tb = this.textBoxPool.Acquire();

                tb.Name = item.Key;
                tb.Height = 27;
                tb.FontSize = 14;
                tb.MinHeight = 20;
                tb.LabelContent = item.Value;
                tb.Clear();
                this.rootFilter.Children.Add(tb);
            }
            // The query button always sits right after the text boxes; btnQuery_Click counts on
            // this order.
            this.rootFilter.Children.Add(this.btnQuery);
            var extButtons = child.GetExButtons();
            if (extButtons != null)
            {
                foreach (var item in extButtons)
                {
                    // An entry whose key contains TiShi becomes a TextBlock that also keeps its
                    // text in Tag, which FilterContent later uses as the label prefix. Every other
                    // entry becomes a pooled button.
                    if (item.Key.Contains("TiShi"))
                    {
                        TextBlock bl = new TextBlock() { };
                        bl.Text = item.Value;
                        bl.Name = item.Key;
                        bl.Tag = item.Value;
                        bl.FontSize = 14;
                        bl.Margin = new Thickness(20, 3, 20, 3);
                        this.rootFilter.Children.Add(bl);
                        continue;

                    }

                    var button = this.buttonPool.Acquire();
                    button.Name = item.Key;
                    button.MinHeight = 20;
                    button.Height = 20;
                    button.FontSize = 14;
                    button.Content = item.Value;
                    // Removing the handler before adding it keeps one handler on a pooled button
                    // that an earlier rebuild already wired.
                    button.Click -= new RoutedEventHandler(button_ExtendButton_Click);
                    button.Click += new RoutedEventHandler(button_ExtendButton_Click);
                    this.rootFilter.Children.Add(button);

                }
            }


        }

        private void QueryTextKeyDown(object sender, KeyEventArgs e)
        {
            // Works only with the STOCK_INPUT_KEYBOARD option on. When the wizard confirms, the
            // box receives QuoteStock's ProdCode, or null when QuoteStock is null.
            if (!XmlGrobal.OrdRansact["Common"]["STOCK_INPUT_KEYBOARD"])
            {
                return;
            }
            HsTextBox tb = (HsTextBox)sender;

            TradeOperate.ShowKeyboardWizard(
                tb,
                e.Key
                , new Action<bool>(ret =>
                {
                    if (ret)
                    {
                        tb.Text = DB.Database.Database.QuoteStock?.ProdCode;

                    }
                })
                , new Point(55, 0)
                , 1
                );
        }

        private void button_ExtendButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's Name is the extension key from GetExButtons, and it is passed back to
            // the current page's IFilter.
            var button = sender as Button;
            if (button != null)
            {
                var page = this.frmContinuousPage.Content as UserControl;
                if (page == null)
                {
                    return;
                }
                var child = page.DataContext as IFilter;
                if (child != null)
                {
                    child.ExButtonClick(button.Name);
                }
            }
        }
        /// <summary>
        /// 隐藏过滤器
        /// </summary>
        private void HiddenFilter()
        {
            // Collapses both the inner panel and the outer bar.
            if (this.rootFilter.Visibility == Visibility.Visible)
            {
                this.rootFilter.Visibility = Visibility.Collapsed;
                this.pnlFiter.Visibility = Visibility.Collapsed;
            }

        }
        private void SetFilterFocus()
        {
            // Focuses the first child, which is the first filter text box when the page has
            // filters.
            if (this.rootFilter.Visibility == Visibility.Visible && this.rootFilter.Children.Count > 0)
            {
                this.rootFilter.Children[0].Focus();

            }
        }
        #endregion

        /// <summary>
        /// 重写onkeydown事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // While locked, Enter moves focus to the next element and is marked handled, so it
            // steps through the lock view's fields; while unlocked, Ctrl+Q focuses the filter bar.
            // The base handler runs in every case.
            if (IsLock)
            {
                if (e.Key == Key.Return)
                {
                    var w = Keyboard.FocusedElement as UIElement;
                    if (w != null)
                    {
                        w.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    e.Handled = true;
                } 
                
            }
            else if (e.Key == Key.Q && e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                SetFilterFocus();
            }
            base.OnKeyDown(e);
        }

        public void RefreshCur()
        {
            btnRefresh_Click(null, null);
        }
        private void Resize(object sender, RoutedEventArgs e)
        {
            // Opens the parameter dialog modally; everything below reads the settings the dialog
            // may have changed.
            Window paramsSet = new ContinuousParamsSet();
            paramsSet.Owner = Application.Current.MainWindow;
            paramsSet.ShowDialog();

            if (XmlGrobal.OrdRansact["Common"]["IsShowHorizontalExpEntrust"])
            {
                GlobalData.IsShowHorizontalExpEntrust = true;
            }
            else
            {
                GlobalData.IsShowHorizontalExpEntrust = false;
            }

  
            bool showPriceRange = true;
            // The PriceRange option decides whether the price-range area is shown. It is applied
            // only to the window that matches LocalData.curHoriPage.
            showPriceRange = XmlGrobal.OrdRansact["Common"]["PriceRange"];

            if (LocalData.curHoriPage == HPage.QuickEntrust)
            {
                if (showPriceRange)
                {
                    f3Entrust.tradeVM.IsShowAbriPrice = Visibility.Visible;
                }
                else
                {
                    f3Entrust.tradeVM.IsShowAbriPrice = Visibility.Collapsed;
                }
            }
            else if (LocalData.curHoriPage == HPage.ArbitEntrust)
            {
                if (showPriceRange)
                {
                    pgHArbiEntrust.tradeVM.IsShowAbriPrice = Visibility.Visible;
                }
                else
                {
                    pgHArbiEntrust.tradeVM.IsShowAbriPrice = Visibility.Collapsed;
                }
            }
            else if (LocalData.curHoriPage == HPage.NormalEntrust)
            {
                if (showPriceRange)
                {
                    pgHEntrust.tradeVM.IsShowAbriPrice = Visibility.Visible;
                }
                else
                {
                    pgHEntrust.tradeVM.IsShowAbriPrice = Visibility.Collapsed;
                }
            }
            // If any order window is visible, the current one is reopened so the new settings
            // apply; otherwise all of them are closed.
            if (this.pgHEntrust.IsVisible || pgHArbiEntrust.IsVisible || (this.f3Entrust != null && this.f3Entrust.IsVisible))
            {
                OpenOrCloseCurEntrust(true);
            }
            else
            {
                OpenOrCloseCurEntrust(false);
            }
        }

        public void SaveUserSet()
        {
            // Saves the normal order window's settings only.
            pgHEntrust.tradeVM.SaveUserSet();
        }
        private void MeldaLiaMain_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Brings the maximize icon back in line with the layout state on every size change.
            SizeChange(false);
        }

        public void Refresh(object data)
        {
            // Callable from any thread: off the UI thread it posts itself to the dispatcher and
            // runs there. The data goes to IGetOutdata first, so the ITradeFunc refresh sees it.
            if (this.CheckAccess())
            {
                FrameworkElement child = frmContinuousPage.Content as FrameworkElement;
                if (child == null)
                    return;
                var setOutdata = child.DataContext as IGetOutdata;
                if (setOutdata != null)
                {
                    setOutdata.SetData(data);
                }
                ITradeFunc func = child.DataContext as ITradeFunc;
                if (func != null)
                {
                    func.Refresh();
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        Refresh(data);
                    }));
            } 
        }

        /// <summary>
        /// 查找菜单的滚动区域
        /// </summary>
        private void FindMenuScrollViewer()
        {
            scroll = menu.Template.FindName("", menu) as ScrollViewer;
            if (scroll == null)
            {
                return;
            }
            // With CanContentScroll false, offsets are in pixels, so each arrow click moves 25
            // units. The scrollbar is hidden and the arrow buttons take its place.
            scroll.CanContentScroll = false;
            scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            scroll.ScrollChanged += new ScrollChangedEventHandler(Scroll_ScrollChanged);
        }

        private void btnUpScroll_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            if (scroll == null)
            {
                return;
            }
            scroll.ScrollToVerticalOffset(scroll.VerticalOffset - 25);
        }

        private void btnDownScroll_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            if (scroll == null)
            {
                return;
            }
            scroll.ScrollToVerticalOffset(scroll.VerticalOffset + 25);
        }

        private void Menu_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, so the scroll viewer is looked up only the first
            // time.
            if (scroll == null)
            {
                FindMenuScrollViewer();
            }

            // A saved GlobalData.MenuName is shown on every Loaded. Otherwise the default page is
            // shown only if no page is set yet.
            if (GlobalData.MenuName != null && GlobalData.MenuName != "")
            {
                ShowPage(GlobalData.MenuName);

            }
            else if (curMenuUc == null)
            {
                curMenuUc = GetFuncMenu(PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl);

                ShowPage(PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl);
            }

            // Applies the notice column state, using noticeWidth as the open width.
            if (isShowNotice)
            {
                colNotcic.Width = new GridLength(noticeWidth);
                btnNotice.ToolTip = "收起状态栏";
            }
            else
            {
                colNotcic.Width = new GridLength(0);
                btnNotice.ToolTip = "打开状态栏";
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Hides the filter panel and lets the third row of root size to its content.
            e.Handled = true;
            rootFilter.Visibility = System.Windows.Visibility.Collapsed;
            this.root.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Auto);
        }

        /// <summary>
        /// 过滤条件设置
        /// </summary>
        private void btnFilterSet_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // Only a page with an IFilter that provides an adapter gets the settings dialog. After
            // the modal dialog closes, the filter bar is rebuilt.
            var child = (this.frmContinuousPage.Content as Control).DataContext as IFilter;
            if (child == null)
            {
                return;
            }
            object adapter = child.GetAdapter();
            if (adapter == null)
            {
                return;
            }
            WndFilterSet wnd = new WndFilterSet();
            wnd.BindAdapter(adapter);
            wnd.Owner = Application.Current.MainWindow;
            wnd.ShowDialog();
            ShowFilter(child as ITradeFunc);
        }

        private void Scroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The arrows follow the offset. At the top with room to scroll, only down is enabled;
            // at the top with nothing to scroll, both are hidden; at the bottom only up is
            // enabled; in between, both are. For example, ScrollableHeight 100 with VerticalOffset
            // 100 enables up and disables down.
            if (scroll != null)
            {
                if (scroll.VerticalOffset == 0)
                {
                    if (scroll.ScrollableHeight > 0)
                    {
                        if (downScroll.Visibility == Visibility.Collapsed)
                        {
                            downScroll.Visibility = Visibility.Visible;
                            this.upScroll.Visibility = Visibility.Visible;
                        }
                        this.downScroll.IsEnabled = true;
                        this.upScroll.IsEnabled = false;
                    }
                    else
                    {
                        if (downScroll.Visibility == Visibility.Visible)
                        {
                            downScroll.Visibility = Visibility.Collapsed;
                            this.upScroll.Visibility = Visibility.Collapsed;
                        }
                        this.downScroll.IsEnabled = false;
                        this.upScroll.IsEnabled = false;
                    }
                }
                else if (scroll.VerticalOffset == scroll.ScrollableHeight)
                {
                    if (downScroll.Visibility == Visibility.Collapsed)
                    {
                        downScroll.Visibility = Visibility.Visible;
                        this.upScroll.Visibility = Visibility.Visible;
                    }
                    this.upScroll.IsEnabled = true;
                    this.downScroll.IsEnabled = false;
                }
                else
                {
                    if (downScroll.Visibility == Visibility.Collapsed)
                    {
                        downScroll.Visibility = Visibility.Visible;
                        this.upScroll.Visibility = Visibility.Visible;
                    }
                    this.upScroll.IsEnabled = true;
                    this.downScroll.IsEnabled = true;
                }
            }
        }

        #region 风险警示函
        
        private void Notice_Click(object sender, RoutedEventArgs e)
        {
            // Before collapsing, the saved width is copied into noticeWidth so that reopening
            // restores the user's width.
            if (isShowNotice)
            {
                noticeWidth = GlobalData.NoticeWidth;
                colNotcic.Width = new GridLength(0);
                btnNotice.ToolTip = "打开状态栏";
                isShowNotice = false;
            }
            else
            {
                colNotcic.Width = new GridLength(noticeWidth);
                btnNotice.ToolTip = "收起状态栏";
                isShowNotice = true;
            }
        }

        public void RefreshNoticeInfo()
        {
            ctlNotic.RefreshNoticInfo();
        }
        #endregion

        private void noticeBoard_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Saves the notice column width and response row height into GlobalData as whole
            // numbers whenever the page area resizes, and eventInit reads them back. A collapsed
            // column saves 0, but Notice_Click keeps its own copy in noticeWidth.
            COM.Model.GlobalData.NoticeWidth = (int)colNotcic.Width.Value;
            COM.Model.GlobalData.ResponsHeight = (int)rowRespons.Height.Value;
        }
        /// <summary>
        /// 询单通知推送消息处理
        /// </summary>
        /// <param name="value"></param>
        /// <param name="srcHandleID"></param>
        public void MsgHandle(EntrustModel value, string srcHandleID = null)
        {
        }

        public void UnLockShowForm()
        {
            // Shows the order window recorded by SetLayoutFormLock, reusing the existing instance.
            if (lockingForm == PrivirioMenuConfig.ChargeEntrustUserControl)
            {
                this.pgHEntrust.Show();
            }
            else if (lockingForm == PrivirioMenuConfig.BatchOrderUserControl)
            {
                this.pgHArbiEntrust.Show();
            }
            else if (lockingForm == PrivirioMenuConfig.F3EntrustUserControl)
            {
                this.f3Entrust.Show();
            }
        }

        /// <summary>
        /// 锁屏前关闭横向界面
        /// </summary>
        public void SetLayoutFormLock()
        {
            // Closes every visible order window. lockingForm keeps the last one closed, checked in
            // the order normal, arbitrage, quick, or stays empty when none was open.
            lockingForm = "";
            if (pgHEntrust != null)
            {
                if (pgHEntrust.IsVisible)
                {
                    this.pgHEntrust.Close();
                    lockingForm = PrivirioMenuConfig.ChargeEntrustUserControl;
                }
            }

            if (pgHArbiEntrust != null)
            {
                if (pgHArbiEntrust.IsVisible)
                {
                    this.pgHArbiEntrust.Close();
                    lockingForm = PrivirioMenuConfig.BatchOrderUserControl;
                }
            }

            if (f3Entrust != null)
            {
                if (f3Entrust.IsVisible)
                {
                    this.f3Entrust.Close();
                    lockingForm = PrivirioMenuConfig.F3EntrustUserControl;
                }
            }
        }

        /// <summary>
        /// 解锁后重新打开锁屏前的横向界面
        /// </summary>
        private void RestoreLockedForm()
        {
            // Reopens through the Show methods, which build a new window where needed.
            if (lockingForm == "")
            {
                return;
            }
            if (lockingForm == PrivirioMenuConfig.ChargeEntrustUserControl)
            {
                ShowHEntrust();
            }
            else if (lockingForm == PrivirioMenuConfig.BatchOrderUserControl)
            {
                ShowHAbrEntrust();
            }
            else if (lockingForm == PrivirioMenuConfig.F3EntrustUserControl)
            {
                f3Entrust_Set();
            }
        }

        /// <summary>
        /// 异步切换内容区域页面
        /// </summary>
        private class AsyncPageLoader
        {
            /// <summary>
            /// Content host, updated only on the UI thread.
            /// </summary>
            private readonly ContentControl host;
            /// <summary>
            /// Source for the latest switch. A newer call cancels it, so a slow earlier switch
            /// cannot overwrite a later one.
            /// </summary>
            private CancellationTokenSource tokenSource;

            /// <summary>
            /// Raised on the UI thread after a switch that was neither cancelled nor superseded.
            /// </summary>
            public event Action Completed;

            public AsyncPageLoader(ContentControl host)
            {
                this.host = host;
            }

            public void LoadContentAsync(UserControl content)
            {
                // Any pending switch is cancelled first, even when the new content is null.
                if (tokenSource != null)
                {
                    tokenSource.Cancel();
                    Console.WriteLine(DateTime.Now);
                }
                if (content == null)
                {
                    return;
                }
                object newContent = null;
                // The continuation captures localSource so it can tell whether this switch is
                // still the latest.
                CancellationTokenSource localSource = new CancellationTokenSource();
                tokenSource = localSource;
                LoadContentTask(content, tokenSource.Token).ContinueWith(t =>
                {
                    try
                    {
                        // A cancelled task, or one whose source a newer call cancelled, ends
                        // quietly. A fault puts the exception object itself into the host as
                        // content and skips Completed.
                        if (t.IsCanceled)
                        {
                            return;
                        }
                        if (localSource.IsCancellationRequested)
                        {
                            return;
                        }
                        if (t.IsFaulted)
                        {
                            newContent = t.Exception.InnerException;
                            SetContent(newContent);
                            return;
                        }
                        newContent = t.Result;
                        Action handler = Completed;
                        if (handler != null)
                        {
                            handler();
                        }
                    }
                    finally
                    {
                        // tokenSource is cleared only if no newer call has replaced it; the local
                        // source is disposed in every case.
                        if (tokenSource == localSource)
                        {
                            tokenSource = null;
                        }
                        localSource.Dispose();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }

            public Task<object> LoadContentTask(UserControl content, CancellationToken token)
            {
                // Both the content task and its continuation run on the UI scheduler captured
                // here, so LoadContentAsync must be called from the UI thread. A token that is
                // already cancelled keeps the task from starting.
                TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();
                return Task.Factory.StartNew<object>(() => SetContent(content), token, TaskCreationOptions.None, scheduler);
            }

            private object SetContent(object content)
            {
                host.Content = content;
                return content;
            }
        }

    }
    #region 横向委托方法
    public partial class MeldaLiaMain
    {
        public void ShowHEntrust()
        {
            UcfContext.LogInfo("------H5行情普通委托开始------", null);
            try
            {
                // The other two order windows are closed first, so only one is open.
                if (pgHArbiEntrust != null)
                {
                    if (pgHArbiEntrust.IsActive || pgHArbiEntrust.Visibility == Visibility.Visible)
                    {
                        pgHArbiEntrust.Close();
                    }
                }
                if (f3Entrust != null && f3Entrust.IsVisible)
                {
                    f3Entrust.Close();
                }
                // A collapsed window is replaced by a new one with the constructor's wiring, owned
                // by the main window and placed at the saved position.
                if (pgHEntrust.Visibility == System.Windows.Visibility.Collapsed)
                {
                    UcfContext.LogInfo("------第一次------", null);
                    pgHEntrust = null;
                    pgHEntrust = new PgHorizontalEntrust();
                    pgHEntrust.showF3Entrust -= new ShowF3EntrustDelegat(f3Entrust_Set);
                    pgHEntrust.showF3Entrust += new ShowF3EntrustDelegat(f3Entrust_Set);
                    pgHEntrust.refreshEntrust = new refreshEntrustDelegate(Refresh);
                    pgHEntrust.tradeVM.OpenPreEntrustPage = new OpenPreEntrustPageDelegate(setPreEntrustBtn);
                    pgHEntrust.tradeVM.PushEntrustInfo = new PushEntrustStatusInfoDelegate(CNAPI_ArrivalOrOut);
                    pgHEntrust.Owner = Application.Current.MainWindow;
                    setCurHPageTwo(PrivirioMenuConfig.ChargeEntrustUserControl);
                    GlobalData.IsShowHorizontalEntrust = true;
                    GlobalData.IsShowHorizontalArbitageEntrust = false;
                    pgHEntrust.Left = GlobalData.WinLeft;
                    pgHEntrust.Top = GlobalData.WinTop;
                    pgHEntrust.Show();
                    UcfContext.LogInfo("------横向委托0------", null);
                }
                else
                {
                    // Otherwise the existing window is set up again and shown at the saved
                    // position.
                    UcfContext.LogInfo("------横向委托1------", null);
                    setCurHPageTwo(PrivirioMenuConfig.ChargeEntrustUserControl);
                    GlobalData.IsShowHorizontalEntrust = true;
                    GlobalData.IsShowHorizontalArbitageEntrust = false;
                    pgHEntrust.Left = GlobalData.WinLeft;
                    pgHEntrust.Top = GlobalData.WinTop;
                    pgHEntrust.Show();
                    UcfContext.LogInfo("------横向委托Show------", null);
                }
            }
            catch
            {
                // If anything above throws, for instance when Show is called on a window that has
                // already been closed, which WPF refuses, a fresh window is built and shown.
                UcfContext.LogInfo("", null);
                pgHEntrust = null;
                pgHEntrust = new PgHorizontalEntrust();
                pgHEntrust.showF3Entrust -= new ShowF3EntrustDelegat(f3Entrust_Set);
                pgHEntrust.showF3Entrust += new ShowF3EntrustDelegat(f3Entrust_Set);
                pgHEntrust.refreshEntrust = new refreshEntrustDelegate(Refresh);
                pgHEntrust.tradeVM.OpenPreEntrustPage = new OpenPreEntrustPageDelegate(setPreEntrustBtn);
                pgHEntrust.tradeVM.PushEntrustInfo = new PushEntrustStatusInfoDelegate(CNAPI_ArrivalOrOut);
                pgHEntrust.Owner = Application.Current.MainWindow;
                pgHEntrust.Left = GlobalData.WinLeft;
                pgHEntrust.Top = GlobalData.WinTop;
                pgHEntrust.Show();
                UcfContext.LogInfo("", null);
            }
            // Focus moves to the customer field on every path.
            pgHEntrust.SetCustomerFocus();
            UcfContext.LogInfo("------H5行情普通委托结束------", null);
        }
        public void ShowHAbrEntrust()
        {
            try
            {
                // Mirrors ShowHEntrust for the arbitrage window: it closes the other two, rebuilds
                // the window when collapsed or on any exception, and uses the arbitrage window's
                // saved position.
                if (pgHEntrust != null)
                {
                    if (pgHEntrust.IsActive || pgHEntrust.Visibility == Visibility.Visible)
                    {
                        pgHEntrust.Close();
                    }
                }
                if (f3Entrust != null)
                {
                    if (f3Entrust.IsActive || f3Entrust.Visibility == Visibility.Visible)
                    {
                        f3Entrust.Close();
                    }
                }
               
                if (pgHArbiEntrust.Visibility == System.Windows.Visibility.Collapsed)
                {
                    pgHArbiEntrust = null;
                    pgHArbiEntrust = new PgHorizontalArbitrageEntrust();
                    pgHArbiEntrust.showF3Entrust -= new ShowF3EntrustDelegat(f3Entrust_Set);
                    pgHArbiEntrust.showF3Entrust += new ShowF3EntrustDelegat(f3Entrust_Set);
                    pgHArbiEntrust.tradeVM.PushEntrustInfo = new PushEntrustStatusInfoDelegate(CNAPI_ArrivalOrOut);
                    pgHArbiEntrust.Owner = Application.Current.MainWindow;
                    setCurHPageTwo(PrivirioMenuConfig.BatchOrderUserControl);
                    GlobalData.IsShowHorizontalEntrust = false;
                    GlobalData.IsShowHorizontalArbitageEntrust = true;
                    pgHArbiEntrust.Left = GlobalData.WinAbrLeft;
                    pgHArbiEntrust.Top = GlobalData.WinAbrTop;
                    pgHArbiEntrust.Show();
                    return;
                }
                else
                {
                  setCurHPageTwo(PrivirioMenuConfig.BatchOrderUserControl);
                  GlobalData.IsShowHorizontalEntrust = false;
                  GlobalData.IsShowHorizontalArbitageEntrust = true;
                  pgHArbiEntrust.Left = GlobalData.WinAbrLeft;
                  pgHArbiEntrust.Top = GlobalData.WinAbrTop;
                  pgHArbiEntrust.Show();
                }
            }
            catch (Exception)
            {
                pgHArbiEntrust = null;
                pgHArbiEntrust = new PgHorizontalArbitrageEntrust();
                pgHArbiEntrust.showF3Entrust -= new ShowF3EntrustDelegat(f3Entrust_Set);
                pgHArbiEntrust.showF3Entrust += new ShowF3EntrustDelegat(f3Entrust_Set);
                pgHArbiEntrust.tradeVM.PushEntrustInfo = new PushEntrustStatusInfoDelegate(CNAPI_ArrivalOrOut);
                pgHArbiEntrust.Owner = Application.Current.MainWindow;
                pgHArbiEntrust.Left = GlobalData.WinAbrLeft;
                pgHArbiEntrust.Top = GlobalData.WinAbrTop;
                pgHArbiEntrust.Show();
            }
        }
        void setCurHPageTwo(string pageID)
        {
            // Applies the expansion option to the window named by pageID. When expanded, the extra
            // area is shown in row 1, the normal fields go to row 2, and the blank is hidden;
            // otherwise the rows swap and the blank shows. Any other ID changes nothing.
            if (pageID == PrivirioMenuConfig.ChargeEntrustUserControl)
            {
                if (GlobalData.IsShowHorizontalExpEntrust)
                {
                    pgHEntrust.tradeVM.IsShowBlank = Visibility.Collapsed;
                    pgHEntrust.tradeVM.IsShowExpendInfo = Visibility.Visible;
                    pgHEntrust.tradeVM.RowExp = 1;
                    pgHEntrust.tradeVM.RowNormal = 2;
                }
                else
                {
                    pgHEntrust.tradeVM.IsShowExpendInfo = Visibility.Collapsed;
                    pgHEntrust.tradeVM.IsShowBlank = Visibility.Visible;
                    pgHEntrust.tradeVM.RowExp = 2;
                    pgHEntrust.tradeVM.RowNormal = 1;
                }
            }
            else if (pageID == PrivirioMenuConfig.BatchOrderUserControl)
            {
                if (GlobalData.IsShowHorizontalExpEntrust)
                {
                    pgHArbiEntrust.tradeVM.IsShowExpendInfo = Visibility.Visible;
                    pgHArbiEntrust.tradeVM.IsShowBlank = Visibility.Collapsed;
                    pgHArbiEntrust.tradeVM.RowExp = 1;
                    pgHArbiEntrust.tradeVM.RowNormal = 2;
                }
                else
                {
                    pgHArbiEntrust.tradeVM.IsShowExpendInfo = Visibility.Collapsed;
                    pgHArbiEntrust.tradeVM.IsShowBlank = Visibility.Visible;
                    pgHArbiEntrust.tradeVM.RowExp = 2;
                    pgHArbiEntrust.tradeVM.RowNormal = 1;
                }
            }
        }
        /// <summary>
        /// 打开快速委托
        /// </summary>
        private void f3Entrust_Set()
        {
            // Closes the other two order windows, then shows the quick window at its saved
            // position. A collapsed window is rebuilt and rewired, and
            // OpenOrCloseHorizontalEntrust(false) collapses the inner row; any exception rebuilds
            // the window the same way.
            try
            {
                if (pgHEntrust != null)
                {
                    if (pgHEntrust.IsActive || pgHEntrust.Visibility == Visibility.Visible)
                    {
                        pgHEntrust.Close();
                    }
                }
                if (pgHArbiEntrust != null)
                {
                    if (pgHArbiEntrust.IsActive || pgHArbiEntrust.Visibility == Visibility.Visible)
                    {
                        pgHArbiEntrust.Close();
                    }
                }
                if (f3Entrust.Visibility == Visibility.Collapsed)
                {
                    f3Entrust = null;
                    f3Entrust = new fmF3Entrust();
                    OpenOrCloseHorizontalEntrust(false);
                    f3Entrust.showHorizontalEntrust -= new ShowHorizontalEntrustDelegat(f3Entrust_NewOrder);
                    f3Entrust.showHorizontalEntrust += new ShowHorizontalEntrustDelegat(f3Entrust_NewOrder);
                    f3Entrust.tradeVM.PushEntrustInfo = new PushEntrustStatusInfoDelegate(CNAPI_ArrivalOrOut);
                    f3Entrust.Owner = Application.Current.MainWindow;
                    f3Entrust.Left = GlobalData.WinQuKLeft;
                    f3Entrust.Top = GlobalData.WinQuKTop;
                    f3Entrust.Show();
                }
                else if (f3Entrust.IsActive)
                {
                    f3Entrust.Left = GlobalData.WinQuKLeft;
                    f3Entrust.Top = GlobalData.WinQuKTop;
                    f3Entrust.Show();
                }
                else
                {
                    f3Entrust.Left = GlobalData.WinQuKLeft;
                    f3Entrust.Top = GlobalData.WinQuKTop;
                    f3Entrust.Show();
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogInfo(ex.Message, null);
                f3Entrust = null;
                f3Entrust = new fmF3Entrust();
                OpenOrCloseHorizontalEntrust(false);
                f3Entrust.showHorizontalEntrust -= new ShowHorizontalEntrustDelegat(f3Entrust_NewOrder);
                f3Entrust.showHorizontalEntrust += new ShowHorizontalEntrustDelegat(f3Entrust_NewOrder);
                f3Entrust.tradeVM.PushEntrustInfo = new PushEntrustStatusInfoDelegate(CNAPI_ArrivalOrOut);
                f3Entrust.Owner = Application.Current.MainWindow;
                f3Entrust.Left = GlobalData.WinQuKLeft;
                f3Entrust.Top = GlobalData.WinQuKTop;
                f3Entrust.Show();
            }
        }

        private void f3Entrust_NewOrder(bool isShow)
        {
            // Both values switch to the normal window. false also closes the quick window and
            // drops the reference, so a later f3Entrust_Set ends up building a new one.
            if (isShow)
            {
                LocalData.curHoriPage = HPage.NormalEntrust;
                ShowHEntrust();
            }
            else
            {
                LocalData.curHoriPage = HPage.NormalEntrust;
                ShowHEntrust();
                f3Entrust.Close();
                f3Entrust = null;
            }
        }
        #endregion

        #region 菜单当设置

        private void SetInnerTradepnlTopHeight(bool isShow)
        {
        }

        private void Handled_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// 打开快速下单窗口
        /// </summary>
        public void ShowQuick(Window owner, bool buy, decimal price)
        {
            // Switches to the quote page first if another page is shown, then opens a modal buy or
            // sell window at the given price, owned by the caller's window.
            if (curMenu != PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl)
            {
                ShowPage(PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl);
            }
            Window quick = new QuickBuy(buy ? EntrustType.Buy : EntrustType.Sell, price);
            quick.Owner = owner;
            quick.ShowDialog();
        }

        /// <summary>
        /// 切换并选中功能页面
        /// </summary>
        private void ShowPage(string ucID)
        {
            // The content switches first, then both the bar button and the accordion entry are
            // highlighted.
            ChangeContinousFrmeContent(ucID);
            PreVisible(ucID);
            SelectedBtn(ucID);
        }

        /// <summary>
        /// 选中功能按钮
        /// </summary>
        private void PreVisible(string ucID)
        {
            // Resets the previously highlighted bar button, then highlights the bar button whose
            // Name equals ucID, if there is one.
            if (_lastHsButton != null)
            {
                _lastHsButton.CornerRadius = radius;
                _lastHsButton.Background = Brushes.White;
                _lastHsButton.Foreground = Brushes.Black;
                _lastHsButton.MinHeight = 20;
                _lastHsButton.Height = 20;
                _lastHsButton.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#d7e4f2"));
            }
            for (int i = 0; i < BtnCollection.Count; i++)
            {
                HsButton button = BtnCollection[i];
                if (button.Name == ucID)
                {
                    SelectedHsBtn(button);
                    return;
                }
            }
            if (_lastHsButton != null)
            {
                _lastHsButton.Style = Application.Current.Resources[""] as Style;
            }
        }

        private void SelectedHsBtn(HsButton button)
        {
            // Keeps exactly one bar button highlighted: the previous one returns to the plain
            // white look, the new one gets the filled look, and _lastHsButton is updated.
            if (_lastHsButton != null)
            {
                _lastHsButton.CornerRadius = radius;
                _lastHsButton.Background = Brushes.White;
                _lastHsButton.Foreground = Brushes.Black;
                _lastHsButton.MinHeight = 20;
                _lastHsButton.Height = 20;
                _lastHsButton.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#d7e4f2"));
            }
            button.Foreground = Brushes.White;
            button.CornerRadius = radius;
            button.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#3e7ec4"));
            button.MinHeight = 20;
            button.Height = 20;
            button.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#d7e4f2"));
            _lastHsButton = button;
        }
        #endregion
    }
}
