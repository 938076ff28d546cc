/*
 * Shows the plan summary grid and passes its view model's events on to the screen that hosts it.
 * The constructor sets up the grid columns from the formatter file and binds the shared view model
 * that Current() returns. It then subscribes to that view model's open and refresh events. The
 * host receives these only through the showSummary and refreshSummary delegates it assigns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Privirio.MeldaLia.Query.View;
using COM.XmlOperate;
using Privirio.MeldaLia.Query.Base;
using COM.T2;

namespace Privirio.MeldaLia.Query
{
    public partial class PlanSummary : System.Windows.Controls.UserControl
    {
        private PlanSummaryViewModel viewModel;

        public ShowSummary showSummary;

        public RefreshSummary refreshSummary;

        public PlanSummary()
        {
            InitializeComponent();

            FormatterHelper.DisplayDatagrid(dgPlanSummary.Columns, QueryModuleFormatterFile.PlanSummaryQueryFormatter, T2FunctionID.PlanSummaryQuery);

            viewModel = PlanSummaryViewModel.Current();
            this.DataContext = viewModel;

            // Detaching first keeps this instance's handler attached to the shared view model at
            // most once.
            viewModel.ActOpenSummary -= OpenSubSummary;
            viewModel.ActOpenSummary += OpenSubSummary;

            viewModel.ActRefreshSummary -= RefreshSummary;
            viewModel.ActRefreshSummary += RefreshSummary;

            this.Loaded += (s, e) =>
            {
                viewModel.ActOpenSummary -= OpenSubSummary;
                viewModel.ActOpenSummary += OpenSubSummary;
            };
            this.Unloaded += (s, e) => viewModel.ActOpenSummary -= OpenSubSummary;

        }

        void RefreshSummary(decimal buyAmount, decimal sellAmount, decimal transBuyAmount, decimal transSellAmount)
        {
            // BeginInvoke queues the callback on this control's dispatcher and returns at once, so
            // the host handler runs later on the UI thread.
            this.Dispatcher.BeginInvoke(new Action(()=>{

                if (refreshSummary != null)
                    refreshSummary(buyAmount, sellAmount, transBuyAmount, transSellAmount);

            }));
           
        }

        void OpenSubSummary(string planTypeCode)
        {
            // Only code "08" opens the sub-plan summary, and only when the host has set
            // showSummary; any other code is ignored.
            if (showSummary != null && "08"== planTypeCode)
            {
                showSummary(SummaryType.SUBPLAN);
            }
        }
    }
}
