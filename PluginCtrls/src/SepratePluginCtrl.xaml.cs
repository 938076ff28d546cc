/*
 * Drives the price distribution control from the selected stock. The quote stock is shown on load,
 * and each change event refreshes the view model with the stock it carries. On close the handler
 * is removed and the main window is activated, so a closed window no longer receives stock
 * changes.
 */
using COM.Model;
using DB.Database;
using HSUCF.WPF.Controls;
using System;
using System.Windows;

namespace PluginCtrls
{
    /// <summary>
    /// SepratePluginCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class SepratePluginCtrl :HsWindow 
    {
        public SepratePluginCtrl()
        {
            InitializeComponent();
        }

        private void SepratePluginCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            sprateCtrl.ViewModel.RefreshCurrentStock(Database.QuoteStock);
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
            Database.OnQuoteStockChangeEvent += OnChangeStockEvent;
            this.Closed -= SetWindowRestore;
            this.Closed += SetWindowRestore;
        }

        private void SetWindowRestore(object Sender, EventArgs e)
        {
            Application.Current.MainWindow.Activate();
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
        }
        private void OnChangeStockEvent(Stock stock, EventArgs args)
        {
            sprateCtrl.ViewModel.RefreshCurrentStock(stock);
        }
    }
}
