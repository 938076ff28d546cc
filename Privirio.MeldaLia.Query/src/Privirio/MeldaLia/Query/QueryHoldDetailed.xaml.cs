/*
 * Shows buy and sell holdings in two paged grids, and double-clicking a holding opens a modal
 * trade confirmation. Each control creates its own view model. That view model's summary events
 * are passed to the host delegates showSummary and refreshSummary. Paging or refreshing either
 * pager reloads the holding summary first and then reloads only that side's grid. On load, both
 * page sizes are set to 20 and each pager's combo box is set to its second entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privirio.MeldaLia.Query.Base;
using Privirio.MeldaLia.Query.View;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.T2;
using HSUCF.WPF.Controls;
using COM.XmlOperate;
using COM.T2;

namespace Privirio.MeldaLia.Query
{
    public partial class QueryHoldDetailed : System.Windows.Controls.UserControl
    {
        private QueryHoldDetailedViewModel viewModel;

        public ShowSummary showSummary;

        public RefreshSummary refreshSummary;

        public QueryHoldDetailed()
        {
            InitializeComponent();

            // Both grids use the same formatter file and function number, so they get the same
            // column layout.
            FormatterHelper.DisplayDatagrid(this.dgBuyHold.Columns, QueryModuleFormatterFile.QueryHoldBuyDetailedFormatter, T2FuncConts.IDQueryHoldDetailed);

            FormatterHelper.DisplayDatagrid(this.dgSellHold.Columns, QueryModuleFormatterFile.QueryHoldBuyDetailedFormatter, T2FuncConts.IDQueryHoldDetailed);

            // Unlike the other query screens, this one creates a new view model per control
            // instead of calling Current().
            viewModel = new QueryHoldDetailedViewModel();
            this.DataContext = viewModel;

            viewModel.ActOpenSummary -= OpenSubSummary;
            viewModel.ActOpenSummary += OpenSubSummary;

            viewModel.ActRefreshSummary -= RefreshSummary;
            viewModel.ActRefreshSummary += RefreshSummary;
        }

        void RefreshSummary(decimal buyAmount, decimal sellAmount, decimal transBuyAmount, decimal transSellAmount)
        {
            // The call is queued on the control's dispatcher, so the host's refreshSummary runs
            // later on the UI thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                refreshSummary(buyAmount, sellAmount, transBuyAmount, transSellAmount);

            }));
        }

        void OpenSubSummary(string planTypeCode)
        {
            // Code "02" shows PLAN_BUY and "06" shows PLAN_SELL. Other codes, or no host callback,
            // show nothing.
            if (showSummary != null)
            {
                if ("02" == planTypeCode)
                {
                    showSummary(SummaryType.PLAN_BUY);
                }
                if ("06" == planTypeCode)
                {
                    showSummary(SummaryType.PLAN_SELL);
                }

            }
        }

        /// <summary>
        /// Reads the current row's contract number, sign type, available amount and entrust price
        /// through the adapter and opens TransConfirm with "3" as the third argument. ShowDialog
        /// blocks until the window closes.
        /// </summary>
        private void dgBuyHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            object obj=dgBuyHold.CurrentItem;
            if (obj != null)
            {
                string contractNo = Convert.ToString(viewModel.Adapter.GetField(ViewFields.CONTRACT_NO, (COM.Model.DatagridViewModel)obj));
                string signType = Convert.ToString(viewModel.Adapter.GetField(ViewFields.SIGN_TYPE, (COM.Model.DatagridViewModel)obj));
                string entrustDirection = "3";
                decimal amount = Convert.ToDecimal(viewModel.Adapter.GetField(ViewFields.AMOUNT_AVAILABLE, (COM.Model.DatagridViewModel)obj));
                decimal price = Convert.ToDecimal(viewModel.Adapter.GetField(ViewFields.PRICE_ENTRUST, (COM.Model.DatagridViewModel)obj));
                TransConfirm win = new TransConfirm();

                win.InitData(contractNo, signType, entrustDirection, amount, price);
                win.WindowState = WindowState.Normal;
                win.Owner = Application.Current.MainWindow;
                // Gives the dialog a way to make this control reload its holdings.
                win.refreshHold = new RefreshHoldDelegate(HoldRefresh);
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                win.ShowDialog();
            }
            // This runs even when no row was current, so any double-click reloads the holdings
            // after the dialog, if one was shown, closes.
            viewModel.Refresh();
        }

        private void HoldRefresh()
        {
            viewModel.Refresh();
        }

        /// <summary>
        /// Works like the buy handler, but passes "4" instead of "3" to the confirmation window.
        /// </summary>
        private void dgSellHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            object obj = dgSellHold.CurrentItem;
            if (obj != null)
            {
                string contractNo = Convert.ToString(viewModel.Adapter.GetField(ViewFields.CONTRACT_NO, (COM.Model.DatagridViewModel)obj));
                string signType = Convert.ToString(viewModel.Adapter.GetField(ViewFields.SIGN_TYPE, (COM.Model.DatagridViewModel)obj));
                string entrustDirection = "4";
                decimal amount = Convert.ToDecimal(viewModel.Adapter.GetField(ViewFields.AMOUNT_AVAILABLE, (COM.Model.DatagridViewModel)obj));
                decimal price = Convert.ToDecimal(viewModel.Adapter.GetField(ViewFields.PRICE_ENTRUST, (COM.Model.DatagridViewModel)obj));
                TransConfirm win = new TransConfirm();
                win.InitData(contractNo, signType, entrustDirection, amount, price);
                win.WindowState = WindowState.Normal;
                win.Owner = Application.Current.MainWindow;
                win.refreshHold = new RefreshHoldDelegate(HoldRefresh);
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                win.ShowDialog();
            }
            viewModel.Refresh();
        }

        /// <summary>
        /// Each pager handler reloads the summary and then only its own side. The buy grid keeps
        /// its current data when the sell pager changes.
        /// </summary>
        private void pagSell_PageIndexChanged(DependencyObject sender, PageIndexChangedEventArgs e)
        {
            viewModel.GetHoldlDetailSummery();
            viewModel.RefreshPlanDetailSell();
        }

        private void pagSell_RefreshButtonClick(object sender, RoutedEventArgs e)
        {
            viewModel.GetHoldlDetailSummery();
            viewModel.RefreshPlanDetailSell();
        }

        private void pagBuy_RefreshButtonClick(object sender, RoutedEventArgs e)
        {
            viewModel.GetHoldlDetailSummery();
            viewModel.RefreshPlanDetailBuy();
        }

        private void pagBuy_PageIndexChanged(DependencyObject sender, PageIndexChangedEventArgs e)
        {
            viewModel.GetHoldlDetailSummery();
            viewModel.RefreshPlanDetailBuy();
        }

        /// <summary>
        /// Page sizes are set before the combo boxes change. If either lookup or assignment throws,
        /// for example because a pager has no combo box yet, the empty catch swallows it so loading
        /// continues.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel.PageSize = 20;
            viewModel.SellPageSize = 20;
            try
            {
                ComHelper.GetChildObjects<HsComboBox>(pagBuy)[0].SelectedIndex = 1;
                ComHelper.GetChildObjects<HsComboBox>(pagSell)[0].SelectedIndex = 1;
            }
            catch
            { }
        }
    }
}
