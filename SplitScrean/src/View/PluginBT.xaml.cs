/*
 * Provides one toolbar button that shows a plugin's images and name from a ToolUIModel and, when
 * clicked, opens the matching chart window. The click maps the model's ClassFullName to a chart
 * window type. It numbers the new window from a shared counter on Database, then closes the
 * toolbar window it was given, which only hides that toolbar. Any exception while building or
 * showing a chart is logged instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;
using PluginCtrls;
using COM.Model;
using DB.Database;
namespace SplitScrean.View
{
	/// <summary>
	/// PluginBT.xaml 的交互逻辑
	/// </summary>
	public partial class PluginBT : UserControl
	{
        /// <summary>
        /// Model for this button: resource keys for its images, the display name, and the class
        /// name the click dispatches on.
        /// </summary>
        ToolUIModel m_toolSelf;
        /// <summary>
        /// 主工具条的 HsWindow
        /// 只是用于关闭时使用，没有其他用途
        /// </summary>
        HsWindow m_toolWdn;
        /// <summary>
        /// 此按钮的构造函数
        /// </summary>
        /// <param name="tarplugin">目标插件按钮</param>
        /// <param name="toolWdn">主工具条 HsWindow 只是用于关闭时使用，没有其他用途</param>
        public PluginBT(ToolUIModel tarplugin,HsWindow toolWdn)
        {
            InitializeComponent();
            // May be null, in which case OpenNewWindow leaves the toolbar open.
            m_toolWdn = toolWdn;
            m_toolSelf = tarplugin;
        }

        private void toolButton_Loaded(object sender, RoutedEventArgs e)
        {
            //1等。加载需要显示的背景颜色
            bt_tool.SetResourceReference(TagProperty, m_toolSelf.PictrueComKey);
            // SetResourceReference looks keys up dynamically, so a resource replaced or added
            // later still reaches the button.
            bt_tool.SetResourceReference(BackgroundProperty, m_toolSelf.PictrueTrigKey);//按键的默认背景色
            tb_tool.Text = m_toolSelf.PluginName;
        }

        private void bt_tool_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string toolName = m_toolSelf.ClassFullName;
                // Dispatch is by exact, case-sensitive string; names not listed fall to default
                // and nothing opens.
                switch (toolName)
                {
                    case "PluginCtrls.FenShiOnPluginCtrl":
                        {

                            var fenShiOnChart = new PluginCtrls.FOnePluginCtrl();
                            OpenNewWindow(fenShiOnChart);

                            break;
                        }
                    case "PluginCtrls.KLinePluginCtrl":
                        {

                            var klinChart = new KLinePluginCtrl();
                            OpenNewWindow(klinChart);

                            break;
                        }
                    case "PluginCtrls.MulteChartPluginCtrl":
                        {
                            var stockList = new List<Stock>();
                            // The size check only runs when a quote stock with a non-empty product
                            // code is selected; otherwise the multi-stock window opens without it.
                            if (Database.QuoteStock != null && !string.IsNullOrEmpty(Database.QuoteStock.ProdCode))
                            {
                                // Takes the first market list that contains the current stock and
                                // copies it. If no list contains it, the list is empty and the
                                // size check below tells the user why nothing opens.
                                stockList = H5SDK.Connection.SnapShotCaches.Instance.m_marketStockList.Where(item => item.Value.Contains(Database.QuoteStock)).Select(item => item.Value.ToList()).FirstOrDefault() ?? new List<Stock>();
                                // The threshold is the square of the enum's integer value: a value
                                // of 4 would require 16 stocks, the count the message names.
                                var glStockCount = Convert.ToInt32(Math.Pow(Convert.ToInt32(COM.Model.AnalyseMultePic.Four), 2));
                                if (stockList.Count < glStockCount)
                                {
                                    HsMessageBox.Show(Application.Current.MainWindow, "列表股票列表数量少于16，不能启动");
                                    // Returning here skips OpenNewWindow, so the toolbar stays
                                    // open.
                                    return;
                                }
                            }

                            var mulChart = new MulteChartPluginCtrl();
                            OpenNewWindow(mulChart);

                            break;
                        }
                    case "PluginCtrls.MultePeriodPluginCtrl":
                        {
                            var mulP = new MultePeriodPluginCtrl();
                            OpenNewWindow(mulP);
                            break;
                        }
                    case "PluginCtrls.SepratePluginCtrl":
                        {
                            var separateChart = new SepratePluginCtrl();
                            OpenNewWindow(separateChart);
                            break;
                        }
                    case "PluginCtrls.TrendPluginCtrl":
                        {
                            var trendChart = new TrendPluginCtrl();
                            OpenNewWindow(trendChart);
                            break;
                        }
                    case "PluginCtrls.LiteQuotaPluginCtrl":
                        {
                            var lineQuotaChart = new LiteQuotaPluginCtrl();
                            OpenNewWindow(lineQuotaChart);
                            break;
                        }
                    default:
                        {
                            //这里什么都不做
                            break;
                        } 
                }
            }
            catch (Exception ex)
            {
                // A failed chart is only logged. Because OpenNewWindow did not finish, the toolbar
                // is not closed.
                UcfContext.LogError(ex.ToString());
            }
        }
        /// <summary>
        /// 开启一个新的插件窗体
        /// </summary>
        /// <param name="newWindow">新建的HsWindow窗体</param>
       void OpenNewWindow(HsWindow newWindow)
        {
            // Owning the chart by the application's main window keeps it above that window and
            // closes it along with it.
            newWindow.Owner = Application.Current.MainWindow;
            // The shared counter is raised before use, so each window opened in this run gets a
            // new number: a counter going from 2 to 3 titles the window 屏幕3-name.
            Database.SplitWndIndex++;
            newWindow.Title = "屏幕" + Database.SplitWndIndex + "-" + m_toolSelf.PluginName;
            newWindow.Show();//显示
                             //顺便，关闭当前主菜单窗体
            if (this.m_toolWdn != null)
            {
                // PluginToolWdn cancels its own close and hides instead, so this only dismisses
                // the toolbar.
                this.m_toolWdn.Close();
            }
        }

    }
}
