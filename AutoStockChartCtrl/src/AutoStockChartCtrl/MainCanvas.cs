/*
 * Hosts an intraday chart on a WPF Canvas. Callers append time-stamped values into named series
 * lists, add ChartPanel children, and call InitialCtrl, which stacks the panels above an X_Axis
 * using height fractions of the space left over. The crosshair moves over the shared ChartPoints
 * list: the mouse snaps it to the point with the nearest X, and the Left and Right keys step an
 * index through the list. Each move updates the time and price labels, the InfoPanel overlay and
 * every panel title for the chosen timestamp, then raises HairCrossChange. A left click toggles
 * the crosshair and overlay and takes keyboard focus, and each resize runs the layout again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.ComponentModel;

namespace AutoStockChartCtrl
{

    /// <summary>
    /// Also serves as the binding source for the brush dependency properties below: the crosshair
    /// lines and both floating labels bind to them by property name, so assigning a brush restyles
    /// them without another layout pass.
    /// </summary>
    public class MainCanvas : Canvas
    {
        private int _m_multeDay;

        /// <summary>
        /// A plain CLR property, not a dependency property. When it is above 1 the time label shows
        /// month, day and hour instead of hour and minute, both while the mouse moves and when the
        /// crosshair is placed from a point.
        /// </summary>
        public int m_multeDay
        {
            get { return _m_multeDay; }
            set { _m_multeDay = value; }
        }

        /// <summary>
        /// Grows with each AppendDateTimeOption call, in call order, with no sorting or removal of
        /// duplicates.
        /// </summary>
        internal List<DateTime> DateTimeOptions = new List<DateTime>();
        /// <summary>
        /// Maps a group name to a series list. The three built-in lists below are entered under
        /// every group name first used with them, so several keys can hold references to the same
        /// list. Extra groups get a list of their own.
        /// </summary>
        internal Dictionary<string, List<DataSerise>> GroupSeries = new Dictionary<string, List<DataSerise>>();
        internal List<DataSerise> VolumeSeries = new List<DataSerise>();
        internal List<DataSerise> LastPriceSeries = new List<DataSerise>();
        internal List<DataSerise> AveragePriceSeries = new List<DataSerise>();
        internal List<DateTime> XAxisTimes = new List<DateTime>();
        internal List<TrancePoint> TrendPoints = new List<TrancePoint>();
        /// <summary>
        /// The points the crosshair moves over, indexed by hairCrossCursorID. ChangeTimeStampID
        /// treats the first and last entries as the earliest and latest times, so the list is
        /// expected in time order. SetCrossHairPosition looks entries up by exact timestamp.
        /// </summary>
        internal List<TrancePoint> ChartPoints = new List<TrancePoint>();
        internal List<XPoint> XPoints = new List<XPoint>();

        /// <summary>
        /// Always appends to VolumeSeries, whatever groupName is. The key is added only when it is
        /// missing, and it then points at the shared list. Example: calls with "A" and then "B" put
        /// both values in VolumeSeries, and both keys map to that one list. If "B" already mapped
        /// to an extra list, the value still lands in VolumeSeries while "B" keeps pointing at the
        /// extra list.
        /// </summary>
        public void AppendVolumeValue(string groupName, DateTime timeStamp, double volume, string infoPanelValue)
        {
            VolumeSeries.Add(new DataSerise { GroupName = groupName, TimeStamp = timeStamp, Value = volume, InfoPanelValue = infoPanelValue });
            if (!GroupSeries.ContainsKey(groupName))
            {
                GroupSeries.Add(groupName, VolumeSeries);
            }
        }

        /// <summary>
        /// Same pattern as AppendVolumeValue, but for LastPriceSeries. The parameter named volume
        /// carries the price value.
        /// </summary>
        public void AppendLastPriceValue(string groupName, DateTime timeStamp, double volume, string infoPanelValue)
        {
            LastPriceSeries.Add(new DataSerise { GroupName = groupName, TimeStamp = timeStamp, Value = volume, InfoPanelValue = infoPanelValue });
            if (!GroupSeries.ContainsKey(groupName))
            {
                GroupSeries.Add(groupName, LastPriceSeries);
            }
        }

        /// <summary>
        /// Same pattern as AppendVolumeValue, but for AveragePriceSeries. The value passed as
        /// volume is stored as the average price.
        /// </summary>
        public void AppendAveragePriceValue(string groupName, DateTime timeStamp, double volume, string infoPanelValue)
        {
            AveragePriceSeries.Add(new DataSerise { GroupName = groupName, TimeStamp = timeStamp, Value = volume, InfoPanelValue = infoPanelValue });
            if (!GroupSeries.ContainsKey(groupName))
            {
                GroupSeries.Add(groupName, AveragePriceSeries);
            }
        }

        /// <summary>
        /// Creates the group's list on first use, and later calls with that name append to whatever
        /// list the key holds. If the name was first used with a built-in append, that list is a
        /// built-in series list, so the extra value joins it.
        /// </summary>
        public void AppendExtraValue(string groupName, DateTime timeStamp, double volume, string infoPanelValue)
        {
            List<DataSerise> series;
            if (!GroupSeries.ContainsKey(groupName))
            {
                series = new List<DataSerise>();
                GroupSeries.Add(groupName, series);
            }
            else
            {
                series = GroupSeries[groupName];
            }
            series.Add(new DataSerise { GroupName = groupName, TimeStamp = timeStamp, Value = volume, InfoPanelValue = infoPanelValue });
        }

        /// <summary>
        /// The range is inclusive at both ends: with 09:30 to 09:35, points stamped 09:30 and 09:35
        /// are both removed. Each list is walked through a copy, because removing from a List while
        /// enumerating it throws InvalidOperationException. A list reachable under two keys is
        /// scanned twice, and the second pass finds nothing left in range.
        /// </summary>
        public void DeleteTimestampsRange(DateTime startTime, DateTime endTime)
        {
            foreach (var group in GroupSeries)
            {
                foreach (var item in new List<DataSerise>(group.Value))
                {
                    if (startTime <= item.TimeStamp && item.TimeStamp <= endTime)
                    {
                        group.Value.Remove(item);
                    }
                }
            }
            // Panels hold their own data, so they are pruned separately after the shared lists.
            DeleteTimestampsInAllPanels(startTime, endTime);
        }

        public void SupplySerisePointList()
        {
        }

        /// <summary>
        /// Appended in call order, with nothing sorted or de-duplicated here.
        /// </summary>
        public void AppendXAxisValue(DateTime datetime)
        {
            XAxisTimes.Add(datetime);
        }

        public void AppendDateTimeOption(DateTime dt)
        {
            DateTimeOptions.Add(dt);
        }

        /// <summary>
        /// Empties every data list, including the built-in series lists that GroupSeries
        /// referenced. Chart panels, overlay elements and hairCrossCursorID are kept. The crosshair
        /// handlers skip drawing while ChartPoints is empty.
        /// </summary>
        public void ClearStockChartData()
        {
            GroupSeries.Clear();
            VolumeSeries.Clear();
            LastPriceSeries.Clear();
            AveragePriceSeries.Clear();
            XAxisTimes.Clear();
            TrendPoints.Clear();
            ChartPoints.Clear();
            DateTimeOptions.Clear();
            XPoints.Clear();
        }

        #region DependencyProperty
        public static readonly DependencyProperty YAxisBackgroundBrushProperty;
        public static readonly DependencyProperty YAxisUpForegroundBrushProperty;
        public static readonly DependencyProperty YAxisFlatForegroundBrushProperty;
        public static readonly DependencyProperty YAxisDownForegroundBrushProperty;
        public static readonly DependencyProperty XAxisForegroundProperty;
        public static readonly DependencyProperty XAxisBackgroundBrushProperty;
        public static readonly DependencyProperty ChartPanelTitleBackgroundProperty;
        public static readonly DependencyProperty PanelTitleBorderBrushProperty;
        public static readonly DependencyProperty ChartPanelBackgroundBrushProperty;
        public static readonly DependencyProperty GridLineForegroundBrushProperty;
        public static readonly DependencyProperty LastPriceForegroundBrushProperty;
        public static readonly DependencyProperty AveragePriceForegroundBrushProperty;
        public static readonly DependencyProperty GradientBackgroundBrushProperty;
        public static readonly DependencyProperty VolumnPanelUpForegroundBrushProperty;
        public static readonly DependencyProperty VolumnPanelFlatForegroundBrushProperty;
        public static readonly DependencyProperty VolumnPanelDownForegroundBrushProperty;
        public static readonly DependencyProperty InfoPanelUpForegroundBrushProperty;
        public static readonly DependencyProperty InfoPanelFlatForegroundBrushProperty;
        public static readonly DependencyProperty InfoPanelDownForegroundBrushProperty;
        public static readonly DependencyProperty InfoPanelBackgroundBrushProperty;
        public static readonly DependencyProperty InfoPanelVolumnForegroundBrushProperty;
        public static readonly DependencyProperty InfoPanelTimeForegroundBrushProperty;
        public static readonly DependencyProperty InfoPanelTitleForegroundBrushProperty;
        public static readonly DependencyProperty InfoPanelBorderBrushProperty;
        public static readonly DependencyProperty HairCrossLineBrushProperty;
        public static readonly DependencyProperty InfoTextForegroundProperty;
        public static readonly DependencyProperty InfoTextBackgroundProperty;
        public static readonly DependencyProperty InfoPanelColorProperty;
        public static readonly DependencyProperty EveryPanelborderColorProperty;
        public static readonly DependencyProperty ChartUpColorProperty;
        public static readonly DependencyProperty ChartDownColorProperty;
        public static readonly DependencyProperty ChartFlatColorProperty;
        public static readonly DependencyProperty ChartValueColorProperty;
        public static readonly DependencyProperty ForegroundValueProperty;
        public static readonly DependencyProperty BackBrushValueProperty;
        public static readonly DependencyProperty ChartHostCtrlBorderBrushProperty;
        public static readonly DependencyProperty InfoPanelGroundColorProperty;
        /// <summary>
        /// Every brush is registered with a null default, so the crosshair lines draw no stroke
        /// until HairCrossLineBrush is set. The registered name is what XAML and the bindings in
        /// InitialCtrl resolve.
        /// </summary>
        static MainCanvas()
        {
            YAxisBackgroundBrushProperty = DependencyProperty.Register("YAxisBackgroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            YAxisUpForegroundBrushProperty = DependencyProperty.Register("YAxisUpForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            YAxisFlatForegroundBrushProperty = DependencyProperty.Register("YAxisFlatForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            YAxisDownForegroundBrushProperty = DependencyProperty.Register("YAxisDownForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            XAxisForegroundProperty = DependencyProperty.Register("XAxisForeground", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            XAxisBackgroundBrushProperty = DependencyProperty.Register("XAxisBackgroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            ChartPanelTitleBackgroundProperty = DependencyProperty.Register("ChartPanelTitleBackground", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            PanelTitleBorderBrushProperty = DependencyProperty.Register("PanelTitleBorderBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            ChartPanelBackgroundBrushProperty = DependencyProperty.Register("ChartPanelBackgroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            GridLineForegroundBrushProperty = DependencyProperty.Register("GridLineForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            LastPriceForegroundBrushProperty = DependencyProperty.Register("LastPriceForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            AveragePriceForegroundBrushProperty = DependencyProperty.Register("AveragePriceForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            GradientBackgroundBrushProperty = DependencyProperty.Register("GradientBackgroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            // Registered as VolumnPanelUpForeground, without the Brush suffix. This matches the
            // wrapper property name below, so a binding path or XAML attribute must use that name.
            VolumnPanelUpForegroundBrushProperty = DependencyProperty.Register("VolumnPanelUpForeground", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            VolumnPanelFlatForegroundBrushProperty = DependencyProperty.Register("VolumnPanelFlatForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            VolumnPanelDownForegroundBrushProperty = DependencyProperty.Register("VolumnPanelDownForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoPanelUpForegroundBrushProperty = DependencyProperty.Register("InfoPanelUpForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoPanelFlatForegroundBrushProperty = DependencyProperty.Register("InfoPanelFlatForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoPanelDownForegroundBrushProperty = DependencyProperty.Register("InfoPanelDownForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoPanelBackgroundBrushProperty = DependencyProperty.Register("InfoPanelBackgroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoPanelVolumnForegroundBrushProperty = DependencyProperty.Register("InfoPanelVolumnForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoPanelTimeForegroundBrushProperty = DependencyProperty.Register("InfoPanelTimeForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoPanelTitleForegroundBrushProperty = DependencyProperty.Register("InfoPanelTitleForegroundBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoPanelBorderBrushProperty = DependencyProperty.Register("InfoPanelBorderBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            HairCrossLineBrushProperty = DependencyProperty.Register("HairCrossLineBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoTextForegroundProperty = DependencyProperty.Register("InfoTextForeground", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoTextBackgroundProperty = DependencyProperty.Register("InfoTextBackground", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoPanelColorProperty = DependencyProperty.Register("InfoPanelColor", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            EveryPanelborderColorProperty = DependencyProperty.Register("EveryPanelborderColor", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            ChartUpColorProperty = DependencyProperty.Register("ChartUpColor", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            ChartDownColorProperty = DependencyProperty.Register("ChartDownColor", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            ChartFlatColorProperty = DependencyProperty.Register("ChartFlatColor", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            ChartValueColorProperty = DependencyProperty.Register("ChartValueColor", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            ForegroundValueProperty = DependencyProperty.Register("ForegroundValue", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            BackBrushValueProperty = DependencyProperty.Register("BackBrushValue", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            ChartHostCtrlBorderBrushProperty = DependencyProperty.Register("ChartHostCtrlBorderBrush", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
            InfoPanelGroundColorProperty = DependencyProperty.Register("InfoPanelGroundColor", typeof(SolidColorBrush), typeof(MainCanvas), new UIPropertyMetadata(null));
        }

        #region YAxisBackgroundBrushInfo
        [Description("获取或设置Y轴背景的画刷。")]
        [Browsable(true)]
        public SolidColorBrush YAxisBackgroundBrush
        {
            // The wrappers only call GetValue and SetValue. Values set through XAML, styles or
            // bindings go straight to the dependency property without passing through these
            // accessors, so any reaction to a change belongs in property metadata.
            get { return (SolidColorBrush)GetValue(YAxisBackgroundBrushProperty); }
            set { SetValue(YAxisBackgroundBrushProperty, value); }
        }
        #endregion

        #region YAxisBackgroundBrushInfo
        [Description("获取或设置Y轴背景的画刷。")]
        [Browsable(true)]
        public SolidColorBrush YAxisUpForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(YAxisUpForegroundBrushProperty); }
            set { SetValue(YAxisUpForegroundBrushProperty, value); }
        }
        #endregion
        #region YAxisFlatForegroundBrushInfo
        [Description("获取或设置Y轴基线前景色。")]
        [Browsable(true)]
        public SolidColorBrush YAxisFlatForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(YAxisFlatForegroundBrushProperty); }
            set { SetValue(YAxisFlatForegroundBrushProperty, value); }
        }
        #endregion

        #region YAxisDownForegroundBrushInfo
        [Description("获取或设置Y轴跌前景色。")]
        [Browsable(true)]
        public SolidColorBrush YAxisDownForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(YAxisDownForegroundBrushProperty); }
            set { SetValue(YAxisDownForegroundBrushProperty, value); }
        }
        #endregion

        #region XAxisForegroundInfo
        [Description("获取或设置X轴前景色。")]
        [Browsable(true)]
        public SolidColorBrush XAxisForeground
        {
            get { return (SolidColorBrush)GetValue(XAxisForegroundProperty); }
            set { SetValue(XAxisForegroundProperty, value); }
        }
        #endregion
        #region XAxisBackgroundBrushInfo
        [Description("获取或设置X轴背景色。")]
        [Browsable(true)]
        public SolidColorBrush XAxisBackgroundBrush
        {
            get { return (SolidColorBrush)GetValue(XAxisBackgroundBrushProperty); }
            set { SetValue(XAxisBackgroundBrushProperty, value); }
        }

        #endregion
        #region ChartPanelTitleBackground

        [Description("获取或设置chartpanel标题栏背景色。")]
        [Browsable(true)]
        public SolidColorBrush ChartPanelTitleBackground
        {
            get { return (SolidColorBrush)GetValue(ChartPanelTitleBackgroundProperty); }
            set { SetValue(ChartPanelTitleBackgroundProperty, value); }
        }

        #endregion
        #region PanelTitleBorderBrushInfo

        [Description("获取或设置chartpanel标题栏边框色。")]
        [Browsable(true)]
        public SolidColorBrush PanelTitleBorderBrush
        {
            get { return (SolidColorBrush)GetValue(PanelTitleBorderBrushProperty); }
            set { SetValue(PanelTitleBorderBrushProperty, value); }
        }

        #endregion
        #region ChartPanelBackgroundBrushInfo
        [Description("获取或设置chartpanel背景色。")]
        [Browsable(true)]
        public SolidColorBrush ChartPanelBackgroundBrush
        {
            get { return (SolidColorBrush)GetValue(ChartPanelBackgroundBrushProperty); }
            set { SetValue(ChartPanelBackgroundBrushProperty, value); }
        }
        #endregion
        #region GridLineForegroundBrushInfo
        [Description("获取或设置网格线前景色。")]
        [Browsable(true)]
        public SolidColorBrush GridLineForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(GridLineForegroundBrushProperty); }
            set { SetValue(GridLineForegroundBrushProperty, value); }
        }
        #endregion
        #region LastPriceForegroundBrushInfo
        [Description("最新价前景色。")]
        [Browsable(true)]
        public SolidColorBrush LastPriceForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(LastPriceForegroundBrushProperty); }
            set { SetValue(LastPriceForegroundBrushProperty, value); }
        }
        #endregion
        #region AveragePriceForegroundBrushInfo
        [Description("均价前景色。")]
        [Browsable(true)]
        public SolidColorBrush AveragePriceForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(AveragePriceForegroundBrushProperty); }
            set { SetValue(AveragePriceForegroundBrushProperty, value); }
        }
        #endregion
        #region GradientBackgroundBrushInfo
        [Description("渐变背景色。")]
        [Browsable(true)]
        public SolidColorBrush GradientBackgroundBrush
        {
            get { return (SolidColorBrush)GetValue(GradientBackgroundBrushProperty); }
            set { SetValue(GradientBackgroundBrushProperty, value); }
        }
        #endregion
        #region VolumnPanelBackgroundBrushInfo
        [Description("获取或设置VolumnPanel背景的画刷。")]
        [Browsable(true)]
        public SolidColorBrush VolumnPanelUpForeground
        {
            get { return (SolidColorBrush)GetValue(VolumnPanelUpForegroundBrushProperty); }
            set { SetValue(VolumnPanelUpForegroundBrushProperty, value); }
        }
        #endregion
        #region VolumnPanelFlatForegroundBrushInfo
        [Description("获取或设置VolumnPanel平前景色。")]
        [Browsable(true)]
        public SolidColorBrush VolumnPanelFlatForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(VolumnPanelFlatForegroundBrushProperty); }
            set { SetValue(VolumnPanelFlatForegroundBrushProperty, value); }
        }
        #endregion

        #region VolumnPanelDownForegroundBrushInfo
        [Description("获取或设置VolumnPanel跌前景色。")]
        [Browsable(true)]
        public SolidColorBrush VolumnPanelDownForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(VolumnPanelDownForegroundBrushProperty); }
            set { SetValue(VolumnPanelDownForegroundBrushProperty, value); }
        }
        #endregion

        #region InfoPanelUpForegroundBrushInfo
        [Description("获取或设置InfoPanel涨前景色。")]
        [Browsable(true)]
        public SolidColorBrush InfoPanelUpForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(InfoPanelUpForegroundBrushProperty); }
            set { SetValue(InfoPanelUpForegroundBrushProperty, value); }
        }
        #endregion
        #region InfoPanelFlatForegroundBrushInfo
        [Description("获取或设置InfoPanel平前景色。")]
        [Browsable(true)]
        public SolidColorBrush InfoPanelFlatForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(InfoPanelFlatForegroundBrushProperty); }
            set { SetValue(InfoPanelFlatForegroundBrushProperty, value); }
        }
        #endregion
        #region InfoPanelDownForegroundBrushInfo
        [Description("获取或设置InfoPanel跌前景色。")]
        [Browsable(true)]
        public SolidColorBrush InfoPanelDownForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(InfoPanelDownForegroundBrushProperty); }
            set { SetValue(InfoPanelDownForegroundBrushProperty, value); }
        }
        #endregion

        #region InfoPanelBackgroundBrushInfo
        [Description("获取或设置InfoPanel背景色。")]
        [Browsable(true)]
        public SolidColorBrush InfoPanelBackgroundBrush
        {
            get { return (SolidColorBrush)GetValue(InfoPanelBackgroundBrushProperty); }
            set { SetValue(InfoPanelBackgroundBrushProperty, value); }
        }
        #endregion

        #region InfoPanelVolumnForegroundBrushInfo
        [Description("获取或设置InfoPanel数量前景色。")]
        [Browsable(true)]
        public SolidColorBrush InfoPanelVolumnForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(InfoPanelVolumnForegroundBrushProperty); }
            set { SetValue(InfoPanelVolumnForegroundBrushProperty, value); }
        }
        #endregion
        #region InfoPanelTimeForegroundBrushInfo
        [Description("获取或设置InfoPanel时间前景色。")]
        [Browsable(true)]
        public SolidColorBrush InfoPanelTimeForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(InfoPanelTimeForegroundBrushProperty); }
            set { SetValue(InfoPanelTimeForegroundBrushProperty, value); }
        }
        #endregion
        #region InfoPanelTitleForegroundBrushInfo
        [Description("获取或设置InfoPanel标题前景色。")]
        [Browsable(true)]
        public SolidColorBrush InfoPanelTitleForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(InfoPanelTitleForegroundBrushProperty); }
            set { SetValue(InfoPanelTitleForegroundBrushProperty, value); }
        }
        #endregion

        #region InfoPanelBorderBrushInfo
        [Description("获取或设置InfoPane边框色。")]
        [Browsable(true)]
        public SolidColorBrush InfoPanelBorderBrush
        {
            get { return (SolidColorBrush)GetValue(InfoPanelBorderBrushProperty); }
            set { SetValue(InfoPanelBorderBrushProperty, value); }
        }
        #endregion
        #region HairCrossLineBrushInfo
        /// <summary>
        /// Bound by name as the Stroke of both crosshair lines in InitialCtrl.
        /// </summary>
        [Description("获取或设置十字线前景色。")]
        [Browsable(true)]
        public SolidColorBrush HairCrossLineBrush
        {
            get { return (SolidColorBrush)GetValue(HairCrossLineBrushProperty); }
            set { SetValue(HairCrossLineBrushProperty, value); }
        }
        #endregion
        #region InfoTextForegroundInfo
        /// <summary>
        /// Bound as the Foreground of both YAxisLabel and TimeLabel in InitialCtrl.
        /// </summary>
        [Description("获取或设置浮动文本框前景色。")]
        [Browsable(true)]
        public SolidColorBrush InfoTextForeground
        {
            get { return (SolidColorBrush)GetValue(InfoTextForegroundProperty); }
            set { SetValue(InfoTextForegroundProperty, value); }
        }
        #endregion
        #region InfoTextBackgroundInfo
        /// <summary>
        /// Bound as the Background of both YAxisLabel and TimeLabel in InitialCtrl.
        /// </summary>
        [Description("获取或设置浮动文本框背景色。")]
        [Browsable(true)]
        public SolidColorBrush InfoTextBackground
        {
            get { return (SolidColorBrush)GetValue(InfoTextBackgroundProperty); }
            set { SetValue(InfoTextBackgroundProperty, value); }
        }
        #endregion
        #region InfoPanelColor
        [Description("面板标题栏、坐标轴的背景色。")]
        [Browsable(true)]
        public SolidColorBrush InfoPanelColor
        {
            get { return (SolidColorBrush)GetValue(InfoPanelColorProperty); }
            set { SetValue(InfoPanelColorProperty, value); }
        }
        #endregion
        #region EveryPanelborderColor
        [Description("面板标题栏边框色。")]
        [Browsable(true)]
        public SolidColorBrush EveryPanelborderColor
        {
            get { return (SolidColorBrush)GetValue(EveryPanelborderColorProperty); }
            set { SetValue(EveryPanelborderColorProperty, value); }
        }
        #endregion
        #region ChartUpColor
        [Description("Y轴刻度涨前景色。")]
        [Browsable(true)]
        public SolidColorBrush ChartUpColor
        {
            get { return (SolidColorBrush)GetValue(ChartUpColorProperty); }
            set { SetValue(ChartUpColorProperty, value); }
        }
        #endregion
        #region ChartDownColor
        [Description("Y轴刻度跌前景色。")]
        [Browsable(true)]
        public SolidColorBrush ChartDownColor
        {
            get { return (SolidColorBrush)GetValue(ChartDownColorProperty); }
            set { SetValue(ChartDownColorProperty, value); }
        }
        #endregion
        #region ChartFlatColor
        [Description("Y轴刻度平前景色。")]
        [Browsable(true)]
        public SolidColorBrush ChartFlatColor
        {
            get { return (SolidColorBrush)GetValue(ChartFlatColorProperty); }
            set { SetValue(ChartFlatColorProperty, value); }
        }
        #endregion
        #region ChartValueColor
        [Description("X轴时间前景色。")]
        [Browsable(true)]
        public SolidColorBrush ChartValueColor
        {
            get { return (SolidColorBrush)GetValue(ChartValueColorProperty); }
            set { SetValue(ChartValueColorProperty, value); }
        }
        #endregion
        #region ForegroundValue
        [Description("信息面板收起按钮前景色。")]
        [Browsable(true)]
        public SolidColorBrush ForegroundValue
        {
            get { return (SolidColorBrush)GetValue(ForegroundValueProperty); }
            set { SetValue(ForegroundValueProperty, value); }
        }
        #endregion
        #region BackBrushValue
        [Description("信息面板背景色。")]
        [Browsable(true)]
        public SolidColorBrush BackBrushValue
        {
            get { return (SolidColorBrush)GetValue(BackBrushValueProperty); }
            set { SetValue(BackBrushValueProperty, value); }
        }
        #endregion
        #region ChartHostCtrlBorderBrush
        [Description("信息面板边框色。")]
        [Browsable(true)]
        public SolidColorBrush ChartHostCtrlBorderBrush
        {
            get { return (SolidColorBrush)GetValue(ChartHostCtrlBorderBrushProperty); }
            set { SetValue(ChartHostCtrlBorderBrushProperty, value); }
        }
        #endregion
        #region InfoPanelGroundColor
        [Description("信息面板条目标题前景色。")]
        [Browsable(true)]
        public SolidColorBrush InfoPanelGroundColor
        {
            get { return (SolidColorBrush)GetValue(InfoPanelGroundColorProperty); }
            set { SetValue(InfoPanelGroundColorProperty, value); }
        }
        #endregion
        #endregion
        public delegate void HairCrossEvent(InfoPanel _infopanel);
        /// <summary>
        /// Raised after every crosshair move from the keys or the mouse, with InfoOverlay as the
        /// argument, already updated to the selected timestamp. Keys raise it even when nothing was
        /// drawn. SetCrossHairPosition alone and mouse clicks do not raise it.
        /// </summary>
        public event HairCrossEvent HairCrossChange;

        /// <summary>
        /// Created once in InitialCtrl and pinned to the top-left corner. The handlers that use it
        /// rely on InitialCtrl having run first.
        /// </summary>
        internal InfoPanel InfoOverlay;

        private Line verticalHairLine;
        private Line horizontalHairLine;
        internal Label YAxisLabel;
        internal Label TimeLabel;
        internal X_Axis XAxisView;
        /// <summary>
        /// Index into ChartPoints of the point under the crosshair, starting at 0. Pressing Right
        /// with an empty list sets it to -1, which the bounds check in MainCanvas_PreviewKeyDown
        /// then skips.
        /// </summary>
        private int hairCrossCursorID;
        /// <summary>
        /// The list order is the top-to-bottom order on screen, because InitialCtrl stacks the
        /// panels in list order.
        /// </summary>
        private List<ChartPanel> chartPanels = new List<ChartPanel>();
        /// <summary>
        /// Holds the last raw mouse position in canvas coordinates, rewritten on each mouse move.
        /// </summary>
        private TrancePoint latestPoint = new TrancePoint();
        /// <summary>
        /// Starts false, so the first left click shows the crosshair.
        /// </summary>
        bool isHairCrossShown = false;

        public MainCanvas()
        {
            // Records this instance in the static StockChartGlobalData.ChartCanvas, so a canvas
            // constructed later replaces it there.
            StockChartGlobalData.ChartCanvas = this;
            // The canvas must be focusable to take focus on click; otherwise KeyDown, and with it
            // arrow-key navigation, would never reach it.
            this.Focusable = true;
            this.Loaded += new RoutedEventHandler(MainCanvas_Loaded);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MainCanvas_MouseLeftButtonDown);
            // Removing a handler that was never attached does nothing, so this pair leaves exactly
            // one subscription.
            this.MouseMove -= new MouseEventHandler(MainCanvas_MouseMove);
            this.MouseMove += new MouseEventHandler(MainCanvas_MouseMove);
            this.SizeChanged += new SizeChangedEventHandler(MainCanvas_SizeChanged);
            this.KeyDown += new KeyEventHandler(MainCanvas_KeyDown);
            // The subscription is on StockChartGlobalData, so one skin change refreshes the
            // sub-panels of every canvas that subscribed.
            StockChartGlobalData.SkinChanged += new Action(StockChartGlobalData_SkinChanged);
            this.Unloaded += new RoutedEventHandler(MainCanvas_Unloaded);
        }

        private void MainCanvas_Unloaded(object sender, RoutedEventArgs e)
        {
            StockChartGlobalData.SkinChanged -= new Action(StockChartGlobalData_SkinChanged);
        }

        /// <summary>
        /// Arrow keys go through the same path that SizeChanged uses to redraw the crosshair.
        /// </summary>
        void MainCanvas_KeyDown(object sender, KeyEventArgs e)
        {
            MainCanvas_PreviewKeyDown(e.Key);
        }

        void StockChartGlobalData_SkinChanged()
        {
            foreach (var item in chartPanels)
            {
                item.RefreshSubPanels();
            }
        }

        /// <summary>
        /// Every resize reruns the full layout, and the first call also creates the overlay
        /// elements. Once the crosshair exists, the key path is replayed with a non-moving key to
        /// redraw it at ChartPoints[hairCrossCursorID], leaving the cursor where it is.
        /// </summary>
        void MainCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            InitialCtrl();
            if (verticalHairLine != null)
            {
                MainCanvas_PreviewKeyDown(Key.None);
            }
        }

        /// <summary>
        /// Steps the cursor one point and clamps it to the list. Other keys leave the index alone
        /// but still redraw and raise HairCrossChange. Example: with 5 points and index 4, Right
        /// keeps 4; with index 0, Left keeps 0.
        /// </summary>
        public void MainCanvas_PreviewKeyDown(Key curkey)
        {
            // The mouse handler is detached while the crosshair is placed from the key and
            // attached again afterwards. Because -= always runs first, the handler ends up
            // subscribed once, however often this runs.
            MouseMove -= new MouseEventHandler(MainCanvas_MouseMove);
            switch (curkey)
            {
                case Key.Right:
                    if (hairCrossCursorID < ChartPoints.Count - 1)
                    {
                        hairCrossCursorID++;
                    }
                    else
                    {
                        hairCrossCursorID = ChartPoints.Count - 1;
                    }
                    break;
                case Key.Left:
                    if (hairCrossCursorID > 0)
                    {
                        hairCrossCursorID--;
                    }
                    else
                    {
                        hairCrossCursorID = 0;
                    }
                    break;
                default:
                    break;
            }
            // Guards against an empty list and against the -1 left by Right on an empty list.
            if (hairCrossCursorID >= 0 && ChartPoints.Count > hairCrossCursorID)
            {
                SetCrossHairPosition(ChartPoints[hairCrossCursorID]);
            }
            MouseMove += new MouseEventHandler(MainCanvas_MouseMove);

            if (HairCrossChange != null)
            {
                HairCrossChange(InfoOverlay);
            }
        }
        /// <summary>
        /// Does nothing until InitialCtrl has created the lines and ChartPoints has data. It picks
        /// the point whose X is nearest the mouse and sets the cursor index from that point's time.
        /// That point drives the vertical line, time label, overlay and panel titles, while the
        /// horizontal line follows the mouse Y inside the trend panel. The price label keeps its
        /// text and is only repositioned.
        /// </summary>
        private void MainCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            Point realPoint = e.GetPosition(this);
            if (verticalHairLine != null && ChartPoints.Count > 0)
            {
                // The first panel of type TrendPanel sets the vertical limits of the crosshair, so
                // one must have been added before points exist.
                var chartpanel = chartPanels.FirstOrDefault(q => q.PanelType == ChartPanelType.TrendPanel);

                latestPoint.X = realPoint.X;
                latestPoint.Y = realPoint.Y;

                // The nearest point is chosen by X, not by time, so the label always shows a real
                // point's timestamp even when the pointer is between points.
                var currtime = GetDatetimeByXPoint(realPoint.X, ChartPoints);
                if (m_multeDay > 1)
                {
                    this.TimeLabel.Content = currtime.ToString("MM月dd日 HH时");
                }
                else
                {
                    this.TimeLabel.Content = currtime.ToString("HH时mm分");
                }
                // The timestamp came from ChartPoints itself, so the exact match in
                // ChangeTimeStampID finds it, and the index used below points at that same point.
                ChangeTimeStampID(currtime);

                InfoOverlay.UpdateValue(ChartPoints[hairCrossCursorID].Timestamp);

                UpdatePanelValues(ChartPoints[hairCrossCursorID].Timestamp);
                // The vertical line snaps to the chosen point's X, not the mouse X. It runs from
                // below the trend panel's title to the bottom of the canvas, crossing every panel
                // and the axis.
                verticalHairLine.X1 = verticalHairLine.X2 = ChartPoints[hairCrossCursorID].X;
                verticalHairLine.Y1 = chartpanel.panelTitle.Height;
                verticalHairLine.Y2 = this.ActualHeight;

                // Clamps the mouse Y to the trend panel's band between its title height and its
                // full height. Example: with title 20 and panel 300, a mouse Y of 350 gives 300
                // and a Y of 10 gives 20.
                if (realPoint.Y > chartpanel.Height)
                {
                    horizontalHairLine.Y1 = horizontalHairLine.Y2 = chartpanel.Height;
                }
                else if (realPoint.Y < chartpanel.panelTitle.Height)
                {
                    horizontalHairLine.Y1 = horizontalHairLine.Y2 = chartpanel.panelTitle.Height;
                }
                else
                {
                    horizontalHairLine.Y1 = horizontalHairLine.Y2 = realPoint.Y;
                }

                // The clamped value, not the raw mouse Y, is passed to UpdateYAxisLabel.
                chartpanel.UpdateYAxisLabel(horizontalHairLine.Y1);

                // The horizontal line starts at the width of the trend panel's MainSeries and runs
                // to the right edge of the canvas.
                horizontalHairLine.X1 = chartpanel.MainSeries.Width;
                horizontalHairLine.X2 = this.ActualWidth;
                // The price label sits at the right edge, centred on the horizontal line: with Y1
                // at 120 and a label height of 24, its top is 108.
                Canvas.SetRight(YAxisLabel, 0);
                Canvas.SetTop(YAxisLabel, horizontalHairLine.Y1 - YAxisLabel.ActualHeight / 2);

                // The time label is centred under the vertical line at the bottom of the canvas.
                // ActualWidth and ActualHeight are 0 until the label has been measured once, so
                // its first placement may be off-centre.
                Canvas.SetLeft(TimeLabel, ChartPoints[hairCrossCursorID].X - TimeLabel.ActualWidth / 2);
                Canvas.SetTop(TimeLabel, this.ActualHeight - TimeLabel.ActualHeight);


                if (HairCrossChange != null)
                {
                    HairCrossChange(InfoOverlay);
                }
            }
        }

        /// <summary>
        /// Shows or hides both lines and the overlay together, and requires InitialCtrl to have
        /// created them. The two labels are not toggled here. Focus is taken so that arrow keys
        /// reach KeyDown afterwards.
        /// </summary>
        private void MainCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (!isHairCrossShown)
            {
                horizontalHairLine.Visibility = Visibility.Visible;
                verticalHairLine.Visibility = Visibility.Visible;
                InfoOverlay.Visibility = Visibility.Visible;
            }
            else
            {
                horizontalHairLine.Visibility = Visibility.Hidden;
                verticalHairLine.Visibility = Visibility.Hidden;
                InfoOverlay.Visibility = Visibility.Hidden;
            }
            isHairCrossShown = !isHairCrossShown;
            this.Focus();
        }

        private void MainCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            StockChartGlobalData.SkinChanged -= new Action(StockChartGlobalData_SkinChanged);
            StockChartGlobalData.SkinChanged += new Action(StockChartGlobalData_SkinChanged);
        }
        /// <summary>
        /// Can be called repeatedly. Each overlay element is created and added to Children only
        /// while its field is null, but the panel layout below is redone on every call.
        /// </summary>
        public void InitialCtrl()
        {
            if (InfoOverlay == null)
            {
                InfoOverlay = new InfoPanel();
                InfoOverlay.HostCanvas = this;
                Canvas.SetLeft(InfoOverlay, 0);
                Canvas.SetTop(InfoOverlay, 0);
                // Z-index constants from ZIndexConstants set the stacking order of the
                // overlay, crosshair lines, labels and axis relative to the panels.
                Canvas.SetZIndex(InfoOverlay, ZIndexConstants.InfoPanel);
                this.Children.Add(InfoOverlay);
            }
            if (verticalHairLine == null)
            {
                // The lines are not hit-testable, so they never become the target of clicks or
                // mouse moves under the pointer.
                verticalHairLine = new Line
                {
                    IsHitTestVisible = false,
                    StrokeThickness = 1
                };
                // With this canvas as Source, the line's Stroke keeps following HairCrossLineBrush
                // after later assignments.
                Binding hairCrossBindingBrush = new Binding();
                hairCrossBindingBrush.Source = this;
                hairCrossBindingBrush.Path = new PropertyPath("HairCrossLineBrush");
                BindingOperations.SetBinding(verticalHairLine, Line.StrokeProperty, hairCrossBindingBrush);
                Canvas.SetZIndex(verticalHairLine, ZIndexConstants.CrossHairs);
                this.Children.Add(verticalHairLine);
            }
            if (horizontalHairLine == null)
            {
                horizontalHairLine = new Line
                {
                    IsHitTestVisible = false,
                    StrokeThickness = 1
                };
                Binding hairCrossBindingBrush = new Binding();
                hairCrossBindingBrush.Source = this;
                hairCrossBindingBrush.Path = new PropertyPath("HairCrossLineBrush");
                BindingOperations.SetBinding(horizontalHairLine, Line.StrokeProperty, hairCrossBindingBrush);
                Canvas.SetZIndex(horizontalHairLine, ZIndexConstants.CrossHairs);
                this.Children.Add(horizontalHairLine);
            }
            if (YAxisLabel == null)
            {
                YAxisLabel = new Label();
                // MinWidth keeps the label at least 50 wide even for short text.
                YAxisLabel.MinWidth = 50;
                
                Binding _labelvValueCHangedBinding = new Binding();
                _labelvValueCHangedBinding.Source = this;
                _labelvValueCHangedBinding.Path = new PropertyPath("InfoTextBackground");
                BindingOperations.SetBinding(YAxisLabel, Label.BackgroundProperty, _labelvValueCHangedBinding);
                _labelvValueCHangedBinding = new Binding();
                _labelvValueCHangedBinding.Source = this;
                _labelvValueCHangedBinding.Path = new PropertyPath("InfoTextForeground");
                BindingOperations.SetBinding(YAxisLabel, Label.ForegroundProperty, _labelvValueCHangedBinding);
                YAxisLabel.HorizontalContentAlignment =  HorizontalAlignment.Left;
                Canvas.SetZIndex(YAxisLabel, ZIndexConstants.CrossHairsLabel);
                this.Children.Add(YAxisLabel);
            }
            if (TimeLabel == null)
            {
                TimeLabel = new Label();
                TimeLabel.MinWidth = 50;
                Binding _labelvValueCHangedBinding = new Binding();
                _labelvValueCHangedBinding.Source = this;
                _labelvValueCHangedBinding.Path = new PropertyPath("InfoTextBackground");
                BindingOperations.SetBinding(TimeLabel, Label.BackgroundProperty, _labelvValueCHangedBinding);
                _labelvValueCHangedBinding = new Binding();
                _labelvValueCHangedBinding.Source = this;
                _labelvValueCHangedBinding.Path = new PropertyPath("InfoTextForeground");
                BindingOperations.SetBinding(TimeLabel, Label.ForegroundProperty, _labelvValueCHangedBinding);
                TimeLabel.HorizontalContentAlignment =  HorizontalAlignment.Center;
                Canvas.SetZIndex(TimeLabel, ZIndexConstants.CrossHairsLabel);
                this.Children.Add(TimeLabel);
            }
            // The axis is pinned to the bottom-left corner. Its Height is subtracted below to get
            // the space left for the panels.
            if (XAxisView == null)
            {
                //X_Axis
                XAxisView = new X_Axis();
                XAxisView.SetOwnerCanvas(this);
                Canvas.SetZIndex(XAxisView, ZIndexConstants.XAxis);
                Canvas.SetLeft(XAxisView, 0);
                Canvas.SetBottom(XAxisView, 0);
                this.Children.Add(XAxisView);
            }
            double tempY = 0;
            double allHeight = ActualHeight - XAxisView.Height;
            // Nothing is laid out while the canvas is no taller than the axis, for example before
            // the first layout pass, when ActualHeight is 0.
            if (allHeight <= 0)
            {
                return;
            }
            // Z-indices count down from BaseId, so a panel earlier in the list is stacked over the
            // panels after it.
            int tempCount = ZIndexConstants.ChartPanel;
            foreach (var item in chartPanels)
            {
                item.Width = this.ActualWidth;
                // Each panel takes the fraction GetPriceOffset of the free height and starts where
                // the previous panel ended. Example: an ActualHeight of 500 with an axis height of
                // 40 leaves 460; offsets 0.7 and 0.3 give heights 322 and 138 at tops 0 and 322.
                // Offsets are used as given, so their sum decides whether the panels fill exactly
                // the space above the axis.
                item.Height = allHeight * item.GetPriceOffset();
                Canvas.SetLeft(item, 0);
                Canvas.SetTop(item, tempY);
                tempY += item.Height;
                Canvas.SetZIndex(item, tempCount);
                tempCount--;
                // Each panel lays out its own content after its size and position are set.
                item.IntialCtrl();
            }
        }
        /// <summary>
        /// Redraws the series layers of every panel without touching sizes or order. Those change
        /// only through InitialCtrl.
        /// </summary>
        public void UpdateCtrl()
        {
            foreach (var item in chartPanels)
            {
                item.RefreshSeriesLayers();
            }
        }

        /// <summary>
        /// A null panel is ignored.
        /// </summary>
        public void IntialChartPanel(ChartPanel chartpanel)
        {
            if (chartpanel != null)
            {
                chartpanel.IntialCtrl();
            }
        }

        /// <summary>
        /// Only stores the fraction. It takes effect at the next InitialCtrl, for example on a
        /// resize.
        /// </summary>
        public void SetChartPanelHeight(ChartPanel chartpanel, double percentHeight)
        {
            chartpanel.SetPriceOffset(percentHeight);
        }

        /// <summary>
        /// Moves the panel within chartPanels, which sets its vertical order at the next
        /// InitialCtrl. Insert runs after Remove, so index must lie between 0 and the number of
        /// other panels. Example: [A, B, C] with C moved to 0 gives [C, A, B].
        /// </summary>
        public void SetChartPanelIndex(ChartPanel chartpanel, int index)
        {
            chartpanel.SetDisplayIndex(index);
            if (chartPanels.IndexOf(chartpanel) != index)
            {
                chartPanels.Remove(chartpanel);
                chartPanels.Insert(index, chartpanel);
            }
        }

        /// <summary>
        /// A new panel goes to the bottom of the stack and gets this canvas as its shared canvas.
        /// It is sized and placed only at the next InitialCtrl.
        /// </summary>
        public ChartPanel AddChartPanel(ChartPanelType panelType)
        {
            ChartPanel chartpanel = new ChartPanel(panelType);
            chartPanels.Add(chartpanel);
            chartpanel.SetSharedCanvas(this);
            this.Children.Add(chartpanel);
            return chartpanel;
        }
        /// <summary>
        /// Removes every panel with that name, from both the list and the visual children. The loop
        /// walks a copy because the list changes inside it.
        /// </summary>
        public void DeleteChartPanel(string chartPanelName)
        {
            foreach (var item in new List<ChartPanel>(chartPanels))
            {
                if (item.ChartPanelName.Equals(chartPanelName))
                {
                    chartPanels.Remove(item);
                    this.Children.Remove(item);
                }
            }
        }
        /// <summary>
        /// A panel that is not in the list is ignored.
        /// </summary>
        public void DeleteChartPanel(ChartPanel chartPanel)
        {
            if (chartPanels.Contains(chartPanel))
            {
                chartPanels.Remove(chartPanel);
                this.Children.Remove(chartPanel);
            }
        }

        /// <summary>
        /// Puts the crosshair on a given point without changing hairCrossCursorID or raising
        /// HairCrossChange. The price label reads Y_value from the ChartPoints entry with the same
        /// timestamp, the overlay and panel titles move to that time, and the lines and labels are
        /// placed from the point's own X and Y. Any exception is shown in a message box instead of
        /// reaching the caller.
        /// </summary>
        public void SetCrossHairPosition(TrancePoint option)
        {
            try
            {
                if (option == null)
                {
                    return;
                }
                var chartpanel = chartPanels.FirstOrDefault(q => q.PanelType == ChartPanelType.TrendPanel);
                // Matched by timestamp, so if times repeat the first entry with that time supplies
                // the price.
                var cp = ChartPoints.FirstOrDefault(q => { return (q.Timestamp == option.Timestamp); });
                // Two decimal places: 12.3456 shows as 12.35.
                YAxisLabel.Content = cp.Y_value.ToString("0.00");
                if (m_multeDay > 1)
                {
                    TimeLabel.Content = option.Timestamp.ToString("MM月dd日 HH时");
                }
                else
                {
                    TimeLabel.Content = option.Timestamp.ToString("HH时mm分");
                }
                InfoOverlay.UpdateValue(option.Timestamp);
                UpdatePanelValues(option.Timestamp);


                verticalHairLine.X1 = verticalHairLine.X2 = option.X;
                verticalHairLine.Y1 = chartpanel.panelTitle.Height;
                verticalHairLine.Y2 = this.ActualHeight;

                // Same clamp as in MainCanvas_MouseMove. Every comparison with NaN is false, so a
                // NaN Y skips the first two branches and reaches the NaN check, which puts the
                // line at 0.
                if (option.Y > chartpanel.Height)
                {
                    horizontalHairLine.Y1 = horizontalHairLine.Y2 = chartpanel.Height;
                }
                else if (option.Y < chartpanel.panelTitle.Height)
                {
                    horizontalHairLine.Y1 = horizontalHairLine.Y2 = chartpanel.panelTitle.Height;
                }
                else if (double.IsNaN(option.Y))
                {
                    horizontalHairLine.Y1 = horizontalHairLine.Y2 = 0;
                }
                else
                {
                    horizontalHairLine.Y1 = horizontalHairLine.Y2 = option.Y;
                }

                horizontalHairLine.X1 = chartpanel.MainSeries.Width;
                horizontalHairLine.X2 = this.ActualWidth;
                Canvas.SetRight(YAxisLabel, 0);
                Canvas.SetTop(YAxisLabel, horizontalHairLine.Y1 - YAxisLabel.ActualHeight / 2);
                Canvas.SetLeft(TimeLabel, option.X - TimeLabel.ActualWidth / 2);
                Canvas.SetTop(TimeLabel, this.ActualHeight - TimeLabel.ActualHeight);
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
        }
        /// <summary>按照当前X坐标，确定在那个日期刻度上</summary>
        /// <param name="x">当前屏幕的X坐标</param>
        /// <param name="ltx">日期刻度</param>
        private DateTime GetDatetimeByXPoint(double x, List<TrancePoint> ltx)
        {
            // A linear scan for the smallest distance in X. The strict comparison keeps the
            // earlier point on a tie: for X values 10, 20 and 30 and x of 25, the distances are
            // 15, 5 and 5, so the point at 20 wins. An empty list returns the current time.
            if (ltx.Count == 0)
            {
                return DateTime.Now;
            }
            TrancePoint retdateTime = ltx[0];
            double tempv = Math.Abs(ltx[0].X - x);
            for (int i = 1; i < ltx.Count; i++)
            {
                var tempv2 = Math.Abs(ltx[i].X - x);
                if (tempv > tempv2)
                {
                    tempv = tempv2;
                    retdateTime = ltx[i];
                }
                else
                {
                    continue;
                }
            }
            return retdateTime.Timestamp;
        }
        //获取最近的索引
        private void ChangeTimeStampID(DateTime time)
        {
            // Times at or before the first point give index 0, and times at or after the last
            // point give the last index. A time in between needs an exact timestamp match, and
            // with no match the index stays as it was.
            if (ChartPoints.Count == 0)
            {
                return;
            }
            DateTime startTime = ChartPoints[0].Timestamp;
            DateTime endTime = ChartPoints.Last().Timestamp;
            if (time <= startTime)
            {
                hairCrossCursorID = 0;
                return;
            }
            else
            {
                if (time >= endTime)
                {
                    hairCrossCursorID = ChartPoints.Count - 1;
                    return;
                }
                else
                {
                    for (int i = 0; i < ChartPoints.Count; i++)
                    {
                        if (ChartPoints[i].Timestamp == time)
                        {
                            hairCrossCursorID = i;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each panel drops the same inclusive range from its own data. DeleteTimestampsRange calls
        /// this after pruning the shared lists.
        /// </summary>
        internal void DeleteTimestampsInAllPanels(DateTime startTime, DateTime endTime)
        {
            chartPanels.ForEach(q =>
            {
                q.DeleteTimestampsRange(startTime, endTime);
            });
        }
        /// <summary>
        /// Sets every panel title to the values for the given time. Both the mouse path and
        /// SetCrossHairPosition call it with the crosshair's timestamp.
        /// </summary>
        internal void UpdatePanelValues(DateTime dt)
        {
            chartPanels.ForEach(q =>
            {
                q.panelTitle.UpdateValue(dt);
            });
        }
    }
}
