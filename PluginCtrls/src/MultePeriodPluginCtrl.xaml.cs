/*
 * Shows a multi-period chart for the quote stock, registering the control's events on load and
 * cancelling them on close. Both the load path and the change path skip the update while
 * Database.QuoteStock is null, so an empty selection leaves the chart as it was.
 */
using COM.Model;
using DB.Database;
using HSUCF.WPF.Controls;
using System;
using System.Windows;

namespace PluginCtrls
{
    /// <summary>
    /// MultePeriodPluginCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class MultePeriodPluginCtrl 
    {
        public MultePeriodPluginCtrl()
        {
            InitializeComponent();
           
        }
        private void multePeriodPluginCtrl_Loaded(object sender, RoutedEventArgs e) 
        {
            // The control's events are registered before the first stock update is pushed.
            multePeriod.RegistEvent();
            if (Database.QuoteStock != null) 
            {
                multePeriod.UpdateMultePeriodStock(Database.QuoteStock);
            }
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
            Database.OnQuoteStockChangeEvent += OnChangeStockEvent;
            this.Closed -= onWinClosedEvent;
            this.Closed += onWinClosedEvent;
        }
        private void onWinClosedEvent(object Sender, EventArgs e) 
        {
            multePeriod.CancelEvent();
            Application.Current.MainWindow.Activate();
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
        }

        private void OnChangeStockEvent(Stock stock, EventArgs args)
        {
            // The stock argument is not used: the handler reads Database.QuoteStock again and does
            // nothing when it is null.
            if (Database.QuoteStock != null)
            {
                multePeriod.UpdateMultePeriodStock(Database.QuoteStock);
            }
        }
    }
}
