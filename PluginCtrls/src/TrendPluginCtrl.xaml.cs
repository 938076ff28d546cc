/*
 * Pops out an intraday trend chart that follows the selected stock. Load refreshes the view model
 * with Database.QuoteStock and attaches the change and close handlers once each. Close reactivates
 * the main window, detaches the stock handler and unregisters the view model.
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
    /// TrendPluginCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class TrendPluginCtrl :HsWindow 
    {
        public TrendPluginCtrl()
        {
            InitializeComponent();
        }

        private void TrendPlugin_Loaded(object sender, RoutedEventArgs e)
        {
            trendchart.ViewModel.RefreshCurrentStock(Database.QuoteStock);
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
            Database.OnQuoteStockChangeEvent += OnChangeStockEvent;
            // Closed is also detached first, so the close cleanup is attached only once even if
            // Loaded repeats.
            Closed -= OnCancelEvent;
            Closed += OnCancelEvent;
        }

        private void OnChangeStockEvent(Stock stock, EventArgs args)
        {
            trendchart.ViewModel.RefreshCurrentStock(stock);
        }

        private void OnCancelEvent(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Activate();
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
            trendchart.ViewModel.Unregister();
        }
    }
}
