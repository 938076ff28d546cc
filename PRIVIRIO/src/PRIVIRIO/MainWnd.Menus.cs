/*
 * Builds the main window's menu tree from the settings XML and, when a localized menu file exists
 * for the current culture, replaces the menu names with its names. ApplyLayout switches the work
 * area by menu ID: it brings one of the views quotaMain, analysePlugin, multeChartCtrl,
 * multePeriod or multipleScr to the front, records a fallback entry, and then refreshes the
 * highlighted title buttons. The trend-state methods share LayoutOperation.CurLayout.IsTrendOpen,
 * and ApplyTrendState turns each state into row heights and visibility for the market and trade
 * areas. Title-button handlers require a current quote stock before they change the panel and
 * plugin IDs. A language message renames the existing MenuInfo objects in place, and ApplySkin
 * swaps the merged resource dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

using COM.Interface;
using COM.Layout;
using COM.Model;
using COM.XmlOperate;
using DB.Database;
using EControl.Util;
using PRIVIRIO.Controls;
using PRIVIRIO.Mkt.AnalyseStock;
using H5SDK.QuotaModule;
using HSUCF.Tools;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;
using HSUCF.WPF.WebBrowser;

namespace PRIVIRIO
{
    /// <summary>
    /// MainWnd.xaml 的交互逻辑
    /// </summary>
    public partial class MainWnd : HsWindow, IHandle<string>, IHandle<int>
    {
        #region 系统相关

        /// <summary>
        /// 功能：加载系统菜单
        /// 参数：无
        /// 返回值：无
        /// </summary>
        private void LoadMenus()
        {
            HSXmlReader reader = new HSXmlReader();

            XmlNode culTempNode = null;

            //从Xml文件中读取界面设置信息
            XmlDocument xmlTemp = DESCryptoService.GetDocument(SysConfigHelper.MainSetXml);

            // A null document means the settings could not be loaded, and in that case no menus
            // are built at all.
            if (xmlTemp == null)
            {
                return;
            }

            reader.Document = xmlTemp;
            // Only the first node found for the main-page menu ID is used, and its direct children
            // become the top-level menus.
            XmlNode xnTemp = reader.GetXmlNode(XmlGrobal.GB_MainPageMenuID, 0);

            //获取国际化系统菜单
            try
            {
                // The English culture needs no overlay, so the default names from the settings
                // file are kept. For any other culture the localized file is named after the
                // culture; for zh-CN the path is "Resources/Resource/Menu.zh-CN.xml".
                if (Thread.CurrentThread.CurrentCulture.Name != Constant.GB_Reource_EN_US)
                {
                    var culReader = new HSXmlReader();
                    culReader.Load(string.Concat("Resources/Resource/Menu.", Thread.CurrentThread.CurrentCulture.Name, ".xml"));
                    XmlNode node = culReader.GetXmlNode(XmlGrobal.GB_MainPageMenuID, 0);

                    culTempNode = node;
                }
            }
            catch
            {
                // Any failure while loading the localized file falls back to a null overlay, so
                // BuildMenuInfo keeps the default names and menu loading still completes.
                culTempNode = null;
            }

            //加载顶级菜单
            foreach (XmlNode xmlSubtemp in xnTemp.ChildNodes)
            {
                //调用递归添加菜单子节点方法
                MenuInfo menuinfo = BuildMenuInfo(xmlSubtemp, culTempNode);
                // Top-level menus are appended in document order to menuInfos, which FindMenuInAll
                // later walks for language changes.
                menuInfos.Add(menuinfo);
            }
        }

        /// <summary>
        /// 功能：添加菜单子节点
        /// 参数：1.node 需添加子节点的菜单项  2，cultureNode国际化菜单项
        /// 返回值：菜单项
        /// </summary>
        private MenuInfo BuildMenuInfo(XmlNode node, XmlNode cultureNode)
        {
            object resDefault = Application.Current.Resources[XmlEx.XmlValueToString(node.Attributes[XmlGrobal.GB_MainPage_MenuToolTip])];
            object resIcon = Application.Current.Resources[XmlEx.XmlValueToString(node.Attributes[XmlGrobal.GB_MainPage_MenuHeadIcon])];

            // ID, name and icon key come from the node's attributes through XmlEx, and the
            // localized name, when one is available, overrides only Name.
            MenuInfo menu = new MenuInfo()
            {
                ID = XmlEx.XmlValueToInt( node.Attributes[XmlGrobal.GB_MainMenu_FunctionPageID]),
                Name  = XmlEx.XmlValueToString(node.Attributes[XmlGrobal.GB_MainMenu_FunctionPageName]),
                IconResourceKey = XmlEx.XmlValueToString(node.Attributes[XmlGrobal.GB_MainMenu_MenuIcon])
            };

            if (cultureNode != null)
            {
                // The lookup runs over the direct children of the localized menu node. It matches
                // the child whose "ID" attribute converts to this menu's ID, and its name
                // attribute replaces the default name.
                XmlNode culMenuNode = cultureNode.ChildNodes.Cast<XmlNode>().FirstOrDefault(i=>Convert.ToInt32(i.Attributes["ID"].Value)==menu.ID);
                if (culMenuNode != null)
                {
                    menu.Name = XmlEx.XmlValueToString(culMenuNode.Attributes[XmlGrobal.GB_MainMenu_FunctionPageName]);
                }
            }

            //当前菜单有子节点时递归添加子菜单
            if (node.ChildNodes != null && node.ChildNodes.Count > 0)
            {
                List<MenuInfo> childMenus = new List<MenuInfo>();

                foreach (XmlNode xmlSubtemp in node.ChildNodes)
                {
                    // The same culture node is passed at every depth, so a nested menu is matched
                    // against the top-level children of the localized menu node, not against a
                    // nested localized node. Children are built depth-first and keep document
                    // order.
                    childMenus.Add(BuildMenuInfo(xmlSubtemp, cultureNode));
                }

                // Children is assigned only when the node has child nodes, so leaf menus never get
                // a list from this method.
                menu.Children = childMenus;
            }

            return menu;
        }

        /// <summary>
        /// 功能：切换主功能区内容 
        /// 参数：1.menu//需切换的功能区菜单
        /// 返回值:无
        /// </summary>
        /// <param name="menu"></param>
        void ApplyLayout(MenuInfo menu)
        {
            // A null menu changes nothing, so no fallback entry is recorded and the title buttons
            // are not refreshed.
            if (menu == null)
            {
                return;
            }

            // If the trade pane is expanded, the toggle switches the state back to Normal before
            // the new view is shown.
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.Trend)
            {
                ToggleTrendPanel();
            }

            //保存界面退回上一步功能区

            if (!LayoutOperation.CurLayout.IsFallBackFlag)
            {
                // The fallback history stores a panel alongside the menu ID: the time-chart panel
                // for the K-line area and 0 for all other areas. While IsFallBackFlag is set,
                // nothing is recorded, so a layout applied during a step back does not add a new
                // entry.
                if (menu.ID == Const.ANALYSE_PLUGIN_ID)
                {
                    LayoutOperation.CurLayout.AddFallbackItem(menu.ID, Convert.ToInt32(LayoutOperation.PANELTYPE.TIMECHART));
                }
                else
                {
                    LayoutOperation.CurLayout.AddFallbackItem(menu.ID, 0);
                }
            }

            // isHqEnabled requests a single reapplication of the current trend state, and it is
            // cleared so that later switches skip this step.
            if (isHqEnabled)
            {
                ApplyTrendState(LayoutOperation.CurLayout.IsTrendOpen);
                isHqEnabled = false;
            }

            // Every entry in the shared registration list gets DeleteHandle and the list is
            // emptied, so entries from the previous view do not carry over into the next one.
            DB.Database.ObjectListData.RegistEventList.ForEach(f => f.DeleteHandle());
            DB.Database.ObjectListData.RegistEventList.Clear();

            // The linked-chart view's sorting is ended on every switch, and only the 1006 branch
            // starts it again.
            multipleScr.EndSort();

            //切换业务功能区
            switch (menu.ID)
            {
                // Each branch gives the chosen view Z-index 5 and lower values to the rest, and it
                // also sets visibility so that only that view is shown.
                case Const.QUOTATION_PLUGIN_ID://行情功能区
                    {
                        //设置主体功能区显隐
                        Panel.SetZIndex(quotaMain, 5);
                        Panel.SetZIndex(analysePlugin, 3);
                        Panel.SetZIndex(multeChartCtrl, 2);
                        Panel.SetZIndex(multePeriod, 1);
                        Panel.SetZIndex(multipleScr, 0);
                        quotaMain.Visibility = Visibility.Visible;
                        multePeriod.Visibility = Visibility.Collapsed;
                        multeChartCtrl.Visibility = Visibility.Collapsed;
                        analysePlugin.Visibility = Visibility.Collapsed;
                        multipleScr.Visibility = Visibility.Collapsed;
                    }
                    break;
                case Const.ANALYSE_PLUGIN_ID://K线功能区
                    {
                        //设置主体功能区显隐
                        Panel.SetZIndex(analysePlugin, 5);
                        Panel.SetZIndex(quotaMain, 4);
                        Panel.SetZIndex(multeChartCtrl, 2);
                        Panel.SetZIndex(multePeriod, 1);
                        Panel.SetZIndex(multipleScr, 0);
                        analysePlugin.AddObjectListData();
                        // A panel ID of -1 means no panel has been chosen yet, so the K-line area
                        // defaults to the time chart. A panel set earlier, for example by
                        // OnKLineClick, is kept.
                        if (LayoutOperation.CurLayout.CurPanelId == -1)
                        {
                            LayoutOperation.CurLayout.CurPanelId =
                                       Convert.ToInt32(LayoutOperation.PANELTYPE.TIMECHART);
                        }
                        analysePlugin.SetAnalyseZIndexFormer();
                        quotaMain.Visibility = Visibility.Collapsed;
                        multePeriod.Visibility = Visibility.Collapsed;
                        multeChartCtrl.Visibility = Visibility.Collapsed;
                        analysePlugin.Visibility = Visibility.Visible;
                        multipleScr.Visibility = Visibility.Collapsed;
                    }
                    break;
                case Const.MULTLECODE_PLUGIN_ID://多图分析功能区
                    {
                        //设置主体功能区显隐
                        Panel.SetZIndex(multeChartCtrl, 5);
                        Panel.SetZIndex(quotaMain, 4);
                        Panel.SetZIndex(analysePlugin, 2);
                        Panel.SetZIndex(multePeriod, 1);
                        Panel.SetZIndex(multipleScr, 0);
                        quotaMain.Visibility = Visibility.Collapsed;
                        multePeriod.Visibility = Visibility.Collapsed;
                        multeChartCtrl.Visibility = Visibility.Visible;
                        analysePlugin.Visibility = Visibility.Collapsed;
                        multipleScr.Visibility = Visibility.Collapsed;
                        multeChartCtrl.AddObjectListData();
                        // The multi-chart control shows time charts only when the current panel is
                        // the time chart; any other panel gives it non-time-chart mode.
                        if (LayoutOperation.CurLayout.CurPanelId == Convert.ToInt32(LayoutOperation.PANELTYPE.TIMECHART))
                        {
                            multeChartCtrl.IsTimeChart = true;
                        }
                        else
                        {
                            multeChartCtrl.IsTimeChart = false;
                        }
                        // The picture type is applied with the PicCount the control holds at this
                        // moment, the period comes from the database's K-line period, and only
                        // after that is PicCount reset to 1x1.
                        multeChartCtrl.ChangeAnalysePicType(multeChartCtrl.PicCount);
                        multeChartCtrl.SetPeroid((Convert.ToInt32(DB.Database.Database.KlinePeroid)));
                        multeChartCtrl.PicCount = AnalyseMultePic._1X1;
                        multeChartCtrl.UpdateStocks();
                    }
                    break;
                case Const.MULTLEPERIOD_PLUGIN_ID://多周期控件
                    {
                        quotaMain.Visibility = Visibility.Collapsed;
                        multePeriod.Visibility = Visibility.Visible;
                        multeChartCtrl.Visibility = Visibility.Collapsed;
                        analysePlugin.Visibility = Visibility.Collapsed;
                        multipleScr.Visibility = Visibility.Collapsed;
                        Panel.SetZIndex(multePeriod, 5);
                        Panel.SetZIndex(multeChartCtrl, 4);
                        Panel.SetZIndex(quotaMain, 3);
                        Panel.SetZIndex(analysePlugin, 1);
                        Panel.SetZIndex(multipleScr, 0);
                        multePeriod.AddObjectListData();
                        // Without a current quote stock the multi-period view is shown but not
                        // refreshed with a stock.
                        if (DB.Database.Database.QuoteStock != null)
                        {
                            multePeriod.UpdateMultePeriodStock(DB.Database.Database.QuoteStock);
                        }
                    }
                    break;
                case Const.MULTLESCREAN_PLUGIN_ID://图表联动功能区
                    {
                        multipleScr.Visibility = Visibility.Visible;
                        quotaMain.Visibility = Visibility.Collapsed;
                        multePeriod.Visibility = Visibility.Collapsed;
                        multeChartCtrl.Visibility = Visibility.Collapsed;
                        analysePlugin.Visibility = Visibility.Collapsed;
                        Panel.SetZIndex(multipleScr, 5);
                        Panel.SetZIndex(multePeriod, 4);
                        Panel.SetZIndex(multeChartCtrl, 3);
                        Panel.SetZIndex(quotaMain, 2);
                        Panel.SetZIndex(analysePlugin, 1);
                        // Sorting starts only here, matching the EndSort call that runs before
                        // every switch.
                        multipleScr.StartSort();
                    }
                    break;
            }
            // This runs for every non-null menu, including IDs that match no case, and in that
            // case the view visibility stays as it was.
            UpdateTitleButtonTags();
        }

        /// <summary>
        /// 功能：根据当前插件判断选中功能区
        /// 参数：无
        /// 返回值：无
        /// </summary>
        void UpdateTitleButtonTags()
        {
            // All four title buttons are reset first, so at most one highlight brush remains after
            // the switch below.
            ResetTitleButton();
            //判断当前选中功能区
            switch (LayoutOperation.CurLayout.CurPluginId)
            {
                case Const.QUOTATION_PLUGIN_ID://行情
                    {
                        object resTag = TryFindResource("focusImageBrush");
                        bt_Market.Tag = resTag as ImageBrush;
                    }
                    break;
                case Const.ANALYSE_PLUGIN_ID://K线功能区
                    {
                         // In the K-line area the highlighted button depends on the panel ID.
                         // Panel 1 tags the time-chart button, 2 the K-line button and 4 the FOne
                         // button; any other panel leaves every button at its default brush.
                         switch (LayoutOperation.CurLayout.CurPanelId)
                         {
                             case (int)LayoutOperation.PANELTYPE.TimeChart:
                                {
                                    object resTag = TryFindResource("focusImageBrush");
                                    bt_timeChart.Tag = resTag as ImageBrush;
                                }
                                 break;
                             case (int)LayoutOperation.PANELTYPE.KLine:
                                 {
                                     object resTag = TryFindResource("ketFoucsImageBrush");
                                     bt_KLine.Tag = resTag as ImageBrush;
                                 }
                                 break;
                             case (int)LayoutOperation.PANELTYPE.FOne:
                                {
                                    object resTag = TryFindResource("foneFoucsImageBrush");
                                    bt_FOne.Tag = resTag as ImageBrush;
                                }
                                 break;
                         }
                    }
                    break;
            }
        }

        /// <summary>
        /// 功能：重置标题按钮状态
        /// </summary>
        public void ResetTitleButton()
        {
            // Each button is tagged with the default brush, and TryFindResource gives null if the
            // key is missing, which leaves the Tag null.
            object resTag = TryFindResource("defaultImageBrush"); 
            bt_Market.Tag = resTag as ImageBrush;

            resTag = TryFindResource("defaultImageBrush");
            bt_FOne.Tag = resTag as ImageBrush;

            resTag = TryFindResource("defaultImageBrush");
            bt_KLine.Tag = resTag as ImageBrush;

            resTag = TryFindResource("defaultImageBrush");
            bt_timeChart.Tag = resTag as ImageBrush;
        }

        void LoadAccountIsNull()
        {
        }

        //显示分割线右侧行情面板方法
        void ShowTrendPanel()
        {

            // The state is saved in the shared layout before it is applied, so ApplyLayout and the
            // click handlers see MarketTrend.
            LayoutOperation.CurLayout.IsTrendOpen = LayoutOperation.TrendState.MarketTrend;
            trendPanel.Children.Clear();
            ApplyTrendState(LayoutOperation.TrendState.MarketTrend);
            SelectFirstMenu();
            LoadAccountIsNull();
        }


        //切换行情交易面板折叠状态
        void ToggleTrendPanel()
        {
            // Only the Trend state toggles to Normal. Every other state, including MarketTrend and
            // Analysis, toggles to Trend.
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.Trend)
            {
                LayoutOperation.CurLayout.IsTrendOpen = LayoutOperation.TrendState.Normal;
            }
            else
            {
                LayoutOperation.CurLayout.IsTrendOpen = LayoutOperation.TrendState.Trend;
            }
            ApplyTrendState(LayoutOperation.CurLayout.IsTrendOpen);
        }


        //K线分割线关闭方法
        void CloseTrendPanel()
        {
            LayoutOperation.CurLayout.IsTrendOpen = LayoutOperation.TrendState.Analysis;
            trendPanel.Children.Clear();
            ApplyTrendState(LayoutOperation.TrendState.Analysis);
        }

        //根据折叠状态设置行情与交易区域布局
        void ApplyTrendState(LayoutOperation.TrendState state)
        {
            // Normal restores the saved row heights and minimum height and shows the splitter, so
            // both the market and trade areas are visible.
            if (state == LayoutOperation.TrendState.Normal)
            {
                gsp_marketTrend.Visibility = Visibility.Visible;
                optianlGrid.MinHeight = optianlGridMinHeight;
                marketPanel.Visibility = Visibility.Visible;
                tradeGrid.Height = tradeDefaultHeight;
                optianlGrid.Height = optianlGridSavedHeight;
                return;
            }
            // Trend removes the market area's minimum height and height and hides the market
            // panel, so the trade grid takes the whole star-sized space.
            if (state == LayoutOperation.TrendState.Trend)
            {
                optianlGrid.MinHeight = 0;
                gsp_marketTrend.Visibility = Visibility.Collapsed;
                marketPanel.Visibility = Visibility.Hidden;
                tradeGrid.Height = new GridLength(1, GridUnitType.Star);
                optianlGrid.Height = new GridLength(0);
                return;
            }
            // Every other state, MarketTrend and Analysis, gives the market area the star height
            // and the trade grid zero height, with the splitter collapsed.
            optianlGrid.MinHeight = optianlGridMinHeight;
            marketPanel.Visibility = Visibility.Visible;
            gsp_marketTrend.Visibility = Visibility.Collapsed;
            optianlGrid.Height = new GridLength(1, GridUnitType.Star);
            tradeGrid.Height = new GridLength(0);
        }
        
        #endregion

        //图表控件选中菜单
        MenuInfo FindMenuById(int id, IEnumerable<MenuInfo> menus)
        {
            // The search is depth-first and checks each menu before its children, so the first
            // match in document order wins.
            foreach (MenuInfo childMenu in menus)
            {
                if (childMenu.ID == id)
                {
                    return childMenu;
                }
                else if (childMenu.Children != null && childMenu.Children.Count > 0)
                {
                    MenuInfo childrenMenu = FindMenuById(id, childMenu.Children);

                    if (childrenMenu != null)
                    {
                        return childrenMenu;
                    }
                }
            }

            // Null is returned when no menu at any depth has the ID.
            return null;
        }
       
        //工具栏上右键菜单命令
        private void SuppressContextMenu(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled stops WPF from opening the toolbar's context menu.
            e.Handled = true;
        }

        //切换皮肤方法
        public void ApplySkin(Uri skinDictionaryUri)
        {
            ResourceDictionary newDict = null;
            // Dictionaries are cached by URI, so each skin file is loaded only once and the same
            // instance is reused on later switches.
            if (resourceDictionaries.ContainsKey(skinDictionaryUri))
            {
                newDict = resourceDictionaries[skinDictionaryUri];
            }
            else
            {
                newDict = new ResourceDictionary();
                newDict.Source = skinDictionaryUri;
                resourceDictionaries.Add(skinDictionaryUri, newDict);
            }
            Collection<ResourceDictionary> dictionaryCollection = Application.Current.Resources.MergedDictionaries;
            // A skin that is already merged is left as it is, which keeps repeated calls from
            // reordering or removing dictionaries.
            if (dictionaryCollection.Contains(newDict))
            {
                return;
            }
            dictionaryCollection.Add(newDict); 
            if (dictionaryCollection.Count >= 2)
            {
                // The dictionary just before the new one is removed. With [X, A] merged, adding B
                // gives [X, A, B] and then [X, B]; with only [B] after the add, nothing is
                // removed.
                dictionaryCollection.RemoveAt(dictionaryCollection.Count - 2);
            }
        }

        #region IHandle<string> 成员

        //消息处理方法
        public void MsgHandle(string value, string srcHandleID = null)
        {
            //语言改变处理方法
            if (srcHandleID == Constant.HandleConstant.LanguageHandle_ID)
            {
                // Both cultures are set from the message value, and LoadMenus on this thread uses
                // the formatting culture to pick a menu file.
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(value);
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(value);

                //从Xml文件中读取界面设置信息
                HSXmlReader reader = new HSXmlReader();
                // The localized menu file is named after the culture value, in the same way as in
                // LoadMenus.
                reader.Load("Resources/Resource/Menu." + value + ".xml");
                XmlNode xnTemp = reader.GetXmlNode(XmlGrobal.GB_MainPageMenuID, 0);
                foreach (XmlNode xmlSubtemp in xnTemp.ChildNodes)
                {
                    // The existing MenuInfo objects are renamed in place rather than rebuilt. Each
                    // ID from the file's top-level entries is looked up among the top-level menus
                    // held in menuInfos and below them.
                    MenuInfo menu = FindMenuInAll(XmlEx.XmlValueToInt(xmlSubtemp.Attributes[XmlGrobal.GB_MainMenu_FunctionPageID]));
                    if (menu != null)
                    {
                        menu.Name = XmlEx.XmlValueToString( xmlSubtemp.Attributes[XmlGrobal.GB_MainMenu_FunctionPageName]);
                    }
                }
            }
        }

        MenuInfo FindMenuInAll(int id)
        {
            foreach (MenuInfo menu in menuInfos)
            {
                if (menu.ID == id)
                {
                    return menu;
                }
                MenuInfo men = FindMenuInChildren(menu, id);
                if (men != null)
                {
                    return men;
                }
            }
            return null;
        }
        MenuInfo FindMenuInChildren(MenuInfo menu, int id)
        {
            // Direct children are checked before deeper levels, so a match closer to the given
            // menu wins.
            MenuInfo men = menu.Children.FirstOrDefault(f => f.ID == id);
            if (men != null)
            {
                return men;
            }
            foreach (MenuInfo chiledMenu in menu.Children)
            {
                MenuInfo m = FindMenuInChildren(chiledMenu, id);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }
        #endregion

        //保存语言选择
        private void SaveLanguageSetting(string choise)
        { 
            // The language choice is written into the general settings file and saved to the same
            // path it was loaded from.
            HSXmlReader xml=new HSXmlReader();
            xml.Load(SysConfigHelper.GeneralSetChooseData);
            xml.GetXmlNode(XmlGrobal.GB_XmlParas_Language_Choose, 0).InnerText = choise;
            xml.Save(SysConfigHelper.GeneralSetChooseData);
        }

        /// <summary>
        /// 功能： 回退菜单方法
        /// 返回值： 无
        /// </summary>
        void ClearFallbackItems(object sender, RoutedEventArgs e)
        {
            // The flag is held only for the duration of DeleteFallbackItem, because ApplyLayout
            // skips recording fallback entries while it is set. Clearing it afterwards lets later
            // switches be recorded again.
            LayoutOperation.CurLayout.IsFallBackFlag = true;
            LayoutOperation.CurLayout.DeleteFallbackItem();
            LayoutOperation.CurLayout.IsFallBackFlag = false;
        }


        private void SelectMarketPlugin(object sender, RoutedEventArgs e)
        {
            // Only the plugin ID is changed here, and the panel ID keeps its current value.
            LayoutOperation.CurLayout.CurPluginId = Const.QUOTATION_PLUGIN_ID;
        }

        private void SelectOptionalPlugin(object sender, RoutedEventArgs e)
        {
            LayoutOperation.CurLayout.CurPluginId = Const.OPTIONAL_PLUGIN_ID;
        }

        private void OnTimeChartClick(object sender, RoutedEventArgs e)
        {
            //折叠详细交易面板
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.Trend)
            {
                CloseTrendPanel();
            }

            // Chart panels need a current stock; without one a localized warning is shown and
            // neither ID changes. Before that, an expanded trade pane was collapsed into the
            // Analysis state.
            if (DB.Database.Database.QuoteStock != null)
            {
                // The panel ID is set before the plugin ID, and the 1003 branch of ApplyLayout
                // replaces it only when it is -1, so the chosen panel is kept.
                LayoutOperation.CurLayout.CurPanelId = Convert.ToInt32(LayoutOperation.PANELTYPE.TIMECHART);
                LayoutOperation.CurLayout.CurPluginId = Const.ANALYSE_PLUGIN_ID;
            }
            else
            {
                UIElementHelper.ShowWarning(XmlGrobal.GB_MessageBoxDic["Warn_Stock_Not_Exsit"],this);
            }
        }

        private void OnKLineClick(object sender, RoutedEventArgs e)
        {
            //折叠详细交易面板
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.Trend)
            {
                CloseTrendPanel();
            }

            if (DB.Database.Database.QuoteStock != null)
            {
                // This works like OnTimeChartClick but selects the K-line panel within the same
                // 1003 area.
                LayoutOperation.CurLayout.CurPanelId = Convert.ToInt32(LayoutOperation.PANELTYPE.KLINE);
                LayoutOperation.CurLayout.CurPluginId = Const.ANALYSE_PLUGIN_ID;
            }
            else
            {
                UIElementHelper.ShowWarning(XmlGrobal.GB_MessageBoxDic["Warn_Stock_Not_Exsit"], this);
            }
        }

        private void OnPlaceholderClick(object sender, RoutedEventArgs e)
        {
        }

        private void OnFOneClick(object sender, RoutedEventArgs e)
        {
            // This follows the same sequence as the time-chart and K-line handlers, using the FOne
            // panel.
            if (LayoutOperation.CurLayout.IsTrendOpen == LayoutOperation.TrendState.Trend)
            {
                CloseTrendPanel();
            }

            if (DB.Database.Database.QuoteStock != null)
            {
                LayoutOperation.CurLayout.CurPanelId = Convert.ToInt32(LayoutOperation.PANELTYPE.FONE);
                LayoutOperation.CurLayout.CurPluginId = Const.ANALYSE_PLUGIN_ID;
            }
            else
            {
                UIElementHelper.ShowWarning(XmlGrobal.GB_MessageBoxDic["Warn_Stock_Not_Exsit"], this);
            }
        }

        //显示重新登录窗口
        private void ShowReLoginWindow()
        {
            // Nothing happens when no re-login window exists or when it is already visible, so
            // repeated triggers never show it twice.
            if (LoginWnd.reLoginWnd == null || LoginWnd.reLoginWnd.Visibility == Visibility.Visible)
            {
                return;
            }
            LoginWnd.reLoginWnd.ShowInTaskbar = true;
            // The main window is made the owner before the dialog is shown.
            LoginWnd.reLoginWnd.Owner = this;
            LoginWnd.reLoginWnd.ShowReLoginDialog();
        }
	}
}
