/*
 * Hosts one stock chart panel whose drawing lives on its own STA thread. The constructor adds a
 * HostVisual as this element's only visual child. The worker thread then binds a VisualTarget to
 * that HostVisual, makes a StockChartImage the root visual and pumps its own dispatcher. Callers
 * set the ChartPanel data source and call RefreshPanel or RefreshPanelFromSeries, which pick the
 * series that match PanelType and pass them to a Draw method. Each Draw method queues the drawing
 * onto the image's dispatcher with BeginInvoke, so the caller never waits for rendering, and every
 * Draw call returns without drawing until the worker thread has created the image.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Charting.Visuals;
using AutoStockChartCtrl;
using System.Threading;
namespace Charting.Host
{
    /// <summary>
    /// ChartControl图表控件
    /// </summary>
    class ChartHostControl : FrameworkElement
    {
        #region 包含图表元素

        /// <summary>
        /// Bridge between this element's visual tree and the worker thread; the worker binds a
        /// VisualTarget to it, so whatever the image draws shows up as this element's content.
        /// </summary>
        private HostVisual visualHost;
        //工作线程及其入口
        private Thread panelThread;
        private ThreadStart panelThreadStart;
        //卸载时已请求停止工作线程
        private bool panelStopped;
        //定义一个图表容器成员
        private StockChartImage m_chartCtrl;
        /// <summary>
        /// 技术指标面板类型
        /// </summary>
        internal AutoStockChartCtrl.ChartPanelType PanelType;
        /// <summary>
        /// Data source read on every refresh; while it is null, RefreshPanel draws nothing.
        /// </summary>
        private AutoStockChartCtrl.ChartPanel m_chartPanel;
        internal AutoStockChartCtrl.ChartPanel GetChartPanel()
        {
            return this.m_chartPanel;
        }
        internal void SetChartPanel(AutoStockChartCtrl.ChartPanel value)
        {
            this.m_chartPanel = value;
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// Hands the panel type and this host to the worker thread through a PanelThreadState, so
        /// the thread can tag both the image and this control with the same type.
        /// </summary>
        public ChartHostControl(AutoStockChartCtrl.ChartPanelType panelType)
        {
            this.visualHost = new HostVisual();

            PanelThreadState parameter1 = new PanelThreadState();
            parameter1.panelType = panelType;
            parameter1.Host = this;

            // The HostVisual joins this element's visual children before the thread starts, so it
            // is already in the tree when the VisualTarget binds to it.
            this.AddVisualChild(this.visualHost);

            this.panelThreadStart = new ThreadStart(parameter1.RunPanelThread);
            Thread thread = new Thread(this.panelThreadStart);
            this.panelThread = thread;
            this.Loaded += ChartHostControl_Loaded;
            this.Unloaded += ChartHostControl_Unloaded;

            // WPF visuals need an STA thread, and the background flag keeps this thread from
            // holding the process open after the UI exits.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 构造ChartControl
        /// </summary>
        public ChartHostControl()
        {
            // Same setup as the typed constructor but runs WorkMethod, so PanelType is never
            // assigned here and keeps its default value.
            this.visualHost = new HostVisual();

            this.AddVisualChild(this.visualHost);

            this.panelThreadStart = new ThreadStart(this.WorkMethod);
            Thread thread = new Thread(this.panelThreadStart);
            this.panelThread = thread;
            this.Loaded += ChartHostControl_Loaded;
            this.Unloaded += ChartHostControl_Unloaded;

            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }
        void ChartControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void ChartHostControl_Unloaded(object sender, RoutedEventArgs e)
        {
            StockChartImage chart = this.m_chartCtrl;
            if (chart == null || this.panelStopped)
                return;
            this.panelStopped = true;
            chart.Dispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
        }

        private void ChartHostControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The shutdown is only queued behind the worker's drawing, so the flag, not the
            // dispatcher, tells whether the worker was stopped.
            if (!this.panelStopped)
                return;
            this.panelStopped = false;
            Thread previous = this.panelThread;
            Thread thread = new Thread(delegate()
            {
                previous.Join();
                this.panelThreadStart();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            this.panelThread = thread;
            thread.Start();
        }
        #endregion

        #region 重绘图表
        /// <summary>
        /// 重绘图表
        /// </summary>
        public void RefreshPanel()
        {
            #region 走势指标绘图
            // Only the branch matching PanelType does any work; a null panel ends the refresh with
            // nothing queued.
            if (PanelType == ChartPanelType.TrendPanel)
            {
                if (GetChartPanel() == null)
                    return;

                this.DrawTrancePanel(GetChartPanel().UpperPoints, GetChartPanel().LowerPoints, AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            #endregion

            #region 成交量绘图
            if (PanelType == ChartPanelType.VolumePanel)
            {
                if (GetChartPanel() == null)
                    return;

                this.DrawVolumePanel(GetChartPanel().VolumePoints, AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            #endregion

            #region 时间折线图绘图
            if (PanelType == ChartPanelType.GridPanel)
            {
                if (GetChartPanel() == null)
                    return;

                // The grid needs both axes: if either the X coordinates or the scale ticks are
                // empty, no grid drawing is queued.
                if (GetChartPanel().XCoordinates.Count == 0 || GetChartPanel().ScaleTicks.Count == 0)
                    return;

                this.DrawGridPanel(GetChartPanel().XCoordinates, GetChartPanel().ScaleTicks, AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            #endregion

            #region MACD指标绘图
            if (PanelType == ChartPanelType.MACDFS)
            {
                if (GetChartPanel() == null)
                    return;

                // The three series are read straight from the IndicatorPoints indexer, with no
                // empty-list fallback like the one GetFSPointList gives.
                this.DrawMACDPanel(GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.DIFF], GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.DEA], GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.MACDFS], AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            #endregion

            #region KDJ指标绘图
            if (PanelType == ChartPanelType.KDJFS)
            {
                if (GetChartPanel() == null)
                    return;

                this.DrawKDJPanel(GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.K], GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.D], GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.J], AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            #endregion

            #region RSI指标绘图
            if (PanelType == ChartPanelType.RSIFS)
            {
                if (GetChartPanel() == null)
                    return;

                // RSI, and BOLL below, go through the KDJ path, so their three series are drawn by
                // DrawTripleLines just like K, D and J.
                this.DrawKDJPanel(GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.RSI6], GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.RSI12], GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.RSI24], AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            #endregion

            #region BOLL指标绘图
            if (PanelType == ChartPanelType.BOLLFS)
            {
                if (GetChartPanel() == null)
                    return;

                this.DrawKDJPanel(GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.BBIBOLL], GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.UPR], GetChartPanel().IndicatorPoints[AutoStockChartCtrl.FSAnalyseType.DWN], AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            #endregion

        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public void RefreshPanelFromSeries()
        {
            //走势图
            if (PanelType == ChartPanelType.TrendPanel)
            {
                // Reads the primary and secondary series and the indicator cache rather than the
                // points RefreshPanel uses. The chart panel is read directly, so it must be set
                // before calling. GridPanel has no branch here, so a grid panel draws nothing from
                // this method.
                DrawTrancePanel(GetChartPanel().PrimaryLinePoints, GetChartPanel().SecondaryLinePoints, AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            //量图
            else if (PanelType == ChartPanelType.VolumePanel)
            {
                DrawVolumePanel(GetChartPanel().PrimaryPoints, AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            //MACD指标图
            else if (PanelType == ChartPanelType.MACDFS)
            {
                DrawMACDPanel(GetFSPointList(AutoStockChartCtrl.FSAnalyseType.DIFF),
                              GetFSPointList(AutoStockChartCtrl.FSAnalyseType.DEA),
                               GetFSPointList(AutoStockChartCtrl.FSAnalyseType.MACDFS),
                                AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            //KDJ指标绘图
            else if (PanelType == ChartPanelType.KDJFS)
            {
                DrawKDJPanel(GetFSPointList(AutoStockChartCtrl.FSAnalyseType.K),
                              GetFSPointList(AutoStockChartCtrl.FSAnalyseType.D),
                               GetFSPointList(AutoStockChartCtrl.FSAnalyseType.J),
                                AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            //RSI指标绘图
            else if (PanelType == ChartPanelType.RSIFS)
            {
                DrawKDJPanel(GetFSPointList(AutoStockChartCtrl.FSAnalyseType.RSI6),
                              GetFSPointList(AutoStockChartCtrl.FSAnalyseType.RSI12),
                               GetFSPointList(AutoStockChartCtrl.FSAnalyseType.RSI24),
                                AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
            //BOLL指标绘图
            else if (PanelType == ChartPanelType.BOLLFS)
            {
                DrawKDJPanel(GetFSPointList(AutoStockChartCtrl.FSAnalyseType.BBIBOLL),
                              GetFSPointList(AutoStockChartCtrl.FSAnalyseType.UPR),
                               GetFSPointList(AutoStockChartCtrl.FSAnalyseType.DWN),
                                AutoStockChartCtrl.StockChartGlobalData.G_skinType);
            }
        }
        /// <summary>
        /// Returns the cached list for the type, or a fresh empty list when the key is absent; for
        /// example, a missing RSI24 entry gives an empty third series instead of a lookup failure.
        /// </summary>
        private List<AutoStockChartCtrl.TrancePoint> GetFSPointList(AutoStockChartCtrl.FSAnalyseType fsType)
        {
            List<AutoStockChartCtrl.TrancePoint> pointList;
            if (GetChartPanel().IndicatorCache.ContainsKey(fsType))
            {
                // The cached list itself is returned, not a copy; the MACD and KDJ draw methods
                // then copy it while holding a lock on that list.
                pointList = GetChartPanel().IndicatorCache[fsType];
            }
            else
            {
                pointList = new List<AutoStockChartCtrl.TrancePoint>();
            }
            return pointList;
        }
        /// <summary>
        /// 画走势图面板
        /// </summary>
        private void DrawTrancePanel(List<AutoStockChartCtrl.TrancePoint> descFiveLevel, List<AutoStockChartCtrl.TrancePoint> ascFiveLevel, AutoStockChartCtrl.SkinType skintype)
        {
            if (m_chartCtrl == null)
                return;
            // The drawing runs later on the worker thread. The size is read and both lists are
            // copied only when the delegate runs, so they reflect the host's size and the lists'
            // contents at that moment, not at the call.
            this.m_chartCtrl.Dispatcher.BeginInvoke(new Action(delegate()
            {
                // A zero size, as before the first layout pass, skips drawing; an ActualWidth of 0
                // makes the queued delegate do nothing.
                if (this.ActualWidth > 0 && this.ActualHeight > 0)
                {
                    // ArrangeSize runs first so the image has the host's current size before the
                    // series are drawn into it.
                    this.m_chartCtrl.ArrangeSize(this.ActualWidth, this.ActualHeight);
                    this.m_chartCtrl.DrawAreaChart(new List<AutoStockChartCtrl.TrancePoint>(descFiveLevel), new List<AutoStockChartCtrl.TrancePoint>(ascFiveLevel), this.ActualHeight, this.ActualWidth, skintype);
                }
            }));
        }

        /// <summary>
        /// 画量图面板
        /// </summary>
        private void DrawVolumePanel(List<AutoStockChartCtrl.TrancePoint> todayTrancePointList, AutoStockChartCtrl.SkinType skintype)
        {
            if (m_chartCtrl == null)
                return;
            this.m_chartCtrl.Dispatcher.BeginInvoke(new Action(delegate()
            {
                if (this.ActualWidth > 0 && this.ActualHeight > 0)
                {
                    this.m_chartCtrl.ArrangeSize(this.ActualWidth, this.ActualHeight);
                    // The volume list is copied on the worker thread when the delegate runs, and
                    // no lock is taken.
                    this.m_chartCtrl.DrawVolumeBars(new List<AutoStockChartCtrl.TrancePoint>(todayTrancePointList), this.ActualHeight, this.ActualWidth, skintype);
                }
            }));

        }

        /// <summary>
        /// 画分时面板
        /// </summary>
        private void DrawGridPanel(List<double> timeShareXList, List<double> timeShareYList, AutoStockChartCtrl.SkinType skintype)
        {
            if (m_chartCtrl == null)
                return;
            this.m_chartCtrl.Dispatcher.BeginInvoke(new Action(delegate()
            {
                if (this.ActualWidth > 0 && this.ActualHeight > 0)
                {
                    this.m_chartCtrl.ArrangeSize(this.ActualWidth, this.ActualHeight);
                    // The X and Y lists are copied on the worker thread when the delegate runs, in
                    // the same way as the trend and volume panels.
                    this.m_chartCtrl.DrawGridLines(new List<double>(timeShareXList), new List<double>(timeShareYList), this.ActualHeight, this.ActualWidth, skintype);
                }
            }));

        }

        /// <summary>
        /// 画MACD面板
        /// </summary>
        private void DrawMACDPanel(List<AutoStockChartCtrl.TrancePoint> c_diffList, List<AutoStockChartCtrl.TrancePoint> c_deaList, List<AutoStockChartCtrl.TrancePoint> c_macdfsList, AutoStockChartCtrl.SkinType skintype)
        {
            if (m_chartCtrl == null)
                return;
            List<AutoStockChartCtrl.TrancePoint> diffList;
            // Each source list is copied on the calling thread while holding a lock on that list,
            // so the queued delegate draws from snapshots that later changes cannot reach. Code
            // that changes these lists must lock the same list object for the snapshot to be
            // consistent.
            lock (c_diffList)
            {
                diffList = new List<AutoStockChartCtrl.TrancePoint>(c_diffList);
            }
            List<AutoStockChartCtrl.TrancePoint> deaList;
            lock (c_deaList)
            {
                deaList = new List<AutoStockChartCtrl.TrancePoint>(c_deaList);
            }
            List<AutoStockChartCtrl.TrancePoint> macdfsList;
            lock (c_macdfsList)
            {
                macdfsList = new List<AutoStockChartCtrl.TrancePoint>(c_macdfsList);
            }
            this.m_chartCtrl.Dispatcher.BeginInvoke(new Action(delegate()
            {
                if (this.ActualWidth > 0 && this.ActualHeight > 0)
                {
                    this.m_chartCtrl.ArrangeSize(this.ActualWidth, this.ActualHeight);
                    // Series go in DIFF, DEA, MACD order, matching how both refresh methods pass
                    // them.
                    this.m_chartCtrl.DrawIndicatorLines(diffList, deaList, macdfsList, this.ActualHeight, this.ActualWidth, skintype);
                }
            }));

        }

        /// <summary>
        /// 画KDJ/RSI面板
        /// </summary>
        private void DrawKDJPanel(List<AutoStockChartCtrl.TrancePoint> c_kList, List<AutoStockChartCtrl.TrancePoint> c_dList, List<AutoStockChartCtrl.TrancePoint> c_jList, AutoStockChartCtrl.SkinType skintype)
        {
            if (m_chartCtrl == null)
                return;
            List<AutoStockChartCtrl.TrancePoint> kList;
            // Same lock-and-copy as DrawMACDPanel, applied to the three lines in the order they
            // are passed.
            lock (c_kList)
            {
                kList = new List<AutoStockChartCtrl.TrancePoint>(c_kList);
            }
            List<AutoStockChartCtrl.TrancePoint> dList;
            lock (c_dList)
            {
                dList = new List<AutoStockChartCtrl.TrancePoint>(c_dList);
            }
            List<AutoStockChartCtrl.TrancePoint> jList;
            lock (c_jList)
            {
                jList = new List<AutoStockChartCtrl.TrancePoint>(c_jList);
            }
            this.m_chartCtrl.Dispatcher.BeginInvoke(new Action(delegate()
            {
                if (this.ActualWidth > 0 && this.ActualHeight > 0)
                {
                    this.m_chartCtrl.ArrangeSize(this.ActualWidth, this.ActualHeight);
                    // The KDJ, RSI and BOLL series all end up in this DrawTripleLines call.
                    this.m_chartCtrl.DrawTripleLines(kList, dList, jList, this.ActualHeight, this.ActualWidth, skintype);
                }
            }));

        }

        /// <summary>
        /// 画RSI图表面板
        /// </summary>
        private void DrawRSIPanel(List<AutoStockChartCtrl.TrancePoint> rsi6List, List<AutoStockChartCtrl.TrancePoint> rsi12List, List<AutoStockChartCtrl.TrancePoint> rsi24List, AutoStockChartCtrl.SkinType skintype)
        {
            if (m_chartCtrl == null)
                return;
            // Unlike DrawKDJPanel, this takes no locks and copies the three lists only when the
            // delegate runs on the worker thread.
            this.m_chartCtrl.Dispatcher.BeginInvoke(new Action(delegate()
            {
                if (this.ActualWidth > 0 && this.ActualHeight > 0)
                {
                    this.m_chartCtrl.ArrangeSize(this.ActualWidth, this.ActualHeight);
                    this.m_chartCtrl.DrawTripleLines(new List<AutoStockChartCtrl.TrancePoint>(rsi6List), new List<AutoStockChartCtrl.TrancePoint>(rsi12List), new List<AutoStockChartCtrl.TrancePoint>(rsi24List), this.ActualHeight, this.ActualWidth, skintype);
                }
            }));

        }
        #endregion

        #region Visual管理方法

        /// <summary>
        /// Always returns the host visual whatever the index, which matches the child count of one
        /// below.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return this.visualHost;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Runs on the worker thread for the parameterless constructor; the VisualTarget and the
        /// image are created here so that they belong to this thread's dispatcher.
        /// </summary>
        private void WorkMethod()
        {
            VisualTarget visualTarget = new VisualTarget(this.visualHost);

            m_chartCtrl = new StockChartImage();

            visualTarget.RootVisual = m_chartCtrl;

            // Blocks here pumping messages; queued BeginInvoke drawing calls run inside this loop
            // until the dispatcher shuts down.
            System.Windows.Threading.Dispatcher.Run();
            visualTarget.Dispose();
        }
        #endregion

        /// <summary>
        /// Carries the panel type and the host into the worker thread started by the typed
        /// constructor.
        /// </summary>
        private sealed class PanelThreadState
        {
            public AutoStockChartCtrl.ChartPanelType panelType;
            public ChartHostControl Host;
            public void RunPanelThread()
            {
                VisualTarget visualTarget = new VisualTarget(this.Host.visualHost);

                this.Host.m_chartCtrl = new StockChartImage();
                // The image and the host both get the type here, on the worker thread; the host's
                // PanelType leaves its default value only once this line runs.
                this.Host.m_chartCtrl.PanelType = panelType;
                this.Host.PanelType = panelType;
                visualTarget.RootVisual = this.Host.m_chartCtrl;

                // From here on, the thread only serves the image's dispatcher, as in WorkMethod.
                System.Windows.Threading.Dispatcher.Run();
                visualTarget.Dispose();
            }
        }
    }
}
