/*
 * Drives the main trading window's status bar from a single one-second dispatcher timer. Each tick
 * polls system notices, blinks the mail button, advances the displayed clock and recomputes the
 * trading-session status from the configured trading sections. The clock value lives in
 * dateTime.Tag and is resynced from the quote server every H5ServerInterval ticks, so SetTime must
 * run before the first tick reads it. On load, the window wires layout and quick-order events,
 * sets the connection indicators and tooltips, adjusts toolbar and button visibility from
 * configuration, and starts notice and agreement loading.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Automation;
using System.Windows.Documents;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;
using HSUCF.Communication;
using COM.T2;
using COM.Model;
using COM.Interface;
using COM.Layout;
using Hundsun.Framework.H5Service;
using Privirio.MeldaLia.Main;
using COM.XmlOperate;
using Hundsun.Framework.H5Common;
using Privirio.MeldaLia.Common;
using Trading;
using System.Threading;
using System.Windows.Threading;
using AgreementLoading;
using Hundsun.Service.H5Sdk;
using System.Windows.Resources;
using System.Windows.Controls.Primitives;
using SplitScrean;

namespace PRIVIRIO
{
    /// <summary>
    /// MainWnd.xaml 的交互逻辑
    /// </summary>
    public partial class MainWnd : HsWindow, IHandle<string>, IHandle<int>
    {
        /// <summary>
        /// Publishes the session status text to the snapshot cache and refreshes the quote and
        /// trading indicators. The current time comes from dateTime.Tag and is reduced to minutes
        /// since midnight, so 09:30 becomes 570 and can be compared with each TradeSection's
        /// OpenMin and CloseMin.
        /// </summary>
        private void UpdateTradeStatus()
        {
            // In offline mode no session check is done and both indicators are forced to the
            // connected image.
            if (GlobalData.OffLineFg)
            {
                H5SDK.Connection.SnapShotCaches.Instance.TradeStatue = lbTradeStatus.Text;
                T2H5ConImage.Fill = TryFindResource("ConnectOkImg") as ImageBrush;
                T2ConImage.Fill = TryFindResource("ConnectOkImg") as ImageBrush;

            }
            else
            {
                // Without trading sections there is nothing to compare against, so only the status
                // and indicators are updated.
                if (tradeSections == null)
                {
                    H5SDK.Connection.SnapShotCaches.Instance.TradeStatue = lbTradeStatus.Text;
                    UpdateConnectionImages(IsServerOnline, IsH5Online);
                    return;
                }

                UpdateConnectionImages(IsServerOnline, IsH5Online);
                // current stays -1 when no market is loaded, which skips the before-open check
                // below.
                int current = -1;
                if (H5SDK.Connection.SnapShotCaches.Instance.AllmarketList.Count > 0)
                {
                    current = H5SDK.Connection.SnapShotCaches.Instance.AllmarketList[0].InitDate;
                }

                DateTime time = Convert.ToDateTime(dateTime.Tag);
                int curTime = time.Hour * 60 + time.Minute;
                if (current != -1)
                {
                    DateTime now = DateTime.Now.Date;
                    // InitDate is compared as a yyyyMMdd number, so 20240105 matches only on that
                    // calendar day. A time before the first section's open on that day counts as
                    // pre-open.
                    if (now.ToString("yyyyMMdd") == current.ToString() && curTime < tradeSections[0].OpenMin)
                    {
                        H5SDK.Connection.SnapShotCaches.Instance.TradeStatue = lbTradeStatus.Text;
                        return;
                    }
                }

                bool isContainTimes = false;
                // Sections are scanned in list order and the first one whose inclusive open and
                // close range holds curTime wins.
                foreach (TradeSection item in tradeSections)
                {
                    if (item.OpenMin <= curTime && curTime <= item.CloseMin)
                    {
                        isContainTimes = true;
                        H5SDK.Connection.SnapShotCaches.Instance.TradeStatue = lbTradeStatus.Text;
                        break;
                    }
                }

                if (!isContainTimes)
                {
                    // Outside every section, the two- and three-section layouts check for a break
                    // between sections. With sections 570–690 and 810–900, a curTime of 720 lies
                    // in the midday gap.
                    if (tradeSections.Count == 2)
                    {
                        if (tradeSections[0].CloseMin < curTime && curTime < tradeSections[1].OpenMin)
                        {
                            H5SDK.Connection.SnapShotCaches.Instance.TradeStatue = lbTradeStatus.Text;
                            return;
                        }
                        else
                        {
                            H5SDK.Connection.SnapShotCaches.Instance.TradeStatue = lbTradeStatus.Text;
                            return;
                        }
                    }
                    else if (tradeSections.Count == 3)
                    {
                        // Each gap is exclusive at both ends, so a time equal to a close or open
                        // minute was already caught by the section scan above.
                        if ((tradeSections[0].CloseMin < curTime && curTime < tradeSections[1].OpenMin) ||
                            (tradeSections[1].CloseMin < curTime && curTime < tradeSections[2].OpenMin))
                        {
                            H5SDK.Connection.SnapShotCaches.Instance.TradeStatue = lbTradeStatus.Text;
                            return;
                        }
                        else
                        {
                            H5SDK.Connection.SnapShotCaches.Instance.TradeStatue = lbTradeStatus.Text;
                            return;
                        }
                    }
                    else
                    {
                        H5SDK.Connection.SnapShotCaches.Instance.TradeStatue = lbTradeStatus.Text;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Uses mailBlinkSteps as a countdown of blink steps. Even values hide the button and odd
        /// values show it, so from 10 it alternates over ten ticks and ends visible at 1.
        /// </summary>
        void BlinkEMailButton(object sender, EventArgs e)
        {
            // When the count reaches zero, blinking stops by clearing isMailBlinking. The counter is
            // reset to 10, ready for the next blink run.
            if (mailBlinkSteps == 0)
            {
                isMailBlinking = false;
                mailBlinkSteps = 10;
                return;
            }
            btnEMail.Visibility = mailBlinkSteps % 2 == 0 ? Visibility.Hidden : Visibility.Visible;
            mailBlinkSteps--;
        }
        /// <summary>
        /// 20150702 NewTipsNews
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void NewTipsNews(object sender, EventArgs e)
        {
            try
            {
                // strLength is passed both as the page size and by ref, so LoadMessages may
                // overwrite it with the value returned by the notice query.
                int strLength = 1000;
                int pageIndex = 1;
                List<MsgInfo> SysNotices = LoadMessages(strLength, pageIndex, 0, ref strLength);
                if (SysNotices == null || SysNotices.Count == 0)
                {
                    return;
                }
                // Only the newest notice, the first row, is considered. Its message text serves as
                // the change marker in latestNotifyId.
                MsgInfo sysMsg = SysNotices[0];
                string tipNews = sysMsg.Message;
                // An unchanged message returns early, so repeated polls do not update the marker.
                if (tipNews == latestNotifyId)
                {
                    return;
                }
                latestNotifyId = tipNews;
            }
            catch (Exception ex)
            {
                // Errors while querying or mapping, such as a missing column, are logged so the
                // timer tick that called this keeps running.
                UcfContext.LogException(ex, null);
            }
        }

        /// <summary>
        /// 20150702 LoadMessages
        /// </summary>
        /// <param name="strLength"></param>
        /// <param name="pageIndex"></param>
        /// <param name="subSize"></param>
        /// <param name="subValue"></param>
        /// <returns></returns>
        private List<MsgInfo> LoadMessages(int strLength, int pageIndex, int subSize, ref int subValue)
        {
            List<MsgInfo> lstMsgInfo = new List<MsgInfo>();
            // The notice query fills subValue through ref. When it returns nothing, subValue is
            // zeroed so callers never see a stale count.
            DataTable dt = T2Operate.GetNotice(strLength, pageIndex, 1, ref subValue);
            if (dt == null || dt.Rows.Count == 0)
            {
                subValue = 0;
                // The result is never null: an empty list comes back when there are no rows.
                return lstMsgInfo;
            }
            else
            {
                // Each row is mapped by column name. Accessing a column the table lacks throws,
                // and the exception propagates to the caller.
                foreach (DataRow dr in dt.Rows)
                {
                    MsgInfo msgInfo = new MsgInfo();
                    msgInfo.SenderName = dr["SENDERNAME"].ToString();
                    msgInfo.Reciver = dr["RECIVER"].ToString();
                    msgInfo.ReciverName = dr["RECIVERNAME"].ToString();
                    msgInfo.ReadStatus = dr["READSTATUS"].ToString();
                    msgInfo.Title = dr["TITLE"].ToString();
                    msgInfo.Message = dr["MESSAGE"].ToString();
                    msgInfo.Client = dr["CLIENT"].ToString();
                    msgInfo.GmtCreate = dr["GMTCREATE"].ToString();
                    msgInfo.MsgType = dr["MSGTYPE"].ToString();
                    msgInfo.ExchangeId = dr["EXCHANGEID"].ToString();
                    msgInfo.Content = dr["CONTENT"].ToString();
                    msgInfo.Map = dr["MAP"].ToString();
                    lstMsgInfo.Add(msgInfo);
                }
                return lstMsgInfo;
            }
        }
        /// <summary>
        /// 20150703 OpenNoticeDialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenNoticeDialog(object sender, MouseButtonEventArgs e)
        {
            TextBlock txtBlock = sender as TextBlock;
            // The notice to open is carried in the clicked TextBlock's Tag. Clicks on blocks
            // without a NewsList tag do nothing.
            NewsList List = txtBlock.Tag as NewsList;
            if (List != null)
            {
                Window msgCenter = new PRIVIRIO.Controls.Dialog.View.MsgCenter(NoticeTypes.SYS_NOTICE, List.NoticeCode);
                // Setting Owner ties the modal dialog to the main window. ShowDialog blocks here
                // until the dialog closes.
                msgCenter.Owner = this;
                msgCenter.ShowDialog();               
            }
        }

        /// <summary>
        /// 20150703 SetHandCursor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetHandCursor(object sender, MouseEventArgs e)
        {
            // Sets the cursor for the whole window, not just the hovered element. SetArrowCursor
            // restores it.
            this.Cursor = System.Windows.Input.Cursors.Hand;
        }

        /// <summary>
        /// 20150703 SetArrowCursor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetArrowCursor(object sender, MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        public void ServerInit_Success(object sender, EventArgs e)
        {
            // Server events are queued onto the application dispatcher so LoadMarketList runs on
            // the UI thread, whichever thread raised the event.
            Application.Current.Dispatcher.BeginInvoke(new Action(LoadMarketList), null);
        }
        public void onConnectSuccess(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => StopTimer()), null);
        }
        /// <summary>
        /// 行情连接成功：停止本地计时，下一秒起从行情服务器重新取时间
        /// </summary>
        private void StopTimer()
        {
            TimeCount = 0;
        }

        /// <summary>
        /// 距上次轮换公告的秒数
        /// </summary>
        private int noticeRotateTicks;

        /// <summary>
        /// 下一条要显示的公告
        /// </summary>
        private int newsIndex;

        /// <summary>
        /// 状态栏轮流显示系统公告：每次显示下一条
        /// </summary>
        private void GetSysInfo()
        {
            if (NewsItems == null || NewsItems.Count == 0)
            {
                return;
            }
            if (newsIndex >= NewsItems.Count)
            {
                newsIndex = 0;
            }
            mq_prompt.Content = CreateNewsTextBlock(NewsItems[newsIndex]);
            newsIndex++;
        }

        #region 时间_四柱
        /// <summary>
        /// 初始化计时器
        /// </summary>
        public void DateTimeIntial()
        {
            // Every periodic job in OnTimerTick hangs off this one timer.
            refreshTimer = new System.Windows.Threading.DispatcherTimer(); //初始化时钟
            refreshTimer.Tick += new EventHandler(OnTimerTick);   //定时执行 
            // TimeSpan ticks are 100 ns, so 10,000,000 ticks is one second. The counters in
            // OnTimerTick therefore count seconds.
            refreshTimer.Interval = new TimeSpan(10000000);  //1秒
            refreshTimer.Start();   //开始执行计时器段   
        }
        /// <summary>
        /// 获取用户的最后一次操作离线
        /// </summary>
        private void LockOnIdle()
        {
            // The last-input value is divided by 1000 and compared in the same unit as the
            // configured idle limit. Values under 10 return at once.
            long lastTime = GetLastInputTime() / 1000;
            if (lastTime < 10)
            {
                return;
            }
            string time = XmlGrobal.OperateSystem[TNBConst.AFK_IDLETIME];

            // Without a configured idle time the limit is 36000, and only a value strictly above
            // it locks trading.
            int lastInputTime = string.IsNullOrEmpty(time) ? 36000 : Convert.ToInt32(time);
            if (lastTime > lastInputTime)
            {
                //离开后
                LoadingHelper.LockAllTrade(string.Empty);
            }
        }
        /// <summary>
        /// 定时器触发事件
        /// </summary>
        /// <remarks></remarks>
        private void OnTimerTick(object sender, EventArgs e)
        {        
            // While the terminal is locked, the notice, blink and info counters do not advance.
            // The clock and trade status below still update every tick.
            if (!GlobalData.IsLock)
            {
                noticeListTicks++;
                tipNewsTicks++;
                // With marqueeDuration at 20, the system notice list is re-requested every 20
                // ticks.
                if (noticeListTicks >= marqueeDuration)
                {
                    noticeListTicks = 0;
                    T2Operate.GetNoticeInfoList(COM.Model.NoticeTypes.SYS_NOTICE, OnSysNoticeListReceived, 10, 1);
                }
                // A refreshIntervalSeconds of zero disables this poll entirely rather than firing
                // every tick.
                if (tipNewsTicks >= refreshIntervalSeconds && refreshIntervalSeconds != 0)
                {
                    tipNewsTicks = 0;
                    NewTipsNews(null,null);
                }
                if (isMailBlinking)
                {
                    BlinkEMailButton(null, null);
                }
            }
            if (!GlobalData.IsLock)
            {
                noticeRotateTicks++;//获取公告元素
                // noticeRotateTicks counts ticks up to noticeRotateInterval before fetching system info. It
                // then restarts from zero.
                if (noticeRotateTicks >= noticeRotateInterval)
                {
                    noticeRotateTicks = 0;
                    GetSysInfo();
                }
            }
            DateTime time = Convert.ToDateTime(dateTime.Tag);
            // TimeCount cycles from 0 to H5ServerInterval minus 1. With an interval of 60, the
            // server time is fetched on ticks 0, 60, 120 and so on. Between fetches, one second is
            // added to the time held in dateTime.Tag.
            if (TimeCount == PrivirioConfig.H5ServerInterval)
            {
                TimeCount = 0;
            }
            if (TimeCount == 0)
            {
                time = GetServerTime();
                SetTime(time);
            }
            else
            {
                time = time.AddSeconds(1);
                SetTime(time);
            }
            // Runs after SetTime, so the status check sees this tick's time rather than the
            // previous one.
            UpdateTradeStatus();
            TimeCount++;
        }
        #endregion
        #region 获取系统时间并显示

        /// <summary>
        /// 获取系统时间并显示
        /// </summary>
        /// <remarks></remarks>
        private DateTime GetServerTime()
        {
            // Local time is the fallback when the server address is unavailable or the query
            // throws.
            DateTime dt = DateTime.Now;
            try
            {
                string ip = "";
                UInt16 port = 0;
                string strErrMsg = "";
                if (H5ServiceCaller.GetServerIpAndPort(out ip, out port, out strErrMsg))
                {
                    // SrvTime is read as an HHmmss number, so leading zeros are lost. The branches
                    // below left-pad it to six digits: 93005 becomes "093005", or 09:30:05.
                    string time = H5ServiceCaller.GetServerInfo(ip, port.ToString(), 5000).SrvTime.ToString();
                    if (time.Length == 5)
                    {
                        time = time.Insert(0, "0");
                    }
                    else if (time.Length == 4)
                    {
                        time = time.Insert(0, "00");
                    }
                    else if (time.Length == 3)
                    {
                        time = time.Insert(0, "000");
                    }
                    else if (time.Length == 2)
                    {
                        time = time.Insert(0, "0000");
                    }
                    else if (time.Length == 1)
                    {
                        time = time.Insert(0, "00000");
                    }
                    else if (time.Length == 0)
                    {
                        time = time.Insert(0, "000000");
                    }
                    // Only the time of day comes from the server. The date is today's local date.
                    dt = dt.Date.AddHours(Convert.ToDouble(time.Substring(0, 2))).AddMinutes(Convert.ToDouble(time.Substring(2, 2))).AddSeconds(Convert.ToDouble(time.Substring(4, 2)));
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString(), null);
            }
            return dt;
        }
        #endregion

        #region 设置时间

        /// <summary>
        /// 设置时间
        /// </summary>
        /// <param name="dt">时间</param>
        /// <remarks></remarks>
        public void SetTime(DateTime dt)
        {
            try
            {
                // Tag keeps the DateTime itself, so OnTimerTick can add one second without
                // reparsing the formatted text.
                dateTime.Tag = dt;
                // ddd gives the abbreviated weekday name in the current culture, between the date
                // and the time.
                dateTime.Text = dt.ToString("yyyy-MM-dd ddd HH:mm:ss");
                // lastRefreshTime records the last displayed time. OnWindowLoaded passes it to
                // StartDelayedAction.
                lastRefreshTime = dt;
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString(), null);
            }

        }
        #endregion

        /// <summary>
        /// 20170719 ShowExpiredGoodsNotice
        /// </summary>
        private void ShowExpiredGoodsNotice()
        {
            PRIVIRIO.Controls.Dialog.View.SysNotice win = new Controls.Dialog.View.SysNotice();
            win.IsCloseButtonEnabled = true;
            win.ShowCloseButton = true;
            // The notice is built with a 3600 Time value and its countdown text hidden.
            win.Time = 3600;
            win.Height = 150;
            win.NTitle = "2017年品种介绍:";
            win.IsShowTimeText = System.Windows.Visibility.Collapsed;
            string newc = "";
            // One line per expired item, each ending in CRLF, forms the notice content.
            foreach (var item in H5SDK.Connection.SnapShotCaches.Instance.ExpiredGoods)
            {
                newc = newc + item.ToString() + "\r\n";
            }
            win.NContent = newc + "";
            win.Show();
        }

        #region InitializedEventHandler
        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            //设置系统主窗口
            Application.Current.MainWindow = this;
            // Each handler is removed before it is added, so a repeated Loaded event does not
            // subscribe it twice.
            LayoutOperation.CurLayout.curPluginIdChanged -= SelectFirstMenu;
            LayoutOperation.CurLayout.curPluginIdChanged += SelectFirstMenu;

            LayoutOperation.CurLayout.curPanelIdChanged -= OnPanelIdChanged;
            LayoutOperation.CurLayout.curPanelIdChanged += OnPanelIdChanged;
            // The plugin id is set after the handler is attached, so a change notification raised
            // by this assignment reaches SelectFirstMenu.
            LayoutOperation.CurLayout.CurPluginId = Const.QUOTATION_PLUGIN_ID;

            analysePlugin.quoPanel.EveQuickEntrust -= ShowQuickBuy;
            analysePlugin.quoPanel.EveQuickEntrust += ShowQuickBuy;



            analysePlugin.quoPanel.EveQuickSellEntrust -= ShowQuickSell;
            analysePlugin.quoPanel.EveQuickSellEntrust += ShowQuickSell;

            analysePlugin.quoPanel.InitQuoteItemEve();           
            // Seeds dateTime.Tag and lastRefreshTime before the timer's first tick adds a second,
            // and before the delayed action below reads lastRefreshTime.
            SetTime(GetServerTime());
            if (H5SDK.Connection.SnapShotCaches.Instance.ExpiredGoods.Count > 0)
            {
                // The delayed startup tasks are scheduled only when the snapshot cache holds
                // expired goods.
                StartDelayedAction(lastRefreshTime, RunStartupTasks);
            }
            OnSwitchAccountClick(null, null);
            SetCurrentUser(GlobalData.Account);
            if (IsQuoteConnected())
            {
                IsH5Online = true;
                HqStatusText = GetServerAddress();
            }
            else
            {
                IsH5Online = false;
                HqStatusText = "行情未连接";
            }

            // The quote status is pushed to meldaLia only when that component exists. The
            // trading address follows below in the same way.
            if (meldaLia != null)
            {
                meldaLia.PushHQInfo(HqStatusText, IsH5Online);
            }


            HqInfoAddress = string.Format("交易服务器地址：{0}", UcfContext.T2.ServerAddress);
            UpdateConnectionImages(IsServerOnline, IsH5Online);
            if (meldaLia != null)
            {
                meldaLia.PushHQInfo(HqInfoAddress, IsServerOnline);
            }

            // Browse-only market mode hides the settings, lock, mail, buy/sell and cancel controls
            // and fetches the latest notice at once.
            if (isBrowshMarket)
            {
                btnSet.Visibility = System.Windows.Visibility.Collapsed;
                btnLock.Visibility = System.Windows.Visibility.Collapsed;
                btnEMail.Visibility = System.Windows.Visibility.Collapsed;
                sp_BuySell.Visibility = System.Windows.Visibility.Collapsed;
                bt_Cancel.Visibility = Visibility.Collapsed;
                NewTipsNews(null, null);
            }




            // A missing isOld setting converts to false and hides the split-screen button. A value
            // that is not a boolean throws here.
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["isOld"]))
            {
                bt_fenping.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                bt_fenping.Visibility = System.Windows.Visibility.Collapsed;
            }
            // 消息公告 20150702
            T2Operate.GetNoticeInfoList(COM.Model.NoticeTypes.SYS_NOTICE, OnSysNoticeListReceived, 10, 1);
            //数据加载
            if (!string.IsNullOrEmpty(GlobalData.Account))
            {
                OpenTrend();
            }
            //20150706快捷入口中的用户  
            if (accountNameBlock == null)
            {
                accountNameBlock = TreeHelper.FindChild<TextBlock>(this, "QuickLogin");
                accountNameBlock.Text = GlobalData.CurrentUser.Account;

            }
            // The two heights are swapped: when the toolbar is shown, the main row collapses to 0
            // and collapsedHeight keeps 55.
            if (GlobalData.IsShowToolBar)
            {
                collapsedHeight = new GridLength(55);
                gd_main.Height = new GridLength(0);
            }
            else
            {
                collapsedHeight = new GridLength(0);
                gd_main.Height = new GridLength(55);
            }
            AnimateToolBarArrow();
            OnMarketPanelSizeChanged(null, null);
            //加载预委托数据
            SpotSaleXmlHelper.LoadPreXml();

            LocalData.getLocalPreEntrustInfo();


            AgreementLoader agreementLoader = new AgreementLoader(new Action<List<AgreementItem>, string>(OnOpenAgreementsReceived));
            agreementLoader.RefreshPactStatus();



            // The button follows a boolean flag read from the order settings under ORDER_SSS and
            // STATUE_FLAG.
            if (XmlGrobal.OrdRansact[TNBConst.ORDER_SSS][TNBConst.STATUE_FLAG])
            {                
                bt_FOne.Visibility = Visibility.Visible;
            }
            else
            {                
                bt_FOne.Visibility = Visibility.Collapsed;
            }

            #region
            string strTipInfo = "";
            try
            {
                // Exceptions from the password-change check are logged at info level, so they do
                // not stop the window from loading.
                if (MembershipBiz.ModPasswordTip(GlobalData.Account, ref strTipInfo))
                {
                    new Thread(delegate()
                    {
                        Dispatcher.BeginInvoke(new Action(() => new Login.Window.ModPassword { tipinfo = strTipInfo, Owner = this }.ShowDialog()));
                    })
                    { IsBackground = true }.Start();
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogInfo(ex.Message);
            }
            #endregion
        }
        /// <summary>
        /// 初始化新闻通知
        /// </summary>
        private void OnOpenAgreementsReceived(List<AgreementItem> model, string show)
        {
            // Nothing changes on null or empty agreement data. Otherwise the text is rebuilt on
            // the UI thread through the dispatcher and the agreement window opens with the list
            // (one still open from an earlier query is closed first).
            if (model == null || model.Count == 0)
            {
                return;
            }
            else
            {
                this.Dispatcher.BeginInvoke(
                    new Action(
                    () =>
                    {
                        // The inlines are cleared before a new Run is added, so the marquee shows
                        // exactly one message.
                        agreementNoticeText.Inlines.Clear();
                        Run ru = new Run();
                        ru.Text = "行号通知暂无数据，请耐心等待！";
                        ru.Foreground = System.Windows.Media.Brushes.White;
                        agreementNoticeText.Inlines.Add(ru);
                        agreementNoticeText.Visibility = Visibility.Visible;
                        if (stockAgreementWnd != null)
                        {
                            stockAgreementWnd.Close();
                        }
                        stockAgreementWnd = new Login.Window.WndStockAgreement(model, show) { Owner = this };
                        stockAgreementWnd.Show();
                    }));
            }

        }

        private void OnNoticeDataReceived(IT2ESBMessage message, DataTable dt)
        {
            DataRow dr = dt.Rows[0];
            NewsDetail = new NewsInfo()
            {
                CreateOperator = dr[""].ToString(),
                GmtCreate = Convert.ToDateTime(dr["GMTCREATE"].ToString()),
                GmtModify = dr[""].ToString(),
                Id = Convert.ToInt64(dr[""].ToString()),
                MarketId = dr[""].ToString(),
                NoticeCode = dr[""].ToString(),
                NoticeContent = dr[""].ToString(),
                NoticeStatus = dr[""].ToString(),
                NoticeTitle = dr[""].ToString(),
                NoticeType = dr[""].ToString(),
                UserId = dr[""].ToString()
            };
            // Fills NewsDetail from the first row of the notice table, then schedules a refresh.
            ScheduleRefresh();
        }
        
        /// <summary>
        /// Reads the marquee interval in ticks, defaulting to 20. For example, "45" gives 45, while
        /// "0" or a negative value falls back to 20. A value that cannot be converted is logged,
        /// and 20 is returned.
        /// </summary>
        public int SetMarqueeDuration()
        {
            int duration = 20;
            try
            {
                if (XmlGrobal.OperateSystem.ContainsKey("MarqueeDuration"))
                {
                    int temp = Convert.ToInt32(XmlGrobal.OperateSystem["MarqueeDuration"]);
                    if (temp > 0)
                    {
                        duration = temp;
                    }
                    else
                    {
                        duration = 20;
                    }
                }
                else
                {
                    duration = 20;
                }
            }
            catch (Exception exp)
            {
                UcfContext.LogError(exp.Message);
            }
            return duration;
        }
        /// <summary>
        /// 刚加载首先设置当前账户
        /// </summary>
        /// <param name="account"></param>
        /// <remarks></remarks>
        private void SetCurrentUser(string account)
        {
            // Sets the current user on the shared UcfContext.
            UcfContext.SetUser(account);
        }

        private void OnT2Registered(object sender, EventArgs e)
        {
            // Session and refresh events are marshalled to the window's dispatcher, so the server
            // switch runs on the UI thread.
            this.Dispatcher.BeginInvoke(new Action(SetTradeOnline), null);
        }

        private void OnT2Closed(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(SetTradeOffline), null);
        }

        private string GetServerAddress()
        {
            string address = string.Empty;
            string ip = "";
            UInt16 port = 0;
            string strErrMsg = "";
            if (H5ServiceCaller.GetServerIpAndPort(out ip, out port, out strErrMsg))
            {
                // Builds the address string only when the quote server's address and port can be
                // resolved. Otherwise it returns an empty string.
                address = string.Format("", ip, port);
            }
            return address;
        }

        private bool IsQuoteConnected()
        {
            // Reads the static connection flag on QuoteService, so the result reflects the shared
            // quote connection.
            return QuoteService.connectStatic;
        }

        private void OnQuoteConnected(object sender, EventArgs e)
        {
            // Quote and trading status changes are handled on the UI thread, through ConnectH5 and
            // GoOffline respectively.
            this.Dispatcher.BeginInvoke(new Action(ConnectH5), null);
        }

        private void OnQuoteConnectFailed(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(GoOffline), null);
        }
        #endregion



        /// <summary>
        /// isTradeOnline drives the trading indicator and isQuoteOnline the quote indicator, matching the calls
        /// that pass IsServerOnline, IsH5Online. The tooltips show the current HqStatusText and
        /// HqInfoAddress.
        /// </summary>
        private void UpdateConnectionImages(bool isTradeOnline, bool isQuoteOnline)
        {
            if (isQuoteOnline)
            {
                T2H5ConImage.Fill = TryFindResource("ConnectOkImg") as ImageBrush;
            }
            else
            {
                T2H5ConImage.Fill = TryFindResource("ConnectFalImg") as ImageBrush;
            }
            if (isTradeOnline)
            {
                T2ConImage.Fill = TryFindResource("ConnectOkImg") as ImageBrush;
            }
            else
            {
                T2ConImage.Fill = TryFindResource("ConnectFalImg") as ImageBrush;
            }
            txtToolTipText.Text = HqStatusText;
            txtT2ToolTipText.Text = HqInfoAddress;
        }



        #region
        /// <summary>
        /// 20160921  SelectFirstMenu
        /// </summary>
        void SelectFirstMenu()
        {
            // First throws if no menu entry has the current plugin id, so every plugin id that
            // gets selected needs a matching MenuInfo.
            COM.Model.MenuInfo info = this.menuInfos.Where(it => it.ID == LayoutOperation.CurLayout.CurPluginId).First();
            ApplyLayout(info);
        }
        void OnPanelIdChanged()
        {
            // Panel changes only refresh the title button tags.
            UpdateTitleButtonTags();
        }
        #endregion

    }
}
