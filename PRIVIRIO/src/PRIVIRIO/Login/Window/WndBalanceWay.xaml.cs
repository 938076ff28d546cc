/*
 * Lets the user pick one of two balance ways backed by PrivirioConfig.IsRightPayWay. The constructor
 * checks rdoI when the flag is true and rdoB otherwise.
 */
using COM.Model;
using EControl;
using HSUCF.WPF.Controls;
using System.Windows;

namespace PRIVIRIO.Login.Window
{
    /// <summary>
    /// WndBalanceWay.xaml 的交互逻辑
    /// </summary>
    public partial class WndBalanceWay : HsWindow
    {
        public WndBalanceWay()
        {
            InitializeComponent();
            if (PrivirioConfig.IsRightPayWay)
            {
                rdoI.IsChecked = true;
            }
            else
            {
                rdoB.IsChecked = true;
            }

        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The choice is saved on every close, whether through OK, the Close button or the title
        /// bar, so a change cannot be discarded.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (rdoI.IsChecked == true)
            {
                PrivirioConfig.IsRightPayWay = true;
            }
            else
            {
                PrivirioConfig.IsRightPayWay = false;
            }
            base.OnClosing(e);
        }
    }
}
