/*
 * Lists arbitrage deal details in two grids, buy on top and sell below, each with its own pager.
 * Every page change or refresh click first has the view model reload the deal summary, then
 * refreshes only the side whose pager fired. On load, both page sizes are set to 20 and each
 * pager's size selector is moved to its second entry. A view model request to open the summary
 * goes to the host as the arbitrage deal summary page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using COM.Model;
using Privirio.MeldaLia.Common;
using COM.XmlOperate;
using COM.T2;
using Privirio.MeldaLia.Query.View;
using HSUCF.WPF.Controls;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// ArbitrageDealDetail.xaml 的交互逻辑
    /// </summary>
    public partial class ArbitrageDealDetail : UserControl
    {
        private ArbitrageDealDetailViewModel Vm;
        public ShowSummary showSummary;
        public ArbitrageDealDetail()
        {
            InitializeComponent();
            //展示那些列
            FormatterHelper.DisplayDatagrid(dgBuy.Columns, "DgBuy", T2FunctionID.ArbitrageDealDetailQuery);
            // The sell grid is laid out from the same key as the buy grid, so both show the same
            // columns.
            FormatterHelper.DisplayDatagrid(dgSell.Columns, "DgBuy", T2FunctionID.ArbitrageDealDetailQuery);
            Vm = new ArbitrageDealDetailViewModel();
            this.DataContext = Vm;
            //切换到成交汇总表
            Vm.ActOpenSummary -= new Action<string>(Current_ActOpenSummary);
            // Removing the handler before adding it leaves at most one subscription of this
            // control's handler.
            Vm.ActOpenSummary += new Action<string>(Current_ActOpenSummary);
        }

        /// <summary>
        /// 打开试算表
        /// </summary>
        /// <param name="obj"></param>
        void Current_ActOpenSummary(string obj)
        {
            // Nothing happens unless a host has set showSummary.
            if (showSummary != null)
            {
                showSummary("ArbitrageDealSummary");
            }
        }
        //点击事件
        private void Button_Click_RefreshBuy(object sender, RoutedEventArgs e)
        {
            // The summary is reloaded before the buy page, and the sell page is left as it is.
            Vm.GetAbrDealDetailSummery();
            Vm.RefreshAbrBuy();
        }
        private void Button_Click_RefreshSell(object sender, RoutedEventArgs e)
        {
            Vm.GetAbrDealDetailSummery();
            Vm.RefreshAbrSell();
        }
        //页面改变
        void PropertyChangeToQuery(DependencyObject sender, PageIndexChangedEventArgs e)
        {
            // This handles the sell pager, so only the sell side is requeried after the summary.
            Vm.GetAbrDealDetailSummery();
            Vm.RefreshAbrSell();
        }
        void PropertyChangeToQuery_Buy(DependencyObject sender, PageIndexChangedEventArgs e)
        {
            Vm.GetAbrDealDetailSummery();
            Vm.RefreshAbrBuy();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Both sides get the same page size and keep separate page counters.
            Vm.PageSize = 20;
            Vm.SellPageSize = 20;
            // If a pager has no HsComboBox child, the indexing throws and the catch ignores it. A
            // failure on the buy pager also skips the sell pager.
            try
            {
                ComHelper.GetChildObjects<HsComboBox>(pagBuy)[0].SelectedIndex = 1;
                ComHelper.GetChildObjects<HsComboBox>(pagSell)[0].SelectedIndex = 1;
                
            }
            catch
            {

            }
        }
    }
}
