/*
 * Floating toolbar window that, once loaded, fills its wrap panel with one PluginBT per configured
 * tool in XmlGrobal.GB_ToolUIList, passing itself so a button can dismiss it. Closing is always
 * cancelled and turned into a hide plus activation of the application's main window, so the one
 * instance and its buttons are reused.
 */
using System.Windows;
using System.Windows.Controls;
using HSUCF.WPF.Controls;
using COM.XmlOperate;
using COM.Model;
namespace SplitScrean.View
{
	/// <summary>
	/// PluginToolWdn.xaml 的交互逻辑
	/// </summary>
	public partial class PluginToolWdn : HsWindow
	{
        /// <summary>
        /// 正常来说，插件工具条窗体
        /// </summary>
        public PluginToolWdn()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            Hide();
            Application.Current.MainWindow.Activate();
            e.Cancel = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A window's Loaded fires on its first show, and since closing only hides it, the
            // buttons are built once.
            BuildPluginButton();
        }
        /// <summary>
        /// 生成插件中的按钮
        /// </summary>
        private void BuildPluginButton()
        {
            foreach (var item in XmlGrobal.GB_ToolUIList)
            {
                var button = new PluginBT(item,this);

                dp_tool.Children.Add(button);
                DockPanel.SetDock(button, Dock.Left);
            }
        }
    }

}
