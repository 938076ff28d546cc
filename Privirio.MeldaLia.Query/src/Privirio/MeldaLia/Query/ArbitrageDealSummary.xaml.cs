/*
 * Shows the arbitrage deal summary as a buy grid above a sell grid, both laid out from the deal
 * summary query. It creates its own view model. When that view model raises ActOpenSummary, the
 * control asks the host, through showSummary, to open the arbitrage deal view, and it does nothing
 * while showSummary is null.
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
    /// ArbitrageDealSummary.xaml 的交互逻辑
    /// </summary>
    public partial class ArbitrageDealSummary : UserControl
    {
        private ArbitrageDealSummaryViewModel Vm;
        public ShowSummary showSummary;
        public ArbitrageDealSummary()
        {
            InitializeComponent();
            //展示那些列
            FormatterHelper.DisplayDatagrid(dgBuy.Columns, "DgBuy", T2FunctionID.ArbitrageDealSummaryQuery);
            // The sell grid uses the same layout key as the buy grid, so the two share one column
            // set.
            FormatterHelper.DisplayDatagrid(dgSell.Columns, "DgBuy", T2FunctionID.ArbitrageDealSummaryQuery);
            Vm = new ArbitrageDealSummaryViewModel();
            this.DataContext = Vm;


            //切换到成交明细表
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
            // The host is called only when a callback has been set.
            if (showSummary != null)
            {
                showSummary(ShowSummaryType.ArbitrageDeal);
            }
        }
    }
}
