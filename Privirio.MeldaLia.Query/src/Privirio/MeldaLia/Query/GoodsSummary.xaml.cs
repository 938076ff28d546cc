/*
 * Shows the goods summary grid, with columns laid out under the "GoodsSummary" key and the plan
 * summary query id, and binds it to the view model from Current(). Its one event link turns a
 * clicked key into a view: "COID" asks the host to show "Plan".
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
    /// GoodsSummary.xaml 的交互逻辑
    /// </summary>
    public partial class GoodsSummary : UserControl
    {
        private GoodsSummaryViewModel goodsSummaryViewModel = null;
        public ShowSummary showSummary;
        public GoodsSummary()
        {
            InitializeComponent();
            FormatterHelper.DisplayDatagrid(this.dgPlanSummary.Columns, "GoodsSummary", T2FunctionID.PlanSummaryQuery);
            this.goodsSummaryViewModel = GoodsSummaryViewModel.Current();
            this.DataContext = this.goodsSummaryViewModel;
            // Detaching first stops this control's handler from being added a second time.
            goodsSummaryViewModel.ActOpenSummary -= goodsSummaryViewModel_ActOpenSummary;
            goodsSummaryViewModel.ActOpenSummary += new Action<string>(goodsSummaryViewModel_ActOpenSummary);
            this.Loaded += (s, e) =>
            {
                goodsSummaryViewModel.ActOpenSummary -= goodsSummaryViewModel_ActOpenSummary;
                goodsSummaryViewModel.ActOpenSummary += goodsSummaryViewModel_ActOpenSummary;
            };
            this.Unloaded += (s, e) => goodsSummaryViewModel.ActOpenSummary -= goodsSummaryViewModel_ActOpenSummary;
        }

        void goodsSummaryViewModel_ActOpenSummary(string args)
        {
            if (this.showSummary != null)
            {
                if (args == "COID") { this.showSummary.Invoke("Plan"); }
            }
        }
    }
}
