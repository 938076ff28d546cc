/*
 * Keeps a compact quote panel in step with the selected stock: it is filled from
 * Database.QuoteStock on load, then updated from each stock change event. Closing detaches that
 * handler and brings the main window forward.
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
    /// LiteQuotaPluginCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class LiteQuotaPluginCtrl :HsWindow 
    {
        public LiteQuotaPluginCtrl()
        {
            InitializeComponent();
        }

        private void liteQuotaPluginCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            this.ucliteQp.UpdateLiteQuotaData(Database.QuoteStock);
            // Detaching first means repeated Loaded events still leave exactly one handler
            // attached.
            Database.OnQuoteStockChangeEvent -= LiteQuotaStockEvent;
            Database.OnQuoteStockChangeEvent += LiteQuotaStockEvent;
            this.Closed -= OnCancelEvent;
            this.Closed += OnCancelEvent;
        }

        /// <summary>
        /// Closed handler: activates the main window and detaches the stock handler.
        /// </summary>
        private void OnCancelEvent(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Activate();
            Database.OnQuoteStockChangeEvent -= LiteQuotaStockEvent;
        }

        private void LiteQuotaStockEvent(Stock stock, EventArgs args)
        {
            this.ucliteQp.UpdateLiteQuotaData(stock);
           
            
        }
    }
}
