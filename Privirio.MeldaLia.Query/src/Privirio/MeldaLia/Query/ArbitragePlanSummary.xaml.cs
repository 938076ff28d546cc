/*
 * Shows the arbitrage plan summary as two grids, buy above sell, with columns from the plan
 * summary query. A view model created here raises ActOpenSummary, and the control then asks the
 * host, through showSummary, to open the arbitrage plan view. While showSummary is null, the
 * request is dropped.
 */
using Privirio.MeldaLia.Query.View;
using System;
using System.Windows;
using System.Windows.Controls;
using COM.XmlOperate;
using COM.T2;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// ArbitragePlanSummary.xaml 的交互逻辑
    /// </summary>
    public partial class ArbitragePlanSummary : UserControl
    {
        private ArbitragePlanSummaryViewModel Vm;
        public ShowSummary showSummary;
        public ArbitragePlanSummary()
        {
            InitializeComponent();
            //展示那些列
            FormatterHelper.DisplayDatagrid(dgBuy.Columns, "DgBuy", T2FunctionID.ArbitragePlanSummaryQuery);
            // The sell grid takes its layout from the buy grid's key, so both grids show the same
            // columns.
            FormatterHelper.DisplayDatagrid(dgSell.Columns, "DgBuy", T2FunctionID.ArbitragePlanSummaryQuery);
            Vm = new ArbitragePlanSummaryViewModel();
            this.DataContext = Vm;
            //切换到成交试算表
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
            // The host is called only when a callback is set.
            if (showSummary != null)
            {
                showSummary(ShowSummaryType.ArbitragePlan);
            }
        }
    }
}
