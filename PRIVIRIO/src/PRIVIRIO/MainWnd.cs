/*
 * Routes keyboard input for the main window: OnMainKeyDown and HandleGlobalKey turn keys into the
 * shortcut wizard, market broadcasts, chart switches, order-entry pages and meldaLia hot
 * keys. They share the marketKey object: HandleGlobalKey records which panel is on top in
 * marketKey.pluginName, and the F5 and arrow-key paths in OnMainKeyDown read that value and
 * publish it. meldaLia is created once through EnsureMeldaLia, and the order-entry
 * paths expect it to exist. Closing goes through OnExit, which may cancel after a confirmation
 * prompt or else shuts down panels and saves settings, and then OnClosed, which ends the whole
 * process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using COM.Interface;
using COM.Layout;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using DB.Database;
using PRIVIRIO.Controls.Controls;
using PRIVIRIO.Controls.Dialog.View;
using PRIVIRIO.Controls.UIHelp;
using Privirio.MeldaLia.Main;
using Privirio.MeldaLia.Common;
using PRIVIRIO.Mkt.AnalyseStock;
using EControl;
using EControl.Util;
using H5SDK.QuotaModule;
using HSUCF.Communication;
using HSUCF.WPF.Core;
using HSUCF.WPF.Controls;

namespace PRIVIRIO
{
	/// <summary>
	///MainWnd.xaml 的交互逻辑
	/// </summary>
	public partial class MainWnd : HsWindow, 
		#region IHandle
		IHandle<string>, IHandle<int>
		#endregion
	{
        #region 键盘事件处理

        /// <summary>
        /// 键盘按键预处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMainKeyDown(object sender, KeyEventArgs e)
        {
            // Letters and digits open the shortcut wizard, navigation keys go to market plugins as
            // a broadcast, and F1, F5, Escape and Enter run fixed commands.
            var key = e.Key;
            switch (key)
            {
                case Key.D0:
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                case Key.A:
                case Key.B:
                case Key.C:
                case Key.D:
                case Key.E:
                case Key.F:
                case Key.G:
                case Key.H:
                case Key.I:
                case Key.J:
                case Key.K:
                case Key.L:
                case Key.M:
                case Key.N:
                case Key.O:
                case Key.P:
                case Key.Q:
                case Key.R:
                case Key.S:
                case Key.T:
                case Key.U:
                case Key.V:
                case Key.W:
                case Key.X:
                case Key.Y:
                case Key.Z:
                case Key.NumPad0:
                case Key.NumPad1:
                case Key.NumPad2:
                case Key.NumPad3:
                case Key.NumPad4:
                case Key.NumPad5:
                case Key.NumPad6:
                case Key.NumPad7:
                case Key.NumPad8:
                case Key.NumPad9:
                    // Positions are measured against the application's main window, not
                    // necessarily this instance.
                    Window mainWindow = Application.Current.MainWindow;
                    double left = mainWindow.Left;
                    double top = mainWindow.Top;

                    // When maximized, the stored Left and Top are ignored and the screen origin is
                    // used, so the wizard offsets start from zero.
                    if (mainWindow.WindowState == WindowState.Maximized)
                    {
                        left = 0;
                        top = 0;
                    }

                    // First use places the wizard 400 right of the left edge minus its width
                    // offset, e.g. Left 100, Width 1200 gives 100 + 1200 - 400 = 900.
                    if (keyboardWizard == null)
                    {
                        keyboardWizard = new KeyboardWizard(0, null);
                        keyboardWizard.WindowStartupLocation = WindowStartupLocation.Manual;

                        // The wizard's vertical anchor is taken from gsp_marketTrend's top edge
                        // within the main window, converted from panel coordinates.
                        Point p = this.gsp_marketTrend.TransformToAncestor(mainWindow).Transform(new Point(0, 0));
                        keyboardWizard.Left = mainWindow.Width + left - 400;

                        // With gsp_marketTrend visible the wizard sits 300 above it, otherwise 300
                        // above the main window's bottom edge.
                        if (this.gsp_marketTrend.Visibility == Visibility.Visible)
                        {
                            keyboardWizard.Top = p.Y + top - 300;
                        }
                        else
                        {
                            keyboardWizard.Top = mainWindow.Height + top - 300;
                        }
                    }
                    else
                    {
                        // Clamps a wizard that has drifted past the bottom-right limit, e.g.
                        // Height 800 and Top 50 give a limit of 550, so a Top of 600 becomes 550.
                        if (keyboardWizard.Left >= mainWindow.Width + left - 400)
                        {
                            keyboardWizard.Left = mainWindow.Width + left - 400;
                        }

                        if (keyboardWizard.Top >= mainWindow.Height + top - 300)
                        {
                            keyboardWizard.Top = mainWindow.Height + top - 300;
                        }

                        double posRecordx = keyboardWizard.Left;
                        double posRecordy = keyboardWizard.Top;
                        // A new KeyboardWizard replaces the reference each time, placed where the
                        // previous one was after clamping.
                        keyboardWizard = new KeyboardWizard(0, null);
                        keyboardWizard.WindowStartupLocation = WindowStartupLocation.Manual;
                        keyboardWizard.Left = posRecordx;
                        keyboardWizard.Top = posRecordy;
                    }

                    keyboardWizard.Show();
                    break;
                case Key.Prior:
                case Key.Next:
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                    // marketKey carries both the key and the raw event so subscribers on
                    // "MarketBroadCast" can read and mark the event themselves.
                    marketKey.curKey = key;
                    marketKey.keyEvent = e;
                    UcfContext.EventAggregator.Publish(marketKey, false, "MarketBroadCast", new string[0]);
                    break;
                case Key.F1:
                    OnFOneClick(null, null);
                    break;
                case Key.Escape:
                    // Escape only sets the current plugin id to 1000; nothing else happens here.
                    LayoutOperation.CurLayout.CurPluginId = Const.QUOTATION_PLUGIN_ID;
                    break;
                case Key.Enter:
                    // While GlobalData.IsLock is set, Enter does nothing.
                    if (GlobalData.IsLock)
                    {
                        return;
                    }

                    string tradeType = GlobalData.lastPageType;
                    // A last page of "EntrustType" is reopened as "ChangeEntrust"; any other page
                    // type is reopened unchanged.
                    if (tradeType == "EntrustType")
                    {
                        tradeType = "ChangeEntrust";
                    }

                    meldaLia.setCurPage(tradeType);
                    meldaLia.OpenOrCloseCurEntrust(true);
                    break;
                case Key.F5:
                    // pluginName was set by HandleGlobalKey from the top panel; the two
                    // multi-chart views ignore F5.
                    if (marketKey.pluginName == "MultiChart" || marketKey.pluginName == "MultiPeriodChart")
                    {
                        break;
                    }
                    else if (marketKey.pluginName == "MultiScreen")
                    {
                        // F5单屏
                        marketKey.curKey = key;
                        marketKey.keyEvent = e;
                        UcfContext.EventAggregator.Publish(marketKey, false, "MarketBroadCast", new string[0]);
                    }
                    else if (marketKey.pluginName != "DealAnalysis")
                    {
                        // Outside DealAnalysis, F5 shows the time chart when LastKineTimeChrtId is
                        // -1 or kline, and the K-line otherwise.
                        if (LayoutOperation.CurLayout.LastKineTimeChrtId == LayoutOperation.PANELTYPE.None)
                        {
                            this.OnTimeChartClick(null, null);
                        }
                        else if (LayoutOperation.CurLayout.LastKineTimeChrtId == LayoutOperation.PANELTYPE.kline)
                        {
                            this.OnTimeChartClick(null, null);
                        }
                        else
                        {
                            this.OnKLineClick(null, null);
                        }
                    }
                    else
                    {
                        // In DealAnalysis the current panel wins: kline reopens the K-line, lpMain
                        // the time chart; any other panel falls back to swapping away from the
                        // last chart.
                        if (LayoutOperation.CurLayout.CurPanelId == System.Convert.ToInt32(LayoutOperation.PANELTYPE.kline))
                        {
                            this.OnKLineClick(null, null);
                        }
                        else if (LayoutOperation.CurLayout.CurPanelId == System.Convert.ToInt32(LayoutOperation.PANELTYPE.lpMain))
                        {
                            this.OnTimeChartClick(null, null);
                        }
                        else
                        {
                            if (LayoutOperation.CurLayout.LastKineTimeChrtId == LayoutOperation.PANELTYPE.kline)
                            {
                                // 上次是kline
                                this.OnTimeChartClick(null, null);
                            }
                            else
                            {
                                this.OnKLineClick(null, null);
                            }
                        }
                    }

                    break;
                case Key.LeftShift:
                    // LeftShift is marked handled so it goes no further.
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 全局按键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleGlobalKey(object sender, KeyEventArgs e)
        {
            // All three modifiers must be held exactly; an extra modifier such as Windows makes
            // this block skip.
            if (e.KeyboardDevice.Modifiers == (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift))
            {
                if (e.Key == Key.D)
                {
                    e.Handled = true;
                    // Alt+Ctrl+Shift+D opens the message window when configuration allows it.
                    ShowT2Message();
                    return;
                }

                if (e.Key == Key.C)
                {
                    e.Handled = true;
                    // Alt+Ctrl+Shift+C only clears LoadingHelper.IsBusy.
                    LoadingHelper.IsBusy = false;
                    return;
                }
            }

            // Escape closes the current entrust page and stops the key here, before the Escape
            // case in OnMainKeyDown is reached if that handler runs later.
            if (e.Key == Key.Escape)
            {
                if (meldaLia != null)
                    meldaLia.OpenOrCloseCurEntrust(false);
                e.Handled = true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Enter)
            {
                // 确认下单
                if (GlobalData.IsLock)
                {
                    return;
                }

                // Order pages only open when meldaLia exists and is not locked.
                if ((meldaLia == null) || meldaLia.IsLocked)
                {
                    return;
                }

                meldaLia.setCurPage("EntrustType");
                meldaLia.OpenOrCloseCurEntrust(true);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                // Enter inside an HsTextBox is left unhandled so the text box still receives it.
                if (e.OriginalSource is HsTextBox)
                {
                    e.Handled = false;
                    return;
                }

                // 确认下单
                if (GlobalData.IsLock)
                {
                    return;
                }

                string tradeType = GlobalData.lastPageType;
                if (tradeType == "EntrustType")
                {
                    tradeType = "ChangeEntrust";
                }

                meldaLia.setCurPage(tradeType);
                meldaLia.OpenOrCloseCurEntrust(true);
                e.Handled = true;
            }
            else if (e.Key == Key.K && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                // 快速杠杆
                if (GlobalData.IsLock)
                {
                    return;
                }

                if ((meldaLia == null) || meldaLia.IsLocked)
                {
                    return;
                }

                meldaLia.setCurPage("FastLever");
                meldaLia.OpenOrCloseCurEntrust(true);
                e.Handled = true;
            }
            else
            {
                #region 快捷键命令
                IInputElement item = Keyboard.FocusedElement;
                bool isHasPopup = UICommerHelp.GetPopupParent(item as FrameworkElement);
                // FirstOrDefault returns Key.None when e.Key is absent from functionKeys, so this
                // is a membership test; such keys go to meldaLia only while IsTrendKeyGlobal
                // is set.
                if (GlobalData.IsTrendKeyGlobal && (functionKeys.FirstOrDefault(x => x == e.Key)) != Key.None
                    && meldaLia != null && !meldaLia.IsLocked)
                {
                    meldaLia.doHotKey(e.Key);
                    e.Handled = true;
                }
                else
                {
                    // parentGrid is found only when focus sits inside the grid named by
                    // GdMainWndTradeUCOverAllName, which marks the trade area.
                    Grid parentGrid = UICommerHelp.GetParentObject<Grid>(item as FrameworkElement, CommonConstants.GdMainWndTradeUCOverAllName);
                    // When focus is inside a popup, nothing is done and the key is left to the
                    // popup.
                    if (!isHasPopup)
                    {
                        if (parentGrid == null)
                        {
                            // The panel with ZIndex 5 is the one on top; its name goes to
                            // marketKey.pluginName, and Quote, DealAnalysis and MultiScreen also
                            // pull focus to marketPanel.
                            if (Panel.GetZIndex(this.quotaMain) == 5)
                            {
                                marketKey.pluginName = "Quote";
                                this.marketPanel.Focus();
                            }
                            else if (Panel.GetZIndex(this.analysePlugin) == 5)
                            {
                                marketKey.pluginName = "DealAnalysis";
                                this.marketPanel.Focus();
                            }
                            else if (Panel.GetZIndex(this.multeChartCtrl) == 5)
                            {
                                // The chart views record their name but leave focus where it is.
                                marketKey.pluginName = "MultiChart";
                            }
                            else if (Panel.GetZIndex(this.multePeriod) == 5)
                            {
                                marketKey.pluginName = "MultiPeriodChart";
                            }
                            else if (Panel.GetZIndex(this.multipleScr) == 5)
                            {
                                marketKey.pluginName = "MultiScreen";
                                this.marketPanel.Focus();
                            }
                        }
                        else
                        {
                            // With focus inside the trade grid, the key becomes a hot key for
                            // meldaLia, without marking it handled.
                            if (meldaLia != null && !meldaLia.IsLocked)
                            {
                                meldaLia.doHotKey(e.Key);
                            }
                        }
                    }
                }
                #endregion
            }
        }

        #endregion
        
		#region T2消息测试窗口

        /// <summary>
        /// 打开T2消息窗口
        /// </summary>
        private void ShowT2Message()
        {
            // The window is available only when SystemConfig.IsShowT2Cmd is set.
            if (!SystemConfig.IsShowT2Cmd)
            {
                return;
            }

            // One WinT2Message is kept and reused; event hooks are attached only when a new one is
            // created.
            if (T2MessageWindow == null)
            {
                T2MessageWindow = new WinT2Message();
                T2MessageWindow.Closed += new EventHandler(OnMessageClosed);
                // Hooking the main window's Closed runs CloseMessageWindow when the main window
                // closes.
                this.Closed += new EventHandler(CloseMessageWindow);
            }

            // Show is called every time, so repeated shortcuts bring the existing window up again.
            T2MessageWindow.Show();
        }
        
		#endregion

        /// <summary>
        /// 获取 MeldaLiaMain 的句柄
        /// </summary>
        /// <returns>返回 MeldaLiaMain 的句柄</returns> 
        private MeldaLiaMain EnsureMeldaLia()
        {
            // Creates meldaLia on first call and returns the same instance afterwards.
            if (meldaLia == null)
            {
                meldaLia = new MeldaLiaMain();
                // Removing each handler before adding it keeps Mintrade and MaxTrade from invoking
                // CloseTrendPanel or ToggleTrendPanel twice.
                meldaLia.Mintrade -= CloseTrendPanel;
                meldaLia.Mintrade += CloseTrendPanel;
                meldaLia.MaxTrade -= ToggleTrendPanel;
                meldaLia.MaxTrade += ToggleTrendPanel;
            }

            return meldaLia;
        }

        /// <summary>
        /// 更新主页面的top和left值
        /// </summary>
        private void ScheduleRefresh()
        {
            // BeginInvoke queues UpdateTopAndLeft on the dispatcher and returns at once, so the
            // update runs after the current UI work finishes.
            this.Dispatcher.BeginInvoke(new Action(UpdateTopAndLeft));
        }
        
        /// <summary>
        /// 主页面不在工作区内时移回工作区
        /// </summary>
        private void UpdateTopAndLeft()
        {
            if (WindowState != WindowState.Normal)
            {
                return;
            }
            Rect area = SystemParameters.WorkArea;
            Left = Math.Max(area.Left, Math.Min(Left, area.Right - ActualWidth));
            Top = Math.Max(area.Top, Math.Min(Top, area.Bottom - ActualHeight));
        }

        #region 登录事件处理
        /// <summary>
        /// 重新登录
        /// </summary>
        /// <param name="sender">Button Click事件触发的控件</param>
        /// <param name="e">RoutedEventArgs事件参数</param>
        private void OnSwitchAccountClick(object sender, RoutedEventArgs e)
        {
            // A null Account is replaced with an empty string so later code gets a string.
            if (GlobalData.Account == null)
            {
                GlobalData.Account = string.Empty;
            }

            // Any trend state of opening, opened or closing counts as open and goes to
            // ShowTrendIfLoggedIn; every other state closes the trend panel.
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.openingTrend
                || LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.openTrended
                || LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.closingTrend)
            {
                ShowTrendIfLoggedIn();
                return;
            }

            this.CloseTrendPanel();
        }
        #endregion

        /// <summary>
        /// 关闭主窗口必须要进行的操作方法
        /// </summary>
        /// <param name="sender">触发事件的窗口</param>
        /// <param name="e">CancelEventArgs事件参数</param>
        private void OnExit(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // isLogoutConfirmed lets one close skip the prompt and the shutdown steps below; it is
            // cleared so the next close runs them again.
            if (isLogoutConfirmed)
            {
                isLogoutConfirmed=false;
                return;
            }

            // The confirmation is skipped while the re-login window is shown.
            if (LoginWnd.reLoginWnd.Visibility != Visibility.Visible)
            {
                MessageBoxResult result = UIElementHelper.ShowWarning(XmlGrobal.GB_MessageBoxDic["Logout"], MessageBoxButton.YesNo, this);
                // None, returned when the dialog is dismissed without a choice, cancels the close
                // just like No.
                if (result == MessageBoxResult.No || result == MessageBoxResult.None)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Teardown order: quote panel, open entrusts, saved settings, then all MCHelper
            // topics.
            if (quotaMain != null)
            {
                quotaMain.MainCloseEvent();
            }

            if (meldaLia != null)
            {
                meldaLia.CloseEntrust();
            }

            SaveAllSettings();
            MCHelper.CancelAllTopic();
        }

        protected override void OnClosed(EventArgs e)
        {
            // base.OnClosed raises Closed first, so handlers such as CloseMessageWindow run before
            // the process ends.
            base.OnClosed(e);

            // Kill ends the process at once, so no code after this point and no other shutdown
            // step runs.
            Process.GetCurrentProcess().Kill();
        }
	}
}
