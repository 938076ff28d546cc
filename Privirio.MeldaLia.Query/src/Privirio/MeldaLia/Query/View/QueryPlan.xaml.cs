/*
 * Shows buy and sell order grids whose columns come from a shared formatter resource, with a view
 * model as data context. The view model reports back in two ways. A mode string is turned into a
 * summary key and passed to showSummary. Four amounts are forwarded to refreshSummary on the UI
 * dispatcher. Both callbacks are public fields that the host assigns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Privirio.MeldaLia.QueryButtons;
using Privirio.MeldaLia.T2;

namespace Privirio.MeldaLia.Query.View
{
    /// <summary>
    /// QueryPlan.xaml 的交互逻辑
    /// </summary>
    public partial class QueryPlan 
    {
        //UI层显示数据
        QueryPlanViewModel planDataContext = null;

        public ShowSummary showSummary;
        public RefreshSummary refreshSummary;
        
        //构造函数
        public QueryPlan()
        {
            InitializeComponent();

            //表格中数据显示
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(dgBuy.Columns, Privirio.MeldaLia.Query.CustomResource.QueryDaytimeFormatter, T2FuncConts.IDQueryPlan);
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(dgSell.Columns, Privirio.MeldaLia.Query.CustomResource.QueryDaytimeFormatter, T2FuncConts.IDQueryPlan);

            planDataContext = new QueryPlanViewModel();
            this.DataContext = planDataContext;
            // Removing before adding keeps each handler attached only once if this wiring runs
            // again; on a freshly created view model the removal does nothing.
            planDataContext.RemoveOpenSummaryHandler(this.ShowSummaryHandle);
            planDataContext.AddOpenSummaryHandler(this.ShowSummaryHandle);

            planDataContext.ActRefreshSummary -= new Action<decimal, decimal, decimal, decimal>(planDataContext_ActRefreshSummary);
            planDataContext.ActRefreshSummary += new Action<decimal, decimal, decimal, decimal>(planDataContext_ActRefreshSummary);
        }

        void planDataContext_ActRefreshSummary(decimal buyAmount, decimal sellAmount, decimal transBuyAmount, decimal transSellAmount)
        {
            // BeginInvoke queues the call on this control's dispatcher and returns at once, so
            // refreshSummary runs on the UI thread and must be assigned by then.
            this.Dispatcher.BeginInvoke(new Action(() => refreshSummary(buyAmount, sellAmount, transBuyAmount, transSellAmount)));
        }

        /// <summary>
        /// 显示统计汇总
        /// </summary>
        private void ShowSummaryHandle(string strMode)
        {
            if (showSummary == null)
            {
                return;
            }

            // Only these two mode strings map to a summary key; any other string is ignored.
            switch (strMode)
            {
                case "统计汇总":
                    showSummary(Privirio.MeldaLia.Common.DevicesQueryKeyName.SummaryStat);
                    break;
                case "自然日期":
                    showSummary(Privirio.MeldaLia.Common.DevicesQueryKeyName.CalendarNature);
                    break;
            }
        }
    }
}
