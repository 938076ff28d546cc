/*
 * Hosts the asset control and makes itself the application main window when it loads.
 */
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;
using SplitScrean;
using System.Windows;
using System.Windows.Controls;

namespace PRIVIRIO
{
    /// <summary>
    /// AssetMain.xaml 的交互逻辑
    /// </summary>
    public partial class AssetMain : Window
    {
        public AssetMain()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // App's resume and session-switch handlers cast MainWindow to MainWnd. With this
            // window set, the cast yields null and they return early.
            System.Windows.Application.Current.MainWindow = this;
        }
    }
}
