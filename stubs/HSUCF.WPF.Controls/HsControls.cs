// Stand-in for the outside UI framework's styled controls (HSUCF.WPF.Controls): the plain WPF
// controls under the framework's names.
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
}
