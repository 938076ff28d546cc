/*
 * Shared brushes for chart and panel backgrounds, created once when MyColor is first used. Two
 * come from the application's theme resources, so Application.Current and its resources must be
 * loaded before then.
 */
using System.Windows;
using System.Windows.Media;

namespace COM.Model
{
    public class MyColor
    {
        public static readonly Brush ChartPanelBackground = (Brush)Application.Current.Resources[Hundsun.Hee.CF.WPF.ThemeResources.ThemeSkinresourceskey.ChartPanelBackground];
        public static readonly Brush InfoPanelBackground = new SolidColorBrush(Color.FromRgb(17, 17, 17));
        /// <summary>
        /// An alpha of 120 out of 255 is about 47% opaque, so the track shows what lies behind it.
        /// The thumb's alpha of 80 is about 31% opaque.
        /// </summary>
        public static readonly Brush ScrollerTrackButtonsBackground = new SolidColorBrush(Color.FromArgb(120, 58, 62, 69));
        public static readonly Brush TrendStroke = new SolidColorBrush(Color.FromRgb(127, 129, 132));
        public static readonly Brush ThumbBackground = new SolidColorBrush(Color.FromArgb(80, 172, 166, 166));
        public static readonly Brush TitleBarBackground = (Brush)Application.Current.Resources[Hundsun.Hee.CF.WPF.ThemeResources.ThemeSkinresourceskey.ChartPanelBackground];
    }
}
