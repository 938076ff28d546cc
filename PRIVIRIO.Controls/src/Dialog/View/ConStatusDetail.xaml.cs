/*
 * A window showing the quote and trade connection status and the version text. The caller sets
 * these through three dependency properties, which the XAML can bind to. The restart button closes
 * the window and then raises EveRestartApp so the caller can restart the program.
 */
using System;
using System.Windows;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 连接状态详情：行情、交易连接与版本，可重新启动程序
    /// </summary>
    public partial class ConStatusDetail : Window
    {
        /// <summary>
        /// No metadata is given, so each status reads null until the caller sets it.
        /// </summary>
        public static readonly DependencyProperty H5StatusProperty = DependencyProperty.Register("H5Status", typeof(string), typeof(ConStatusDetail));
        public static readonly DependencyProperty T2StatusProperty = DependencyProperty.Register("T2Status", typeof(string), typeof(ConStatusDetail));
        public static readonly DependencyProperty VersionStatusProperty = DependencyProperty.Register("VersionStatus", typeof(string), typeof(ConStatusDetail));

        /// <summary>
        /// 请求重新启动程序
        /// </summary>
        public event Action EveRestartApp;

        public ConStatusDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 行情连接状态
        /// </summary>
        public string H5Status
        {
            get { return (string)GetValue(H5StatusProperty); }
            set { SetValue(H5StatusProperty, value); }
        }

        /// <summary>
        /// 交易连接状态
        /// </summary>
        public string T2Status
        {
            get { return (string)GetValue(T2StatusProperty); }
            set { SetValue(T2StatusProperty, value); }
        }

        /// <summary>
        /// 版本信息
        /// </summary>
        public string VersionStatus
        {
            get { return (string)GetValue(VersionStatusProperty); }
            set { SetValue(VersionStatusProperty, value); }
        }

        private void btnRestart_Click(object sender, RoutedEventArgs e)
        {
            // The window closes first, so it is already closed when the handlers of EveRestartApp
            // run.
            Close();
            EveRestartApp?.Invoke();
        }
    }
}
