/*
 * Shows a plan's buy and sell lists in two paged grids, backed by a PlanDetailViewModel created
 * for each control rather than taken from Current(). A click on a pager's refresh button or a
 * change of its page first calls GetHoldlDetailSummery, then reloads only that pager's own list.
 * On load, both page sizes start at 20 and the pagers' size selectors are set to match. Totals and
 * open requests go to the host through refreshSummary and showSummary.
 */
using System;
using Privirio.MeldaLia.Query.View;
using System.Windows;
using System.Windows.Controls;
using Privirio.MeldaLia.Common;
using COM.XmlOperate;
using COM.T2;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// PlanDetail.xaml 的交互逻辑
    /// </summary>
    public partial class PlanDetail : UserControl
    {
        private PlanDetailViewModel planDetailViewModel = null;
        public ShowSummary showSummary;
        public RefreshSummary refreshSummary;

        public PlanDetail()
        {
            InitializeComponent();
            // Both grids share the "User" layout key and the plan detail query id, so they get the
            // same columns.
            FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, "User", T2FunctionID.PlanDetailQuery);
            FormatterHelper.DisplayDatagrid(this.dgSell.Columns, "User", T2FunctionID.PlanDetailQuery);

            this.planDetailViewModel = new PlanDetailViewModel();
            this.DataContext = this.planDetailViewModel;

            planDetailViewModel.ActOpenSummary -= new Action<string>(planDetailViewModel_ActOpenSummary);
            planDetailViewModel.ActOpenSummary += new Action<string>(planDetailViewModel_ActOpenSummary);
                        
            planDetailViewModel.ActRefreshSummary -= planDetailViewModel_ActRefreshSummary;
            planDetailViewModel.ActRefreshSummary += new Action<decimal, decimal, decimal, decimal>(planDetailViewModel_ActRefreshSummary);
        }

        void planDetailViewModel_ActRefreshSummary(decimal buyAmount, decimal sellAmount, decimal transBuyAmount, decimal transSellAmount)
        {
            // Queues the host's refreshSummary on the UI thread without blocking the caller.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.refreshSummary(buyAmount, sellAmount, transBuyAmount, transSellAmount);
            }), null);
        }

       

        void planDetailViewModel_ActOpenSummary(string args)
        {
            if (this.showSummary != null)
            {               
                // Only "COID" opens a view, named "PlanDetail"; any other key is ignored.
                if (args == "COID") { this.showSummary.Invoke("PlanDetail"); }
            }
        }

        private void pag_RefreshButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            //选择页码数，查询改变过的订单类型的当前页
            planDetailViewModel.GetHoldlDetailSummery();
            // Sell pager: after the summary call, only the sell list is reloaded.
            planDetailViewModel.RefreshPlanDetailSell();
        }

        private void hsPagination_PageIndexChanged(DependencyObject sender, HSUCF.WPF.Controls.PageIndexChangedEventArgs e)
        {
            //绑定上一页&下一页事件，查询改变过的订单类型的当前页
            planDetailViewModel.GetHoldlDetailSummery();
            planDetailViewModel.RefreshPlanDetailSell();
        }

        private void pagBuy_RefreshButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            //选择页码数，查询改变过的订单类型的当前页
            planDetailViewModel.GetHoldlDetailSummery();
            // Buy pager counterpart: reloads only the buy list, so the sell grid keeps its page.
            planDetailViewModel.RefreshPlanDetailBuy();
        }

        private void pagBuy_PageIndexChanged(DependencyObject sender, HSUCF.WPF.Controls.PageIndexChangedEventArgs e)
        {
            //绑定上一页&下一页事件，查询改变过的订单类型的当前页
            planDetailViewModel.GetHoldlDetailSummery();
            planDetailViewModel.RefreshPlanDetailBuy();
        }

        //页面载入初始化
        private void planDetail_Loaded(object sender, RoutedEventArgs e)
        {
            // These are set before the combo boxes change, so the view model already holds 20 for
            // both lists.
            this.planDetailViewModel.PageSize = 20;
            this.planDetailViewModel.SellPageSize = 20;
            try
            {
                //初始化每页显示20条
                ComHelper.GetChildObjects<HSUCF.WPF.Controls.HsComboBox>(this.pagBuy)[0].SelectedIndex = 1;
                ComHelper.GetChildObjects<HSUCF.WPF.Controls.HsComboBox>(this.pagSell)[0].SelectedIndex = 1;
            }
            catch 
            { }
        }
    }
}
