/*
 * Keeps one shared layout-and-navigation state for the terminal, reached through CurLayout. It
 * mirrors the saved layouts reported by UcfContext.PluginOper into layoutInfos, refreshes that
 * list after each save, and opens a layout by name after an optional confirmation. Navigation is
 * tracked as a capped stack of plugin/panel pairs. Callers push with AddFallbackItem when a page
 * is shown and pop with DeleteFallbackItem on back, which rewrites CurPluginId and CurPanelId.
 * Those two setters raise their change events only when the value really changes, and CurPanelId
 * also remembers whether the time chart or the K-line was shown last.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using EControl.Util;

using HSUCF.WPF.Core;

using COM.Model;
namespace COM.Layout
{
    public class LayoutOperation
    {
        /// <summary>
        /// 插件Id
        /// </summary>
        int currentPluginId;
        /// <summary>
        /// 插件ID发生变化
        /// </summary>
        public event CurPluginIdChanged curPluginIdChanged;
        public delegate void CurPluginIdChanged();
        /// <summary>
        /// 主菜单ID
        /// </summary>
        int currentPanelId = -1;
        /// <summary>
        /// 主菜单界面发生变化
        /// </summary>
        public event CurPanelIdChanged curPanelIdChanged;
        public delegate void CurPanelIdChanged();
        ObservableCollection<LayoutInfo> layoutInfos;
        /// <summary>
        /// 全部历史菜单栈
        /// </summary>
        public ObservableCollection<FallBack> fallbacks;
        /// <summary>
        /// 是否是按退格键导致的改变
        /// </summary>
        public bool IsFallBackFlag;
        /// <summary>
        /// 上一次设置的菜单界面
        /// 用于分时页面和K线页面快速切换
        /// </summary>
        PANELTYPE lastKineTimeChrtId = PANELTYPE.None;
        /// <summary>
        /// 上一次分时或K线菜单界面
        /// </summary>
        public PANELTYPE LastKineTimeChrtId
        {
            get
            {
                return lastKineTimeChrtId;
            }
        }
        /// <summary>
        /// 分时图趋势图是否打开
        /// </summary>
        TrendState isTrendOpen= TrendState.TrendClose;
        /// <summary>
        /// 全局唯一
        /// </summary>
        static LayoutOperation layoutOperation;
        /// <summary>
        /// Single shared instance built by the static constructor. The public constructor can still
        /// build more instances, and each has its own stack and layout list.
        /// </summary>
        public static LayoutOperation CurLayout
        {
            get
            {
                return layoutOperation;
            }
        }
        static LayoutOperation()
        {
            layoutOperation = new LayoutOperation();
        }
        public LayoutOperation()
        {
            layoutInfos = new ObservableCollection<LayoutInfo>();
            fallbacks = new ObservableCollection<FallBack>();
            // Fills layoutInfos at construction, so the duplicate check in SaveCurrentLayout and
            // the lookup in LoadLayout see the stored layouts from the start.
            GetLayouts();
        }
        /// <summary>
        /// 获取布局组
        /// </summary>
        public void GetLayouts()
        {                        
            try
            {
                List<LayoutInfo> _layouts = UcfContext.PluginOper.GetLayoutInfos();
                // If GetLayoutInfos throws, control reaches the catch before Clear runs, so the
                // previous list stays as it was. Refilling the same collection object lets
                // anything bound to it see the change.
                layoutInfos.Clear();
                foreach(LayoutInfo layout in _layouts)
                {
                    layoutInfos.Add(layout);
                }
            }
            catch(Exception e)
            {
                UcfContext.LogError(e.ToString(), UcfMessageType.FunctionError);
            }
        }
        /// <summary>
        /// 保存为某布局组
        /// </summary>
        /// <param name="name"></param>
        public void SaveCurrentLayout(string name)
        {
            // name must not be null, because Equals is called on it. An empty name saves nothing.
            if(!name.Equals(string.Empty))
            {
                // A name match asks before overwriting. Answering No leaves the stored layout
                // untouched, and any other answer goes on to save.
                if (layoutInfos.Any(s => s.Name == name))
                {
                    if (UIElementHelper.ShowWarning("布局已存在，是否需要替换？", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.No)
                        return;
                }              
                try
                {
                    UcfContext.PluginOper.SaveLayouts(name);
                    // Reloads so that layoutInfos includes the newly saved name.
                    GetLayouts();
                }
                catch (Exception e)
                {
                    UcfContext.LogError(e.ToString(), null);
                }
            }            
        }
        /// <summary>
        /// 打开某布局组
        /// </summary>
        /// <param name="name">名称</param>
        public void LoadLayout(string name, bool prompt)
        {
            try
            {
                // First throws when no layout has this name, and the catch then logs it and
                // nothing opens. Only names already in layoutInfos can be opened, so GetLayouts
                // must run after layouts change elsewhere.
                LayoutInfo info = layoutInfos.Where(s => s.Name == name).First();
                if (info != null)
                {
                    if(prompt==true)
                    {
                        if (UIElementHelper.ShowWarning("是否需要加载 " + info.Name + " 布局?", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.No)
                            return;
                    }                    
                    UcfContext.PluginOper.OpenLayouts(name, pluginID =>
                    {
                        return null;
                    });                    
                }
            }
            catch (Exception e)
            {
                UcfContext.LogError(e.ToString(), null);
            }
        }

        /// <summary>
        /// Undo历史菜单栈
        /// 单击一次back，离菜单栈上次出发点最近的菜单弹出
        /// </summary>
        /// <param name="pluginID">插件ID</param>
        /// <param name="panelID">菜单ID</param>
        public void AddFallbackItem(int pluginID, int panelID)
        {
            // A page is pushed only when it differs from the top entry in a way that counts. A
            // different plugin always counts. Within plugin 1003, only a move between a chart
            // panel and the F10 panel counts. A repeat of the top plugin, or any other 1003 panel
            // change, leaves the stack as it is. Example: with 1003/KLine on top, 1003/TimeChart
            // rewrites the top in place, while 1003/FTen pushes a new entry.
            FallBack fallback = new FallBack();
            fallback.PluginId = pluginID;
            fallback.PanelId = panelID;
            // 历史菜单为空，则添加首个菜单
            if (fallbacks.Count == 0)
            {
                fallbacks.Add(fallback);
            }
            // 历史菜单层里最后一个菜单的插件ID和现在所设置菜单的插件Id不相同，故不是同一个插件，则添加菜单
            else if (fallbacks.Last().PluginId != pluginID)
            {
                // 插件id为菜单，则清除所有历史菜单
                if (pluginID == COM.XmlOperate.Const.QUOTATION_PLUGIN_ID)
                {
                    // Plugin 1000 resets the history, so back navigation never goes below it.
                    fallbacks.Clear();
                    fallbacks.Add(fallback);
                }
                else
                {
                    // 历史菜单数少于9个，则直接添加
                    if (fallbacks.Count < 9)
                    {
                        fallbacks.Add(fallback);
                    }
                    else
                    {
                        // 历史菜单栈最多只有9层
                        // 9个菜单已全部添加，所以保留首个菜单，移除其后最早的菜单
                        fallbacks.RemoveAt(1);
                        // With 9 entries, dropping index 1 leaves 8 and this add brings the count
                        // back to 9, so the first entry survives every trim.
                        fallbacks.Add(fallback);
                    }
                }
            }
            // 历史菜单层里最后一个菜单的插件ID和现在所设置菜单的插件是同一个插件1003（K线首页）
            else if (fallbacks.Last().PluginId == COM.XmlOperate.Const.ANALYSE_PLUGIN_ID && fallbacks.Last().PanelId != panelID)
            {
                // 现在所设置的菜单是K线
                if (fallbacks.Last().PanelId == Convert.ToInt32(PANELTYPE.KLine)
                    || fallbacks.Last().PanelId == Convert.ToInt32(PANELTYPE.TimeChart))
                {
                    // Switching between the time chart and the K-line replaces the top panel
                    // instead of pushing, so back does not step through each chart switch.
                    if (panelID == Convert.ToInt32(PANELTYPE.KLine)
                        || panelID == Convert.ToInt32(PANELTYPE.TimeChart))
                    {
                        // 最新设置所设置菜单和上个菜单都是K线，则直接用最新所按的插件K替换
                        fallbacks.Last().PanelId = panelID;
                    }
                    // 最新设置所设置菜单为F10，当前菜单为K线。另起一个菜单S
                    else if (panelID == Convert.ToInt32(PANELTYPE.FTen))
                    {
                        if (fallbacks.Count < 9)
                        {
                            fallbacks.Add(fallback);
                        }
                        else
                        {
                            // 历史菜单栈最多只有9层
                            // 9个菜单已全部添加，所以保留首个菜单，移除其后最早的菜单
                            fallbacks.RemoveAt(1);
                            fallbacks.Add(fallback);
                        }
                    }
                }
                // 现在所设置的菜单是F10
                else if (fallbacks.Last().PanelId == Convert.ToInt32(PANELTYPE.FTen))
                {
                    // 最新设置所设置菜单为K线，当前菜单为F10。另起一个菜单S
                    if (panelID == Convert.ToInt32(PANELTYPE.KLine)
                        || panelID == Convert.ToInt32(PANELTYPE.TimeChart))
                    {
                        // Leaving F10 for a chart pushes a new entry. Any other panel shown after
                        // F10 is not recorded.
                        if (fallbacks.Count < 9)
                        {
                            fallbacks.Add(fallback);
                        }
                        else
                        {
                            // 历史菜单栈最多只有9层
                            // 9个菜单已全部添加，所以保留首个菜单，移除其后最早的菜单
                            fallbacks.RemoveAt(1);
                            fallbacks.Add(fallback);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 删除栈顶一个历史菜单
        /// </summary>
        /// <returns>非DeskTop布局返回true,DeskTop返回false</returns>
        public bool DeleteFallbackItem()
        {
            // Pops entries until one names a page other than the one shown on entry. That entry's
            // plugin, and its panel if the plugin is 1003, becomes current through the setters,
            // which raise the change events. The entry returned to is popped too. Example: stack
            // [1000, 1003/KLine, 1010] with 1010 shown. 1010 is popped and matches, then
            // 1003/KLine is popped and differs, which leaves [1000] and returns true.
            int oldPluginID = CurPluginId;
            int oldPanelID = CurPanelId;
            bool bClear = true;

            while (fallbacks.Count > 1)
            {
                CurPluginId = fallbacks.Last().PluginId;

                // Entries of other plugins leave CurPanelId unchanged, so their panel IDs are not
                // restored.
                if (CurPluginId == COM.XmlOperate.Const.ANALYSE_PLUGIN_ID)
                {
                    CurPanelId = fallbacks.Last().PanelId;
                }

                fallbacks.RemoveAt(fallbacks.Count - 1);

                if (oldPluginID != CurPluginId || oldPanelID != CurPanelId)
                    return bClear;
            }
            //只剩下一个菜单栈了，所以再删除的话就变回最开始的状态
            if (fallbacks.Count == 1)
            {
                // The bottom entry is never popped. Its plugin becomes current, and false tells
                // the caller the history is used up. With an empty stack nothing changes and true
                // is returned.
                CurPluginId = fallbacks.Last().PluginId;
                bClear = false;
            }
            return bClear;
        }
        /// <summary>
        /// 分时图趋势图状态
        /// </summary>
        public TrendState IsTrendOpen
        {
            get
            {
                return isTrendOpen;
            }
            set
            {
                isTrendOpen = value;
            }
        }

        /// <summary>
        /// 菜单界面类型
        /// </summary>
        public enum PANELTYPE
        {
            /// <summary>
            /// 分时图
            /// </summary>
            TimeChart = 1,
            /// <summary>
            /// K线图
            /// </summary>
            KLine = 2,
            /// <summary>
            /// 全屏F10
            /// </summary>
            FTen = 3,
            /// <summary>
            /// 全屏K线
            /// </summary>
            FOne = 4,
            /// <summary>
            /// 分价表
            /// </summary>
            SepratePrice = 5,
            /// <summary>
            /// 空的
            /// </summary>
            None = -1,
            TIMECHART = TimeChart,
            lpMain = TimeChart,
            KLINE = KLine,
            kline = KLine,
            FONE = FOne,
        }
        /// <summary>
        /// 趋势图的状态
        /// </summary>
        public enum TrendState
        {
            /// <summary>
            /// 打开
            /// </summary>
            TrendOpen = 0,
            /// <summary>
            /// 关闭
            /// </summary>
            TrendClose = 1,
            /// <summary>
            /// 最大化
            /// </summary>
            TrendMax = 2,
            /// <summary>
            /// 最小化
            /// </summary>
            TrendMin = 3,
            Open = TrendOpen,
            Normal = TrendOpen,
            openingTrend = TrendOpen,
            openTrended = TrendOpen,
            Closed = TrendClose,
            MarketTrend = TrendClose,
            Analysis = TrendClose,
            最大化 = TrendMax,
            Trend = TrendMax,
            最小化 = TrendMin,
            closingTrend = TrendMin,
        }
        /// <summary>
        /// 菜单界面Id改变
        /// </summary>
        public int CurPanelId
        {
            get
            {
                return currentPanelId;
            }
            set
            {
                if (currentPanelId != value)
                {
                    currentPanelId = value;
                    // Only the two chart panels are recorded, so LastKineTimeChrtId still names
                    // the last chart after F10 or another panel is shown.
                    if (value == Convert.ToInt32(PANELTYPE.TimeChart) || value == Convert.ToInt32(PANELTYPE.KLine))
                    {
                        lastKineTimeChrtId = (PANELTYPE)value;
                    }
                    if (curPanelIdChanged != null)
                    {
                        curPanelIdChanged();
                    }
                }
            }
        }
        /// <summary>
        /// 插件Id改变
        /// </summary>
        public int CurPluginId
        {
            get
            {
                return currentPluginId;
            }
            set
            {
                // Equal values raise no event, so repeated pops that land on the same plugin stay
                // silent.
                if (currentPluginId != value)
                {
                    currentPluginId = value;

                    if (curPluginIdChanged != null)
                    {
                        curPluginIdChanged();
                    }
                }
            }
        }
    }
}
