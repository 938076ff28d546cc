/*
 * Hosts a dockable plugin layout with a floating toolbar window kept over its top-right corner.
 * The layout is restored from a settings file when the window loads and written back whenever the
 * user closes it. Closing is cancelled and the window only hides, so the same instance and its
 * toolbar survive. The toolbar is created on first show or button click, owned by this window, and
 * repositioned by ToolWindowLocation whenever this window moves or becomes visible. Hiding this
 * window hides the toolbar too.
 */
using System;
using System.ComponentModel;
using System.Windows;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;
using PluginCtrls;
using COM.Model;
using COM.XmlOperate;
using SplitScrean.View;
using DB.Database;

namespace SplitScrean
{
    /// <summary>
    /// SplitScreanMain.xaml 的交互逻辑
    /// </summary>
    public partial class SplitScreanMain : HsWindow
    {
        /// <summary>
        /// 工具栏
        /// </summary>
        PluginToolWdn m_tooltWdn = null;

        public SplitScreanMain()
        {
            InitializeComponent();

            // Removing before adding keeps exactly one subscription per handler, even if this code
            // runs more than once.
            Loaded -= new RoutedEventHandler(SplitScreanMain_Loaded);
            Loaded += new RoutedEventHandler(SplitScreanMain_Loaded);

            LocationChanged -= new EventHandler(SplitScreanMain_LocationChanged);
            LocationChanged += new EventHandler(SplitScreanMain_LocationChanged);

            Closing -= new System.ComponentModel.CancelEventHandler(HsWindow_Closing);
            Closing += new System.ComponentModel.CancelEventHandler(HsWindow_Closing);
        }
        /// <summary>
        /// 主程序移动时候工具条随之移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SplitScreanMain_LocationChanged(object sender, EventArgs e)
        {
            ToolWindowLocation();
        }
        /// <summary>
        /// 退出程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HsWindow_Closing(object sender, CancelEventArgs e)
        {
            //记忆布局
            UcfContext.PluginOper.SaveLayouts(@"Utility\Settings\PCScrean.xml");
        
            // Cancelling the close keeps this window alive; Hide raises IsVisibleChanged, which
            // also hides the toolbar.
            this.Hide();
            e.Cancel = true;
        }
        /// <summary>
        /// PC版开启时默认加载上次设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SplitScreanMain_Loaded(object sender, RoutedEventArgs e)
        {
          //默认加载布局
            if (System.IO.File.Exists(@"Utility\Settings\PCScrean.xml"))
            {
                // The layout is only restored when the file exists, so the first run keeps the
                // default layout. The relative path resolves against the current working
                // directory, the same place the close handler saves to.
                UcfContext.PluginOper.OpenLayouts(@"Utility\Settings\PCScrean.xml", null);
            }
        }
        /// <summary>
        /// 打开工具条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HsWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == System.Windows.Visibility.Visible)
            {
                if (m_tooltWdn == null)
                {
                    m_tooltWdn = new PluginToolWdn();
                    m_tooltWdn.Owner = this;
                }
                // Visibility must be set before positioning, because ToolWindowLocation skips a
                // toolbar that is not visible.
                m_tooltWdn.Visibility = System.Windows.Visibility.Visible;
                ToolWindowLocation();
            }
            else
            {
                m_tooltWdn.Hide();
            }
        }
        /// <summary>
        /// 工具条的设置方法
        /// </summary>
        private void ToolWindowLocation()
        {
            if (m_tooltWdn != null && m_tooltWdn.Visibility == System.Windows.Visibility.Visible)
            {
                double curentWndLeft = this.Left;
                double curentWndTop = this.Top;
                // WPF keeps the restored Left and Top while a window is maximized, so the screen
                // origin is used instead.
                if (this.WindowState == System.Windows.WindowState.Maximized)//如果是最大化，获取0,0坐标
                {
                    curentWndLeft = 0;
                    curentWndTop = 0;
                }
                m_tooltWdn.WindowStartupLocation = WindowStartupLocation.Manual;
                // Aligns the toolbar's right edge with this window's: Left 100, ActualWidth 800
                // and toolbar Width 200 give a toolbar Left of 700. ActualWidth is 0 before the
                // first layout pass, hence the fallback to Width.
                m_tooltWdn.Left = (this.ActualWidth > 0 ? this.ActualWidth : Width) + curentWndLeft - m_tooltWdn.Width;
                // Places the toolbar just below this window's title bar and the plugin panel's tab
                // strip.
                m_tooltWdn.Top = this.TitlebarHeight + curentWndTop + this.pp_Split.TabPanelHeight;
            }
        }
        /// <summary>
        /// 打开全主程序工具条Window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Tool_Click(object sender, RoutedEventArgs e)
        {
            // Same lazy creation as the visibility handler, so the button works whether or not the
            // toolbar already exists.
            if (m_tooltWdn == null)
            {
                m_tooltWdn = new PluginToolWdn();
                m_tooltWdn.Owner = this;
            }
            m_tooltWdn.Visibility = System.Windows.Visibility.Visible;
            ToolWindowLocation();
        }
    }
}
