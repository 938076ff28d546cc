/*
 * Shows the quote board (F1) of the quote stock and keeps it following stock changes until
 * the window closes. Loading pushes the current stock and subscribes. Closing unsubscribes and
 * reactivates the main window.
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
    /// FOnePluginCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class FOnePluginCtrl 
    {
        public FOnePluginCtrl()
        {
            InitializeComponent();
        }

        private void fOnePluginCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            FoneCtrl.ViewModel.RefreshCurrentStock(Database.QuoteStock);
            // Removing the handler before adding it leaves a single subscription if Loaded fires
            // more than once, so one stock change never refreshes twice.
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
            Database.OnQuoteStockChangeEvent += OnChangeStockEvent;
            Closed -= OnCancelEvent;
            Closed += OnCancelEvent;
        }
        private void OnChangeStockEvent(Stock stock, EventArgs args)
        {
            FoneCtrl.OffSetScrollView();
            FoneCtrl.ViewModel.RefreshCurrentStock(stock);
        }

        private void OnCancelEvent(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Activate();
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
        }
    }
}
