/*
 * About box that fills in the product version and client unit when the window loads.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using HSUCF.WPF.Controls;
using System.Configuration;

namespace PRIVIRIO
{
    /// <summary>
    /// About.xaml 的交互逻辑
    /// </summary>
    public partial class About : HsWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public About()
        {
            InitializeComponent();           
        }
        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            txtVersion.Text = string.Format("恒生行情V{0}", version);

            // If the tradeunit key is absent, AppSettings returns null and the client name stays
            // empty.
            clientName.Text = ConfigurationManager.AppSettings["tradeunit"];
        }
    }
}
