// Stand-in for the outside UI framework's styled controls (HSUCF.WPF.Controls): the plain WPF
// controls under the framework's names.
using System.Windows;
using System.Windows.Controls;

namespace HSUCF.WPF.Controls
{
    public class HsCheckBox : CheckBox
    {
    }

    public class HsTextBox : TextBox
    {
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
