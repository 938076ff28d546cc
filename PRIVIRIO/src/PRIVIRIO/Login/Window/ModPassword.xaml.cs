/*
 * Shows a password-expiry notice and, when the user confirms, can ask the server to postpone the
 * password change; tipinfo must be set before the window loads.
 */
using COM.Model;
using COM.T2;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;
using System.Windows;
using System.Windows.Controls;

namespace PRIVIRIO.Login.Window
{
    /// <summary>
    /// ModPassword.xaml 的交互逻辑
    /// </summary>
    public partial class ModPassword : HsWindow
    {
        public string tipinfo = "";
        public ModPassword()
        {
            InitializeComponent();
            tipinfo = "";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtTipInfo.Text = tipinfo;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            string error = "";

            // The postponement is requested only when the box is checked, with the combo box text
            // as the delay. A failure is only logged, and the window closes either way.
            if (this.chkModPwd.IsChecked == true && !MembershipBiz.ModPasswordDelay(GlobalData.Account, this.cmbDelayDays.Text, ref error))
            {
                UcfContext.LogInfo("密码延迟执行失败,原因:" + error);
            }
            this.Close();
        }
    }
}
