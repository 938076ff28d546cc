/*
 * Hosts a chart layer whose drawing runs on its own background thread instead of the UI thread.
 * Each constructor starts an STA thread that makes a DrawingImage the root of a VisualTarget,
 * which shows through this element's HostVisual child, and then pumps that thread's dispatcher.
 * The Refresh methods pick the series for the panel type from parentPanel, copy them and queue the
 * drawing call to the render thread with BeginInvoke, so callers never wait for it. Drawing uses
 * this element's current size, and nothing is drawn until the thread has created the image and
 * layout has given a non-zero size.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Threading;
using System.Windows.Threading;
using System.Collections.Generic;

namespace AutoStockChartCtrl
{
    internal class ImagePanel : System.Windows.FrameworkElement
    {
        /// <summary>
        /// Created on the render thread and drawn only through its Dispatcher; it stays null until
        /// that thread has run, so a Refresh issued earlier does nothing.
        /// </summary>
        DrawingImage m_visual;
        /// <summary>
        /// Selects which series Refresh and RefreshUpdateImage send for drawing; the typed
        /// constructor assigns it inside the render thread, not in the constructor body.
        /// </summary>
        internal ChartPanelType _panelType;

        /// <summary>
        /// Source of every data list; Refresh returns without drawing while it is null.
        /// </summary>
        internal ChartPanel parentPanel { get; set; }

        /// <summary>
        /// The only visual child of this element; the render thread's VisualTarget feeds its
        /// content into this tree, which is how the background drawing reaches the screen.
        /// </summary>
        private HostVisual m_Child = new HostVisual();

        public ImagePanel(ChartPanelType panelType)
        {

            // Registering the HostVisual as a visual child, together with the two overrides at the
            // end, puts it into this element's visual tree.
            this.AddVisualChild(m_Child);
            Thread thread = new Thread(
                    new ThreadStart(
                        delegate()
                        {
                            // The VisualTarget, and the DrawingImage it displays, belong to the
                            // thread that creates them, so both are built inside the thread body.
                            VisualTarget target = new VisualTarget(m_Child);
                            m_visual = new DrawingImage();
                            m_visual.panelType = panelType;
                            _panelType = panelType;
                            target.RootVisual = m_visual;
                            // Blocks here pumping the dispatcher queue; every BeginInvoke from the
                            // Refresh methods runs on this loop in the order it was queued.
                            Dispatcher.Run();
                        }
                    )
                );
            // WPF objects need a single-threaded apartment; IsBackground lets the process exit
            // without ending this thread, which otherwise stays in Dispatcher.Run.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();            
        }

        /// <summary>
        /// Same thread setup without a panel type, so _panelType keeps its default value and
        /// m_visual.panelType is not assigned.
        /// </summary>
        public ImagePanel()
        {

            this.AddVisualChild(m_Child);
            Thread thread = new Thread(
                    new ThreadStart(
                        delegate()
                        {
                            VisualTarget target = new VisualTarget(m_Child);
                            m_visual = new DrawingImage();                            
                            target.RootVisual = m_visual;
                            Dispatcher.Run();
                        }
                    )
                );
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start(); 
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {           
        }

        /// <summary>
        /// Redraws from parentPanel's full series: price and average lines for the main panel,
        /// volume, grid x and y positions, or three indicator curves. KDJ, RSI and BOLL all go
        /// through RefreshKDJ because each is three curves. The grid is skipped when either spot
        /// list is empty. Indicator lists are read from IndicatorPoints by indexer, so an absent key
        /// throws KeyNotFoundException.
        /// </summary>
        public void Refresh()
        {
            if (this._panelType == ChartPanelType.MainPanel)
            {
                if (parentPanel == null)
                    return;
                Refresh(parentPanel.UpperPoints, parentPanel.LowerPoints, StockChartGlobalData.G_skinType);
            }
            else if (_panelType == ChartPanelType.VolumePanel)
            {
                if (parentPanel == null)
                    return;
                Refresh(parentPanel.VolumePoints, StockChartGlobalData.G_skinType);
            }
            else if (_panelType == ChartPanelType.GridPanel)
            {
                if (parentPanel == null)
                    return;
                if (parentPanel.XCoordinates.Count == 0 || parentPanel.ScaleTicks.Count==0)
                    return;
                Refresh(parentPanel.XCoordinates, parentPanel.ScaleTicks, StockChartGlobalData.G_skinType);
            }
            else if (_panelType == ChartPanelType.MACDFS)
            {
                if (parentPanel == null)
                    return;
                Refresh(parentPanel.IndicatorPoints[FSAnalyseType.DIFF], parentPanel.IndicatorPoints[FSAnalyseType.DEA], parentPanel.IndicatorPoints[FSAnalyseType.MACDFS], StockChartGlobalData.G_skinType);
            }
            else if (_panelType == ChartPanelType.KDJFS)
            {
                if (parentPanel == null)
                    return;
                RefreshKDJ(parentPanel.IndicatorPoints[FSAnalyseType.K], parentPanel.IndicatorPoints[FSAnalyseType.D], parentPanel.IndicatorPoints[FSAnalyseType.J], StockChartGlobalData.G_skinType);
            }
            else if (_panelType == ChartPanelType.RSIFS)
            {
                if (parentPanel == null)
                    return;
                RefreshKDJ(parentPanel.IndicatorPoints[FSAnalyseType.RSI6], parentPanel.IndicatorPoints[FSAnalyseType.RSI12], parentPanel.IndicatorPoints[FSAnalyseType.RSI24], StockChartGlobalData.G_skinType);
            }
            else if (_panelType == ChartPanelType.BOLLFS)
            {
                if (parentPanel == null)
                    return;
                RefreshKDJ(parentPanel.IndicatorPoints[FSAnalyseType.BBIBOLL], parentPanel.IndicatorPoints[FSAnalyseType.UPR], parentPanel.IndicatorPoints[FSAnalyseType.DWN], StockChartGlobalData.G_skinType);
            }
        }

        /// <summary>
        /// 刷新更新行情
        /// </summary>
        public void RefreshUpdateImage()
        {
            // Same dispatch as Refresh but from parentPanel's staged lists, with no grid branch;
            // indicator lists come through GetAnalysList, so an absent key draws an empty curve
            // instead of throwing.
            if (this._panelType == ChartPanelType.MainPanel)
            {
                Refresh(parentPanel.PrimaryLinePoints, parentPanel.SecondaryLinePoints, StockChartGlobalData.G_skinType);
            }
            else if (_panelType == ChartPanelType.VolumePanel)
            {
                Refresh(parentPanel.PrimaryPoints, StockChartGlobalData.G_skinType);
            }
            else if (_panelType == ChartPanelType.MACDFS)
            {
                Refresh(GetAnalysList(FSAnalyseType.DIFF), GetAnalysList(FSAnalyseType.DEA), GetAnalysList(FSAnalyseType.MACDFS), StockChartGlobalData.G_skinType);
            }
            else if (_panelType == ChartPanelType.KDJFS)
            {
                RefreshKDJ(GetAnalysList(FSAnalyseType.K), GetAnalysList(FSAnalyseType.D), GetAnalysList(FSAnalyseType.J), StockChartGlobalData.G_skinType);
            }
            else if (_panelType == ChartPanelType.RSIFS)
            {
                RefreshKDJ(GetAnalysList(FSAnalyseType.RSI6), GetAnalysList(FSAnalyseType.RSI12), GetAnalysList(FSAnalyseType.RSI24), StockChartGlobalData.G_skinType);
            }
            else if (_panelType == ChartPanelType.BOLLFS)
            {
                RefreshKDJ(GetAnalysList(FSAnalyseType.BBIBOLL), GetAnalysList(FSAnalyseType.UPR), GetAnalysList(FSAnalyseType.DWN), StockChartGlobalData.G_skinType);
            }
        }

        /// <summary>
        /// Returns the update series for fstype, or a new empty list when IndicatorCache has no
        /// entry; that empty list is not stored in the dictionary.
        /// </summary>
        private List<TrancePoint> GetAnalysList(FSAnalyseType fstype)
        {
            List<TrancePoint> m_list;
            if (parentPanel.IndicatorCache.ContainsKey(fstype))
            {
                m_list = parentPanel.IndicatorCache[fstype];
            }
            else
            {
                m_list = new List<TrancePoint>();
            }
            return m_list; 
        }

        /// <summary>
        /// Draws two series (last price and average price). Both copies are made inside the queued
        /// action, so they capture the lists as they are when the render thread runs it, not when
        /// this method was called.
        /// </summary>
        private void Refresh(List<TrancePoint> pointList, List<TrancePoint> pointList1, SkinType skintype)
        {
            if (m_visual == null)
            {
                return;
            }

            m_visual.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Checked when the action runs; an element not yet laid out has size 0 and is
                // skipped until a later refresh.
                if (ActualWidth > 0 && ActualHeight > 0)
                {
                    m_visual.Arrange(ActualWidth, ActualHeight);
                    m_visual.Refresh(new List<TrancePoint>(pointList), new List<TrancePoint>(pointList1), ActualHeight, ActualWidth,  skintype);
                }
            }), null);
        }

        /// <summary>
        /// Single-series overload used for volume; the copy is also made on the render thread when
        /// the action runs.
        /// </summary>
        private void Refresh(List<TrancePoint> pointList, SkinType skintype)
        {
            if (m_visual == null)
            {
                return;
            }

            m_visual.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ActualWidth > 0 && ActualHeight > 0)
                {
                    m_visual.Arrange(ActualWidth, ActualHeight);
                    m_visual.Refresh(new List<TrancePoint>(pointList), ActualHeight, ActualWidth, skintype);
                }
            }), null);
        }


        /// <summary>
        /// Grid overload: xlist and ylist are line positions held as doubles, copied when the
        /// action runs.
        /// </summary>
        private void Refresh(List<double> xlist, List<double> ylist, SkinType skintype)
        {
            if (m_visual == null)
            {
                return;
            }

            m_visual.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ActualWidth > 0 && ActualHeight > 0)
                {
                    m_visual.Arrange(ActualWidth, ActualHeight);
                    m_visual.Refresh(new List<double>(xlist), new List<double>(ylist), ActualHeight, ActualWidth, skintype);
                }
            }), null);
        }

        /// <summary>
        /// Three-series overload used for MACD. Unlike the overloads above, each list is copied on
        /// the calling thread under a lock on that list, so the queued action draws a fixed
        /// snapshot; the lock excludes only other code that locks the same list object.
        /// </summary>
        private void Refresh(List<TrancePoint> diffList, List<TrancePoint> deaList, List<TrancePoint> macdfsList, SkinType skintype)
        {
            if (m_visual == null)
            {
                return;
            }

            List<TrancePoint> c_diffList;
            lock (diffList)
            {
                c_diffList = new List<TrancePoint>(diffList);
            }

            List<TrancePoint> c_deaList;
            lock (deaList)
            {
                c_deaList = new List<TrancePoint>(deaList);
            }

            List<TrancePoint> c_macdfsList;
            lock (macdfsList)
            {
                c_macdfsList = new List<TrancePoint>(macdfsList);
            }

            m_visual.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ActualWidth > 0 && ActualHeight > 0)
                {
                    m_visual.Arrange(ActualWidth, ActualHeight);
                    m_visual.Refresh(c_diffList, c_deaList, c_macdfsList, ActualHeight, ActualWidth, skintype);
                }
            }), null);
        }

        /// <summary>
        /// Shared by KDJ, RSI and BOLL: three curves snapshotted under a lock on each list, then
        /// handed to the image's RefreshKDJ on the render thread.
        /// </summary>
        private void RefreshKDJ(List<TrancePoint> kList, List<TrancePoint> dList, List<TrancePoint> jList, SkinType skintype)
        {
            if (m_visual == null)
            {
                return;
            }

            List<TrancePoint> c_kList;
            lock (kList)
            {
                c_kList = new List<TrancePoint>(kList);
            }

            List<TrancePoint> c_dList;
            lock (dList)
            {
                c_dList = new List<TrancePoint>(dList);
            }

            List<TrancePoint> c_jList;
            lock (jList)
            {
                c_jList = new List<TrancePoint>(jList);
            }


            m_visual.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ActualWidth > 0 && ActualHeight > 0)
                {
                    m_visual.Arrange(ActualWidth, ActualHeight);
                    m_visual.RefreshKDJ(c_kList, c_dList, c_jList, ActualHeight, ActualWidth, skintype);
                }
            }), null);
        }

        /// <summary>
        /// Copies the three RSI lists on the render thread without locking and draws them with the
        /// same RefreshKDJ routine as the other three-curve panels.
        /// </summary>
        private void RefreshRSI(List<TrancePoint> rsi6List, List<TrancePoint> rsi12List, List<TrancePoint> rsi24List, SkinType skintype)
        {
            if (m_visual == null)
            {
                return;
            }

            m_visual.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ActualWidth > 0 && ActualHeight > 0)
                {
                    m_visual.Arrange(ActualWidth, ActualHeight);
                    m_visual.RefreshKDJ(new List<TrancePoint>(rsi6List), new List<TrancePoint>(rsi12List), new List<TrancePoint>(rsi24List), ActualHeight, ActualWidth, skintype);
                }
            }), null);
        }


        /// <summary>
        /// Any index returns the HostVisual, matching the count of one below.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return m_Child;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }
    }
}
