// Stand-in for the outside UI framework's styled controls (HSUCF.WPF.Controls): the plain WPF
// controls under the framework's names; the label, watermark and tip settings of its input boxes are
// kept and not drawn.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace HSUCF.WPF.Controls
{
    public class HsCheckBox : CheckBox
    {
    }

    public partial class HsTextBox : TextBox
    {
        public static readonly DependencyProperty LabelContentProperty = DependencyProperty.Register("LabelContent", typeof(object), typeof(HsTextBox));

        /// <summary>
        /// 点击标签
        /// </summary>
        public static readonly RoutedEvent LabelContentMouseLeftButtonDownEvent = EventManager.RegisterRoutedEvent("LabelContentMouseLeftButtonDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HsTextBox));

        public event RoutedEventHandler LabelContentMouseLeftButtonDown
        {
            add { AddHandler(LabelContentMouseLeftButtonDownEvent, value); }
            remove { RemoveHandler(LabelContentMouseLeftButtonDownEvent, value); }
        }

        public double LabelContainerWidth { get; set; }
        public HorizontalAlignment LabelHorizontalContentAlignment { get; set; }
        public object WatermarkContent { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsShowTip { get; set; }
        public bool HidePopupWhenLostFocus { get; set; }

        /// <summary>
        /// 输入区宽度
        /// </summary>
        public double HostWidth { get; set; }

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
        /// <summary>
        /// 鼠标悬停时的背景
        /// </summary>
        public Brush BackgroundMouseOverBrush { get; set; } = SystemColors.HighlightBrush;

        /// <summary>
        /// 图标资源键
        /// </summary>
        public string IconResourceKey { get; set; }

        public CornerRadius CornerRadius { get; set; }
    }

    public class HsIconButton : Button
    {
    }

    public class HsTabControl : TabControl
    {
    }

    /// <summary>
    /// 密码输入框：Value 为输入的内容，Decode 取回明文
    /// </summary>
    public partial class HsSecureTextBox : ContentControl
    {
        private readonly PasswordBox box = new PasswordBox();

        public HsSecureTextBox()
        {
            Content = box;
        }

        public object LabelContent { get; set; }

        public string Value
        {
            get { return box.Password; }
            set { box.Password = value ?? ""; }
        }

        public void Clear()
        {
            box.Clear();
        }

        public static string Decode(string value)
        {
            return value;
        }
    }

    public class HsWindow : Window
    {
        /// <summary>
        /// Height of the title bar above the client area.
        /// </summary>
        public double TitlebarHeight { get; set; } = SystemParameters.WindowCaptionHeight;
    }
}
