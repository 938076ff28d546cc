/*
 * Runs the main trading window's work that sits outside its markup. Quick buy and quick sell fetch
 * a fresh quote for the selected product and pick a price from it. They then go through a lock
 * check and an account check before the quick order ticket opens. Lock and Unlock switch the
 * shared trade-lock flags. SaveAllSettings writes layout, window positions and user defaults back
 * to the app config and the XML files on exit. Menu changes rebuild the trend panel and post work
 * back to the UI dispatcher. The status and about dialogs are opened as modal children of this
 * window.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml;
using Privirio.MeldaLia.AssetMain;
using PRIVIRIO.Controls.Dialog.View;
using PRIVIRIO.Login;
using PRIVIRIO.Mkt;
using HSUCF.WPF;
using HSUCF.WPF.Controls;
using System.Diagnostics;
using Privirio.MeldaLia.Common;
using HSUCF.WPF.Core;
using System.Windows.Threading;
using Hundsun.Framework.H5Service;
using COM.Model;
using DB.Database;
using COM.XmlOperate;
using Privirio.MeldaLia.Main;
using H5SDK.Connection;
using H5SDK.QuotaModule.View;
using COM.Layout;
using EControl;
using Hundsun.Framework.H5Common;
using HSUCF.Tools;
using System.Collections.ObjectModel;

namespace PRIVIRIO
{
    /// <summary>
    /// MainWnd.xaml 的交互逻辑
    /// </summary>
    public partial class MainWnd : HsWindow, IHandle<string>,IHandle<int>
    {
        #region 最后输入监听
        /// <summary>
        /// Gives the idle time in milliseconds. The math is unsigned, so it still works after the
        /// 32-bit tick counter wraps. For example, a tick count of 50,000 and a last input at
        /// 47,000 give 3,000.
        /// </summary>
        public static uint GetIdleTime()
        {
            LastInputInfo vInfo = new LastInputInfo();
            // GetLastInputInfo needs cbSize set to the struct size before the call, or it fails.
            vInfo.cbSize = (uint)Marshal.SizeOf(vInfo);
            GetLastInputInfo(ref vInfo);
            return ((uint)Environment.TickCount - vInfo.dwTime);
        }
        public static long GetTickCount()
        {
            return Environment.TickCount;
        }

        public static long GetLastInputTime()
        {
            LastInputInfo vInfo = new LastInputInfo();
            vInfo.cbSize = (uint)Marshal.SizeOf(vInfo);
            // A failed system call gives 0, the same as "input just happened", so callers can't
            // tell the two apart.
            if (!GetLastInputInfo(ref vInfo)) return 0;
            long lastInputTicks = vInfo.dwTime;
            return unchecked((uint)GetTickCount() - (uint)lastInputTicks);
        }
        #endregion
        public void MsgHandle(int value, string srcHandleID= null)
        {
           
            
        }

        //退出时保存状态
        private void SaveAllSettings()
        {            
            try
            {
                // Each setting is opened and saved through its own Configuration object. If one of
                // these keys is missing from appSettings, the indexer returns null. The exception
                // that follows ends the whole save at that point and is only logged.
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings["LastMenuId"].Value = DB.Database.Database.CurMainMenuID.ToString();
                config.Save();

                System.Configuration.Configuration config1 = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None); 
                config1.AppSettings.Settings["LastMarketQuoID"].Value = GlobalData.curMarketMenuIndex.ToString();
                config1.Save();

                System.Configuration.Configuration config2 = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config2.AppSettings.Settings["LastPageType"].Value = GlobalData.lastPageType;
                config2.Save();

                
                HSXmlReader reader = new HSXmlReader();
                XmlDocument doc = DESCryptoService.GetDocument(AppDomain.CurrentDomain.BaseDirectory + @"Config\\MessageDetail.xml");                
                // A missing or unreadable MessageDetail.xml skips only this file. The currency
                // settings, quick-trade lists, window geometry and filters are still saved.
                if (doc != null)
                {
                reader.Document = doc;
                // A blank latestNotifyId leaves the stored value untouched instead of clearing it.
                if (!string.IsNullOrWhiteSpace(latestNotifyId))
                {
                    LatestNotifyIdSetter.Set(reader, "Config/Path", latestNotifyId);
                }
                XMLOperate.SaveFile(doc, @"Config\\MessageDetail.xml");
                }

                XmlDocument fileDoc = DESCryptoService.GetDocument(@"Config//Currency.xml");
                if(fileDoc != null)
                {
                    // Column group layouts from quotaMain go into the document first. The default
                    // user fields are set on the same document afterwards, and then it is written
                    // once more.
                    List<ConfigGroup> groups = quotaMain.GetAllConfigGroups();
                    XmlGrobal.HqDatagridHelper.UpdataGroup(groups);
                    string path = @"Config//Currency.xml";
                    XmlGrobal.HqDatagridHelper.SaveConfigXml(fileDoc, path);
                    HSXmlReader commReader = new HSXmlReader();
                    commReader.Document = fileDoc;
                    // GetXmlNode takes the first match (index 0). A missing node throws, which
                    // ends the rest of the save through the catch below.
                    commReader.GetXmlNode("/Config/PayWay", 0).InnerText = PrivirioConfig.IsRightPayWay ? true.ToString() : false.ToString();
                    commReader.GetXmlNode("/Config/theme", 0).InnerText = GlobalData.CurrentThemeStr;
                    commReader.GetXmlNode("/Config/DefaultUser", 0).InnerText = Userdata.DefaultUser;
                    commReader.GetXmlNode("/Config/DefaultAmount", 0).InnerText = Userdata.DefaultAmount.ToString();
                    commReader.GetXmlNode("/Config/DefaultWay", 0).InnerText = Userdata.DefaultWay.ToString();
                    commReader.GetXmlNode("/Config/DefaultUserIndex", 0).InnerText = Userdata.DefaultUserIndex.ToString();
                    XMLOperate.SaveFile(fileDoc, @"Config//Currency.xml");
                }

                //快捷交易盘口
                SpotSaleXmlHelper.RemovePreXml();
                SpotSaleXmlHelper.SetPreLst(CombineSpotSaleTreeNode.Name_Preorderbuy, LocalData.lstPreBuy);
                SpotSaleXmlHelper.SetPreLst(CombineSpotSaleTreeNode.Name_Preordersell, LocalData.lstPreSell);
                SpotSaleXmlHelper.SavePreXml();

                if (meldaLia != null)
                    meldaLia.SaveUserSet();

                #region 存储到temparam
                XmlGrobal.OperateSystem["IsShowToolBar"] = GlobalData.IsShowToolBar ? true.ToString() : false.ToString();
                XmlGrobal.OperateSystem["NoticeWidth"] = GlobalData.NoticeWidth.ToString();
                XmlGrobal.OperateSystem["ResponsHeight"] = GlobalData.ResponsHeight.ToString();
                // The panel height is read from the live grid, when the row has a fixed height (a
                // star row's value is its weight), and cast to int, which drops the fraction. For
                // example, 312.7 is stored as 312.
                if (optianlGrid.Height.IsAbsolute && optianlGrid.Height.Value > 0)
                {
                    GlobalData.QuotePanelHeight = (int)optianlGrid.Height.Value;
                }
                XmlGrobal.OperateSystem["QuotePanelHeight"] = GlobalData.QuotePanelHeight.ToString();
                XmlGrobal.OperateSystem["RspHeight"] = GlobalData.RspHeight.ToString();
                XmlGrobal.OperateSystem["RspFontSize"] = GlobalData.RspFontSize.ToString();
                XmlGrobal.OperateSystem["OrderBuyWidth"] = GlobalData.OrderBuyWidth.ToString();
                XmlGrobal.OperateSystem["WinLeft"] = GlobalData.WinLeft.ToString();
                XmlGrobal.OperateSystem["WinTop"] = GlobalData.WinTop.ToString();
                XmlGrobal.OperateSystem["WinQuKLeft"] = GlobalData.WinQuKLeft.ToString();
                XmlGrobal.OperateSystem["WinQuKTop"] = GlobalData.WinQuKTop.ToString();
                XmlGrobal.OperateSystem["WinQuKWidth"] = GlobalData.WinQuKWidth.ToString();
                XmlGrobal.OperateSystem["WinQuKHeight"] = GlobalData.WinQuKHeight.ToString();
                // Writes to disk all OperateSystem values set above. Before this call they exist
                // only in memory.
                XMLOperate.Instance.SaveTemParam();
                #endregion

                #region 保存筛选条件
                MyColumnLayout.CreateInstance().SaveFilters();
                #endregion
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
            }
        }
        private void OnBuyPriceClick(object sender, RoutedEventArgs e)
        {
            // Guards run in order. A locked client does nothing, and a missing selection shows a
            // warning. Offline or disconnected quietly returns without a server call.
            if (GlobalData.IsLock)
            {
                return;
            }
            if (DB.Database.Database.QuoteStock == null)
            {
                EControl.Util.UIElementHelper.ShowWarning(XmlGrobal.GB_MessageBoxDic["NullSellBuy"],this);
                return;
            }

            if (GlobalData.OffLineFg || !GlobalData.IsH5Connect) return;
            
            string prodCode = DB.Database.Database.QuoteStock.ProdCode;
            // The market code is the part of HqTypeCode before the first dot, so "AB.CD" gives
            // "AB". A code not in MicMarketNoDic makes the lookup throw.
            string marketCode = DB.Database.Database.QuoteStock.HqTypeCode.Split(new char[] { '.' }).First();
            int marketNo = H5CommonData.MicMarketNoDic[marketCode];
            SpotData spotData = H5ServiceCaller.GetSpotQuoteOne(prodCode, marketNo); // 需要保证是5档行情
            if (spotData == null)
            {
                return;
            }
            // The fresh snapshot is copied into the selected quote, and OfferGroup is read from
            // that quote afterwards.
            SnapShotCaches.Instance.copy(DB.Database.Database.QuoteStock, spotData);
            ObservableCollection<EntrustInfo> offerGroup = DB.Database.Database.QuoteStock.OfferGroup;
            if (offerGroup == null)
            {
                return;
            }
            // The quick buy opens only when exactly five offer levels are present.
            if (offerGroup.Count == 5)
            {

                // Going through the "0.#####" format rounds the best offer to at most five
                // decimals. For example, 12.3456789 becomes 12.34568.
                decimal price = Convert.ToDecimal(offerGroup[0].EntrustPx.ToString("0.#####"));
                // Fallback chain: best offer, then last price, then previous close. If the offer
                // is 0 and the last price is 8.5, 8.5 is used. If both are 0, the previous close
                // is used, which may itself be 0.
                if (price == 0)
                {
                    price = DB.Database.Database.QuoteStock.LastPx;
                    if (price == 0)
                    {
                        price = DB.Database.Database.QuoteStock.PreclosePrice;
                    }
                }

                ShowQuickBuy(price);                
            }
        }

        private void OnSellPriceClick(object sender, RoutedEventArgs e)
        {
            if (GlobalData.IsLock)
            {
                return;
            }
            if (DB.Database.Database.QuoteStock == null)
            {
                EControl.Util.UIElementHelper.ShowWarning(XmlGrobal.GB_MessageBoxDic["NullSellBuy"], this);
                return;
            }

            if (GlobalData.OffLineFg || !GlobalData.IsH5Connect) return;

            string prodCode = DB.Database.Database.QuoteStock.ProdCode;
            string marketCode = DB.Database.Database.QuoteStock.HqTypeCode.Split(new char[] { '.' }).First();
            int marketNo = H5CommonData.MicMarketNoDic[marketCode];
            SpotData spotData = H5ServiceCaller.GetSpotQuoteOne(prodCode, marketNo);
            if (spotData == null)
            {
                return;
            }
            // Same refresh as the buy side, but the price comes from the bid levels.
            SnapShotCaches.Instance.copy(DB.Database.Database.QuoteStock, spotData);
            ObservableCollection<EntrustInfo> bidGroup = DB.Database.Database.QuoteStock.BidGroup;
            if (bidGroup == null)
            {
                return;
            }
            // Unlike the buy side, any depth of one bid level or more is accepted.
            if (bidGroup.Count > 0)
            {
                decimal price = Convert.ToDecimal(bidGroup[0].EntrustPx.ToString("0.#####"));
                if (price == 0)
                {
                    price = DB.Database.Database.QuoteStock.LastPx;
                    if (price == 0)
                    {
                        price = DB.Database.Database.QuoteStock.PreclosePrice;
                    }
                }

                ShowQuickSell(price);
            }
        }

        private void ShowQuickSell(decimal price)
        {
            if (GlobalData.IsLock)
            {
                return;
            }
            // An empty account opens the relogin window. The account is checked again when it
            // returns, and if it is still empty no ticket opens.
            if (GlobalData.Account == string.Empty)
            {
                ShowReLoginWindow();
                if (GlobalData.Account == string.Empty)
                {
                    return;
                }
            }
            // While the trend panel is open, the account switch runs first with null event
            // arguments. The ticket opens only if an account is still set afterwards.
            if(LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.Open)
            {
                OnSwitchAccountClick(null, null);
                if (GlobalData.Account == string.Empty)
                {
                    return;
                }
            }
            // False selects the sell ticket; ShowQuickBuy passes true.
            meldaLia.ShowQuick(this, false, price);
        }

        private void ShowQuickBuy(decimal price)
        {
            if (GlobalData.IsLock)
            {
                return;
            }
            if (GlobalData.Account == string.Empty)
            {
                ShowReLoginWindow();
                if (GlobalData.Account == string.Empty)
                {
                    return;
                }
            }
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.Open)
            {
                OnSwitchAccountClick(null, null);
                if (GlobalData.Account == string.Empty)
                {
                    return;
                }
            }
            meldaLia.ShowQuick(this, true, price);
        }

        private void OpenUrl(string url)
        {
            try
            {
                // Process.Start hands the string to the shell, which opens it in its default
                // handler. Any failure is only logged.
                Process.Start(url);
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
            }
        }

        public void Relogin(string lockInfo="")
        {
            try 
	        {	

                // No relogin is done while isBrowshMarket is set.
                if(isBrowshMarket) return;

                  // BeginInvoke only queues the work on the UI thread. Errors thrown inside the
                  // lambda happen later on the dispatcher and never reach the catch below, which
                  // covers only the scheduling.
                  this.Dispatcher.BeginInvoke(new Action(() => 
                  {
                    if(MainCtrl != null)
                    {
                        MainCtrl.Relogin();
                    }
                    if(meldaLia !=null)
                        meldaLia.Relogin();
                  }
              ));
	        }
	        catch (Exception err)
	        {
		        HsMessageBox.ShowException(XmlGrobal.GB_MessageBoxDic["Exception"], err.Message);
                UcfContext.LogException(err);
	        }
            
        }

        private void OnUnlockClick()
        {
            Unlock();
        }

        public string Test()
        {
            return true.ToString();
        }

        public void CloseCurWindow()
        {
        }

        public void Lock()
        {
            // Both flags change before the menu check, so the client counts as locked even when
            // trade locking below is skipped.
            GlobalData.IsLock = true;
            IsUnlockedState = false;
            if (XmlGrobal.GB_menuInfoList != null)
            {
                // Trading is locked only when the current main menu is a child of the first
                // top-level menu group. The loop stops at the first match. An empty menu list
                // throws at index 0; OnLockClick catches that.
                foreach (MenuInfo info in XmlGrobal.GB_menuInfoList[0].Children)
                {
                    if (Database.CurMainMenuID == info.ID)
                    {
                       
                            LoadingHelper.LockAllTrade("");
                            return;
                    }
                }
            }
        }
        public void Unlock()
        {
            // Unlike Lock, unlocking always releases trading and the window lock, whatever menu is
            // shown.
            GlobalData.IsLock = false;
            IsUnlockedState = true;
            LoadingHelper.UnLockAllTrade();

            //窗体解锁
            HSUCF.Tools.LockWindowService.Unlock();
        }

        #region 菜单
        /// <summary>
        /// 系统设置
        /// </summary>
        private void OnSysSettingsClick(object sender, RoutedEventArgs e)
        {
            Window wnd_SysSettings = new Login.Window.SysSettings();
            // Owning the dialog keeps it above the main window. ShowDialog blocks until it closes.
            wnd_SysSettings.Owner = this;
            wnd_SysSettings.ShowDialog();
        }

        /// <summary>
        /// 锁定
        /// </summary>
        private void OnLockClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Lock();
            }
            catch (Exception err)
            {
                EControl.Util.UIElementHelper.ShowError(XmlGrobal.GB_MessageBoxDic["LockError"], this);
                UcfContext.LogException(err);
            }
        }

        /// <summary>
        /// 关于
        /// </summary>
        private void OnAboutClick(object sender, RoutedEventArgs e)
        {
            Window wnd_about = new About();
            wnd_about.Owner = this;
            wnd_about.ShowDialog();
        }

        #endregion

        private void OnMessageCenterClick(object sender, RoutedEventArgs e)
        {
            Window messageCenter = new MsgCenter("","");
            messageCenter.Owner = this;
            messageCenter.ShowDialog();
        }

        /// <summary>
        /// 点击图标显示详细面板
        /// </summary>
        private void OnConnectionStatusClick(object sender,MouseButtonEventArgs e)
        {
            // A new dialog is built on each click. Removing before adding leaves exactly one
            // Restart handler attached.
            ConStatusDetail statusDetail = new ConStatusDetail();
            statusDetail.EveRestartApp -= LoginWnd.reLoginWnd.Restart;
            statusDetail.EveRestartApp += LoginWnd.reLoginWnd.Restart;
            statusDetail.H5Status = HqStatusText;
            // When offline, the offline text replaces the live quote status text.
            if(GlobalData.OffLineFg)
                statusDetail.H5Status = "离线";
            statusDetail.T2Status = HqInfoAddress;
            statusDetail.VersionStatus = string.Format("当前版本号为：{0}", LoginWnd.version);
            statusDetail.Owner = this;
            statusDetail.ShowDialog();
        }

        private void OnStatusBarClick(object sender, MouseButtonEventArgs e)
        {
            // Same dialog as the connection-icon click, opened from the status bar.
            ConStatusDetail statusDetail = new ConStatusDetail();
            statusDetail.EveRestartApp -= LoginWnd.reLoginWnd.Restart;
            statusDetail.EveRestartApp += LoginWnd.reLoginWnd.Restart;
            statusDetail.H5Status = HqStatusText;
            if (GlobalData.OffLineFg)
                statusDetail.H5Status = "离线";
            statusDetail.T2Status = HqInfoAddress;
            statusDetail.VersionStatus = string.Format("当前版本号为：{0}", LoginWnd.version);
            statusDetail.Owner = this;
            statusDetail.ShowDialog();
        }

        #region 通用方法
        /// <summary>
        /// 通过菜单ID来查找其父菜单组
        /// </summary>
        public int IndexOfParent(List<MenuInfo> dic, int id)
        {
            // Gives the index of the top-level entry whose own ID matches, or whose subtree holds
            // the ID. With [A(1, children 5,6), B(2, child 7)] and id 7, it gives 1. With no match
            // it gives -1.
            int k = 0;
            foreach (MenuInfo info in dic)
            {
                if (info.ID == id)
                {
                    return k;
                }
                else if (IsInChild(info.Children, id))
                {
                    return k;
                }
                k++;

            }
            return -1;
        }

        /// <summary>
        /// 该子菜单是否在菜单组之内
        /// </summary>
        public bool IsInChild(List<MenuInfo> dic, int id)
        {
            // Depth-first search through the whole subtree. Nested entries with null Children are
            // skipped, not searched.
            foreach (MenuInfo info in dic)
            {
                if (info.ID == id)
                {
                    return true;
                }
                else if (info.Children != null && IsInChild(info.Children, id))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        
        public void MainMenuChanged(int Id)
        {
            // The ID is stored before anything else, so Lock and SaveAllSettings see the new menu
            // at once.
            DB.Database.Database.CurMainMenuID = Id;
            foreach (MenuInfo info in COM.XmlOperate.XmlGrobal.SystemMenuList)
            {
                if (Id == info.ID)
                {
                    break;
                }
            }
            switch (Id)
            {
                case Const.BROWSE_QUOTE://转自营页面
                    // For ID 11116, a new MeldaLiaMain is built on each switch. It replaces
                    // the panel contents after the trend state is marked closed.
                    StartQuoteThread(11116, new Action(()=>
                    {
                        Privirio.MeldaLia.Main.MeldaLiaMain 
                            mernu = new Privirio.MeldaLia.Main.MeldaLiaMain();
                        trendPanel.Children.Clear();
                        LayoutOperation.CurLayout.IsTrendOpen = LayoutOperation.TrendState.Closed;
                        ApplyTrendState(LayoutOperation.TrendState.Closed);
                        trendPanel.Children.Add(mernu);
                    }));
                    break;
                default:
                    // Other menus reset the panel synchronously, and then queue an empty action on
                    // the dispatcher.
                    ResetTrendPanel();
                    StartQuoteThread(11111, new Action(() =>
                    {
                       
                    }));
                   break;
            }
        }

        /// <summary>
        /// 通过新的线程初始化
        /// </summary>
        private void StartQuoteThread(int quoteID, Action action)
        {
            // The thread only posts the action back to the UI dispatcher. The action runs on the
            // UI thread, after the current handler has returned, and not on this thread.
            Thread thread = new Thread(new ThreadStart(() => 
            {
                this.Dispatcher.BeginInvoke(action, null);
            }));
            // A background thread won't keep the process alive when the window closes.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 在新的线程中等到指定时间后执行
        /// </summary>
        private void StartDelayedAction(DateTime dt, Action action)
        {
            Thread thread = new Thread(new ThreadStart(() =>
            {
                // A time already past gives a negative span, so the action runs at once. A time
                // three seconds ahead sleeps three seconds first.
                TimeSpan wait = dt - DateTime.Now;
                if (wait > TimeSpan.Zero)
                {
                    Thread.Sleep(wait);
                }
                // The action runs on this worker thread, not the UI thread, so any UI access
                // inside it has to go through the dispatcher.
                action();
            }));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 显示或者隐藏买卖报价
        /// </summary>
        private void SetBuySellVisible(bool showspBuySell)
        {       
            // True hides the buy and sell panel; false shows it.
            if (showspBuySell)
            {
                sp_BuySell.Visibility = Visibility.Collapsed;
            }
            else
            {
                sp_BuySell.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 查找切换账号相关控件
        /// </summary>
        private void FindNamedControls(bool showspBuySell)
        {
            // Each control is looked up by name in the visual tree only while its field is still
            // null, so later calls reuse what was found.
            if (sp_continuenmae == null)
                sp_continuenmae = TreeHelper.FindChild<StackPanel>(this, "sp_continuenmae");
            if (tb_clientName == null)
                tb_clientName = TreeHelper.FindChild<TextBlock>(this, "tb_clientName");
            if (tb_clientName != null)
            {
                // The client name is read again from appSettings on every call, even when the
                // TextBlock was cached earlier.
                tb_clientName.Text = ConfigurationManager.AppSettings["clientName"];
            }
            // The rectangle field is filled from the element named "f_continte".
            if (statusRectangle == null)
                statusRectangle = TreeHelper.FindChild<Rectangle>(this, "f_continte");

        }

        
        /// <summary>
        /// 初始化资产管理页面
        /// </summary>
        private void OpenTrend()
        {
            Privirio.MeldaLia.Main.MeldaLiaMain menu = EnsureMeldaLia();
            // The panel is cleared before adding. This leaves only this one view in it, and the
            // element can't end up added twice.
            trendPanel.Children.Clear();
            trendPanel.Children.Add(menu);
            // Both the saved layout state and the visible state are set to closed, so they stay in
            // step.
            LayoutOperation.CurLayout.IsTrendOpen = LayoutOperation.TrendState.Closed;
            ApplyTrendState(LayoutOperation.TrendState.Closed);
        }
        /// <summary>
        /// 进入本页面
        /// </summary>
        private void ResetTrendPanel()
        {
            Privirio.MeldaLia.Main.MeldaLiaMain menu = EnsureMeldaLia();
            trendPanel.Children.Clear();
            trendPanel.Children.Add(menu);
            LayoutOperation.CurLayout.IsTrendOpen = LayoutOperation.TrendState.Closed;
            ApplyTrendState(LayoutOperation.TrendState.Closed);
        }
        /// <summary>
        /// 打开本页直达相应市场
        /// </summary>
        private void ShowTrendIfLoggedIn()
        {
            // A logged-in user gets the panel reset at once. Otherwise only the relogin window is
            // shown, and the panel is not reset after it closes.
            if (GlobalData.Account != string.Empty)
            {
                ResetTrendPanel();
                return;
            }
            ShowReLoginWindow();
        }
    }


}
