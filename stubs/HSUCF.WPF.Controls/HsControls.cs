// Stand-in for the outside UI framework's styled controls (HSUCF.WPF.Controls): the plain WPF
// controls under the framework's names.
using System.Windows;
using System.Windows.Controls;

namespace HSUCF.WPF.Controls
{
    public class HsCheckBox : CheckBox
    {
    }

    public partial class HsTextBox : TextBox
    {
        public static readonly DependencyProperty LabelContentProperty = DependencyProperty.Register("LabelContent", typeof(object), typeof(HsTextBox));

        /// <summary>
        /// 标签内容
        /// </summary>
        public object LabelContent
        {
            get { return GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }
    }

    public class HsButton : Button
    {
    }

    public class HsWindow : Window
    {
        /// <summary>
        /// Height of the title bar above the client area.
        /// </summary>
        public double TitlebarHeight { get; set; } = SystemParameters.WindowCaptionHeight;
    }
}
