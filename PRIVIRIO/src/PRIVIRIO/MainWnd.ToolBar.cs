/*
 * Drives the main window of the trading client: it builds its layout in code, wires the toolbar
 * and status-bar buttons to handlers, and reacts to server broadcasts. SubscribeMessages registers
 * three callbacks. Each one decodes the published message into a DataTable and then updates the
 * marquee, refreshes notices or forces a relogin, and any UI work from them goes through the
 * dispatcher. ToggleToolBar and AnimateToolBarArrow share collapsedHeight with gd_main, so the
 * toolbar row swaps between 55 and 0 pixels, while GlobalData.IsShowToolBar drives the arrow. The
 * skin handler caches resource dictionaries and tracks the active one in GlobalData.G_OldSkinDict,
 * and OnCancelClick tears down subscriptions and state before showing the login window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using HSUCF.WPF.Core;
using HSUCF.WPF.Controls;
using PRIVIRIO.Login.Window;
using System.Configuration;
using AutoStockChartCtrl;
using COM.T2;
using HSUCF.Communication;
using COM.XmlOperate;
using COM.Model;
using EControl.Util;
using System.Data;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using COM.Layout;
using EControl;
using H5SDK.Connection;
using H5SDK.QuotaModule.View;
using PRIVIRIO.Mkt.AnalyseStock;
using PRIVIRIO.Login;
using System.Windows.Threading;
using AgreementLoading;

namespace PRIVIRIO
{
    public partial class MainWnd : HsWindow, IHandle<string>,IHandle<int>
    {

        /// <summary>
        /// 按钮 “转” 点击事件
        /// </summary>
        private void ToggleToolBar(object sender, RoutedEventArgs e)
        {
            // Forces collapsedHeight to the opposite of the current row height before the swap
            // below, so each click alternates between 55 and 0 whatever collapsedHeight held.
            // Example: if the row is 0, collapsedHeight becomes 55, then the row becomes 55 and
            // collapsedHeight 0. If the row is 55, collapsedHeight becomes 0, then the row becomes
            // 0 and collapsedHeight 55.
            if (gd_main.Height == new GridLength(0))
            {
                collapsedHeight = new GridLength(55);
            }
            else
            {
                collapsedHeight = new GridLength(0);
            }
            // The row takes collapsedHeight and collapsedHeight keeps the old row height, which is
            // what AnimateToolBarArrow swaps back later.
            GridLength height = collapsedHeight;
            collapsedHeight = gd_main.Height;
            //改变grid的行 
            gd_main.Height = height;

            double arrowAngle;
            // Reads the flag before it is flipped below: false gives the WND_EXTEND tooltip and
            // angle 0, true gives WND_SHRINK and 180 degrees.
            if (!GlobalData.IsShowToolBar)
            {
                convertToolBar.ToolTip = TryFindResource(ResourceConstants.WND_EXTEND).ToString();
                arrowAngle = 0;
            }
            else
            {
                convertToolBar.ToolTip = TryFindResource(ResourceConstants.WND_SHRINK).ToString();
                arrowAngle = 180;
            }

            // Flipped only after the tooltip and angle are chosen. AnimateToolBarArrow never flips
            // it, so it reuses whatever state this method last left.
            GlobalData.IsShowToolBar = !GlobalData.IsShowToolBar;

            // A zero-length duration makes the rotation jump straight to arrowAngle, and the
            // animation then holds that angle on the button's RotateTransform.
            Duration duration1 = new Duration(new TimeSpan(0, 0, 0, 0, 0));
            DoubleAnimation startAngle = new DoubleAnimation(arrowAngle, duration1);
            convertToolBar.RenderTransform.BeginAnimation(RotateTransform.AngleProperty, startAngle);
            OnMarketPanelSizeChanged(null, null);
        }

        /// <summary>
        /// 切换皮肤翻转按钮
        /// </summary>
        private void AnimateToolBarArrow()
        {
            // Swaps the row height with collapsedHeight without forcing either value first, so the
            // result depends on collapsedHeight already holding the other height left by
            // ToggleToolBar. GlobalData.IsShowToolBar is only read here, to pick the tooltip and
            // arrow angle.
            GridLength height = collapsedHeight;
            collapsedHeight = gd_main.Height;
            gd_main.Height = height;

            double arrowAngle;
            if (!GlobalData.IsShowToolBar)
            {
                convertToolBar.ToolTip = TryFindResource(ResourceConstants.WND_EXTEND).ToString();
                arrowAngle = 0;
            }
            else
            {
                convertToolBar.ToolTip = TryFindResource(ResourceConstants.WND_SHRINK).ToString();
                arrowAngle = 180;
            }
            Duration duration1 = new Duration(new TimeSpan(0, 0, 0, 0, 0));
            DoubleAnimation startAngle = new DoubleAnimation(arrowAngle, duration1);
            convertToolBar.RenderTransform.BeginAnimation(RotateTransform.AngleProperty, startAngle);
        }

        /// <summary>
        /// T2、MC 发布 信息 接口
        /// </summary>
        private void SubscribeMessages()
        {
            // Nothing is subscribed without both an account and a user id. OnCancelClick clears
            // GlobalData.Account, so a call after logout and before a new login registers nothing.
            if (string.IsNullOrEmpty(GlobalData.Account) || string.IsNullOrEmpty(GlobalData.UserId))
            {
                return;
            }
            //询价报价交互中心 登录状态（强制退出需要用到）
            MCHelper.InitMCSubscriber(ResourceConstants.INTER_F_INFO, OnAddressMessageReceived);
            //资讯公告
            MCHelper.InitMCSubscriber(ResourceConstants.INTER_F_ADVISE, OnNoticeMessageReceived);
            //跑马灯
            MCHelper.InitMCSubscriber(ResourceConstants.INTER_MARQUEE, MCMarqueeCallback);
            // meldaLia may be null here, so its own trade subscription starts only when it
            // exists.
            if (meldaLia != null)
                meldaLia.InitMCTradeSub();

        }

        /// <summary>
        /// MC跑马灯回调
        /// </summary>
        void MCMarqueeCallback(int cmdId, byte[] txtMsg, SubscribeRecvData infoPacket)
        {
            // Every broadcast callback first decodes the packet with MCHelper.GetPublishedMsg and
            // ignores a null or empty table.
            DataTable dataTable = MCHelper.GetPublishedMsg(cmdId, txtMsg, infoPacket);
            if (dataTable == null || dataTable.Rows.Count <= 0)
                return;
            // Only the first row is used. BeginInvoke queues the update so the marquee is touched
            // on the UI thread without blocking the caller. byte.Parse throws if a colour column
            // is not a number in 0..255, and UInt16.Parse does the same for font. Example: alpha
            // 255, red 255, green 0, blue 0 gives opaque red.
            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                mq_prompt.Content = dataTable.Rows[0]["content"];
                mq_prompt.Foreground = new SolidColorBrush(Color.FromArgb(byte.Parse(dataTable.Rows[0]["alpha"].ToString()),
                    byte.Parse(dataTable.Rows[0]["red"].ToString()), byte.Parse(dataTable.Rows[0]["green"].ToString()),
                    byte.Parse(dataTable.Rows[0]["blue"].ToString())));
                mq_prompt.FontSize = UInt16.Parse(dataTable.Rows[0]["font"].ToString());
            }));
        }
        /// <summary>
        /// MC资讯公告回调
        /// </summary>
        void OnNoticeMessageReceived(int cmdId, byte[] txtMsg, SubscribeRecvData infoPacket)
        {
            DataTable dataTable = MCHelper.GetPublishedMsg(cmdId, txtMsg, infoPacket);
            if (dataTable == null || dataTable.Rows.Count <= 0)
                return;
            // The notice content itself is not read here; any non-empty broadcast just makes
            // meldaLia reload its notices, if it exists.
            if (meldaLia != null)
                meldaLia.RefreshNoticeInfo();
        }

        /// <summary>
        /// MC强制退出登录状态回调
        /// </summary>
        void OnAddressMessageReceived(int cmdId, byte[] txtMsg, SubscribeRecvData infoPacket)
        {
            DataTable dataTable = MCHelper.GetPublishedMsg(cmdId, txtMsg, infoPacket);
            if (dataTable == null || dataTable.Rows.Count <= 0)
                return;

            // Messages without the IP or account column are ignored.
            if (dataTable.Columns.Contains(ResourceConstants.IP) && dataTable.Columns.Contains(ResourceConstants.ACCOUNT))
            {
                string clientIP = dataTable.Rows[0][ResourceConstants.IP].ToString();
                // SelfAddress is split on ':' and only the first part is kept, so a "host:port"
                // value yields just the host.
                string selfIP = UcfContext.T2.SelfAddress.Split(':')[0];

                // Relogin happens only when the broadcast address differs from this client's own
                // host and the broadcast account is UiPublic.Account. Invoke blocks this callback
                // until the UI thread has run ShowSysNoticeAndRelogin.
                if (clientIP != selfIP && dataTable.Rows[0][ResourceConstants.ACCOUNT].ToString() == UiPublic.Account)
                {
                    App.Current.Dispatcher.Invoke(new Action(ShowSysNoticeAndRelogin));
                }
            }
        }
        /// <summary>
        /// 原有事件
        /// </summary>
        private void HandleTrendShortcut(object sender, ExecutedRoutedEventArgs e)
        {
            // This and each trend handler below return early when ContinuTrans has z-index 1 or
            // the current layout already has the trend open.
            if (Panel.GetZIndex(ContinuTrans) == 1)
                return;
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.TrendOpen)
            {
                return;
            }
        }
        /// <summary>
        /// 原有事件
        /// </summary>
        private void HandleTrendToggle(object sender, ExecutedRoutedEventArgs e)
        {
            if (Panel.GetZIndex(ContinuTrans) == 1)
                return;
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.TrendOpen)
            {
                return;
            }
        }
        /// <summary>
        /// 原有事件
        /// </summary>
        private void HandleTrendButton(object sender, ExecutedRoutedEventArgs e)
        {
            if (Panel.GetZIndex(ContinuTrans) == 1)
                return;
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.TrendOpen)
            {
                return;
            }
        }
        /// <summary>
        /// 原有事件
        /// </summary>
        void HandleTrendMenu(object sender, ExecutedRoutedEventArgs e)
        {
            if (Panel.GetZIndex(ContinuTrans) == 1)
                return;
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.TrendOpen)
            {
                return;
            }
        }
        /// <summary>
        /// 菜单点击事件
        /// </summary>
        void HandleTrendCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (Panel.GetZIndex(ContinuTrans) == 1)
                return;
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.TrendOpen)
            {
                return;
            }
        }

        void HandleTrendPanelCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (Panel.GetZIndex(ContinuTrans) == 1)
                return;
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.TrendOpen)
            {
                return;
            }
        }

        /// <summary>
        /// 显示行情界面的主菜单
        /// </summary>
        private void OnShowQuotesClick(object sender, RoutedEventArgs e)
        {
            // Ignored while LoadingHelper reports a load in progress; otherwise the quote view is
            // shown by closing the trend panel.
            if (LoadingHelper.IsBusy)
                return;

            CloseTrendPanel();
        }
        /// <summary>
        /// 显示交易主菜单
        /// </summary>
        private void OnShowTradeClick(object sender, RoutedEventArgs e)
        {
            if (LoadingHelper.IsBusy)
                return;

            // Forwards to the account-switch handler with the same sender and arguments, once no
            // load is in progress.
            OnSwitchAccountClick(sender, e);
        }

        /// <summary>
        /// 显示协议密码
        /// </summary>
        private void OnShowAgreementClick(object sender, RoutedEventArgs e)
        {
            // isExistPact is cleared before RefreshPactStatus runs, and the loader reports back
            // through OnOpenAgreementsReceived. OnCancelClick sets the same flag to true instead.
            GlobalData.isExistPact = false;
            AgreementLoader agreementLoader = new AgreementLoader(OnOpenAgreementsReceived);
            agreementLoader.RefreshPactStatus();

        }

        /// <summary>
        /// 注销当前账户
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            if (LoadingHelper.IsBusy)
                return;

            // Nothing changes unless the user answers Yes.
            if (UIElementHelper.ShowWarning("确定要注销当前账户吗？", MessageBoxButton.YesNo, this) == MessageBoxResult.Yes)
            {
                // Teardown order: hide the current quote and close the entrust view, then cancel
                // all broadcast topics so the callbacks above stop firing. Next save the spot-sale
                // XML, then clear the account so SubscribeMessages skips until a new login.
                GlobalData.isExistPact = true;
                quotaMain.HideCurQuot();
                if (meldaLia != null)
                    meldaLia.OpenOrCloseCurEntrust(false);
                MCHelper.CancelAllTopic();
                SpotSaleXmlHelper.SavePreXml();
                GlobalData.Account = string.Empty;
                // The window is collapsed rather than closed, so OnWindowClosed does not run on
                // logout. The agreement window, if open, is closed before the login window
                // appears.
                Visibility = Visibility.Collapsed;
                if (stockAgreementWnd != null)
                {
                    stockAgreementWnd.Close();
                }
                ShowReLoginWindow();
            }
        }

        /// <summary>
        /// 打开官网
        /// </summary>
        private void OnWebsiteClick(object sender, RoutedEventArgs e)
        {
            // The address is read from the WebsiteUrl entry of the application settings.
            OpenUrl(ConfigurationManager.AppSettings["WebsiteUrl"]);
        }

        /// <summary>
        /// 主题切换按钮
        /// </summary>
        private void OnSkinMenuClick(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag holds the skin dictionary URI, for example /Skins/Dark.xaml. A
            // tag that contains the current theme name means that theme is already active, so
            // nothing happens.
            FrameworkElement btn = e.OriginalSource as FrameworkElement;

            string tag = btn.Tag.ToString();
            if (tag.Contains(GlobalData.CurrentThemeStr))
                return;
        
            windowTitle = tag;
            Uri uri = new Uri(btn.Tag.ToString(), UriKind.RelativeOrAbsolute);

            // Each URI is loaded once and cached in resourceDictionaries. Switching back therefore
            // reuses the same instance, which is also what lets the Contains check below detect a
            // skin that is already merged.
            ResourceDictionary d = null;
            if (resourceDictionaries.ContainsKey(uri))
            {
                d = resourceDictionaries[uri];
            }
            else
            {
                d = new ResourceDictionary() { Source = uri };
                resourceDictionaries.Add(uri, d);
            }
            Collection<ResourceDictionary> mergedDicts = Application.Current.Resources.MergedDictionaries;
            if (mergedDicts.Contains(d))
                return;
            // The new skin is merged before the old one is removed, so resource keys that both
            // define stay resolvable throughout the switch.
            mergedDicts.Add(d);
            if (GlobalData.G_OldSkinDict != null)
            {
                mergedDicts.Remove(GlobalData.G_OldSkinDict);
            }        

            GlobalData.G_OldSkinDict = d;
            // Last() takes the skin's final merged dictionary as the colour-style dictionary and
            // throws if the skin has none.
            GlobalData.G_OldColorStyleDict = d.MergedDictionaries.Last();       
            GlobalData.ChangeTheme(true);
  
            // The chart skin follows only the Dark and Gold themes; any other theme leaves
            // StockChartGlobalData.G_skinType as it was.
            if (GlobalData.CurrentThemeStr == CurrentTheme.Dark.ToString())
            {
                StockChartGlobalData.G_skinType = SkinType.Dark;
            }
            else if (GlobalData.CurrentThemeStr == CurrentTheme.Gold.ToString())
            {
                StockChartGlobalData.G_skinType = SkinType.Gold;
            }

            ///行情左侧的行情列表
            GlobalAction.ChangeDataGridSryle(GlobalData.StrCurQuoteName, GlobalData.CurrentThemeStr);
        }

        private void OnContextMenuButtonClick(object sender, RoutedEventArgs e)
        {
            // Opens the button's own context menu just below it, with a 10-pixel bottom offset, on
            // a normal click rather than a right-click.
            Button btn = sender as Button;
            HsContextMenu menu = btn.ContextMenu as HsContextMenu;
            menu.PlacementTarget = btn;
            menu.Placement = PlacementMode.Bottom;
            menu.BottomOffset = 10;
            menu.IsOpen = true;
        }

        /// <summary>
        /// “画中画”点击事件
        /// </summary>
        private void OnPluginWindowClick(object sender, RoutedEventArgs e)
        {
            // Created once with this window as owner and reused on later clicks.
            if (pluginToolWnd == null)
            {
                pluginToolWnd = new SplitScrean.View.PluginToolWdn();
                pluginToolWnd.Owner = this;
            }
            pluginToolWnd.Show();
        }
        /// <summary>
        /// 插件初始化
        /// </summary>  
        private void InitializePlugins()
        {
            // Add-ins are the assemblies found in Data\HighMenuData under the application's base
            // folder.
            string pluginPath = AppDomain.CurrentDomain.BaseDirectory + @"Data\HighMenuData\";
            pluginCatalog = new DirectoryCatalog(pluginPath);
            panelState = new PanelState();
            pluginContainer = new CompositionContainer(pluginCatalog);
            try
            {
                // ComposeParts fills panelState's imports from the catalog. A composition failure
                // is logged and swallowed, leaving the window running without those parts.
                pluginContainer.ComposeParts(panelState);
            }
            catch (Exception ex)
            {             
                UcfContext.LogError(ex.ToString());
            }
        }
        /// <summary>
        /// 综合屏点击事件
        /// </summary>
        private void OnPluginIdButtonClick(object sender, RoutedEventArgs e)
        {
            LayoutOperation.CurLayout.CurPluginId = Const.MULTLESCREAN_PLUGIN_ID;
        }
        /// <summary>
        /// 左侧菜单展开和收缩
        /// </summary>
        private void OnToggleBroadcastExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Each execution flips isInitialized and publishes the new value on the
            // TOGGLELEFTBUTTON topic, so subscribers receive alternating true and false.
            isInitialized = !isInitialized;
            UcfContext.EventAggregator.Publish<bool>(isInitialized, false, ResourceConstants.TOGGLELEFTBUTTON);
        }

        private void OnBalanceWayClick(object sender, RoutedEventArgs e)
        {
            Window wnd = new WndBalanceWay();
            wnd.Owner = this;
            wnd.ShowDialog();
        }
        /// <summary>
        /// 行情面板大小改变
        /// </summary>
        private void OnMarketPanelSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        /// <summary>
        /// 报价区域大小改变
        /// </summary>
        private void OnPluginPanelSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only a fixed row height is the panel's height (a star row's value is its weight, 1,
            // and the trend state's is 0). Convert.ToInt16 rounds it to the nearest integer.
            if (optianlGrid.Height.IsAbsolute && optianlGrid.Height.Value > 0)
            {
                GlobalData.QuotePanelHeight = Convert.ToInt16(optianlGrid.Height.Value);
            }
        }

        /// <summary>
        /// 标题栏大小改变
        /// </summary>
        private void OnTitleGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// 主区域大小改变
        /// </summary>
        private void OnContinuTransSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        /// <summary>
        /// 关闭时单独写数据
        /// </summary>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            // Stocks are written to the database only when the window actually closes.
            SdkConnection.Instance.SavesStockToDataBase();
        }

        private void OnWindowStateChanged(object sender, EventArgs e)
        {
            // Only a maximise while panel 1 is current makes the analysis plugin refresh its
            // stock.
            if (this.WindowState == System.Windows.WindowState.Maximized && LayoutOperation.CurLayout.CurPanelId == (int)LayoutOperation.PANELTYPE.TimeChart)
            {
                //这里是去调用一下当前股票的接口 重新获取数据
                //组合屏全屏的时候，还需要通过重设当前代码（设当前的股票代码）来保证开收盘的图是可以完整显示的
                this.analysePlugin.RefreshCurrentStock();
            }
        }

        #region 界面布局

        /// <summary>
        /// Bound in InitializeComponent to OnToggleBroadcastExecuted; being static, one command
        /// instance serves every MainWnd.
        /// </summary>
        private static readonly RoutedCommand ToggleQuoteListCommand = new RoutedCommand("ToggleQuoteList", typeof(MainWnd));

        internal MainWnd MinWind;
        internal Grid root;
        internal Border bdroot;
        internal HsProgressRing pgrLoading;
        internal Grid ContinuTrans;
        /// <summary>
        /// Toolbar row of ContinuTrans, created at 55 pixels to match ToggleToolBar; its height is
        /// swapped with collapsedHeight.
        /// </summary>
        internal RowDefinition gd_main;
        internal Grid titleGrid;
        internal HsButton bt_fallback;
        internal StackPanel sp_BuySell;
        internal HsButton bt_Buy;
        internal HsButton bt_Sell;
        internal HsButton bt_Market;
        internal HsButton bt_timeChart;
        internal HsButton bt_KLine;
        internal HsButton bt_FOne;
        internal HsButton bt_fenping;
        internal HsButton bt_ZHPing;
        internal Grid pluginPanel;
        /// <summary>
        /// First of the two equal star rows in pluginPanel; its height feeds
        /// GlobalData.QuotePanelHeight.
        /// </summary>
        internal RowDefinition optianlGrid;
        internal RowDefinition tradeGrid;
        internal Grid marketPanel;
        internal QuotationMainCtrl quotaMain;
        internal AnalyseMain analysePlugin;
        internal MulteChartControl multeChartCtrl;
        internal MultePeriodChartCtrl multePeriod;
        internal MultipleScrCtrl multipleScr;
        internal GridSplitter gsp_marketTrend;
        internal Grid trendPanel;
        internal Grid gridStatusBar;
        internal ColumnDefinition cd_width;
        /// <summary>
        /// Status-bar marquee whose text, colour and font size come from the marquee broadcast.
        /// </summary>
        internal HsMarquee mq_prompt;
        /// <summary>
        /// 状态栏通知文字（协议通知），有通知时显示
        /// </summary>
        internal TextBlock agreementNoticeText;
        internal StackPanel sp_TradeStatus;
        internal TextBlock lbTradeStatus;
        internal HsButton btnEMail;
        internal Rectangle T2H5ConImage;
        internal TextBlock txtToolTipText;
        internal Rectangle T2ConImage;
        internal TextBlock txtT2ToolTipText;
        internal TextBlock dateTime;
        internal HsButton bt_Cancel;
        internal HsButton bt_Website;
        internal HsButton btnShowHq;
        internal HsButton btnShowTrade;
        internal HsButton btnShowAgree;
        /// <summary>
        /// Given a centred RotateTransform in InitializeComponent, which both arrow animations
        /// target; without it there would be no RotateTransform for AngleProperty to animate.
        /// </summary>
        internal HsButton convertToolBar;
        internal HsButton btnSet;
        internal HsButton btnLock;
        internal HsButton btnHelp;

        /// <summary>
        /// 创建主窗口界面
        /// </summary>
        public void InitializeComponent()
        {
            MinWind = this;
            Closed += OnWindowClosed;
            StateChanged += OnWindowStateChanged;
            PreviewKeyDown += HandleGlobalKey;
            Closing += OnExit;

            CommandBindings.Add(new CommandBinding(ToggleQuoteListCommand, OnToggleBroadcastExecuted));

            root = new Grid();
            bdroot = new Border();
            root.Children.Add(bdroot);
            pgrLoading = new HsProgressRing();
            root.Children.Add(pgrLoading);

            //主区域：工具栏、插件区、状态栏
            ContinuTrans = new Grid();
            ContinuTrans.SizeChanged += OnContinuTransSizeChanged;
            gd_main = new RowDefinition { Height = new GridLength(55) };
            ContinuTrans.RowDefinitions.Add(gd_main);
            ContinuTrans.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            ContinuTrans.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
            bdroot.Child = ContinuTrans;

            //工具栏
            titleGrid = new Grid();
            titleGrid.SizeChanged += OnTitleGridSizeChanged;
            StackPanel toolPanel = new StackPanel { Orientation = Orientation.Horizontal };
            titleGrid.Children.Add(toolPanel);

            bt_fallback = CreateButton("返回", ClearFallbackItems);
            toolPanel.Children.Add(bt_fallback);

            sp_BuySell = new StackPanel { Orientation = Orientation.Horizontal };
            bt_Buy = CreateButton("买价", OnBuyPriceClick);
            sp_BuySell.Children.Add(bt_Buy);
            bt_Sell = CreateButton("卖价", OnSellPriceClick);
            sp_BuySell.Children.Add(bt_Sell);
            toolPanel.Children.Add(sp_BuySell);

            bt_Market = CreateButton("市场", SelectMarketPlugin);
            toolPanel.Children.Add(bt_Market);
            bt_timeChart = CreateButton("分时", OnTimeChartClick);
            toolPanel.Children.Add(bt_timeChart);
            bt_KLine = CreateButton("K线", OnKLineClick);
            toolPanel.Children.Add(bt_KLine);
            bt_FOne = CreateButton("F1", OnFOneClick);
            toolPanel.Children.Add(bt_FOne);
            bt_fenping = CreateButton("画中画", OnPluginWindowClick);
            toolPanel.Children.Add(bt_fenping);
            bt_ZHPing = CreateButton("综合屏", OnPluginIdButtonClick);
            toolPanel.Children.Add(bt_ZHPing);

            //快捷入口中的当前用户
            TextBlock quickLogin = new TextBlock { Name = "QuickLogin", HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 0, 8, 0) };
            titleGrid.Children.Add(quickLogin);

            ContinuTrans.Children.Add(titleGrid);

            //插件区：行情与交易
            pluginPanel = new Grid();
            pluginPanel.SizeChanged += OnPluginPanelSizeChanged;
            optianlGrid = new RowDefinition { Height = new GridLength(1, GridUnitType.Star) };
            tradeGrid = new RowDefinition { Height = new GridLength(1, GridUnitType.Star) };
            pluginPanel.RowDefinitions.Add(optianlGrid);
            pluginPanel.RowDefinitions.Add(tradeGrid);
            Grid.SetRow(pluginPanel, 1);
            ContinuTrans.Children.Add(pluginPanel);

            marketPanel = new Grid();
            marketPanel.SizeChanged += OnMarketPanelSizeChanged;
            marketPanel.PreviewKeyDown += OnMainKeyDown;
            marketPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            marketPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            marketPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            quotaMain = new QuotationMainCtrl();
            marketPanel.Children.Add(quotaMain);
            analysePlugin = new AnalyseMain { Visibility = Visibility.Collapsed };
            marketPanel.Children.Add(analysePlugin);
            multeChartCtrl = new MulteChartControl { Visibility = Visibility.Collapsed };
            marketPanel.Children.Add(multeChartCtrl);
            multePeriod = new MultePeriodChartCtrl { Visibility = Visibility.Collapsed };
            marketPanel.Children.Add(multePeriod);
            multipleScr = new MultipleScrCtrl { Visibility = Visibility.Collapsed };
            marketPanel.Children.Add(multipleScr);

            gsp_marketTrend = new GridSplitter { Width = 3, HorizontalAlignment = HorizontalAlignment.Stretch };
            Grid.SetColumn(gsp_marketTrend, 1);
            marketPanel.Children.Add(gsp_marketTrend);
            trendPanel = new Grid();
            Grid.SetColumn(trendPanel, 2);
            marketPanel.Children.Add(trendPanel);

            pluginPanel.Children.Add(marketPanel);

            //状态栏
            gridStatusBar = new Grid();
            cd_width = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
            gridStatusBar.ColumnDefinitions.Add(cd_width);
            gridStatusBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridStatusBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetRow(gridStatusBar, 2);
            ContinuTrans.Children.Add(gridStatusBar);

            mq_prompt = new HsMarquee();
            gridStatusBar.Children.Add(mq_prompt);
            agreementNoticeText = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Visibility = Visibility.Collapsed };
            gridStatusBar.Children.Add(agreementNoticeText);

            sp_TradeStatus = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
            lbTradeStatus = new TextBlock();
            sp_TradeStatus.Children.Add(lbTradeStatus);
            Grid.SetColumn(sp_TradeStatus, 1);
            gridStatusBar.Children.Add(sp_TradeStatus);

            StackPanel statusPanel = new StackPanel { Orientation = Orientation.Horizontal };
            Grid.SetColumn(statusPanel, 2);
            gridStatusBar.Children.Add(statusPanel);

            btnEMail = CreateButton("消息", OnMessageCenterClick);
            statusPanel.Children.Add(btnEMail);

            txtToolTipText = new TextBlock();
            T2H5ConImage = new Rectangle { Width = 12, Height = 12, Margin = new Thickness(4, 0, 4, 0), ToolTip = txtToolTipText };
            T2H5ConImage.MouseLeftButtonDown += OnConnectionStatusClick;
            statusPanel.Children.Add(T2H5ConImage);

            txtT2ToolTipText = new TextBlock();
            T2ConImage = new Rectangle { Width = 12, Height = 12, Margin = new Thickness(4, 0, 4, 0), ToolTip = txtT2ToolTipText };
            T2ConImage.MouseLeftButtonDown += OnConnectionStatusClick;
            statusPanel.Children.Add(T2ConImage);

            dateTime = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 0, 4, 0) };
            statusPanel.Children.Add(dateTime);

            bt_Cancel = CreateButton("注销", OnCancelClick);
            statusPanel.Children.Add(bt_Cancel);
            bt_Website = CreateButton("官网", OnWebsiteClick);
            statusPanel.Children.Add(bt_Website);
            btnShowHq = CreateButton("行情", OnShowQuotesClick);
            statusPanel.Children.Add(btnShowHq);
            btnShowTrade = CreateButton("交易", OnShowTradeClick);
            statusPanel.Children.Add(btnShowTrade);
            btnShowAgree = CreateButton("协议", OnShowAgreementClick);
            statusPanel.Children.Add(btnShowAgree);

            //更多菜单：皮肤切换与收支方式
            HsIconButton moreButton = new HsIconButton();
            moreButton.Click += OnContextMenuButtonClick;
            HsContextMenu moreMenu = new HsContextMenu();
            MenuItem darkSkinItem = new MenuItem { Header = "深色主题", Tag = "/Skins/Dark.xaml" };
            darkSkinItem.Click += OnSkinMenuClick;
            moreMenu.Items.Add(darkSkinItem);
            MenuItem goldSkinItem = new MenuItem { Header = "金色主题", Tag = "/Skins/Gold.xaml" };
            goldSkinItem.Click += OnSkinMenuClick;
            moreMenu.Items.Add(goldSkinItem);
            Style balanceWayStyle = new Style(typeof(MenuItem));
            balanceWayStyle.Setters.Add(new EventSetter(MenuItem.ClickEvent, new RoutedEventHandler(OnBalanceWayClick)));
            moreMenu.Items.Add(new MenuItem { Header = "收支方式", Style = balanceWayStyle });
            moreButton.ContextMenu = moreMenu;
            statusPanel.Children.Add(moreButton);

            convertToolBar = CreateButton("转", ToggleToolBar);
            convertToolBar.RenderTransformOrigin = new Point(0.5, 0.5);
            convertToolBar.RenderTransform = new RotateTransform();
            statusPanel.Children.Add(convertToolBar);

            btnSet = CreateButton("设置", OnSysSettingsClick);
            statusPanel.Children.Add(btnSet);
            btnLock = CreateButton("锁定", OnLockClick);
            statusPanel.Children.Add(btnLock);
            btnHelp = CreateButton("关于", OnAboutClick);
            statusPanel.Children.Add(btnHelp);

            Content = root;
        }

        /// <summary>
        /// Every toolbar and status-bar button is made here, with the same 2-pixel side margins and
        /// its click handler attached.
        /// </summary>
        private static HsButton CreateButton(string content, RoutedEventHandler click)
        {
            HsButton button = new HsButton { Content = content, Margin = new Thickness(2, 0, 2, 0) };
            button.Click += click;
            return button;
        }

        #endregion
    }
}
