/*
 * Lays out a WPF Grid with a title strip, left and right value-axis label panels and three drawing
 * hosts stacked in one cell, and turns the shared canvas's quote series into pixel points for one
 * panel type: price, volume, MACD, KDJ, RSI or BOLL. A full pass (OnRender, then IntialCtrl,
 * ClearAllPoints and UpdatePanelData) rebuilds every point list, tick list and the valuePerPiexs
 * scale from scratch. An incremental pass (RefreshSeriesLayers, then AppendPanelData) converts
 * only quotes past those already drawn, stages them in small lists, and folds price and volume
 * staging into the drawn lists in batches of 30. When a new quote pushes values past the current
 * scale, the drawn points are recomputed and the caller is told to redraw. Every X position is
 * looked up by exact timestamp in canvas.XPoints, which only the minute panel's BuildXAxisPoints
 * fills, so that panel has to update before the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Charting.Host;


namespace AutoStockChartCtrl
{
    #region "Chart Panel"
    /// <summary>
    /// 图表面板 内部包含 【主图面板，副图面板，副图面板 ，副图面板，副图面板】 
    /// </summary>
    public class ChartPanel : Grid
    {
        /// <summary>
        /// 主图面板加载完成委托
        /// </summary>
        /// <param name="cp"></param>
        public delegate void ChartPanelLoaded(ChartPanel cp);

        /// <summary>
        /// 主图面板加载完成事件，当【主图面板，左侧Y轴，右侧Y轴，标题栏，副图1】加载完成后会触发该事件
        /// </summary>
        public event ChartPanelLoaded _ChartpanelLoaded;

        #region "成员变量"
        /// <summary>
        /// 成交量 新增的路径数据
        /// </summary>
        internal List<TrancePoint> PrimaryPoints = new List<TrancePoint>();
        /// <summary>
        /// 价格线 新增的路径数据
        /// </summary>
        internal List<TrancePoint> PrimaryLinePoints = new List<TrancePoint>();
        /// <summary>
        /// 均价线 新增的路径数据
        /// </summary>
        internal List<TrancePoint> SecondaryLinePoints = new List<TrancePoint>();
        /// <summary>
        /// 指标线 新增的路径数据
        /// </summary>
        internal Dictionary<FSAnalyseType, List<TrancePoint>> IndicatorCache = new Dictionary<FSAnalyseType, List<TrancePoint>>();

        /// <summary>
        /// 主图时间
        /// </summary>
        internal List<string> TitleNames = new List<string>();

        /// <summary>
        /// 主图 详情标签
        /// </summary>
        internal List<PanelTitleModel> IndexTitles = new List<PanelTitleModel>();

        /// <summary>
        /// 柱状绘制的路径数据
        /// </summary>
        internal List<TrancePoint> BarPoints = new List<TrancePoint>();
        /// <summary>
        /// 所有指标点数据
        /// </summary>
        internal Dictionary<FSAnalyseType, List<TrancePoint>> SeriesCache = new Dictionary<FSAnalyseType, List<TrancePoint>>();

        /// <summary>
        /// 成交量 绘制的路径数据
        /// </summary>
        internal List<TrancePoint> VolumePoints = new List<TrancePoint>();
        /// <summary>
        /// 价格线 绘制的路径数据
        /// </summary>
        internal List<TrancePoint> UpperPoints = new List<TrancePoint>();
        /// <summary>
        /// 均价线 绘制的路径数据
        /// </summary>
        internal List<TrancePoint> LowerPoints = new List<TrancePoint>();
        /// <summary>
        /// MA MACD指标指数线
        /// </summary>
        internal Dictionary<FSAnalyseType, List<TrancePoint>> IndicatorPoints = new Dictionary<FSAnalyseType, List<TrancePoint>>();

        /// <summary>
        /// 左侧轴刻度坐标集合
        /// </summary>
        internal List<YPoint> ScalePoints = new List<YPoint>();
        /// <summary>
        /// 右侧轴涨跌率刻度坐标集合
        /// </summary>
        internal List<YPoint> PercentScalePoints = new List<YPoint>();
        /// <summary>
        /// X轴坐标集合
        /// </summary>
        internal List<double> XCoordinates = new List<double>();
        /// <summary>
        /// Y轴刻度位置集合
        /// </summary> 
        internal List<double> ScaleTicks = new List<double>();

        /// <summary>
        /// 1像素表示的值
        /// </summary>
        double valuePerPiexs = 0;
        /// <summary>
        /// 主图 基准值（首个数据值）
        /// </summary>
        double baseValue = 0;
        /// <summary>
        /// 成交量 最大值
        /// </summary>
        double volumeMaxValue = 0;

        /// <summary>
        /// 副图指标MACD Y轴最大值
        /// </summary>
        double fSAxisMaxValue = 0;
        /// <summary>
        /// 副图指标MACD Y轴最小值
        /// </summary>
        double fsAxisMinValue = 0;

        /// <summary>
        /// 副图指标KDJ Y轴最大值
        /// </summary>
        double fSAxisMaxValue1 = 0;
        /// <summary>
        /// 副图指标KDJ Y轴最小值
        /// </summary>
        double fsAxisMinValue1 = 0;

        /// <summary>
        /// 副图指标RSI Y轴最大值
        /// </summary>
        double fSAxisMaxValue2 = 0;
        /// <summary>
        /// 副图指标RSI Y轴最小值
        /// </summary>
        double fsAxisMinValue2 = 0;

        /// <summary>
        /// 副图指标BOLL Y轴最大值
        /// </summary>
        double fSAxisMaxValue3 = 0;
        /// <summary>
        /// 副图指标BOLL Y轴最小值
        /// </summary>
        double fsAxisMinValue3 = 0;

        /// <summary>
        /// 标题栏
        /// </summary>
        private readonly PanelTitle _panelTitle;

        /// <summary>
        /// 数值映射集合框管理
        /// </summary>
        private MainCanvas canvas;

        /// <summary>
        /// 显示序号
        /// </summary>
        int displayIndex;

        /// <summary>
        /// 价格偏移
        /// </summary>
        double priceOffset;

        /// <summary>
        /// 绘图面板
        /// </summary>
        ChartHostControl FSPanelGrid2, FSPanelGrid, FSPanelGrid3;

        /// <summary>
        /// 左侧Y轴数据面板
        /// </summary>
        internal YValueLabels.YValueLabelPanel MainSeries;
        /// <summary>
        /// 右侧Y轴数据面板
        /// </summary>
        internal YValueLabels.YValueLabelPanel RightSeries;

        /// <summary>
        /// 是否两侧轴 both 两侧轴
        /// </summary>
        internal YSeriseType SeriesType = YSeriseType.Both;
        /// <summary>
        /// 副图面板类型
        /// </summary>
        internal ChartPanelType PanelType;

        /// <summary>
        /// 副图面板名
        /// </summary>
        string chartPanelName;

        /// <summary>
        /// 是否初始化完成，所有异常数据赋值完成，如果处于数据添加赋值情况下，修改成False
        /// </summary>
        public bool Is_InitialEnable = true;
        /// <summary>
        /// Set by the first OnRender and never cleared. IntialCtrl and RefreshSeriesLayers do
        /// nothing until it is true, because every conversion reads ActualHeight, ActualWidth and
        /// the axis panels' actual widths, which are only filled in once WPF layout has run.
        /// </summary>
        bool isLoad = false;
        #endregion

        /// <summary>
        /// 标题栏
        /// </summary>
        public PanelTitle panelTitle
        {
            get { return _panelTitle; }
        }

        /// <summary>
        /// 副图面板名
        /// </summary>
        public string ChartPanelName
        {
            get { return chartPanelName; }
            set { chartPanelName = value; }
        }

        internal MainCanvas GetSharedCanvas()
        {
            return canvas;
        }

        /// <summary>
        /// The stored canvas supplies every series, the XPoints lookup table and the overlays that
        /// IntialCtrl initializes, so it has to be set before the first render reaches IntialCtrl.
        /// </summary>
        internal void SetSharedCanvas(MainCanvas value)
        {
            canvas = value;
        }

        internal int GetDisplayIndex()
        {
            return displayIndex;
        }

        internal void SetDisplayIndex(int value)
        {
            displayIndex = value;
        }

        internal double GetPriceOffset()
        {
            return priceOffset;
        }

        internal void SetPriceOffset(double value)
        {
            priceOffset = value;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="panelType">图表面板类型</param>
        public ChartPanel(ChartPanelType panelType)
        {
            Binding binding = new Binding();
            binding.Source = GetSharedCanvas();
            binding.Path = new PropertyPath(ResourceStrings.StringTable.hvPhgBd84e(288), new object[0]);
            BindingOperations.SetBinding(this, Panel.BackgroundProperty, binding);
            // The field is assigned before the hosts are built because FSPanelGrid2 and
            // FSPanelGrid3 take their type from the field, while the axis panels take it from the
            // parameter.
            PanelType = panelType;
            // The Loaded handler is empty; the real setup runs from OnRender, once actual sizes
            // exist.
            this.Loaded += new RoutedEventHandler(ChartPanel_Loaded);

            // Row 0 is auto-sized for the 25-pixel title and row 1 takes the rest for the plot.
            // Every conversion below gets its plot height as ActualHeight minus the title's actual
            // height.
            RowDefinition row = new RowDefinition();
            row.Height = new GridLength(1, GridUnitType.Auto);
            RowDefinitions.Add(row);
            row = new RowDefinition();
            row.Height = new GridLength(1, GridUnitType.Star);
            RowDefinitions.Add(row);

            // Columns are left axis labels (auto), plot (star) and right axis labels (auto). Plot
            // X coordinates therefore start after the left axis, which is why canvas-level points
            // add MainSeries.ActualWidth.
            ColumnDefinition column = new ColumnDefinition();
            column.Width = new GridLength(1, GridUnitType.Auto);
            ColumnDefinitions.Add(column);
            column = new ColumnDefinition();
            column.Width = new GridLength(1, GridUnitType.Star);
            ColumnDefinitions.Add(column);
            column = new ColumnDefinition();
            column.Width = new GridLength(1, GridUnitType.Auto);
            ColumnDefinitions.Add(column);

            // SeriesType still holds its field initializer value Both when the constructor body
            // runs, so only the Both branch runs here and both axis panels are always created. The
            // other branches take the unwanted panel out of Children and null its field.
            switch (SeriesType)
            {
                case YSeriseType.Both:
                    if (MainSeries == null)
                    {
                        CreateMainSeries(panelType);
                    }
                    if (RightSeries == null)
                    {
                        CreateRightSeries(panelType);
                    }
                    break;
                case YSeriseType.Left:
                    if (MainSeries == null)
                    {
                        CreateMainSeries(panelType);
                    }
                    if (RightSeries != null)
                    {
                        this.Children.Remove(RightSeries);
                        RightSeries = null;
                    }
                    break;
                case YSeriseType.Right:
                    if (RightSeries == null)
                    {
                        CreateRightSeries(panelType);
                    }
                    if (MainSeries != null)
                    {
                        this.Children.Remove(MainSeries);
                        MainSeries = null;
                    }
                    break;
            }

            // The title is created before the hosts because their heights subtract
            // panelTitle.Height; it sits over the plot column only, not over the axis columns.
            _panelTitle = new PanelTitle();
            panelTitle.OwnerChart = this;
            panelTitle.Height = 25;
            Grid.SetRow(panelTitle, 0);
            Grid.SetColumn(panelTitle, 1);
            this.Children.Add(panelTitle);

            // The first host always gets the GridPanel type whatever this panel's type is. All
            // three hosts share cell (1,1) and are layered by different z-indices; each receives
            // this panel through SetChartPanel.
            FSPanelGrid = new ChartHostControl(ChartPanelType.GridPanel);
            FSPanelGrid.SetChartPanel(this);
            FSPanelGrid.Height = this.Height - panelTitle.Height;
            // Subtracting both axis widths works here because the Both branch above has just
            // created MainSeries and RightSeries.
            FSPanelGrid.Width = this.Width - MainSeries.Width - RightSeries.Width;
            Grid.SetColumn(FSPanelGrid, 1);
            Grid.SetRow(FSPanelGrid, 1);
            Panel.SetZIndex(FSPanelGrid, ZIndexConstants.GridLines);
            this.Children.Add(FSPanelGrid);

            // IntialCtrl refreshes FSPanelGrid2 with RefreshPanel and FSPanelGrid3 with
            // RefreshPanelFromSeries. RefreshSeriesLayers refreshes FSPanelGrid2 only when
            // AppendPanelData reports a rebuild or a 30-point merge, and refreshes FSPanelGrid3 on
            // every call.
            FSPanelGrid2 = new ChartHostControl(PanelType);
            FSPanelGrid2.SetChartPanel(this);
            FSPanelGrid2.Height = this.Height - panelTitle.Height;
            FSPanelGrid2.Width = this.Width - MainSeries.Width - RightSeries.Width;
            Grid.SetColumn(FSPanelGrid2, 1);
            Grid.SetRow(FSPanelGrid2, 1);
            Panel.SetZIndex(FSPanelGrid2, ZIndexConstants.MainImage);
            this.Children.Add(FSPanelGrid2);

            FSPanelGrid3 = new ChartHostControl(PanelType);
            FSPanelGrid3.SetChartPanel(this);
            FSPanelGrid3.Height = this.Height - panelTitle.Height;
            FSPanelGrid3.Width = this.Width - MainSeries.Width - RightSeries.Width;
            Grid.SetColumn(FSPanelGrid3, 1);
            Grid.SetRow(FSPanelGrid3, 1);
            Panel.SetZIndex(FSPanelGrid3, ZIndexConstants.UpdateImage);
            this.Children.Add(FSPanelGrid3);
        }

        /// <summary>
        /// 创建右侧Y轴数据面板
        /// </summary>
        /// <param name="panelType"></param>
        private void CreateRightSeries(ChartPanelType panelType)
        {
            // The right axis spans both rows in column 2 so its labels can line up with the title
            // offset added to each tick Y. It gets the same z-index as the left axis.
            RightSeries = new YValueLabels.YValueLabelPanel();
            RightSeries.SetOwnerPanel(this);
            Grid.SetRowSpan(RightSeries, 2);
            Grid.SetColumn(RightSeries, 2);
            Panel.SetZIndex(RightSeries, ZIndexConstants.YAxis);
            // Only the minute panel switches the right axis to percentage labels;
            // UpdatePercentScale later supplies those labels through RightSeries.YPoints.
            if (panelType == ChartPanelType.MinutePanel)
            {
                RightSeries.SetValueType(YSeriseValueType.Percentage);
            }
            this.Children.Add(RightSeries);
        }

        /// <summary>
        /// 创建左侧Y轴数据面板
        /// </summary>
        /// <param name="panelType"></param>
        private void CreateMainSeries(ChartPanelType panelType)
        {
            // The left axis spans both rows in column 0; its YPoints are replaced by each
            // builder's ScalePoints list.
            MainSeries = new YValueLabels.YValueLabelPanel();
            MainSeries.SetOwnerPanel(this);
            Grid.SetRowSpan(MainSeries, 2);
            Grid.SetColumn(MainSeries, 0);
            Panel.SetZIndex(MainSeries, ZIndexConstants.YAxis);
            // The value type follows the panel type: minute, RSI and BOLL use Price, volume uses
            // Amount, and MACD and KDJ have their own types. A panel type not listed here keeps
            // whatever default YValueLabelPanel sets.
            if (panelType == ChartPanelType.MinutePanel)
            {
                MainSeries.SetValueType(YSeriseValueType.Price);
            }
            else if (panelType == ChartPanelType.VolumePanel)
            {
                MainSeries.SetValueType(YSeriseValueType.Amount);
            }
            else if (panelType == ChartPanelType.MACDFS)
            {
                MainSeries.SetValueType(YSeriseValueType.MACD);
            }
            else if (panelType == ChartPanelType.KDJFS)
            {
                MainSeries.SetValueType(YSeriseValueType.KDJ);
            }
            else if (panelType == ChartPanelType.RSIFS)
            {
                MainSeries.SetValueType(YSeriseValueType.Price);
            }
            else if (panelType == ChartPanelType.BOLLFS)
            {
                MainSeries.SetValueType(YSeriseValueType.Price);
            }
            this.Children.Add(MainSeries);
        }

        private void ChartPanel_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 重写绘制方法
        /// </summary>
        /// <param name="dc"></param>
        protected override void OnRender(DrawingContext dc)
        {
            // Every render pass sets isLoad and reruns IntialCtrl, so any layout change that
            // causes a render clears and rebuilds all point lists against the new actual sizes.
            base.OnRender(dc);
            isLoad = true;
            IntialCtrl();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        public void IntialCtrl()
        {
            // Is_InitialEnable lets callers hold off rebuilds while they are loading data; while
            // it is false, renders leave the lists and scales as they were.
            if (isLoad && Is_InitialEnable)
            {
                // Clearing comes first because the append paths take their start index from list
                // counts and SeriesCache keeps points by timestamp; stale points left in place
                // would shift where incremental updates resume.
                ClearAllPoints();    //清除数据
                UpdatePanelData();   //数据更新
                // The hosts refresh only after UpdatePanelData, so they read the freshly computed
                // lists. The left labels are set to left alignment before UpdateLabels lays them
                // out.
                FSPanelGrid2.RefreshPanel();
                FSPanelGrid3.RefreshPanelFromSeries();
                FSPanelGrid.RefreshPanel();
                MainSeries.SetLabelAlignment(HorizontalAlignment.Left);
                MainSeries.UpdateLabels();
                panelTitle.InitialCtrl();
                // Only the minute panel drives the shared canvas parts: it refreshes the percent
                // labels, initializes the X axis view and info overlay, and sizes the Y hover
                // label to the left axis width and the time label to the X axis height.
                if (PanelType == ChartPanelType.MinutePanel)   //主图面板
                {
                    RightSeries.UpdateLabels();
                    canvas.XAxisView.InitialCtrl();
                    canvas.InfoOverlay.InitialCtrl();
                    canvas.YAxisLabel.Width = MainSeries.Width;    //主图面板Y轴数值宽度
                    canvas.TimeLabel.Height = canvas.XAxisView.Height;
                }
                // Raised at the end of every full IntialCtrl pass, not only the first, so handlers
                // run again after each render.
                if (_ChartpanelLoaded != null)
                {
                    _ChartpanelLoaded(this);
                }
            }
        }

        /// <summary> 设置指标的类型
        /// Set model type
        /// </summary>
        /// <param name="paneltype"></param>
        public void SetPanelType(ChartPanelType paneltype)
        {
            // Updates the field and the two typed hosts (through their PanelType field) but not
            // the axis panels, whose value type was fixed by CreateMainSeries in the constructor.
            // The next UpdatePanelData or AppendPanelData branches on the new type.
            PanelType = paneltype;
            FSPanelGrid2.PanelType = paneltype;
            FSPanelGrid3.PanelType = paneltype;
        }

        /// <summary>
        /// 刷新副图数据数据
        /// </summary>
        internal void RefreshSubPanels()
        {
            // Refreshes the hosts from whatever lists are currently stored; it converts no data
            // itself.
            FSPanelGrid2.RefreshPanel();
            FSPanelGrid3.RefreshPanelFromSeries();
            FSPanelGrid.RefreshPanel();
        }

        /// <summary>
        /// 数据更新
        /// </summary>
        internal void RefreshSeriesLayers()
        {
            // Nothing is converted before the first render, because plot heights taken from
            // ActualHeight are zero until layout has run.
            if (isLoad)
            {
                // The drawn layer is redrawn only when AppendPanelData reports a rescale or a
                // merge; otherwise only the staged layer and the labels change.
                if (AppendPanelData())
                {
                    FSPanelGrid2.RefreshPanel();
                }
                FSPanelGrid3.RefreshPanelFromSeries();
                MainSeries.RefreshLabels();
                if (PanelType == ChartPanelType.MinutePanel)  //主图面板才会更新右侧坐标
                {
                    RightSeries.RefreshLabels();
                }
            }
        }

        /// <summary> 设置节点的标题
        /// Set the title of the node
        /// </summary>
        /// <param name="titleName"></param>
        public void SetTitleName(List<string> titleName)
        {
            // The caller's list reference is kept as it is, so later changes the caller makes to
            // that list show up here.
            TitleNames = titleName;
        }

        /// <summary> 设置详情标签
        /// Setting details tag
        /// </summary>
        /// <param name="paneltitlelist"></param>
        public void SetIndexTitle(List<PanelTitleModel> paneltitlelist)
        {
            // A null argument is ignored and the previous detail labels are kept.
            if (paneltitlelist != null)
                IndexTitles = paneltitlelist;
        }

        #region "初始化数据"

        /// <summary>
        /// 清除所有绘制数据
        /// </summary>
        internal void ClearAllPoints()
        {
            // Only point lists and dictionaries are cleared. ScaleTicks, XCoordinates,
            // valuePerPiexs and the axis min and max fields stay as they are until the builders
            // overwrite them.
            PrimaryPoints.Clear();
            PrimaryLinePoints.Clear();
            SecondaryLinePoints.Clear();
            VolumePoints.Clear();
            UpperPoints.Clear();
            BarPoints.Clear();
            LowerPoints.Clear();
            ScalePoints.Clear();
            PercentScalePoints.Clear();
            // Clearing IndicatorPoints removes its keys, so until a Build method runs,
            // GetIndicatorList hands back empty detached lists and the Append methods treat every
            // quote as new.
            IndicatorPoints.Clear();
            IndicatorCache.Clear();
            SeriesCache.Clear();
        }

        /// <summary>
        /// 数据处理 删除时间段
        /// Data processing delete time period
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        public void DeleteTimestampsRange(DateTime startTime, DateTime endTime)
        {
            // Both ends of the range are inclusive. Only the price and volume point lists are
            // trimmed; indicator lists, the caches, scales and ticks are left as they are.
            RemovePointsInRange(startTime, endTime, PrimaryPoints);
            RemovePointsInRange(startTime, endTime, PrimaryLinePoints);
            RemovePointsInRange(startTime, endTime, SecondaryLinePoints);
            RemovePointsInRange(startTime, endTime, VolumePoints);
            RemovePointsInRange(startTime, endTime, BarPoints);
            RemovePointsInRange(startTime, endTime, UpperPoints);
            RemovePointsInRange(startTime, endTime, LowerPoints);
        }

        /// <summary>
        /// 清除 区域内的绘制数据
        /// cleaning Area within the drawing data
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="source"></param>
        private void RemovePointsInRange(DateTime startTime, DateTime endTime, List<TrancePoint> source)
        {
            // The loop runs over a snapshot copy because removing items from a List while
            // enumerating that same list throws InvalidOperationException.
            foreach (TrancePoint point in new List<TrancePoint>(source))
            {
                if (startTime <= point.Timestamp && point.Timestamp <= endTime)
                {
                    source.Remove(point);
                }
            }
        }
        #endregion

        #region "数据更新"

        /// <summary> 绘制之前的数据准备
        /// Drawing , the data is ready
        /// </summary>
        internal void UpdatePanelData()
        {
            // The minute panel builds the shared X lookup table first, because BuildPricePath and
            // every other panel's builder find X by the quote's timestamp in canvas.XPoints.
            if (PanelType == ChartPanelType.MinutePanel)  //价格面板
            {
                BuildXAxisPoints();   //主图的X坐标
                // The reset matters: UpdatePriceScale accepts a scale when it is larger or when
                // both it and the stored value are zero, so after the reset the price series
                // always sets the scale and the average series replaces it only if it needs more
                // value per pixel.
                valuePerPiexs = 0;
                bool isDraw = false;
                // Both lines share one valuePerPiexs. Either call reporting a change makes isDraw
                // true, which tells the path builders to rebuild the axis ticks.
                bool isDrawPrice = UpdatePriceScale(canvas.LastPriceSeries);
                bool isDrawAverage = UpdatePriceScale(canvas.AveragePriceSeries);
                if (isDrawPrice || isDrawAverage)
                    isDraw = true;

                // Each line is centered on its own first value at mid height. Ticks are rebuilt in
                // both calls, so baseValue and the tick labels end up based on the average series'
                // first value, which UpdateYAxisLabel later reads.
                BuildPricePath(canvas.LastPriceSeries, UpperPoints, isDraw);    //价格线的Y坐标与路径数据
                BuildPricePath(canvas.AveragePriceSeries, LowerPoints, isDraw);    //均价线的Y坐标与路径数据
                // BuildChartPoints reads UpperPoints, so it has to follow the path build.
                // BuildTrendPoints reads XCoordinates, so UpdateXCoordinates has to run just
                // before it.
                BuildChartPoints();
                UpdateXCoordinates();
                BuildTrendPoints();
            }
            else if (PanelType == ChartPanelType.VolumePanel)  //成交量面板
            {
                volumeMaxValue = 0;   //面板最大值
                // The volume panel and every indicator branch below read canvas.XPoints without
                // building it, so they rely on the minute panel having run BuildXAxisPoints on the
                // shared canvas first.
                BuildVolumePath(canvas.VolumeSeries, VolumePoints);  //成交量面板的路径和Y坐标
                UpdateXCoordinates();
            }
            else if (PanelType == ChartPanelType.MACDFS)   //MACD指标
            {
                // MACD, KDJ, RSI and BOLL are all computed from LastPriceSeries; no other price
                // field is used.
                BuildMacd(canvas.LastPriceSeries);
                UpdateXCoordinates();
            }
            else if (PanelType == ChartPanelType.KDJFS)    //kdj 
            {
                BuildKdj(canvas.LastPriceSeries);
                UpdateXCoordinates();
            }
            else if (PanelType == ChartPanelType.RSIFS)   //RSI指标
            {
                BuildRsi(canvas.LastPriceSeries);
                UpdateXCoordinates();
            }
            else if (PanelType == ChartPanelType.BOLLFS)   //BOLL指标
            {
                BuildBoll(canvas.LastPriceSeries);
                UpdateXCoordinates();
            }
        }

        /// <summary>
        /// 单条数据更新
        /// Single data update
        /// </summary>
        internal bool AppendPanelData()
        {
            // Returns true when drawn lists were rebuilt for a new scale or a staged batch was
            // merged. RefreshSeriesLayers uses it to decide whether FSPanelGrid2 redraws.
            bool _isDrawed = false;
            if (PanelType == ChartPanelType.MinutePanel)  //价格面板
            {
                bool isDraw = false;
                // Unlike UpdatePanelData, valuePerPiexs is not reset here, so during incremental
                // updates the scale can only grow; a range that later narrows keeps the wider
                // scale until the next full pass.
                bool isDrawPrice = UpdatePriceScale(canvas.LastPriceSeries);
                bool isDrawAverage = UpdatePriceScale(canvas.AveragePriceSeries);
                if (isDrawPrice || isDrawAverage)
                    isDraw = true;
                // Only the price line's merge result is returned. The price line also keeps
                // canvas.ChartPoints current because isPriceLine is true.
                _isDrawed = AppendPricePath(canvas.LastPriceSeries, UpperPoints, PrimaryLinePoints, isDraw, true);
                // The average line shares the same isDraw. Its tick rebuild runs after the price
                // line's, so baseValue again ends at the average series' first value.
                AppendPricePath(canvas.AveragePriceSeries, LowerPoints, SecondaryLinePoints, isDraw, false);
            }
            else if (PanelType == ChartPanelType.VolumePanel)  //成交量面板
            {
                // The volume panel stages new bars in PrimaryPoints and merges them into
                // VolumePoints at 30.
                _isDrawed = AppendVolumePath(canvas.VolumeSeries, VolumePoints);
            }
            else if (PanelType == ChartPanelType.MACDFS)   //MACD指标
            {
                _isDrawed = AppendMacd(canvas.LastPriceSeries);
            }
            else if (PanelType == ChartPanelType.KDJFS)    //kdj 
            {
                _isDrawed = AppendKdj(canvas.LastPriceSeries);
            }
            else if (PanelType == ChartPanelType.RSIFS)   //RSI指标
            {
                _isDrawed = AppendRsi(canvas.LastPriceSeries);
            }
            else if (PanelType == ChartPanelType.BOLLFS)   //boll指标
            {
                _isDrawed = AppendBoll(canvas.LastPriceSeries);
            }
            return _isDrawed;
        }

        /// <summary>
        /// 求DataSerise最小值
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private double GetMinValue(List<DataSerise> list)
        {
            // The seed is list[0], so the list must not be empty; the callers shown check Count
            // first. Starting the loop at 0 only compares the seed with itself once.
            double min = list[0].Value;
            for (int i = 0; i < list.Count; i++)
            {
                min = min < list[i].Value ? min : list[i].Value;
            }

            return min;
        }
        /// <summary>
        /// 求DataSerise最大值
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private double GetMaxValue(List<DataSerise> list)
        {
            // Same rule as GetMinValue: the list must not be empty, and the seed comes from its
            // first item.
            double max = list[0].Value;
            for (int i = 0; i < list.Count; i++)
            {
                max = max > list[i].Value ? max : list[i].Value;
            }
            return max;
        }

        /// <summary>
        /// 求TrancePoint最大值
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private double GetMaxYValue(List<TrancePoint> list)
        {
            // An empty list returns double.MinValue, so a later "take the larger" step ignores it.
            // The Build methods compare against this value to skip tick generation when all their
            // lists are empty.
            if (list.Count == 0)
                return double.MinValue;
            double max = list[0].Y_value;
            for (int i = 0; i < list.Count; i++)
            {
                max = max > list[i].Y_value ? max : list[i].Y_value;
            }
            return max;
        }

        /// <summary>
        /// 求TrancePoint最小值
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private double GetMinYValue(List<TrancePoint> list)
        {
            // An empty list returns double.MaxValue, the mirror of GetMaxYValue, so it never wins
            // a "take the smaller" step.
            if (list.Count == 0)
                return double.MaxValue;
            double min = list[0].Y_value;
            for (int i = 0; i < list.Count; i++)
            {
                min = min < list[i].Y_value ? min : list[i].Y_value;
            }
            return min;
        }

        /// <summary>
        /// 通过数据坐标换算坐标点
        /// </summary>
        /// <param name="sources"></param>
        /// <param name="targetData"></param>
        /// <param name="isDrawScale">是否重新计算刻度</param>
        private void BuildPricePath(List<DataSerise> sources, List<TrancePoint> targetData, bool isDrawScale = false)
        {
            // The target list is rebuilt on every call. valuePerPiexs must already hold the
            // current scale, which UpdatePriceScale sets.
            targetData.Clear();  //更新数据
            int cnt = sources.Count;
            if (cnt == 0) return;
            // startValue and centerValue are both the first quote, so that quote always sits at
            // half the plot height and the others sit above or below it.
            double startValue = sources[0].Value;
            double panelHeight = ActualHeight - panelTitle.ActualHeight;   //绘图面板的高度
            double centerValue = sources[0].Value;
            for (int i = 0; i < cnt; i++)
            {
                DateTime dt = sources[i].TimeStamp;

                // X is found by exact timestamp match against the shared XPoints table, with a
                // linear search for each quote.
                XPoint xpoint = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == dt);   //计算当前数据点X值
                // At the first quote whose timestamp is not in XPoints the method returns, keeping
                // the points built so far and skipping the tick rebuild below.
                if (xpoint == null) return;
                double x = xpoint.X;

                // For example, a 400-pixel plot, first value 10, valuePerPiexs 0.005 and value
                // 10.5 give Y = 200 + (10 - 10.5) / 0.005 = 100. Higher prices get smaller Y,
                // which is nearer the top.
                targetData.Add(new TrancePoint { X = x, Y = panelHeight * 0.5 + (centerValue - sources[i].Value) / valuePerPiexs, Timestamp = dt, Y_value = sources[i].Value });
            }

            #region 计算主图的刻度值
            // Ticks are rebuilt only when the scale changed. They are spaced evenly in each half
            // of the plot and keep the first value at the middle.
            if (isDrawScale)
            {
                baseValue = startValue;
                ScaleTicks.Clear();
                ScalePoints.Clear();
                // With a 400-pixel plot, yportioncount is 8 intervals per half and tickSpacing is
                // 400 / 2 / 8 = 25 pixels.
                int yportioncount = Convert.ToInt32(Math.Floor(panelHeight / 50));   //每个Y间距最少50个位置
                double tickSpacing = panelHeight / 2 / yportioncount;
                // Upper half ticks are colored Up. At i = 0 the tick sits at the top (Y equals the
                // title height) with value first + 25 * 8 * valuePerPiexs; the last one here, at i
                // = 7, is first + 25 * valuePerPiexs.
                for (int i = 0; i < yportioncount; i++)
                {
                    ScaleTicks.Add(i * tickSpacing);
                    ScalePoints.Add(new YPoint { X = 0, Y = i * tickSpacing + panelTitle.ActualHeight, Y_value = sources[0].Value + tickSpacing * (yportioncount - i) * valuePerPiexs, colurType = ColurType.Up });
                }
                // The lower half includes both ends, so it has yportioncount + 1 ticks: the middle
                // tick at i = 0 is Flat and equals the first value, and the bottom tick is first -
                // 200 * valuePerPiexs in the 400-pixel example.
                for (int i = 0; i <= yportioncount; i++)
                {
                    ScaleTicks.Add(panelHeight / 2 + i * tickSpacing);
                    ColurType type = ColurType.Down;
                    if (i == 0)
                        type = ColurType.Flat;
                    ScalePoints.Add(new YPoint { X = 0, Y = panelHeight / 2 + i * tickSpacing + panelTitle.ActualHeight, Y_value = sources[0].Value - tickSpacing * i * valuePerPiexs, colurType = type });
                }
                // The axis panel receives the same list object, not a copy, so later Clear and Add
                // calls on ScalePoints are seen by the axis.
                MainSeries.YPoints = ScalePoints;
                // The percent axis is derived from the ticks just built, so it has to come after
                // them.
                UpdatePercentScale(baseValue);
            }
            #endregion
        }

        /// <summary>
        /// 设置涨跌率
        /// </summary>
        /// <param name="firstValue"></param>
        private void UpdatePercentScale(double firstValue)
        {
            // A zero base is replaced by 1 to avoid dividing by zero; the right axis then shows
            // each tick's raw value minus 1.
            if (firstValue == 0)
                firstValue = 1;
            PercentScalePoints.Clear();
            foreach (YPoint point in ScalePoints)
            {
                // For example, a tick of 10.5 on base 10 gives 0.05 and is colored Up; the middle
                // tick equals the base, gives 0 and is Flat.
                double value = point.Y_value / firstValue - 1;
                ColurType colur;
                if (value > 0)
                {
                    colur = ColurType.Up;
                }
                else if (value < 0)
                {
                    colur = ColurType.Down;
                }
                else
                {
                    colur = ColurType.Flat;
                }
                // Y is copied from the left tick, so the right labels line up row for row with the
                // left ones.
                YPoint proportion = new YPoint { X = 0, Y = point.Y, Y_value = value, colurType = colur };
                PercentScalePoints.Add(proportion);
            }
            // As with the left axis, the right axis gets the list object itself.
            RightSeries.YPoints = PercentScalePoints;
        }

        /// <summary>
        /// 追加价格数据的坐标点
        /// </summary>
        /// <param name="sources"></param>
        /// <param name="targetData">已绘制的路径数据</param>
        /// <param name="appendData">新增的路径数据</param>
        /// <param name="isRedraw">刻度变化，需要重新计算</param>
        /// <param name="isPriceLine">是否价格线</param>
        /// <returns></returns>
        private bool AppendPricePath(List<DataSerise> sources, List<TrancePoint> targetData, List<TrancePoint> appendData, bool isRedraw = false, bool isPriceLine = false)
        {
            // Converts quotes beyond those already drawn or staged into appendData with the same Y
            // formula as BuildPricePath, so staged points line up with drawn ones. When the scale
            // has grown, the drawn and staged points are first projected again.
            bool merged = false;
            int cnt = sources.Count;
            double startValue = sources[0].Value;
            double panelHeight = ActualHeight - panelTitle.ActualHeight;   //绘图面板的高度
            double centerValue = sources[0].Value;
            // The drawn count is taken before any rescale, so re-projecting the drawn points keeps
            // their number the same.
            int drawnCount = targetData.Count;
            // When the scale changed, every drawn point is projected again against the new
            // valuePerPiexs, one per source index up to the old count.
            if (isRedraw)
            {
                targetData.Clear();
                for (int i = 0; i < drawnCount; i++)
                {
                    DateTime dt = sources[i].TimeStamp;
                    double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == dt).X;
                    targetData.Add(new TrancePoint { X = x, Y = panelHeight * 0.5 + (centerValue - sources[i].Value) / valuePerPiexs, Timestamp = sources[i].TimeStamp, Y_value = sources[i].Value });
                }
                // The staged points are projected again on the same scale.
                foreach (TrancePoint staged in appendData)
                {
                    staged.Y = panelHeight * 0.5 + (centerValue - staged.Y_value) / valuePerPiexs;
                }
                // For the price line the mouse-tracking points are rebuilt, because the drawn and
                // staged points' Y values have just changed.
                if (isRedraw && isPriceLine)
                {
                    BuildChartPoints();
                }
            }
            // appendData[0] always repeats the last drawn point, so the next new index is drawn
            // plus staged minus one. For example, 100 drawn and 3 staged (indices 99 to 101) give
            // start 102; 100 drawn and nothing staged give 99, which stages the overlap point
            // again.
            int start = drawnCount + appendData.Count;
            if (drawnCount > 0)
            {
                start--;
            }
            // Each new quote is converted only once, because the start index advances with the
            // list counts.
            for (int i = start; i < cnt; i++)
            {
                DateTime dt = sources[i].TimeStamp;
                XPoint xpoint = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == dt);
                // A timestamp missing from XPoints ends this call with false. Later quotes are
                // retried on the next call, since the start index is derived from counts.
                if (xpoint == null)
                {
                    return false;
                }
                double x = xpoint.X;
                TrancePoint point = new TrancePoint { X = x, Y = panelHeight * 0.5 + (centerValue - sources[i].Value) / valuePerPiexs, Timestamp = sources[i].TimeStamp, Y_value = sources[i].Value };
                appendData.Add(point);
                if (isPriceLine)
                {
                    // Price points also go into canvas.ChartPoints by timestamp, so the crosshair
                    // can track staged points before they are merged.
                    UpsertChartPoint(point);
                }
            }
            // The tick rebuild is the same as in BuildPricePath: the first value sits at mid
            // height and intervals are at least 50 pixels in each half.
            if (isRedraw)
            {
                // baseValue follows the series being processed; since the average line is appended
                // second, its first value is the one kept.
                baseValue = startValue;
                ScaleTicks.Clear();
                ScalePoints.Clear();
                int yportioncount = Convert.ToInt32(Math.Floor(panelHeight / 50));   //每个Y间距最少50个位置
                double tickSpacing = panelHeight / 2 / yportioncount;
                for (int i = 0; i < yportioncount; i++)
                {
                    ScaleTicks.Add(i * tickSpacing);
                    ScalePoints.Add(new YPoint { X = 0, Y = i * tickSpacing + panelTitle.ActualHeight, Y_value = sources[0].Value + tickSpacing * (yportioncount - i) * valuePerPiexs, colurType = ColurType.Up });
                }
                for (int i = 0; i <= yportioncount; i++)
                {
                    ScaleTicks.Add(panelHeight / 2 + i * tickSpacing);
                    ColurType type = ColurType.Down;
                    if (i == 0)
                        type = ColurType.Flat;
                    ScalePoints.Add(new YPoint { X = 0, Y = panelHeight / 2 + i * tickSpacing + panelTitle.ActualHeight, Y_value = sources[0].Value - tickSpacing * i * valuePerPiexs, colurType = type });
                }
                MainSeries.YPoints = ScalePoints;
                UpdatePercentScale(baseValue);
            }
            // At exactly 30 staged points the batch is merged: index 0 is the overlap copy and is
            // skipped, so the drawn list grows by 29. For example, 100 drawn becomes 129, and the
            // next call restages index 128 as the new overlap.
            if (appendData.Count == 30)
            {
                MergeLinePoints(targetData, appendData);
                merged = true;
            }
            return merged;
        }

        /// <summary>
        /// 计算价格面板每像素的值，值变大时返回true
        /// </summary>
        /// <param name="sources"></param>
        /// <returns></returns>
        private bool UpdatePriceScale(List<DataSerise> sources)
        {
            // Chooses the value per pixel so the farthest excursion from the first quote fills 85%
            // of half the plot height, which keeps the first quote centered and leaves a margin at
            // the edges.
            bool changed = false;
            if (sources.Count == 0)
            {
                return changed;
            }
            double perPiexs = 0;
            double min = GetMinValue(sources);
            double max = GetMaxValue(sources);
            double first = sources[0].Value;
            double panelHeight = ActualHeight - panelTitle.ActualHeight;
            // When the first quote lies strictly between the extremes, the larger of the rise and
            // the fall sets the scale. For example, first 10, min 9.5, max 10.2 and a 400-pixel
            // plot give 0.5 / (400 * 0.5 * 0.85) = 0.5 / 170 ≈ 0.00294 per pixel.
            if (min < first && first < max)
            {
                double up = max - first;
                double down = first - min;
                // With that scale the largest move maps to 170 pixels from the middle, inside the
                // 200-pixel half.
                perPiexs = (up > down ? up : down) / (panelHeight * 0.5 * 0.85);
            }
            else if (max <= first)
            {
                // When the first quote is the high, only the fall counts; min equal to max also
                // lands in this branch.
                double range = first - min;
                // A flat series has no range, so the first value itself becomes the range. With
                // first 10 and a 400-pixel plot that gives 10 / 170 ≈ 0.0588 per pixel, and the
                // line sits at mid height.
                if (range == 0)
                {
                    range = first;
                }
                perPiexs = range / (panelHeight * 0.5 * 0.85);
            }
            else if (first <= min)
            {
                double range = max - first;
                if (range == 0)
                {
                    range = first;
                }
                perPiexs = range / (panelHeight * 0.5 * 0.85);
            }
            // A new scale is kept only when it is larger, or when both values are zero right after
            // a reset. Within one pass the scale never shrinks, and a true result makes the
            // callers rebuild the ticks.
            if (perPiexs > valuePerPiexs || perPiexs == 0 && valuePerPiexs == 0)
            {
                valuePerPiexs = perPiexs;
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// 将新增数据并入已绘制数据
        /// </summary>
        /// <param name="targetData"></param>
        /// <param name="appendData"></param>
        private void MergeLinePoints(List<TrancePoint> targetData, List<TrancePoint> appendData)
        {
            // Index 0 is skipped because it repeats the last drawn point. The fixed 30 matches the
            // merge threshold used in AppendPricePath, so the staged list must hold at least 30
            // items when this runs.
            for (int i = 1; i < 30; i++)
            {
                targetData.Add(appendData[i]);
            }
            appendData.Clear();
        }

        /// <summary>
        /// 生成鼠标线使用的价格点
        /// </summary>
        private void BuildChartPoints()
        {
            // The crosshair points are held in canvas coordinates: X is shifted by the left axis
            // width and Y by the title height, while Y_value keeps the price for the label.
            canvas.ChartPoints.Clear();
            foreach (TrancePoint point in UpperPoints)
            {
                canvas.ChartPoints.Add(new TrancePoint { X = MainSeries.ActualWidth + point.X, Y = panelTitle.ActualHeight + point.Y, Timestamp = point.Timestamp, Y_value = point.Y_value });
            }
            // Staged points are added from index 1, because index 0 repeats the last drawn point,
            // which UpperPoints already supplied.
            int count = PrimaryLinePoints.Count;
            if (count <= 1)
            {
                return;
            }
            for (int i = 1; i < count; i++)
            {
                TrancePoint point = PrimaryLinePoints[i];
                canvas.ChartPoints.Add(new TrancePoint { X = MainSeries.ActualWidth + point.X, Y = panelTitle.ActualHeight + point.Y, Timestamp = point.Timestamp, Y_value = point.Y_value });
            }
        }

        /// <summary>
        /// 添加或更新鼠标线使用的价格点
        /// </summary>
        /// <param name="point"></param>
        private void UpsertChartPoint(TrancePoint point)
        {
            // Points are matched by timestamp with a linear search; a point not found is added in
            // canvas coordinates.
            TrancePoint exist = canvas.ChartPoints.FirstOrDefault(p => p.Timestamp == point.Timestamp);
            if (exist == null)
            {
                canvas.ChartPoints.Add(new TrancePoint { X = MainSeries.ActualWidth + point.X, Y = panelTitle.ActualHeight + point.Y, Timestamp = point.Timestamp, Y_value = point.Y_value });
                return;
            }
            // An existing point gets new X and Y values but keeps its previous Y_value.
            exist.X = MainSeries.ActualWidth + point.X;
            exist.Y = panelTitle.ActualHeight + point.Y;
            exist.Timestamp = point.Timestamp;
        }

        /// <summary>
        /// 成交量面板的路径和Y坐标
        /// </summary>
        /// <param name="sources"></param>
        /// <param name="targetData"></param>
        private void BuildVolumePath(List<DataSerise> sources, List<TrancePoint> targetData)
        {
            // Volume bars rise from the bottom edge, unlike the price lines, which are centered on
            // the first quote.
            targetData.Clear();
            volumeMaxValue = 0;
            if (sources.Count == 0)
            {
                return;
            }
            // The largest volume sets the scale and is remembered, so AppendVolumePath can tell
            // when a new bar exceeds it.
            double max = GetMaxValue(sources);
            volumeMaxValue = max;
            double panelHeight = ActualHeight - panelTitle.ActualHeight;
            // The largest bar fills 85% of the plot. For example, max 5000 on a 200-pixel plot
            // gives 5000 / 170 ≈ 29.4 per pixel, and a bar of 2500 gets Y = 200 - 85 = 115.
            double perPiexs = max / (panelHeight * 0.85);
            valuePerPiexs = perPiexs;
            int cnt = sources.Count;
            ColurType colur = ColurType.Up;
            double lastPrice = 0;
            for (int i = 0; i < cnt; i++)
            {
                // Bar color follows LastPriceSeries at the same index: Up when the price rose from
                // the previous quote, Down when it fell or stayed the same. The first quote is
                // compared with 0, so a positive price starts Up. LastPriceSeries must have at
                // least as many items as the volume series.
                if (canvas.LastPriceSeries[i].Value > lastPrice)
                {
                    colur = ColurType.Up;
                }
                else
                {
                    colur = ColurType.Down;
                }
                lastPrice = canvas.LastPriceSeries[i].Value;
                // Y is measured down from the top, so bigger volume gives a smaller Y, which is a
                // taller bar.
                double y = panelHeight - sources[i].Value / perPiexs;
                DateTime dt = sources[i].TimeStamp;
                XPoint xpoint = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == dt);
                if (xpoint == null)
                {
                    return;
                }
                double x = xpoint.X;
                targetData.Add(new TrancePoint { X = x, Y = y, Tag = colur, Timestamp = dt, Y_value = sources[i].Value });
            }
            // The volume ticks run from zero at the bottom to the top edge, with intervals of at
            // least 25 pixels.
            ScaleTicks.Clear();
            ScalePoints.Clear();
            // For example, a 200-pixel plot gives 8 intervals of 25 pixels: ScaleTicks gets 9
            // entries from 0 to 200 and ScalePoints gets 8 labels, the top one reading 200 *
            // valuePerPiexs, which is max / 0.85.
            int yportioncount = Convert.ToInt32(Math.Floor(panelHeight / 25));   //每个Y间距最少25个位置
            double tickSpacing = panelHeight / yportioncount;
            for (int i = 0; i <= yportioncount; i++)
            {
                ScaleTicks.Add(i * tickSpacing);
                // The bottom tick gets a tick line but no label, because its value would be zero.
                if (yportioncount == i)
                    break;
                ScalePoints.Add(new YPoint { X = 0, Y = i * tickSpacing + panelTitle.ActualHeight, Y_value = (panelHeight - tickSpacing * i) * perPiexs });
            }
            MainSeries.YPoints = ScalePoints;
        }

        /// <summary>
        /// 追加成交量数据的坐标点
        /// </summary>
        /// <param name="sources"></param>
        /// <param name="targetData"></param>
        /// <returns></returns>
        private bool AppendVolumePath(List<DataSerise> sources, List<TrancePoint> targetData)
        {
            // Works like AppendPricePath, but for volume: bars are staged in PrimaryPoints, the
            // drawn and staged bars are re-projected only when the largest volume grows, and true
            // is returned on a rescale or a 30-bar merge.
            bool changed = false;
            if (sources.Count == 0)
            {
                return changed;
            }
            double max = GetMaxValue(sources);
            // The remembered maximum only grows; a new peak marks the scale as changed.
            if (volumeMaxValue < max)
            {
                changed = true;
                volumeMaxValue = max;
            }
            double panelHeight = ActualHeight - panelTitle.ActualHeight;
            // valuePerPiexs is recomputed from the current maximum on every call, even when the
            // maximum has not changed.
            double perPiexs = max / (panelHeight * 0.85);
            valuePerPiexs = perPiexs;
            int cnt = sources.Count;
            ColurType colur = ColurType.Up;
            double lastPrice = 0;
            // The drawn count is taken before any re-projection, so the rebuilt drawn list keeps
            // its length.
            int drawnCount = targetData.Count;
            if (changed)
            {
                targetData.Clear();
                for (int i = 0; i < drawnCount; i++)
                {
                    if (canvas.LastPriceSeries[i].Value > lastPrice)
                    {
                        colur = ColurType.Up;
                    }
                    else
                    {
                        colur = ColurType.Down;
                    }
                    lastPrice = canvas.LastPriceSeries[i].Value;
                    double y = panelHeight - sources[i].Value / perPiexs;
                    DateTime dt = sources[i].TimeStamp;
                    double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == dt).X;
                    targetData.Add(new TrancePoint { X = x, Y = y, Tag = colur, Timestamp = dt, Y_value = sources[i].Value });
                }
                // The staged bars are sized again on the same scale.
                foreach (TrancePoint staged in PrimaryPoints)
                {
                    staged.Y = panelHeight - staged.Y_value / perPiexs;
                }
            }
            // As with the price path, the last drawn bar is restaged as the overlap. For example,
            // 100 drawn and none staged give start 99, and lastPrice is taken from index 98, so
            // bar 99 gets the same color it had when it was drawn.
            int start = drawnCount + PrimaryPoints.Count;
            if (start > 0)
            {
                start--;
                // lastPrice is read only when there is an earlier quote; otherwise it stays 0 and
                // the first bar compares against zero.
                if (start > 0 && canvas.LastPriceSeries.Count > 1)
                {
                    lastPrice = canvas.LastPriceSeries[start - 1].Value;
                }
            }
            for (int i = start; i < cnt; i++)
            {
                if (canvas.LastPriceSeries[i].Value > lastPrice)
                {
                    colur = ColurType.Up;
                }
                else
                {
                    colur = ColurType.Down;
                }
                lastPrice = canvas.LastPriceSeries[i].Value;
                double y = panelHeight - sources[i].Value / perPiexs;
                DateTime dt = sources[i].TimeStamp;
                XPoint xpoint = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == dt);
                // A bar whose timestamp is missing from XPoints is skipped and the loop goes on,
                // unlike the price path, which stops.
                if (xpoint != null)
                {
                    double x = xpoint.X;
                    PrimaryPoints.Add(new TrancePoint { X = x, Y = y, Tag = colur, Timestamp = dt, Y_value = sources[i].Value });
                }
            }
            // Tick labels are rebuilt only when the maximum grew.
            if (changed)
            {
                ScaleTicks.Clear();
                ScalePoints.Clear();
                int yportioncount = Convert.ToInt32(Math.Floor(panelHeight / 25));   //每个Y间距最少25个位置
                double tickSpacing = panelHeight / yportioncount;
                for (int i = 0; i <= yportioncount; i++)
                {
                    ScaleTicks.Add(i * tickSpacing);
                    if (yportioncount == i)
                        break;
                    ScalePoints.Add(new YPoint { X = 0, Y = i * tickSpacing + panelTitle.ActualHeight, Y_value = (panelHeight - tickSpacing * i) * perPiexs });
                }
                MainSeries.YPoints = ScalePoints;
            }
            // Reaching 30 staged bars merges them and reports true even when the scale did not
            // change, so the drawn layer redraws with the merged bars.
            if (PrimaryPoints.Count == 30)
            {
                MergeVolumePoints(targetData);
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// 将新增成交量数据并入已绘制数据
        /// </summary>
        /// <param name="targetData"></param>
        private void MergeVolumePoints(List<TrancePoint> targetData)
        {
            // Index 0 of the staged bars repeats the last drawn bar and is skipped, so 29 bars
            // move across and the staging list starts empty.
            for (int i = 1; i < 30; i++)
            {
                targetData.Add(PrimaryPoints[i]);
            }
            PrimaryPoints.Clear();
        }

        /// <summary>
        /// MACD指标 通过数据坐标换算坐标点
        /// </summary>
        /// <param name="sources"></param>
        private void BuildMacd(List<DataSerise> sources)
        {
            // Builds DIFF, DEA and the MACD bars for every quote, then takes the joint minimum and
            // maximum and maps all three onto the full plot height. Each point is also recorded in
            // SeriesCache by timestamp.
            int cnt = sources.Count;

            List<TrancePoint> diff_trance = ResetIndicatorList(FSAnalyseType.DIFF);
            List<TrancePoint> dea_trance = ResetIndicatorList(FSAnalyseType.DEA);
            List<TrancePoint> macd_trance = ResetIndicatorList(FSAnalyseType.MACDFS);
            if (cnt > 0)
            {
                for (int i = 0; i < cnt; i++)
                {
                    // DIFF is seeded at 0 on the first quote. If that quote's timestamp is not in
                    // XPoints, the method returns with all three lists empty and the ticks
                    // unchanged.
                    if (0 == i)
                    {
                        XPoint xpont1 = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[i].TimeStamp);    //计算当前数据点X值
                        if (xpont1 == null) { return; }
                        double x1 = xpont1.X;
                        TrancePoint t = new TrancePoint { X = x1, Y_value = 0, Timestamp = sources[i].TimeStamp };

                        CacheSeriesPoint(t, FSAnalyseType.DIFF);
                        diff_trance.Add(t);
                    }
                    else
                    {
                        // The weights are 2 / (period + 1). For periods of 12 and 26 that gives
                        // 0.1538 and 0.0741, a difference of 0.0798.
                        double ema12 = 2.0 / Convert.ToDouble(StockChartGlobalData.MacdPeriods[0] + 1);
                        double ema26 = 2.0 / Convert.ToDouble(StockChartGlobalData.MacdPeriods[1] + 1);

                        // Each DIFF is the previous DIFF plus the weight difference times the
                        // price change. For example, a rise of 0.5 adds about 0.0399 with the
                        // weights above.
                        double diffvalue = (ema12 - ema26) * (sources[i].Value - sources[i - 1].Value) + diff_trance[i - 1].Y_value;

                        XPoint xpont = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[i].TimeStamp);    //计算当前数据点X值
                        double x = xpont.X;
                        TrancePoint diff = new TrancePoint { X = x, Y_value = diffvalue, Timestamp = sources[i].TimeStamp };

                        CacheSeriesPoint(diff, FSAnalyseType.DIFF);
                        diff_trance.Add(diff);
                    }
                }

                int diffcount = diff_trance.Count;

                for (int i = 0; i < diffcount; i++)
                {
                    // The DEA weight is 2 / (period + 1); a period of 9 gives 0.2.
                    double ema9 = 2.0 / Convert.ToDouble(StockChartGlobalData.MacdPeriods[2] + 1);
                    if (i == 0)
                    {
                        // The first DEA is weight times the first DIFF, which is 0 because DIFF is
                        // seeded at 0.
                        double dea = ema9 * diff_trance[i].Y_value;
                        TrancePoint t = new TrancePoint { X = diff_trance[i].X, Y_value = dea, Timestamp = diff_trance[i].Timestamp };

                        CacheSeriesPoint(t, FSAnalyseType.DEA);
                        dea_trance.Add(t);
                    }
                    else
                    {
                        // Each later DEA is exponential smoothing of DIFF. With weight 0.2, DIFF
                        // 0.05 and previous DEA 0.01, it is 0.01 + 0.008 = 0.018.
                        double dea = ema9 * diff_trance[i].Y_value + (1 - ema9) * dea_trance[i - 1].Y_value;
                        TrancePoint t = new TrancePoint { X = diff_trance[i].X, Y_value = dea, Timestamp = diff_trance[i].Timestamp };

                        CacheSeriesPoint(t, FSAnalyseType.DEA);
                        dea_trance.Add(t);
                    }
                }

                for (int i = 0; i < diffcount; i++)
                {
                    // The bar value is twice the gap between DIFF and DEA. For example, DIFF 0.04
                    // and DEA 0.01 give 0.06.
                    double macd = 2 * (diff_trance[i].Y_value - dea_trance[i].Y_value);
                    TrancePoint t = new TrancePoint { X = diff_trance[i].X, Y_value = macd, Timestamp = diff_trance[i].Timestamp };

                    CacheSeriesPoint(t, FSAnalyseType.MACDFS);
                    macd_trance.Add(t);
                }

                // One shared range covers all three series, so lines and bars use the same pixel
                // scale.
                fSAxisMaxValue = GetMaxYValue(diff_trance);
                double temp = GetMaxYValue(dea_trance);
                fSAxisMaxValue = temp > fSAxisMaxValue ? temp : fSAxisMaxValue;
                temp = GetMaxYValue(macd_trance);
                fSAxisMaxValue = temp > fSAxisMaxValue ? temp : fSAxisMaxValue;

                fsAxisMinValue = GetMinYValue(diff_trance);
                double temp1 = GetMinYValue(dea_trance);
                fsAxisMinValue = temp1 < fsAxisMinValue ? temp1 : fsAxisMinValue;
                temp1 = GetMinYValue(macd_trance);
                fsAxisMinValue = temp1 < fsAxisMinValue ? temp1 : fsAxisMinValue;

                double _panelHight = ActualHeight - panelTitle.ActualHeight; //绘图面板的高度
                // This scale fills the whole plot height with no margin. A zero result means every
                // value is equal; the method then returns, leaving Y unset and the old ticks in
                // place.
                valuePerPiexs = (fSAxisMaxValue - fsAxisMinValue) / _panelHight;
                // Returning here avoids dividing by zero in the projections below.
                if (valuePerPiexs == 0)
                {
                    return;
                }

                for (int i = 0; i < diff_trance.Count; i++)
                {
                    // The minimum maps to the bottom edge and the maximum to the top. For example,
                    // a 200-pixel plot with range -1 to 1 gives 0.01 per pixel, and a value of 0.5
                    // gets Y = 200 - 150 = 50.
                    diff_trance[i].Y = _panelHight - (diff_trance[i].Y_value - fsAxisMinValue) / valuePerPiexs;
                }

                for (int i = 0; i < dea_trance.Count; i++)
                {
                    dea_trance[i].Y = _panelHight - (dea_trance[i].Y_value - fsAxisMinValue) / valuePerPiexs;
                }

                //macd
                double zeroAxisY = _panelHight - (0 - fsAxisMinValue) / valuePerPiexs;
                // Bars are drawn from the zero line, which is 100 pixels down in the example
                // above. Positive bars are Up and extend upward; zero and negative bars are Down
                // and extend downward by their absolute value.
                for (int i = 0; i < macd_trance.Count; i++)
                {
                    if (macd_trance[i].Y_value > 0)
                    {
                        macd_trance[i].Tag = ColurType.Up;
                        macd_trance[i].Y = zeroAxisY - macd_trance[i].Y_value / valuePerPiexs;
                    }
                    else
                    {
                        macd_trance[i].Tag = ColurType.Down;
                        macd_trance[i].Y = zeroAxisY + Math.Abs(macd_trance[i].Y_value) / valuePerPiexs;
                    }
                    // SecondaryY holds the zero-line baseline each bar is drawn from.
                    macd_trance[i].SecondaryY = zeroAxisY;
                }
                #region Y轴刻度
                ScaleTicks.Clear();
                ScalePoints.Clear();
                // The sentinels from GetMaxYValue and GetMinYValue show that all lists were empty,
                // so no ticks are built.
                if (fSAxisMaxValue == double.MinValue || fsAxisMinValue == double.MaxValue)
                {
                    return;
                }
                // With 0.01 per pixel, minimum -1 and a 200-pixel plot, the 8 labels go from 1.0
                // at the top (i = 0) to 0.0 at i = 4 and down to -0.75 at i = 7.
                int yportioncount = Convert.ToInt32(Math.Floor(_panelHight / 25));   //每个Y间距最少25个位置
                double tickSpacing = _panelHight / yportioncount;
                for (int i = 0; i <= yportioncount; i++)
                {
                    ScaleTicks.Add(i * tickSpacing);
                    if (yportioncount == i)
                        break;
                    // Labels are placed in panel coordinates by adding the title height to the
                    // tick position.
                    ScalePoints.Add(new YPoint { X = 0, Y = i * tickSpacing + panelTitle.ActualHeight, Y_value = (_panelHight - tickSpacing * i) * valuePerPiexs + fsAxisMinValue });
                }
                MainSeries.YPoints = ScalePoints;
                #endregion
            }
        }

        /// <summary>
        /// 从字典中取值,如果有key则清空，无key则新建，返回该集合
        /// </summary>
        /// <param name="fSAnalyseType"></param>
        /// <returns></returns>
        private List<TrancePoint> ResetIndicatorList(FSAnalyseType fSAnalyseType)
        {
            // The list object stored for a key is kept and only cleared, so anything already
            // holding that list sees the new contents.
            if (IndicatorPoints.ContainsKey(fSAnalyseType))
            {
                IndicatorPoints[fSAnalyseType].Clear();
            }
            else
            {
                IndicatorPoints.Add(fSAnalyseType, new List<TrancePoint>());
            }
            return IndicatorPoints[fSAnalyseType];
        }
        /// <summary>
        /// 从字典中取数据
        /// </summary>
        /// <param name="fSAnalyseType"></param>
        /// <returns></returns>
        private List<TrancePoint> GetIndicatorList(FSAnalyseType fSAnalyseType)
        {
            // A missing key gives a fresh empty list that is not stored, so anything added to it
            // is lost; the Append methods use its count only to mean "nothing drawn yet".
            if (IndicatorPoints.ContainsKey(fSAnalyseType))
            {
                return IndicatorPoints[fSAnalyseType];
            }
            return new List<TrancePoint>();
        }
        /// <summary>
        /// 从新增数据字典中取值,如果有key则清空，无key则新建，返回该集合
        /// </summary>
        /// <param name="fSAnalyseType"></param>
        /// <returns></returns>
        private List<TrancePoint> ResetCachedList(FSAnalyseType fSAnalyseType)
        {
            // Each call empties the staging list for its key. IndicatorPoints changes only when a
            // Build method runs, so the staged lists always cover every quote after the last full
            // build.
            if (IndicatorCache.ContainsKey(fSAnalyseType))
            {
                IndicatorCache[fSAnalyseType].Clear();
            }
            else
            {
                IndicatorCache.Add(fSAnalyseType, new List<TrancePoint>());
            }

            return IndicatorCache[fSAnalyseType];
        }

        /// <summary>
        /// MACD指标 追加数据
        /// </summary>
        /// <param name="sources"></param>
        private bool AppendMacd(List<DataSerise> sources)
        {
            bool result = false;
            if (sources.Count == 0)
            {
                return result;
            }
            // New MACD points are computed for the quotes past the drawn DIFF count. For example,
            // 100 drawn and 103 quotes give indices 100 to 102.
            List<TrancePoint> diff_trance = GetIndicatorList(FSAnalyseType.DIFF);
            int diffListCount = diff_trance.Count();
            // If there are fewer quotes than drawn points, the count is negative, the loop never
            // runs, and the empty staging lists leave the bounds unchanged.
            int iWithoutDiffCount = sources.Count - diffListCount;

            List<TrancePoint> diff_trance_Send = ResetCachedList(FSAnalyseType.DIFF);
            for (int i = 0; i < iWithoutDiffCount; i++)
            {
                if (0 == i)
                {
                    // The first new DIFF continues from the last drawn DIFF and the price change
                    // at the boundary.
                    if (diff_trance.Count > 0)
                    {
                        double ema12 = 2.0 / Convert.ToDouble(StockChartGlobalData.MacdPeriods[0] + 1);
                        double ema26 = 2.0 / Convert.ToDouble(StockChartGlobalData.MacdPeriods[1] + 1);
                        double diffvalue = (ema12 - ema26) * (sources[diffListCount].Value - sources[diffListCount - 1].Value) + diff_trance.Last().Y_value;
                        double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[diffListCount].TimeStamp).X;    //计算当前数据点X值
                        TrancePoint diff = new TrancePoint { X = x, Y_value = diffvalue, Timestamp = sources[diffListCount].TimeStamp };

                        CacheSeriesPoint(diff, FSAnalyseType.DIFF);
                        diff_trance_Send.Add(diff);
                    }
                    else
                    {
                        // With nothing drawn, the first staged DIFF is seeded at 0, as in
                        // BuildMacd.
                        double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[diffListCount].TimeStamp).X;    //计算当前数据点X值
                        TrancePoint t = new TrancePoint { X = x, Y_value = 0, Timestamp = sources[diffListCount].TimeStamp };

                        CacheSeriesPoint(t, FSAnalyseType.DIFF);
                        diff_trance_Send.Add(t);
                    }
                }
                else
                {
                    double ema12 = 2.0 / Convert.ToDouble(StockChartGlobalData.MacdPeriods[0] + 1);
                    double ema26 = 2.0 / Convert.ToDouble(StockChartGlobalData.MacdPeriods[1] + 1);
                    // Later DIFF values chain from the previous staged value.
                    double diffvalue = (ema12 - ema26) * (sources[diffListCount + i].Value - sources[diffListCount + i - 1].Value) + diff_trance_Send[i - 1].Y_value;
                    double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[diffListCount + i].TimeStamp).X;    //计算当前数据点X值
                    TrancePoint diff = new TrancePoint { X = x, Y_value = diffvalue, Timestamp = sources[diffListCount + i].TimeStamp };

                    CacheSeriesPoint(diff, FSAnalyseType.DIFF);
                    diff_trance_Send.Add(diff);
                }
            }

            int diffcount = diff_trance_Send.Count;
            List<TrancePoint> dea_drawn = GetIndicatorList(FSAnalyseType.DEA);
            List<TrancePoint> dea_trance = ResetCachedList(FSAnalyseType.DEA);
            for (int i = 0; i < diffcount; i++)
            {
                double ema9 = 2.0 / Convert.ToDouble(StockChartGlobalData.MacdPeriods[2] + 1);
                if (i == 0)
                {
                    // The first staged DEA continues from the last drawn DEA, as in AppendKdj.
                    double dea = ema9 * diff_trance_Send[i].Y_value;
                    if (dea_drawn.Count > 0)
                    {
                        dea += (1 - ema9) * dea_drawn.Last().Y_value;
                    }
                    TrancePoint t = new TrancePoint { X = diff_trance_Send[i].X, Y_value = dea, Timestamp = diff_trance_Send[i].Timestamp };

                    CacheSeriesPoint(t, FSAnalyseType.DEA);
                    dea_trance.Add(t);
                }
                else
                {
                    double dea = ema9 * diff_trance_Send[i].Y_value + (1 - ema9) * dea_trance[i - 1].Y_value;
                    TrancePoint t = new TrancePoint { X = diff_trance_Send[i].X, Y_value = dea, Timestamp = diff_trance_Send[i].Timestamp };

                    CacheSeriesPoint(t, FSAnalyseType.DEA);
                    dea_trance.Add(t);
                }
            }

            List<TrancePoint> macd_trance = ResetCachedList(FSAnalyseType.MACDFS);
            for (int i = 0; i < diffcount; i++)
            {
                double macd = 2 * (diff_trance_Send[i].Y_value - dea_trance[i].Y_value);
                TrancePoint t = new TrancePoint { X = diff_trance_Send[i].X, Y_value = macd, Timestamp = dea_trance[i].Timestamp };

                CacheSeriesPoint(t, FSAnalyseType.MACDFS);
                macd_trance.Add(t);
            }

            // The bounds are saved before the staged values widen them. Widening is the only test
            // for whether the drawn points need a new scale.
            double t_fSAxisMaxValue = fSAxisMaxValue, t_fsAxisMinValue = fsAxisMinValue;

            double temp = GetMaxYValue(diff_trance_Send);
            fSAxisMaxValue = temp > fSAxisMaxValue ? temp : fSAxisMaxValue;
            temp = GetMaxYValue(dea_trance);
            fSAxisMaxValue = temp > fSAxisMaxValue ? temp : fSAxisMaxValue;
            temp = GetMaxYValue(macd_trance);
            fSAxisMaxValue = temp > fSAxisMaxValue ? temp : fSAxisMaxValue;

            double temp1 = GetMinYValue(diff_trance_Send);
            fsAxisMinValue = temp1 < fsAxisMinValue ? temp1 : fsAxisMinValue;
            temp1 = GetMinYValue(dea_trance);
            fsAxisMinValue = temp1 < fsAxisMinValue ? temp1 : fsAxisMinValue;
            temp1 = GetMinYValue(macd_trance);
            fsAxisMinValue = temp1 < fsAxisMinValue ? temp1 : fsAxisMinValue;

            double _panelHight = ActualHeight - panelTitle.ActualHeight;   //绘图面板的高度

            // Equal extremes do not trigger a rescale; only a strictly higher maximum or a
            // strictly lower minimum does.
            if (t_fSAxisMaxValue < fSAxisMaxValue || t_fsAxisMinValue > fsAxisMinValue)
            {
                result = true;
                valuePerPiexs = (fSAxisMaxValue - fsAxisMinValue) / _panelHight;
                // BuildMacd recomputes all lists, bounds and ticks on the new range; it also sets
                // valuePerPiexs again, replacing the value computed just above. The staging lists
                // are then cleared and true tells the caller to redraw the drawn layer.
                BuildMacd(sources);  //该指标会影响前面数据 全部重新计算
                diff_trance_Send.Clear();
                dea_trance.Clear();
                macd_trance.Clear();
                return result;
            }

            // Without a rescale, staged points are projected with the existing scale and bounds,
            // and the ticks stay as they are.
            for (int i = 0; i < diff_trance_Send.Count; i++)
            {
                diff_trance_Send[i].Y = _panelHight - (diff_trance_Send[i].Y_value - fsAxisMinValue) / valuePerPiexs;
            }

            for (int i = 0; i < dea_trance.Count; i++)
            {
                dea_trance[i].Y = _panelHight - (dea_trance[i].Y_value - fsAxisMinValue) / valuePerPiexs;
            }

            //macd
            double zeroAxisY = _panelHight - (0 - fsAxisMinValue) / valuePerPiexs;
            for (int i = 0; i < macd_trance.Count; i++)
            {
                if (macd_trance[i].Y_value > 0)
                {
                    macd_trance[i].Tag = ColurType.Up;
                    macd_trance[i].Y = zeroAxisY - macd_trance[i].Y_value / valuePerPiexs;
                }
                else
                {
                    macd_trance[i].Tag = ColurType.Down;
                    macd_trance[i].Y = zeroAxisY + Math.Abs(macd_trance[i].Y_value) / valuePerPiexs;
                }
                macd_trance[i].SecondaryY = zeroAxisY;
            }
            return result;
        }

        /// <summary>
        /// KDJ指标 通过数据坐标换算坐标点
        /// </summary>
        /// <param name="sources"></param>
        private void BuildKdj(List<DataSerise> sources)
        {
            // Builds K, D and J for every quote, each seeded at 0 on the first quote and clamped
            // to 0 to 100, then maps them onto one shared range.
            int sourcecnt = sources.Count;

            #region K
            List<TrancePoint> sendsource_k = ResetIndicatorList(FSAnalyseType.K);
            for (int i = 0; i < sourcecnt; i++)
            {
                // The first K is seeded at 0, and that seed sets where the smoothing below starts.
                if (i == 0)
                {
                    double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[i].TimeStamp).X;    //计算当前数据点X值
                    TrancePoint t = new TrancePoint { X = x, Y_value = 0, Timestamp = sources[i].TimeStamp };

                    CacheSeriesPoint(t, FSAnalyseType.K);
                    sendsource_k.Add(t);
                }
                else
                {
                    double high = sources[i].Value;
                    double low = sources[i].Value;
                    // The window is the last KdjPeriods[0] quotes ending at i, cut off at the
                    // start of the series. For example, a window of 9 at i = 3 covers quotes 0 to
                    // 3.
                    for (int j = i; j > i - StockChartGlobalData.KdjPeriods[0]; j--)
                    {
                        if (j < 0)
                            break;
                        if (sources[j].Value > high)
                            high = sources[j].Value;
                        if (sources[j].Value < low)
                            low = sources[j].Value;
                    }

                    double rsv = 0;
                    // A flat window has no spread, so rsv stays 0 instead of dividing by zero.
                    if (high != low)
                    {
                        rsv = (sources[i].Value - low) / (high - low) * 100;
                    }

                    // K is smoothed toward rsv. With a period of 3, rsv 90 and previous K 50, K is
                    // (90 + 2 * 50) / 3 ≈ 63.33. The result is then clamped to 0 to 100.
                    double kvalue = (1 * rsv + (StockChartGlobalData.KdjPeriods[1] - 1) * sendsource_k[i - 1].Y_value) / StockChartGlobalData.KdjPeriods[1];
                    if (kvalue < 0)
                    {
                        kvalue = 0;
                    }
                    else if (kvalue > 100)
                    {
                        kvalue = 100;
                    }

                    double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[i].TimeStamp).X;    //计算当前数据点X值
                    TrancePoint t = new TrancePoint { X = x, Y_value = kvalue, Timestamp = sources[i].TimeStamp };

                    CacheSeriesPoint(t, FSAnalyseType.K);
                    sendsource_k.Add(t);
                }
            }
            #endregion

            #region D
            List<TrancePoint> sendsource_d = ResetIndicatorList(FSAnalyseType.D);
            for (int i = 0; i < sendsource_k.Count; i++)
            {
                if (i == 0)
                {
                    double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[i].TimeStamp).X;    //计算当前数据点X值
                    TrancePoint t = new TrancePoint { X = x, Y_value = 0, Timestamp = sources[i].TimeStamp };

                    CacheSeriesPoint(t, FSAnalyseType.D);
                    sendsource_d.Add(t);
                }
                else
                {
                    // The local named rsv holds K here; D smooths K just as K smooths the raw rsv.
                    double rsv = sendsource_k[i].Y_value;

                    // With a period of 3, K 63.33 and previous D 40, D is (63.33 + 80) / 3 ≈
                    // 47.78.
                    double value = (1 * rsv + (StockChartGlobalData.KdjPeriods[2] - 1) * sendsource_d[i - 1].Y_value) / StockChartGlobalData.KdjPeriods[2];
                    if (value < 0)
                    {
                        value = 0;
                    }
                    else if (value > 100)
                    {
                        value = 100;
                    }

                    TrancePoint t = new TrancePoint { X = sendsource_k[i].X, Y_value = value, Timestamp = sendsource_k[i].Timestamp };

                    CacheSeriesPoint(t, FSAnalyseType.D);
                    sendsource_d.Add(t);
                }
            }
            #endregion

            #region J
            List<TrancePoint> sendsource_j = ResetIndicatorList(FSAnalyseType.J);
            for (int i = 0; i < sendsource_k.Count; i++)
            {
                double k = sendsource_k[i].Y_value;
                double d = sendsource_d[i].Y_value;
                // J stretches the gap between K and D. For example, K 80 and D 60 give 120, which
                // is clamped to 100.
                double j = 3 * k - 2 * d;
                if (j < 0)
                {
                    j = 0;
                }
                else if (j > 100)
                {
                    j = 100;
                }

                TrancePoint t = new TrancePoint { X = sendsource_k[i].X, Y_value = j, Timestamp = sendsource_k[i].Timestamp };

                CacheSeriesPoint(t, FSAnalyseType.J);
                sendsource_j.Add(t);
            }
            #endregion

            // Because K, D and J are all clamped, the shared range always falls within 0 to 100.
            fSAxisMaxValue1 = GetMaxYValue(sendsource_k);
            double temp = GetMaxYValue(sendsource_d);
            fSAxisMaxValue1 = temp > fSAxisMaxValue1 ? temp : fSAxisMaxValue1;
            temp = GetMaxYValue(sendsource_j);
            fSAxisMaxValue1 = temp > fSAxisMaxValue1 ? temp : fSAxisMaxValue1;

            fsAxisMinValue1 = GetMinYValue(sendsource_k);
            double temp1 = GetMinYValue(sendsource_d);
            fsAxisMinValue1 = temp1 < fsAxisMinValue1 ? temp1 : fsAxisMinValue1;
            temp1 = GetMinYValue(sendsource_j);
            fsAxisMinValue1 = temp1 < fsAxisMinValue1 ? temp1 : fsAxisMinValue1;

            double _panelHight = ActualHeight - panelTitle.ActualHeight;   //绘图面板的高度
            // The scale spans the actual range found, not a fixed 0 to 100, so a quiet session
            // fills the whole panel height.
            valuePerPiexs = (fSAxisMaxValue1 - fsAxisMinValue1) / _panelHight;
            // A zero range means every value is equal; projections and ticks are skipped and the
            // previous ticks stay.
            if (valuePerPiexs == 0)
            {
                return;
            }
            for (int i = 0; i < sendsource_k.Count; i++)
            {
                // The same mapping as MACD: the minimum is at the bottom edge and the maximum at
                // the top.
                sendsource_k[i].Y = _panelHight - (sendsource_k[i].Y_value - fsAxisMinValue1) / valuePerPiexs;
            }

            for (int i = 0; i < sendsource_d.Count; i++)
            {
                sendsource_d[i].Y = _panelHight - (sendsource_d[i].Y_value - fsAxisMinValue1) / valuePerPiexs;
            }

            for (int i = 0; i < sendsource_j.Count; i++)
            {
                sendsource_j[i].Y = _panelHight - (sendsource_j[i].Y_value - fsAxisMinValue1) / valuePerPiexs;
            }
            #region Y轴刻度
            ScaleTicks.Clear();
            ScalePoints.Clear();

            // The sentinel values mean no points were built, so the tick list stays empty.
            if (fSAxisMaxValue1 == double.MinValue || fsAxisMinValue1 == double.MaxValue)
            {
                return;
            }
            // There are 8 intervals on a 200-pixel plot; the bottom tick gets a line but no label.
            int yportioncount = Convert.ToInt32(Math.Floor(_panelHight / 25));   //每个Y间距最少25个位置
            double tickSpacing = _panelHight / yportioncount;
            for (int i = 0; i <= yportioncount; i++)
            {
                ScaleTicks.Add(i * tickSpacing);
                if (yportioncount == i)
                    break;
                ScalePoints.Add(new YPoint { X = 0, Y = i * tickSpacing + panelTitle.ActualHeight, Y_value = (_panelHight - tickSpacing * i) * valuePerPiexs + fsAxisMinValue1 });
            }
            MainSeries.YPoints = ScalePoints;
            #endregion
        }

        /// <summary>
        /// KDJ指标 追加数据
        /// </summary>
        /// <param name="sources"></param>
        private bool AppendKdj(List<DataSerise> sources)
        {
            bool result = false;
            if (sources.Count == 0)
            {
                return result;
            }
            // New K values are computed for quotes past the drawn K count, then staged in
            // IndicatorCache.
            List<TrancePoint> sendsource_k = GetIndicatorList(FSAnalyseType.K);
            int k_ListCount = sendsource_k.Count();
            // A count of zero or less skips all staging, and the unchanged bounds then lead to no
            // rescale.
            int iWithKCount = sources.Count - k_ListCount;
            List<TrancePoint> sendsource_k1 = ResetCachedList(FSAnalyseType.K);
            #region K
            for (int i = 0; i < iWithKCount; i++)
            {
                if (0 == i)
                {
                    if (k_ListCount > 0)
                    {
                        double high = sources[k_ListCount + i].Value;
                        double low = sources[k_ListCount + i].Value;
                        for (int j = i; j > i - StockChartGlobalData.KdjPeriods[0]; j--)
                        {
                            if (k_ListCount + j < 0)
                                break;
                            if (sources[k_ListCount + j].Value > high)
                                high = sources[k_ListCount + j].Value;
                            if (sources[k_ListCount + j].Value < low)
                                low = sources[k_ListCount + j].Value;
                        }

                        double rsv = 0;
                        if (high != low)
                        {
                            rsv = (sources[k_ListCount + i].Value - low) / (high - low) * 100;
                        }

                        // The first new K continues smoothing from the last drawn K.
                        double kValue = (1 * rsv + (StockChartGlobalData.KdjPeriods[1] - 1) * sendsource_k.Last().Y_value) / StockChartGlobalData.KdjPeriods[1];
                        if (kValue < 0)
                        {
                            kValue = 0;
                        }
                        else if (kValue > 100)
                        {
                            kValue = 100;
                        }

                        double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[k_ListCount + i].TimeStamp).X;    //计算当前数据点X值
                        TrancePoint t = new TrancePoint { X = x, Y_value = kValue, Timestamp = sources[k_ListCount + i].TimeStamp };

                        CacheSeriesPoint(t, FSAnalyseType.K);
                        sendsource_k1.Add(t);
                    }
                    else
                    {
                        // With nothing drawn, K is seeded at 0 on quote 0, as in BuildKdj.
                        double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[i].TimeStamp).X;    //计算当前数据点X值
                        TrancePoint t = new TrancePoint { X = x, Y_value = 0, Timestamp = sources[i].TimeStamp };

                        CacheSeriesPoint(t, FSAnalyseType.K);
                        sendsource_k1.Add(t);
                    }
                }
                else
                {
                    double high = sources[k_ListCount + i].Value;
                    double low = sources[k_ListCount + i].Value;
                    for (int j = i; j > i - StockChartGlobalData.KdjPeriods[0]; j--)
                    {
                        if (k_ListCount + j < 0) break;
                        if (sources[k_ListCount + j].Value > high)
                            high = sources[k_ListCount + j].Value;
                        if (sources[k_ListCount + j].Value < low)
                            low = sources[k_ListCount + j].Value;
                    }

                    double rsv = 0;
                    if (high != low)
                    {
                        rsv = (sources[k_ListCount + i].Value - low) / (high - low) * 100;
                    }

                    // Later staged K values chain from the previous staged K.
                    double kValue = (1 * rsv + (StockChartGlobalData.KdjPeriods[1] - 1) * sendsource_k1[i - 1].Y_value) / StockChartGlobalData.KdjPeriods[1];
                    if (kValue < 0)
                    {
                        kValue = 0;
                    }
                    else if (kValue > 100)
                    {
                        kValue = 100;
                    }

                    double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[k_ListCount + i].TimeStamp).X;    //计算当前数据点X值
                    TrancePoint t = new TrancePoint { X = x, Y_value = kValue, Timestamp = sources[k_ListCount + i].TimeStamp };

                    CacheSeriesPoint(t, FSAnalyseType.K);
                    sendsource_k1.Add(t);
                }
            }
            #endregion

            #region D
            List<TrancePoint> sendsource_d = GetIndicatorList(FSAnalyseType.D);
            List<TrancePoint> sendsource_d1 = ResetCachedList(FSAnalyseType.D);
            for (int i = 0; i < sendsource_k1.Count; i++)
            {
                if (i == 0)
                {
                    // The first staged D continues from the last drawn D, or is seeded at 0 when
                    // nothing has been drawn.
                    if (sendsource_d.Count > 0)
                    {
                        double rsv = sendsource_k1[i].Y_value;

                        double value = (1 * rsv + (StockChartGlobalData.KdjPeriods[2] - 1) * sendsource_d.Last().Y_value) / StockChartGlobalData.KdjPeriods[2];
                        if (value < 0)
                        {
                            value = 0;
                        }
                        else if (value > 100)
                        {
                            value = 100;
                        }

                        TrancePoint t = new TrancePoint { X = sendsource_k1[i].X, Y_value = value, Timestamp = sendsource_k1[i].Timestamp };

                        CacheSeriesPoint(t, FSAnalyseType.D);
                        sendsource_d1.Add(t);
                    }
                    else
                    {
                        // The seed takes its position and timestamp from the first staged K.
                        TrancePoint t = new TrancePoint { X = sendsource_k1[0].X, Y_value = 0, Timestamp = sendsource_k1[0].Timestamp };

                        CacheSeriesPoint(t, FSAnalyseType.D);
                        sendsource_d1.Add(t);
                    }
                }
                else
                {
                    double rsv = sendsource_k1[i].Y_value;

                    double value = (1 * rsv + (StockChartGlobalData.KdjPeriods[2] - 1) * sendsource_d1[i - 1].Y_value) / StockChartGlobalData.KdjPeriods[2];
                    if (value < 0)
                    {
                        value = 0;
                    }
                    else if (value > 100)
                    {
                        value = 100;
                    }

                    TrancePoint t = new TrancePoint { X = sendsource_k1[i].X, Y_value = value, Timestamp = sendsource_k1[i].Timestamp };

                    CacheSeriesPoint(t, FSAnalyseType.D);
                    sendsource_d1.Add(t);
                }
            }
            #endregion

            #region J
            List<TrancePoint> sendsource_j = GetIndicatorList(FSAnalyseType.J);
            List<TrancePoint> sendsource_j1 = ResetCachedList(FSAnalyseType.J);
            for (int i = 0; i < sendsource_k1.Count; i++)
            {
                double k = sendsource_k1[i].Y_value;
                double d = sendsource_d1[i].Y_value;
                // J is computed and clamped the same way as in BuildKdj.
                double j = 3 * k - 2 * d;
                if (j < 0)
                {
                    j = 0;
                }
                else if (j > 100)
                {
                    j = 100;
                }

                TrancePoint t = new TrancePoint { X = sendsource_k1[i].X, Y_value = j, Timestamp = sendsource_k1[i].Timestamp };

                CacheSeriesPoint(t, FSAnalyseType.J);
                sendsource_j1.Add(t);
            }
            #endregion

            // The bounds are saved so that widening can be detected after the staged values are
            // folded in.
            double t_fSAxisMaxValue = fSAxisMaxValue1, t_fsAxisMinValue = fsAxisMinValue1;
            double temp = GetMaxYValue(sendsource_k1);
            fSAxisMaxValue1 = temp > fSAxisMaxValue1 ? temp : fSAxisMaxValue1;
            temp = GetMaxYValue(sendsource_d1);
            fSAxisMaxValue1 = temp > fSAxisMaxValue1 ? temp : fSAxisMaxValue1;
            temp = GetMaxYValue(sendsource_j1);
            fSAxisMaxValue1 = temp > fSAxisMaxValue1 ? temp : fSAxisMaxValue1;

            double temp1 = GetMinYValue(sendsource_k1);
            fsAxisMinValue1 = temp1 < fsAxisMinValue1 ? temp1 : fsAxisMinValue1;
            temp1 = GetMinYValue(sendsource_d1);
            fsAxisMinValue1 = temp1 < fsAxisMinValue1 ? temp1 : fsAxisMinValue1;
            temp1 = GetMinYValue(sendsource_j1);
            fsAxisMinValue1 = temp1 < fsAxisMinValue1 ? temp1 : fsAxisMinValue1;

            double _panelHight = ActualHeight - panelTitle.ActualHeight;   //绘图面板的高度

            // A wider range makes BuildKdj redo every point and tick on the new scale; staging is
            // cleared and true makes the drawn layer redraw.
            if (t_fSAxisMaxValue < fSAxisMaxValue1 || t_fsAxisMinValue > fsAxisMinValue1)
            {
                result = true;
                valuePerPiexs = (fSAxisMaxValue1 - fsAxisMinValue1) / _panelHight;
                BuildKdj(sources);//该指标会影响前面数据 全部重新计算
                sendsource_k1.Clear();
                sendsource_d1.Clear();
                sendsource_j1.Clear();
                return result;
            }

            for (int i = 0; i < sendsource_k1.Count; i++)
            {
                sendsource_k1[i].Y = _panelHight - (sendsource_k1[i].Y_value - fsAxisMinValue1) / valuePerPiexs;
            }

            for (int i = 0; i < sendsource_d1.Count; i++)
            {
                sendsource_d1[i].Y = _panelHight - (sendsource_d1[i].Y_value - fsAxisMinValue1) / valuePerPiexs;
            }

            for (int i = 0; i < sendsource_j1.Count; i++)
            {
                sendsource_j1[i].Y = _panelHight - (sendsource_j1[i].Y_value - fsAxisMinValue1) / valuePerPiexs;
            }
            // The last drawn K, D and J points are put at the front of the staging lists so the
            // staged lines start where the drawn lines end. They are inserted after projection, so
            // they keep the Y they got in the last full build.
            if (sendsource_k.Count > 0)
            {
                sendsource_k1.Insert(0, sendsource_k.Last());
                sendsource_d1.Insert(0, sendsource_d.Last());
                sendsource_j1.Insert(0, sendsource_j.Last());
            }
            return result;
        }

        /// <summary>
        /// RSI指标 通过数据坐标换算坐标点
        /// </summary>
        /// <param name="sources"></param>
        private void BuildRsi(List<DataSerise> sources)
        {
            // Builds three RSI lines with the periods in RsiPeriods. A quote whose window has no
            // price movement yields no point, so each line can be shorter than the source and
            // start later.
            int sourcecnt = sources.Count;

            #region RSI6
            List<TrancePoint> rsi_trance1 = ResetIndicatorList(FSAnalyseType.RSI6);
            for (int i = 0; i < sourcecnt; i++)
            {
                // Each point is computed on its own from its window of price changes, so no
                // earlier RSI value is carried forward.
                TrancePoint t = CalculateRsiPoint(i, sources, StockChartGlobalData.RsiPeriods[0]);
                // A null result (first quote or a flat window) is skipped rather than drawn as a
                // value.
                if (t == null)
                    continue;

                CacheSeriesPoint(t, FSAnalyseType.RSI6);
                rsi_trance1.Add(t);
            }
            #endregion

            #region RSI12
            List<TrancePoint> rsi_trance2 = ResetIndicatorList(FSAnalyseType.RSI12);
            for (int i = 0; i < sourcecnt; i++)
            {
                TrancePoint t = CalculateRsiPoint(i, sources, StockChartGlobalData.RsiPeriods[1]);
                if (t == null)
                    continue;

                CacheSeriesPoint(t, FSAnalyseType.RSI12);
                rsi_trance2.Add(t);
            }
            #endregion

            #region RSI24
            List<TrancePoint> rsi_trance3 = ResetIndicatorList(FSAnalyseType.RSI24);
            for (int i = 0; i < sourcecnt; i++)
            {
                TrancePoint t = CalculateRsiPoint(i, sources, StockChartGlobalData.RsiPeriods[2]);
                if (t == null)
                    continue;

                CacheSeriesPoint(t, FSAnalyseType.RSI24);
                rsi_trance3.Add(t);
            }
            #endregion

            fSAxisMaxValue2 = GetMaxYValue(rsi_trance1);
            double temp = GetMaxYValue(rsi_trance2);
            fSAxisMaxValue2 = temp > fSAxisMaxValue2 ? temp : fSAxisMaxValue2;
            temp = GetMaxYValue(rsi_trance3);
            fSAxisMaxValue2 = temp > fSAxisMaxValue2 ? temp : fSAxisMaxValue2;

            fsAxisMinValue2 = GetMinYValue(rsi_trance1);
            temp = GetMinYValue(rsi_trance2);
            fsAxisMinValue2 = temp < fsAxisMinValue2 ? temp : fsAxisMinValue2;
            temp = GetMinYValue(rsi_trance3);
            fsAxisMinValue2 = temp < fsAxisMinValue2 ? temp : fsAxisMinValue2;

            // The three lines share one range and are spread over the full plot height.
            double _panelHight = this.ActualHeight - panelTitle.ActualHeight;   //绘图面板的高度
            valuePerPiexs = (fSAxisMaxValue2 - fsAxisMinValue2) / _panelHight;

            // A zero range skips the projections and ticks and keeps the previous ticks.
            if (valuePerPiexs == 0)
            {
                return;
            }

            for (int i = 0; i < rsi_trance1.Count; i++)
            {
                rsi_trance1[i].Y = _panelHight - (rsi_trance1[i].Y_value - fsAxisMinValue2) / valuePerPiexs;
            }

            for (int i = 0; i < rsi_trance2.Count; i++)
            {
                rsi_trance2[i].Y = _panelHight - (rsi_trance2[i].Y_value - fsAxisMinValue2) / valuePerPiexs;
            }

            for (int i = 0; i < rsi_trance3.Count; i++)
            {
                rsi_trance3[i].Y = _panelHight - (rsi_trance3[i].Y_value - fsAxisMinValue2) / valuePerPiexs;
            }

            #region Y轴刻度
            ScaleTicks.Clear();
            ScalePoints.Clear();

            if (fSAxisMaxValue2 == double.MinValue || fsAxisMinValue2 == double.MaxValue)
            {
                return;
            }
            int yportioncount = Convert.ToInt32(Math.Floor(_panelHight / 25));   //每个Y间距最少25个位置
            double tickSpacing = _panelHight / yportioncount;
            for (int i = 0; i <= yportioncount; i++)
            {
                ScaleTicks.Add(i * tickSpacing);
                if (yportioncount == i)
                    break;
                ScalePoints.Add(new YPoint { X = 0, Y = i * tickSpacing + panelTitle.ActualHeight, Y_value = (_panelHight - tickSpacing * i) * valuePerPiexs + fsAxisMinValue2 });
            }
            MainSeries.YPoints = ScalePoints;
            #endregion
        }

        /// <summary>
        /// RSI指标 追加数据
        /// </summary>
        /// <param name="sources"></param>
        private bool AppendRsi(List<DataSerise> sources)
        {
            bool result = false;
            if (sources.Count == 0)
            {
                return result;
            }

            #region RSI6
            // Each RSI line works out its own resume point from its own drawn count.
            List<TrancePoint> rsi_trance1 = GetIndicatorList(FSAnalyseType.RSI6);
            List<TrancePoint> rsi_trance1_1 = ResetCachedList(FSAnalyseType.RSI6);
            int rsi1_ListCount = rsi_trance1.Count;
            // For example, 50 drawn points and 53 quotes give indices 50 to 52; a negative count
            // stages nothing.
            int iWithRSI1Count = sources.Count - rsi1_ListCount;
            for (int i = 0; i < iWithRSI1Count; i++)
            {
                // The RSI at an index uses only quote values, so points can be computed one at a
                // time from any index.
                TrancePoint t = CalculateRsiPoint(rsi1_ListCount + i, sources, StockChartGlobalData.RsiPeriods[0]);
                if (t == null)
                {
                    continue;
                }

                CacheSeriesPoint(t, FSAnalyseType.RSI6);
                rsi_trance1_1.Add(t);
            }
            #endregion

            #region RSI12
            List<TrancePoint> rsi_trance2 = GetIndicatorList(FSAnalyseType.RSI12);
            List<TrancePoint> rsi_trance2_1 = ResetCachedList(FSAnalyseType.RSI12);
            int rsi2_ListCount = rsi_trance2.Count;
            int iWithRSI2Count = sources.Count - rsi2_ListCount;
            for (int i = 0; i < iWithRSI2Count; i++)
            {
                TrancePoint t = CalculateRsiPoint(rsi2_ListCount + i, sources, StockChartGlobalData.RsiPeriods[1]);
                if (t == null)
                {
                    continue;
                }

                CacheSeriesPoint(t, FSAnalyseType.RSI12);
                rsi_trance2_1.Add(t);
            }
            #endregion

            #region RSI24
            List<TrancePoint> rsi_trance3 = GetIndicatorList(FSAnalyseType.RSI24);
            List<TrancePoint> rsi_trance3_1 = ResetCachedList(FSAnalyseType.RSI24);
            int rsi3_ListCount = rsi_trance3.Count;
            int iWithRSI3Count = sources.Count - rsi3_ListCount;
            for (int i = 0; i < iWithRSI3Count; i++)
            {
                TrancePoint t = CalculateRsiPoint(rsi3_ListCount + i, sources, StockChartGlobalData.RsiPeriods[2]);
                if (t == null)
                {
                    continue;
                }

                CacheSeriesPoint(t, FSAnalyseType.RSI24);
                rsi_trance3_1.Add(t);
            }
            #endregion

            // The bounds are saved before staging widens them; a wider range triggers the full
            // rebuild below.
            double t_fSAxisMaxValue = fSAxisMaxValue2, t_fsAxisMinValue = fsAxisMinValue2;
            double temp = GetMaxYValue(rsi_trance1_1);
            fSAxisMaxValue2 = temp > fSAxisMaxValue2 ? temp : fSAxisMaxValue2;
            temp = GetMaxYValue(rsi_trance2_1);
            fSAxisMaxValue2 = temp > fSAxisMaxValue2 ? temp : fSAxisMaxValue2;
            temp = GetMaxYValue(rsi_trance3_1);
            fSAxisMaxValue2 = temp > fSAxisMaxValue2 ? temp : fSAxisMaxValue2;

            temp = GetMinYValue(rsi_trance1_1);
            fsAxisMinValue2 = temp < fsAxisMinValue2 ? temp : fsAxisMinValue2;
            temp = GetMinYValue(rsi_trance2_1);
            fsAxisMinValue2 = temp < fsAxisMinValue2 ? temp : fsAxisMinValue2;
            temp = GetMinYValue(rsi_trance3_1);
            fsAxisMinValue2 = temp < fsAxisMinValue2 ? temp : fsAxisMinValue2;

            double _panelHight = ActualHeight - panelTitle.ActualHeight;   //绘图面板的高度

            // BuildRsi redoes every line and tick on the new range, staging is cleared, and true
            // makes the drawn layer redraw.
            if (t_fSAxisMaxValue < fSAxisMaxValue2 || t_fsAxisMinValue > fsAxisMinValue2)
            {
                result = true;
                valuePerPiexs = (fSAxisMaxValue2 - fsAxisMinValue2) / _panelHight;
                BuildRsi(sources);//该指标会影响前面数据 全部重新计算
                rsi_trance1_1.Clear();
                rsi_trance2_1.Clear();
                rsi_trance3_1.Clear();
                return result;
            }

            // Without a rescale, staged points are projected with the existing range.
            for (int i = 0; i < rsi_trance1_1.Count; i++)
            {
                rsi_trance1_1[i].Y = _panelHight - (rsi_trance1_1[i].Y_value - fsAxisMinValue2) / valuePerPiexs;
            }

            for (int i = 0; i < rsi_trance2_1.Count; i++)
            {
                rsi_trance2_1[i].Y = _panelHight - (rsi_trance2_1[i].Y_value - fsAxisMinValue2) / valuePerPiexs;
            }

            for (int i = 0; i < rsi_trance3_1.Count; i++)
            {
                rsi_trance3_1[i].Y = _panelHight - (rsi_trance3_1[i].Y_value - fsAxisMinValue2) / valuePerPiexs;
            }
            // The last drawn point of each line is put at the front of its staged line so the two
            // join. This is checked only on the RSI6 line, and the other lines are assumed to have
            // points too.
            if (rsi_trance1.Count > 0)
            {
                rsi_trance1_1.Insert(0, rsi_trance1.Last());
                rsi_trance2_1.Insert(0, rsi_trance2.Last());
                rsi_trance3_1.Insert(0, rsi_trance3.Last());
            }

            #region Y轴刻度
            // Unlike the MACD and KDJ append paths, the ticks are rebuilt on every call, using the
            // current scale and minimum.
            ScaleTicks.Clear();
            ScalePoints.Clear();
            int yportioncount = Convert.ToInt32(Math.Floor(_panelHight / 25));   //每个Y间距最少25个位置
            double tickSpacing = _panelHight / yportioncount;
            for (int i = 0; i <= yportioncount; i++)
            {
                ScaleTicks.Add(i * tickSpacing);
                if (yportioncount == i)
                    break;
                ScalePoints.Add(new YPoint { X = 0, Y = i * tickSpacing + panelTitle.ActualHeight, Y_value = (_panelHight - tickSpacing * i) * valuePerPiexs + fsAxisMinValue2 });
            }
            MainSeries.YPoints = ScalePoints;
            #endregion
            return result;
        }

        /// <summary>
        /// BOLL指标 通过数据坐标换算坐标点
        /// </summary>
        /// <param name="sources"></param>
        private void BuildBoll(List<DataSerise> sources)
        {
            // Builds the BBI middle line, then upper and lower bands around it, and maps all three
            // onto one shared range.
            int cnt = sources.Count;

            #region BBI
            List<TrancePoint> boll_trance = ResetIndicatorList(FSAnalyseType.BBIBOLL);
            for (int i = 0; i < cnt; i++)
            {
                // A BBI point needs 26 quotes (index 25 onward), so the BBI list starts 25 quotes
                // after the source does.
                if (i >= 25)
                {
                    double sum3 = 0;
                    double sum6 = 0;
                    double sum12 = 0;
                    double sum24 = 0;
                    int start = i - 25;
                    // Walks the 26 quotes from i - 25 to i. The branch on the offset j - start
                    // decides which of the four running sums also subtract an older quote, with
                    // sum24 subtracting only once the offset passes 23.
                    for (int j = start; j <= i; j++)
                    {
                        if (j - start <= 2)
                        {
                            sum3 += sources[j].Value;
                            sum6 += sources[j].Value;
                            sum12 += sources[j].Value;
                            sum24 += sources[j].Value;
                        }
                        else if (j - start <= 5)
                        {
                            sum3 += sources[j].Value;
                            sum3 -= sources[j - 3].Value;
                            sum6 += sources[j].Value;
                            sum12 += sources[j].Value;
                            sum24 += sources[j].Value;
                        }
                        else if (j - start <= 11)
                        {
                            sum3 += sources[j].Value;
                            sum3 -= sources[j - 3].Value;
                            sum6 += sources[j].Value;
                            sum6 -= sources[j - 6].Value;
                            sum12 += sources[j].Value;
                            sum24 += sources[j].Value;
                        }
                        else if (j - start <= 23)
                        {
                            sum3 += sources[j].Value;
                            sum3 -= sources[j - 3].Value;
                            sum6 += sources[j].Value;
                            sum6 -= sources[j - 6].Value;
                            sum12 += sources[j].Value;
                            sum12 -= sources[j - 12].Value;
                            sum24 += sources[j].Value;
                        }
                        else
                        {
                            sum3 += sources[j].Value;
                            sum3 -= sources[j - 3].Value;
                            sum6 += sources[j].Value;
                            sum6 -= sources[j - 6].Value;
                            sum12 += sources[j].Value;
                            sum12 -= sources[j - 12].Value;
                            sum24 += sources[j].Value;
                            sum24 -= sources[j - 24].Value;
                        }
                    }
                    double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[i].TimeStamp).X;    //计算当前数据点X值
                    // BBI is the average of the four sums divided by 3, 6, 12 and 24.
                    double bbi = (sum3 / 3 + sum6 / 6 + sum12 / 12 + sum24 / 24) / 4;
                    TrancePoint t = new TrancePoint { X = x, Y_value = bbi, Timestamp = sources[i].TimeStamp };

                    CacheSeriesPoint(t, FSAnalyseType.BBIBOLL);
                    boll_trance.Add(t);
                }
            }
            #endregion

            #region UPR
            // Band index i counts BBI points, not quotes, so each band needs WilliamsPeriods[1]
            // BBI points before it starts.
            List<TrancePoint> upr_trance = ResetIndicatorList(FSAnalyseType.UPR);
            for (int i = 0; i < boll_trance.Count; i++)
            {
                // For example, with a window of 3, BBI values 10, 11 and 12 give an average of 11
                // and squared deviations summing to 2.
                if (i >= StockChartGlobalData.WilliamsPeriods[1])
                {
                    double sum = 0;
                    for (int j = i; j > i - StockChartGlobalData.WilliamsPeriods[1]; j--)
                    {
                        sum += boll_trance[j].Y_value;
                    }
                    double avg = sum / StockChartGlobalData.WilliamsPeriods[1];
                    double variance = 0;
                    for (int j = i; j > i - StockChartGlobalData.WilliamsPeriods[1]; j--)
                    {
                        variance += Math.Pow(boll_trance[j].Y_value - avg, 2);
                    }
                    // The band width is the standard deviation over the window: the square root
                    // of 2 / 3, about 0.816, in the example above.
                    double std = Math.Sqrt(variance / StockChartGlobalData.WilliamsPeriods[1]);
                    // The upper band is BBI plus WilliamsPeriods[0] times that width: 12 + 2 *
                    // 0.816 ≈ 13.63 with a multiplier of 2.
                    double upr = boll_trance[i].Y_value + StockChartGlobalData.WilliamsPeriods[0] * std;
                    TrancePoint t = new TrancePoint { X = boll_trance[i].X, Y_value = upr, Timestamp = boll_trance[i].Timestamp };

                    CacheSeriesPoint(t, FSAnalyseType.UPR);
                    upr_trance.Add(t);
                }
            }
            #endregion

            #region DWN
            // The lower band repeats the same window calculation and subtracts the width instead:
            // 12 - 1.63 ≈ 10.37 in the example.
            List<TrancePoint> dwn_trance = ResetIndicatorList(FSAnalyseType.DWN);
            for (int i = 0; i < boll_trance.Count; i++)
            {
                if (i >= StockChartGlobalData.WilliamsPeriods[1])
                {
                    double sum = 0;
                    for (int j = i; j > i - StockChartGlobalData.WilliamsPeriods[1]; j--)
                    {
                        sum += boll_trance[j].Y_value;
                    }
                    double avg = sum / StockChartGlobalData.WilliamsPeriods[1];
                    double variance = 0;
                    for (int j = i; j > i - StockChartGlobalData.WilliamsPeriods[1]; j--)
                    {
                        variance += Math.Pow(boll_trance[j].Y_value - avg, 2);
                    }
                    double std = Math.Sqrt(variance / StockChartGlobalData.WilliamsPeriods[1]);
                    double dwn = boll_trance[i].Y_value - StockChartGlobalData.WilliamsPeriods[0] * std;
                    TrancePoint t = new TrancePoint { X = boll_trance[i].X, Y_value = dwn, Timestamp = boll_trance[i].Timestamp };

                    CacheSeriesPoint(t, FSAnalyseType.DWN);
                    dwn_trance.Add(t);
                }
            }
            #endregion

            // BBI and both bands share one range so they stay aligned vertically.
            fSAxisMaxValue3 = GetMaxYValue(boll_trance);
            double temp = GetMaxYValue(upr_trance);
            fSAxisMaxValue3 = temp > fSAxisMaxValue3 ? temp : fSAxisMaxValue3;
            temp = GetMaxYValue(dwn_trance);
            fSAxisMaxValue3 = temp > fSAxisMaxValue3 ? temp : fSAxisMaxValue3;

            fsAxisMinValue3 = GetMinYValue(boll_trance);
            double temp1 = GetMinYValue(upr_trance);
            fsAxisMinValue3 = temp1 < fsAxisMinValue3 ? temp1 : fsAxisMinValue3;
            temp1 = GetMinYValue(dwn_trance);
            fsAxisMinValue3 = temp1 < fsAxisMinValue3 ? temp1 : fsAxisMinValue3;

            double _panelHight = ActualHeight - panelTitle.ActualHeight;   //绘图面板的高度
            // The range fills the whole plot height; a zero range skips the projections and ticks
            // and keeps the old ticks.
            valuePerPiexs = (fSAxisMaxValue3 - fsAxisMinValue3) / _panelHight;
            if (valuePerPiexs == 0)
            {
                return;
            }
            for (int i = 0; i < boll_trance.Count; i++)
            {
                boll_trance[i].Y = _panelHight - (boll_trance[i].Y_value - fsAxisMinValue3) / valuePerPiexs;
            }

            for (int i = 0; i < upr_trance.Count; i++)
            {
                upr_trance[i].Y = _panelHight - (upr_trance[i].Y_value - fsAxisMinValue3) / valuePerPiexs;
            }

            for (int i = 0; i < dwn_trance.Count; i++)
            {
                dwn_trance[i].Y = _panelHight - (dwn_trance[i].Y_value - fsAxisMinValue3) / valuePerPiexs;
            }
            #region Y轴刻度
            ScaleTicks.Clear();
            ScalePoints.Clear();

            if (fSAxisMaxValue3 == double.MinValue || fsAxisMinValue3 == double.MaxValue)
            {
                return;
            }
            int yportioncount = Convert.ToInt32(Math.Floor(_panelHight / 25));   //每个Y间距最少25个位置
            double tickSpacing = _panelHight / yportioncount;
            for (int i = 0; i <= yportioncount; i++)
            {
                ScaleTicks.Add(i * tickSpacing);
                if (yportioncount == i)
                    break;
                ScalePoints.Add(new YPoint { X = 0, Y = i * tickSpacing + panelTitle.ActualHeight, Y_value = (_panelHight - tickSpacing * i) * valuePerPiexs + fsAxisMinValue3 });
            }
            MainSeries.YPoints = ScalePoints;
            #endregion
        }

        /// <summary>
        /// BOLL指标 追加数据
        /// </summary>
        /// <param name="sources"></param>
        private bool AppendBoll(List<DataSerise> sources)
        {
            bool result = false;
            if (sources.Count == 0)
            {
                return result;
            }
            // BBI staging resumes by timestamp rather than by count, because BBI points start 25
            // quotes into the series.
            List<TrancePoint> boll_List = GetIndicatorList(FSAnalyseType.BBIBOLL);
            List<TrancePoint> boll_send = ResetCachedList(FSAnalyseType.BBIBOLL);
            int bollCount = boll_List.Count;
            int startIndex = 0;
            // The resume point is the quote just after the last drawn BBI timestamp. If that
            // timestamp is gone, FirstOrDefault gives null, IndexOf returns -1 and the scan starts
            // again from 0.
            if (boll_List.Count > 0)
            {
                DataSerise last = sources.FirstOrDefault(p => p.TimeStamp == boll_List.Last().Timestamp);
                // For example, a last drawn BBI at quote 80 makes BBI staging start at quote 81.
                startIndex = sources.IndexOf(last) + 1;
            }

            #region BBI
            // Each staged BBI uses the same 26-quote sums as BuildBoll, so drawn and staged values
            // agree.
            for (int i = startIndex; i < sources.Count; i++)
            {
                if (i >= 25)
                {
                    double sum3 = 0;
                    double sum6 = 0;
                    double sum12 = 0;
                    double sum24 = 0;
                    int start = i - 25;
                    for (int j = start; j <= i; j++)
                    {
                        if (j - start <= 2)
                        {
                            sum3 += sources[j].Value;
                            sum6 += sources[j].Value;
                            sum12 += sources[j].Value;
                            sum24 += sources[j].Value;
                        }
                        else if (j - start <= 5)
                        {
                            sum3 += sources[j].Value;
                            sum3 -= sources[j - 3].Value;
                            sum6 += sources[j].Value;
                            sum12 += sources[j].Value;
                            sum24 += sources[j].Value;
                        }
                        else if (j - start <= 11)
                        {
                            sum3 += sources[j].Value;
                            sum3 -= sources[j - 3].Value;
                            sum6 += sources[j].Value;
                            sum6 -= sources[j - 6].Value;
                            sum12 += sources[j].Value;
                            sum24 += sources[j].Value;
                        }
                        else if (j - start <= 23)
                        {
                            sum3 += sources[j].Value;
                            sum3 -= sources[j - 3].Value;
                            sum6 += sources[j].Value;
                            sum6 -= sources[j - 6].Value;
                            sum12 += sources[j].Value;
                            sum12 -= sources[j - 12].Value;
                            sum24 += sources[j].Value;
                        }
                        else
                        {
                            sum3 += sources[j].Value;
                            sum3 -= sources[j - 3].Value;
                            sum6 += sources[j].Value;
                            sum6 -= sources[j - 6].Value;
                            sum12 += sources[j].Value;
                            sum12 -= sources[j - 12].Value;
                            sum24 += sources[j].Value;
                            sum24 -= sources[j - 24].Value;
                        }
                    }
                    double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == sources[i].TimeStamp).X;    //计算当前数据点X值
                    double bbi = (sum3 / 3 + sum6 / 6 + sum12 / 12 + sum24 / 24) / 4;
                    TrancePoint t = new TrancePoint { X = x, Y_value = bbi, Timestamp = sources[i].TimeStamp };

                    CacheSeriesPoint(t, FSAnalyseType.BBIBOLL);
                    boll_send.Add(t);
                }
            }
            #endregion

            #region UPR
            List<TrancePoint> upr_trance = GetIndicatorList(FSAnalyseType.UPR);
            List<TrancePoint> upr_send = ResetCachedList(FSAnalyseType.UPR);
            // Here i is a position in the combined BBI sequence, drawn then staged, so band
            // windows can reach back into the drawn points.
            for (int i = bollCount; i < bollCount + boll_send.Count; i++)
            {
                if (i >= StockChartGlobalData.WilliamsPeriods[1])
                {
                    double sum = 0;
                    for (int j = i; j > i - StockChartGlobalData.WilliamsPeriods[1]; j--)
                    {
                        // Window positions below bollCount read drawn BBI values; the rest read
                        // staged ones, shifted by bollCount.
                        if (j < bollCount)
                        {
                            sum += boll_List[j].Y_value;
                        }
                        else
                        {
                            sum += boll_send[j - bollCount].Y_value;
                        }
                    }
                    double avg = sum / StockChartGlobalData.WilliamsPeriods[1];
                    double variance = 0;
                    for (int j = i; j > i - StockChartGlobalData.WilliamsPeriods[1]; j--)
                    {
                        if (j < bollCount)
                        {
                            variance += Math.Pow(boll_List[j].Y_value - avg, 2);
                        }
                        else
                        {
                            variance += Math.Pow(boll_send[j - bollCount].Y_value - avg, 2);
                        }
                    }
                    double std = Math.Sqrt(variance / StockChartGlobalData.WilliamsPeriods[1]);
                    // The staged band point takes its position and timestamp from the staged BBI
                    // at the same combined position.
                    double upr = boll_send[i - bollCount].Y_value + StockChartGlobalData.WilliamsPeriods[0] * std;
                    TrancePoint t = new TrancePoint { X = boll_send[i - bollCount].X, Y_value = upr, Timestamp = boll_send[i - bollCount].Timestamp };

                    CacheSeriesPoint(t, FSAnalyseType.UPR);
                    upr_send.Add(t);
                }
            }
            #endregion

            #region DWN
            List<TrancePoint> dwn_trance = GetIndicatorList(FSAnalyseType.DWN);
            List<TrancePoint> dwn_send = ResetCachedList(FSAnalyseType.DWN);
            // The lower band uses the same combined window, mirroring the upper band.
            for (int i = bollCount; i < bollCount + boll_send.Count; i++)
            {
                if (i >= StockChartGlobalData.WilliamsPeriods[1])
                {
                    double sum = 0;
                    for (int j = i; j > i - StockChartGlobalData.WilliamsPeriods[1]; j--)
                    {
                        if (j < bollCount)
                        {
                            sum += boll_List[j].Y_value;
                        }
                        else
                        {
                            sum += boll_send[j - bollCount].Y_value;
                        }
                    }
                    double avg = sum / StockChartGlobalData.WilliamsPeriods[1];
                    double variance = 0;
                    for (int j = i; j > i - StockChartGlobalData.WilliamsPeriods[1]; j--)
                    {
                        if (j < bollCount)
                        {
                            variance += Math.Pow(boll_List[j].Y_value - avg, 2);
                        }
                        else
                        {
                            variance += Math.Pow(boll_send[j - bollCount].Y_value - avg, 2);
                        }
                    }
                    double std = Math.Sqrt(variance / StockChartGlobalData.WilliamsPeriods[1]);
                    double dwn = boll_send[i - bollCount].Y_value - StockChartGlobalData.WilliamsPeriods[0] * std;
                    TrancePoint t = new TrancePoint { X = boll_send[i - bollCount].X, Y_value = dwn, Timestamp = boll_send[i - bollCount].Timestamp };

                    CacheSeriesPoint(t, FSAnalyseType.DWN);
                    dwn_send.Add(t);
                }
            }
            #endregion

            double t_fSAxisMaxValue = fSAxisMaxValue3, t_fsAxisMinValue = fsAxisMinValue3;
            double temp = GetMaxYValue(boll_send);
            fSAxisMaxValue3 = temp > fSAxisMaxValue3 ? temp : fSAxisMaxValue3;
            temp = GetMaxYValue(upr_send);
            fSAxisMaxValue3 = temp > fSAxisMaxValue3 ? temp : fSAxisMaxValue3;
            temp = GetMaxYValue(dwn_send);
            fSAxisMaxValue3 = temp > fSAxisMaxValue3 ? temp : fSAxisMaxValue3;

            double temp1 = GetMinYValue(boll_send);
            fsAxisMinValue3 = temp1 < fsAxisMinValue3 ? temp1 : fsAxisMinValue3;
            temp1 = GetMinYValue(upr_send);
            fsAxisMinValue3 = temp1 < fsAxisMinValue3 ? temp1 : fsAxisMinValue3;
            temp1 = GetMinYValue(dwn_send);
            fsAxisMinValue3 = temp1 < fsAxisMinValue3 ? temp1 : fsAxisMinValue3;

            double _panelHight = ActualHeight - panelTitle.ActualHeight;   //绘图面板的高度

            // A wider range makes BuildBoll redo everything on the new scale; staging is cleared
            // and true makes the drawn layer redraw.
            if (t_fSAxisMaxValue < fSAxisMaxValue3 || t_fsAxisMinValue > fsAxisMinValue3)
            {
                result = true;
                valuePerPiexs = (fSAxisMaxValue3 - fsAxisMinValue3) / _panelHight;
                BuildBoll(sources);//该指标会影响前面数据 全部重新计算
                boll_send.Clear();
                upr_send.Clear();
                dwn_send.Clear();
                return result;
            }

            for (int i = 0; i < boll_send.Count; i++)
            {
                boll_send[i].Y = _panelHight - (boll_send[i].Y_value - fsAxisMinValue3) / valuePerPiexs;
            }

            for (int i = 0; i < upr_send.Count; i++)
            {
                upr_send[i].Y = _panelHight - (upr_send[i].Y_value - fsAxisMinValue3) / valuePerPiexs;
            }

            for (int i = 0; i < dwn_send.Count; i++)
            {
                dwn_send[i].Y = _panelHight - (dwn_send[i].Y_value - fsAxisMinValue3) / valuePerPiexs;
            }
            // Each staged line gets the last drawn point of its own line at the front, so lines
            // join even though the bands start later than BBI.
            if (boll_List.Count > 0)
            {
                boll_send.Insert(0, boll_List.Last());
            }
            if (upr_trance.Count > 0)
            {
                upr_send.Insert(0, upr_trance.Last());
            }
            if (dwn_trance.Count > 0)
            {
                dwn_send.Insert(0, dwn_trance.Last());
            }

            #region Y轴刻度
            // The ticks are rebuilt on every call with the current scale and minimum, as in
            // AppendRsi.
            ScaleTicks.Clear();
            ScalePoints.Clear();
            int yportioncount = Convert.ToInt32(Math.Floor(_panelHight / 25));   //每个Y间距最少25个位置
            double tickSpacing = _panelHight / yportioncount;
            for (int i = 0; i <= yportioncount; i++)
            {
                ScaleTicks.Add(i * tickSpacing);
                if (yportioncount == i)
                    break;
                ScalePoints.Add(new YPoint { X = 0, Y = i * tickSpacing + panelTitle.ActualHeight, Y_value = (_panelHight - tickSpacing * i) * valuePerPiexs + fsAxisMinValue3 });
            }
            MainSeries.YPoints = ScalePoints;
            #endregion
            return result;
        }

        /// <summary>
        /// 求公共点方法 rsi
        /// </summary>
        /// <param name="curIndex"></param>
        /// <param name="lastPricePointlist"></param>
        /// <param name="n">n天</param>
        /// <returns></returns>
        private TrancePoint CalculateRsiPoint(int curIndex, List<DataSerise> lastPricePointlist, int n)
        {
            // U sums the price rises in the window and D sums every change as an absolute value,
            // so the result U / D * 100 always lies between 0 and 100.
            double U = 0;
            double D = 0;
            // With at least n earlier quotes, the window is the last n changes ending at curIndex.
            if (curIndex >= n)
            {
                for (int j = curIndex; j > curIndex - n; j--)
                {
                    double change = lastPricePointlist[j].Value - lastPricePointlist[j - 1].Value;
                    U += change > 0 ? change : 0;
                    D += Math.Abs(change);
                }
            }
            else
            {
                // Near the start, every change since quote 0 is used. For example, prices 10, 11,
                // 10.5 and 11 at index 3 give changes +1, -0.5 and +0.5, so U is 1.5, D is 2 and
                // RSI is 75.
                for (int j = curIndex; j > 0; j--)
                {
                    double change = lastPricePointlist[j].Value - lastPricePointlist[j - 1].Value;
                    U += change > 0 ? change : 0;
                    D += Math.Abs(change);
                }
            }

            // No movement (index 0 or a flat window) gives null, and callers skip that index.
            if (D == 0)
            {
                return null;
            }

            double x = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == lastPricePointlist[curIndex].TimeStamp).X;    //计算当前数据点X值
            // X comes from the exact timestamp match in XPoints, like every other indicator point.
            return new TrancePoint { Y_value = U / D * 100, X = x, Timestamp = lastPricePointlist[curIndex].TimeStamp };
        }

        /// <summary>
        /// 存入指标点字典，同一时间的点仅更新数值
        /// </summary>
        /// <param name="trance"></param>
        /// <param name="fSAnalyseType"></param>
        private void CacheSeriesPoint(TrancePoint trance, FSAnalyseType fSAnalyseType)
        {
            // SeriesCache keeps one point per timestamp for each indicator and survives Build and
            // Append calls; only ClearAllPoints empties it. Each lookup is a linear search.
            if (SeriesCache.ContainsKey(fSAnalyseType))
            {
                List<TrancePoint> source = SeriesCache[fSAnalyseType];
                TrancePoint existTrace = source.FirstOrDefault(p => p.Timestamp == trance.Timestamp);
                if (existTrace == null)
                {
                    source.Add(trance);
                    return;
                }
                // A repeated timestamp updates only Y_value; the point cached first keeps its X
                // and Y.
                existTrace.Y_value = trance.Y_value;    //仅仅更新数值
                return;
            }
            // The first point for an indicator creates its list.
            SeriesCache.Add(fSAnalyseType, new List<TrancePoint>() { trance });
        }

        /// <summary>
        /// 执行X坐标更新
        /// </summary>
        private void UpdateXCoordinates()
        {
            // Holds the plot X of each labelled axis time, in the same order as canvas.XAxisTimes.
            XCoordinates.Clear();
            int cnt = canvas.XAxisTimes.Count;
            for (int i = 0; i < cnt; i++)
            {
                // Every axis time must be present in XPoints, since X is read straight from the
                // match.
                double xpoint = canvas.XPoints.FirstOrDefault(p => p.XTimeStamp == canvas.XAxisTimes[i]).X;
                XCoordinates.Add(xpoint);
            }
        }

        /// <summary>
        /// 生成X轴时间点数据
        /// </summary>
        private void BuildTrendPoints()
        {
            // Moves the axis-time positions into canvas coordinates by adding the left axis width;
            // the indices line up with XAxisTimes.
            canvas.TrendPoints.Clear();
            for (int i = 0; i < XCoordinates.Count; i++)
            {
                canvas.TrendPoints.Add(new TrancePoint { X = XCoordinates[i] + MainSeries.ActualWidth, Timestamp = canvas.XAxisTimes[i] });
            }
        }

        /// <summary>
        /// 根据鼠标位置更新Y轴数值标签
        /// </summary>
        /// <param name="point"></param>
        internal void UpdateYAxisLabel(double point)
        {
            // Reverses the price mapping for a vertical position measured in this panel's
            // coordinates: the distance from mid-plot times valuePerPiexs, added to baseValue.
            double rectHeight = this.ActualHeight - panelTitle.ActualHeight;
            // For example, ActualHeight 425 with a 25-pixel title gives a 400-pixel plot; a
            // position of 125 gives (425 - 125 - 200) * valuePerPiexs + baseValue, which is
            // baseValue + 100 * valuePerPiexs. The format string comes from the resource table.
            canvas.YAxisLabel.Content = ((this.ActualHeight - point - rectHeight / 2) * valuePerPiexs + baseValue).ToString(ResourceStrings.StringTable.hvPhgBd84e(280));
        }

        /// <summary>
        /// 执行X坐标更新
        /// </summary>
        internal void BuildXAxisPoints()
        {
            // The shared table is rebuilt from scratch; every panel's point lookup depends on it.
            canvas.XPoints.Clear();
            // The time options are spread evenly across the plot width between the two axes, the
            // first at 0 and the last at the right edge. For example, a 600-pixel plot with 241
            // options gives 2.5 pixels between them.
            double _x = (this.ActualWidth - MainSeries.ActualWidth - RightSeries.ActualWidth) / (canvas.DateTimeOptions.Count - 1);
            int j2 = canvas.DateTimeOptions.Count;
            for (int i = 0; i < j2; i++)
            {
                canvas.XPoints.Add(new XPoint { X = _x * i, XTimeStamp = canvas.DateTimeOptions[i] });
            }
        }
        #endregion
    }
    #endregion
}
