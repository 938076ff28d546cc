/*
 * Shared chart brushes and colours: trend, thumb and background brushes, up and down colours,
 * moving-average strokes, indicator colours and series colours. All are static readonly and are
 * built once, when the class is first used.
 */
using System.Windows.Media;

namespace COM.XmlOperate
{
    public static class GlobalColour
    {
        public static readonly Brush TrendStroke = new SolidColorBrush(Color.FromRgb(0x7F, 0x81, 0x84));
        /// <summary>
        /// The alpha value of 0x50 makes the thumb background partly transparent.
        /// </summary>
        public static readonly Brush ThumbBackground = new SolidColorBrush(Color.FromArgb(0x50, 0xac, 0xa6, 0xa6));
        /// <summary>
        /// Read from the running WPF application's resources during type initialization. The class
        /// must first be used after Application.Current exists. A missing key leaves this field
        /// null.
        /// </summary>
        public static readonly Brush DefaultBackground = (Brush)System.Windows.Application.Current.Resources["ContentBackgroundBrush"];
        public static readonly Color DownColor = Color.FromRgb(0x54, 0xFF, 0xFF);
        public static readonly Color UpColor = Color.FromRgb(0xFF, 0x54, 0x54);

        public static readonly Color Ma5StrokeColor = Color.FromRgb(0xE6, 0xE6, 0xE6);
        public static readonly Color Ma10StrokeColor = Color.FromRgb(0xF0, 0xF8, 0x88);
        public static readonly Color Ma20StrokeColor = Color.FromRgb(0x87, 0x48, 0x72);
        public static readonly Color Ma60StrokeColor = Color.FromRgb(0x80, 0xCC, 0xD6);
        public static readonly Color Ma120StrokeColor = Color.FromRgb(0x0B, 0xE2, 0xAE);

        public static readonly Color IndicatorColor1 = Color.FromRgb(0x99, 0x48, 0x97);
        /// <summary>
        /// IndicatorColor2 and IndicatorColor3 repeat the Ma10 and Ma5 stroke colours.
        /// </summary>
        public static readonly Color IndicatorColor2 = Color.FromRgb(0xF0, 0xF8, 0x88);
        public static readonly Color IndicatorColor3 = Color.FromRgb(0xE6, 0xE6, 0xE6);


        public static readonly Color SeriesStrokeColor = Color.FromRgb(0x96, 0x96, 0x96);
        public static readonly Color WavgSeriesStrokeColor = Color.FromRgb(0xDE, 0xB7, 0x19);
        /// <summary>
        /// The series colours use green for down and red for up, unlike DownColor and UpColor
        /// above.
        /// </summary>
        public static readonly Color SeriesDownColor = Color.FromRgb(0x29, 0xB8, 0x1E);
        public static readonly Color SeriesUpColor = Color.FromRgb(0xF5, 0x1D, 0x27);

        /// <summary>
        /// ChartDownColor and ChartUpColor repeat IndicatorColor1 and the Ma10 stroke colour.
        /// </summary>
        public static readonly Color ChartDownColor = Color.FromRgb(0x99, 0x48, 0x97);
        public static readonly Color ChartUpColor = Color.FromRgb(0xF0, 0xF8, 0x88);
    }
}
