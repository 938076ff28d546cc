/*
 * Edits the trading server address list of the T2 configuration. A changed, non-empty value is
 * saved, and then EveRestartApp is raised so the program can reconnect with it.
 */
using System;
using System.Windows;
using HSUCF.WPF.Core;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 通讯设置：交易服务器地址，保存后重新启动程序以重新连接
    /// </summary>
    public partial class CommunicateSet : Window
    {
        /// <summary>
        /// 请求重新启动程序
        /// </summary>
        public event Action EveRestartApp;

        public CommunicateSet()
        {
            InitializeComponent();
            txtServers.Text = UcfContext.T2.Configuration.Servers;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string servers = txtServers.Text.Trim();
            // Blank input or an unchanged address closes the dialog without saving or asking for a
            // restart.
            if (servers == string.Empty || servers == UcfContext.T2.Configuration.Servers)
            {
                Close();
                return;
            }
            UcfContext.T2.Configuration.Servers = servers;
            UcfContext.T2.SaveConfiguration(true, null);
            Close();
            EveRestartApp?.Invoke();
        }
    }
}
