/*
 * The OK and Cancel buttons set IsOK and then close the window, so callers read IsOK once the
 * window has closed.
 */
using System.Windows;
using System.Windows.Controls;
using HSUCF.WPF.Controls;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// ConfirmWnd.xaml 的交互逻辑
    /// </summary>
    public partial class ConfirmWnd : HsWindow
    {
        /// <summary>
        /// Stays false when the window is closed any other way, because false is the field's
        /// default.
        /// </summary>
        public bool IsOK;

        public ConfirmWnd()
        {
            InitializeComponent();
        }

       

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.IsOK = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.IsOK = false;
            this.Close();
        }
    }
}
