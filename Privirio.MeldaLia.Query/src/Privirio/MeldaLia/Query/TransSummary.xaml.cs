/*
 * Shows the transaction summary grid and passes its view model's open and refresh events to
 * host-assigned delegates, the same way the plan summary screen does. The difference is that
 * summary links here open change summaries. The refresh event is posted to the UI dispatcher
 * before the host's refreshSummary is called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Privirio.MeldaLia.Query.View;
using Privirio.MeldaLia.Query.Base;
using COM.XmlOperate;
using COM.T2;

namespace Privirio.MeldaLia.Query
{
    public partial class TransSummary : System.Windows.Controls.UserControl
    {
        private TransSummaryViewModel viewModel;

        public ShowSummary showSummary;

        public RefreshSummary refreshSummary;

        public TransSummary()
        {
            InitializeComponent();
            FormatterHelper.DisplayDatagrid(dgTransSummary.Columns, QueryModuleFormatterFile.TransSummaryQueryFormatter, T2FunctionID.TransSummaryQuery);

            viewModel = TransSummaryViewModel.Current();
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
            // The call is queued on the control's dispatcher, so the host callback runs later on
            // the UI thread, not on the thread that raised the event.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                refreshSummary(buyAmount, sellAmount, transBuyAmount, transSellAmount);

            }));
        }

        /// <summary>
        /// Code "02" opens CHANGE_BUY and "08" opens CHANGE_SELL. Nothing happens for other codes,
        /// or when the host has not set showSummary.
        /// </summary>
        void OpenSubSummary(string planTypeCode)
        {
            //变更
            if (showSummary != null)
            {
                if ("02" == planTypeCode)
                {
                    showSummary(SummaryType.CHANGE_BUY);
                }
                if ("08" == planTypeCode)
                {
                    showSummary(SummaryType.CHANGE_SELL);
                }

            }
        }

    }
}
