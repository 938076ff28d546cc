/*
 * Shows the deal summary grid and passes the view model's two events on to the host. The
 * constructor lays out the columns, binds the view model returned by Current(), then hooks two
 * events: ActOpenSummary turns a clicked column key into a view name for showSummary, and
 * ActRefreshSummary forwards four decimal totals to refreshSummary.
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
    /// DealSummary.xaml 的交互逻辑
    /// </summary>
    public partial class DealSummary : UserControl
    {
        private DealSummaryViewModel dealSummaryViewModel = null;
        public RefreshSummary refreshSummary;
        public ShowSummary showSummary;
        public DealSummary()
        {
            InitializeComponent();
            FormatterHelper.DisplayDatagrid(this.dgDealSummary.Columns, "DealSummary", T2FunctionID.DealSummaryQuery);
            this.dealSummaryViewModel = DealSummaryViewModel.Current();
            this.DataContext = this.dealSummaryViewModel;
            // Removing before adding keeps this control's handler attached to the view model only
            // once.
            dealSummaryViewModel.ActOpenSummary -= dealSummaryViewModel_ActOpenSummary;
            dealSummaryViewModel.ActOpenSummary += new Action<string>(dealSummaryViewModel_ActOpenSummary);
            dealSummaryViewModel.ActRefreshSummary -= dealSummaryViewModel_ActRefreshSummary;
            dealSummaryViewModel.ActRefreshSummary += dealSummaryViewModel_ActRefreshSummary;
            this.Loaded += (s, e) =>
            {
                dealSummaryViewModel.ActOpenSummary -= dealSummaryViewModel_ActOpenSummary;
                dealSummaryViewModel.ActOpenSummary += dealSummaryViewModel_ActOpenSummary;
            };
            this.Unloaded += (s, e) => dealSummaryViewModel.ActOpenSummary -= dealSummaryViewModel_ActOpenSummary;
        }
        void dealSummaryViewModel_ActRefreshSummary(decimal buyAmount, decimal sellAmount, decimal transBuyAmount, decimal transSellAmount)
        {
            // BeginInvoke queues the call on this control's UI thread without waiting, so the
            // host's refreshSummary runs there whatever thread raised the event.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.refreshSummary(buyAmount, sellAmount, transBuyAmount, transSellAmount);
            }), null);
        }

        void dealSummaryViewModel_ActOpenSummary(string args)
        {
            if (this.showSummary != null)
            {
                // For example, key "FNO" opens "Holder" and "COID" opens "Deal"; any other key
                // opens nothing.
                if (args == "FNO") { this.showSummary.Invoke("Holder"); }
                if (args == "COID") { this.showSummary.Invoke("Deal"); }
            }
        }
    }
}
