/*
 * Pops out a candlestick chart bound to the quote stock and refreshes it on every stock change.
 * Loaded subscribes once to the stock event and to Closed. The close handler undoes both the stock
 * subscription and the chart view model's own registration.
 */
#region

using COM.Model;
using DB.Database;
using HSUCF.WPF.Controls;
using System;
using System.Windows;

#endregion

namespace PluginCtrls
{
    /// <summary>
    /// KLinePluginCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class KLinePluginCtrl :HsWindow 
    {
        public KLinePluginCtrl()
        {
            InitializeComponent();
        }

        private void kLinePluginCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            klineChart.ViewModel.RefreshCurrentStock(Database.QuoteStock);
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
            Database.OnQuoteStockChangeEvent += OnChangeStockEvent;
            Closed -= CloseChangeStockEvent;
            Closed += CloseChangeStockEvent;
        }

        private void OnChangeStockEvent(Stock stock, EventArgs args)
        {
             klineChart.ViewModel.RefreshCurrentStock(stock);
        }

        private void CloseChangeStockEvent(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Activate();
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
            // Unregister runs only here, after the stock handler is detached, so no later stock
            // change reaches the view model.
            klineChart.ViewModel.Unregister();
        }
    }
}
