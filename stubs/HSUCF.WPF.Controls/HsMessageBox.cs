// Stand-in for the outside UI framework's styled message box (HSUCF.WPF.Controls): the plain WPF
// message box; the framework's extra option flag (last bool argument) is not applied here.
using System.Windows;

namespace HSUCF.WPF.Controls
{
    public static partial class HsMessageBox
    {
        public static MessageBoxResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static MessageBoxResult Show(string text, string caption, bool option)
        {
            return MessageBox.Show(text, caption);
        }

        public static MessageBoxResult Show(Window owner, string text, bool option)
        {
            return Show(owner, text);
        }

        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(owner, text, caption, button, icon, MessageBoxResult.None);
        }

        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, bool option)
        {
            return Show(owner, text, caption, button, icon, defaultResult);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(text, caption, button);
        }

        public static MessageBoxResult Show(Window owner, string text)
        {
            return owner == null ? MessageBox.Show(text) : MessageBox.Show(owner, text);
        }

        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button)
        {
            return owner == null ? MessageBox.Show(text, caption, button) : MessageBox.Show(owner, text, caption, button);
        }

        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return owner == null ? MessageBox.Show(text, caption, button, icon, defaultResult) : MessageBox.Show(owner, text, caption, button, icon, defaultResult);
        }
    }
}
