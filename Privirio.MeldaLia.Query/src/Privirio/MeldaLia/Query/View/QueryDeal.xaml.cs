/*
 * Shows the trader's deals in two paged grids, one for buys and one for sells, both served by a
 * single ExButtonHandlerViewModel that is also the DataContext. When the user clicks a pager's
 * refresh button or changes its page, the view model first recomputes the deal summary and then
 * reloads only that side's rows. The view model reports totals through ActRefreshSummary. This
 * control forwards them to the host's refreshSummary delegate on the dispatcher thread.
 * Extra-button keys are mapped to a summary text and passed to the host's showSummary delegate.
 */
namespace Privirio.MeldaLia.Query.View
{
    using App.Query.Views;
    using Privirio.MeldaLia.Common;
    using Privirio.MeldaLia.T2;
    using HSUCF.WPF.Controls;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The markup (QueryDeal.xaml) names the grids and pagers, wires their events and binds them to
    /// the view model.
    /// </summary>
    public partial class QueryDeal : UserControl
    {
        /// <summary>
        /// One view model serves both grids and is also the DataContext, so markup bindings and the
        /// handlers below act on the same instance.
        /// </summary>
        private ExButtonHandlerViewModel viewModel;
        /// <summary>
        /// Set by the host; it receives the text chosen in OnShowSummary, and the call is skipped
        /// while it is null.
        /// </summary>
        public ShowSummary showSummary;
        /// <summary>
        /// Set by the host; it receives the buy, sell, trans-buy and trans-sell totals, always on
        /// this control's dispatcher thread.
        /// </summary>
        public RefreshSummary refreshSummary;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryDeal()
        {
            this.InitializeComponent();
            // Column setup has to come after InitializeComponent, because dgBuy and dgSell are
            // only assigned while the markup loads; both grids use the same string-table entry and
            // numeric id.
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, ResourceStrings.StringTable.GetString(0x7e), T2FuncConts.IDQueryDeal);
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgSell.Columns, ResourceStrings.StringTable.GetString(0x7e), T2FuncConts.IDQueryDeal);
            this.viewModel = new ExButtonHandlerViewModel();
            base.DataContext = this.viewModel;
            this.viewModel.RemoveExButtonClickListener(new Action<string>(this.OnShowSummary));
            this.viewModel.AddExButtonClickListener(new Action<string>(this.OnShowSummary));
            // Removing before adding leaves exactly one subscription of this handler, because
            // removing a delegate that is not attached does nothing.
            this.viewModel.ActRefreshSummary -= new Action<decimal, decimal, decimal, decimal>(this.OnRefreshSummary);
            this.viewModel.ActRefreshSummary += new Action<decimal, decimal, decimal, decimal>(this.OnRefreshSummary);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRefreshSummary(decimal buyAmount, decimal sellAmount, decimal transBuyAmount, decimal transSellAmount)
        {
            // Copies the four amounts into an invoker object so the queued call uses this call's
            // values, even if newer totals arrive before it runs.
            SummaryRefreshInvoker invoker = new SummaryRefreshInvoker {
                owner = this,
                buyAmount = buyAmount,
                sellAmount = sellAmount,
                transBuyAmount = transBuyAmount,
                transSellAmount = transSellAmount
            };
            // BeginInvoke queues the call and returns at once, so the host's refreshSummary runs
            // later on the dispatcher thread rather than on the thread that raised the event.
            base.Dispatcher.BeginInvoke(new Action(invoker.InvokeRefreshSummary), new object[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QueryDeal_Loaded(object sender, RoutedEventArgs e)
        {
            // Both grids show 20 rows per page before their first load.
            this.viewModel.PageSize = 20;
            this.viewModel.SellPageSize = 20;
            // Selects the second entry of each pager's first HsComboBox. If a pager has no such
            // child, indexing [0] throws and the empty catch leaves the selection as it was; a
            // failure on the buy pager also skips the sell pager.
            try
            {
                ComHelper.GetChildObjects<HsComboBox>(this.pagBuy)[0].SelectedIndex = 1;
                ComHelper.GetChildObjects<HsComboBox>(this.pagSell)[0].SelectedIndex = 1;
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PagBuy_RefreshButtonClick(object sender, RoutedEventArgs e)
        {
            // The summary is fetched before the buy rows reload, and only the buy side is
            // reloaded.
            this.viewModel.GetDealDetailSummery();
            this.viewModel.RefreshBuy();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PagSell_RefreshButtonClick(object sender, RoutedEventArgs e)
        {
            this.viewModel.GetDealDetailSummery();
            this.viewModel.RefreshSell();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnShowSummary(string key)
        {
            // Nothing is shown while no host has set showSummary.
            if (this.showSummary != null)
            {
                // Two keys are recognised, each mapped to its own string-table text; any other key
                // produces no call.
                if (key == ResourceStrings.StringTable.GetString(0x544))
                {
                    this.showSummary(ResourceStrings.StringTable.GetString(0x1674));
                }
                if (key == ResourceStrings.StringTable.GetString(0x5e4))
                {
                    this.showSummary(ResourceStrings.StringTable.GetString(0x1162));
                }
            }
        }

        /// <summary>
        /// A page change reloads the same way as the refresh button: the summary first, then the
        /// sell rows only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PagSell_PageIndexChanged(DependencyObject sender, PageIndexChangedEventArgs e)
        {
            this.viewModel.GetDealDetailSummery();
            this.viewModel.RefreshSell();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PagBuy_PageIndexChanged(DependencyObject sender, PageIndexChangedEventArgs e)
        {
            this.viewModel.GetDealDetailSummery();
            this.viewModel.RefreshBuy();
        }

        /// <summary>
        /// Holds one set of totals for a single queued refresh; each OnRefreshSummary call creates
        /// its own instance.
        /// </summary>
        private sealed class SummaryRefreshInvoker
        {
            public decimal buyAmount;
            public decimal sellAmount;
            public decimal transBuyAmount;
            public decimal transSellAmount;
            /// <summary>
            /// The control whose refreshSummary delegate is invoked.
            /// </summary>
            public QueryDeal owner;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void InvokeRefreshSummary()
            {
                this.owner.refreshSummary(this.buyAmount, this.sellAmount, this.transBuyAmount, this.transSellAmount);
            }
        }
    }
}
