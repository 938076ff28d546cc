/*
 * Shows the holding summary grid bound to the view model from Current() and passes its events to
 * the host. ActRefreshSummary carries four decimal totals to refreshSummary, and ActOpenSummary
 * picks a view by the clicked key. The host has to assign showSummary and refreshSummary itself,
 * since only the event hookup happens in the constructor.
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
    /// HoldSummaryQuery.xaml 的交互逻辑
    /// </summary>
    public partial class HoldSummaryQuery : UserControl
    {
        private HoldSummaryViewModel holdSummaryViewModel = null;
        public ShowSummary showSummary;
        public RefreshSummary refreshSummary;
        public HoldSummaryQuery()
        {
            InitializeComponent();
            FormatterHelper.DisplayDatagrid(this.dgHoldSummary.Columns, "HoldSummaryQuery", T2FunctionID.HoldSummaryQuery);
            this.holdSummaryViewModel = HoldSummaryViewModel.Current();
            this.DataContext = this.holdSummaryViewModel;
            holdSummaryViewModel.ActOpenSummary -= holdSummaryViewModel_ActOpenSummary;
            holdSummaryViewModel.ActOpenSummary += new Action<string>(holdSummaryViewModel_ActOpenSummary);
            // Each -= removes only this control's own earlier handler, so there is at most one
            // subscription per control.
            holdSummaryViewModel.ActRefreshSummary -= holdSummaryViewModel_ActRefreshSummary;
            holdSummaryViewModel.ActRefreshSummary += new Action<decimal, decimal, decimal, decimal>(holdSummaryViewModel_ActRefreshSummary);
            this.Loaded += (s, e) =>
            {
                holdSummaryViewModel.ActOpenSummary -= holdSummaryViewModel_ActOpenSummary;
                holdSummaryViewModel.ActOpenSummary += new Action<string>(holdSummaryViewModel_ActOpenSummary);
            };
            this.Unloaded += (s, e) => holdSummaryViewModel.ActOpenSummary -= holdSummaryViewModel_ActOpenSummary;
        }

        void holdSummaryViewModel_ActRefreshSummary(decimal buyAmount, decimal sellAmount, decimal transBuyAmount, decimal transSellAmount)
        {
            // Moves the totals to the UI thread asynchronously; the four values reach the host
            // unchanged and in the same order.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.refreshSummary(buyAmount, sellAmount, transBuyAmount, transSellAmount);
            }), null);
        }

        void holdSummaryViewModel_ActOpenSummary(string args)
        {
            if (this.showSummary != null)
            {
                // Here "FNO" opens "HolderDetail", not the "Holder" view used by the deal summary;
                // "DFN" opens "User".
                if (args == "FNO") { this.showSummary.Invoke("HolderDetail"); }
                if (args == "DFN") { this.showSummary.Invoke("User"); }
            }
        }
    }
}
