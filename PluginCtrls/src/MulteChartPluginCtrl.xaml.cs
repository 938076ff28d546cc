/*
 * Hosts a multi-chart grid that is rebuilt whenever the selected stock changes. Every rebuild goes
 * through LoadMulteChart, which runs the same sequence on load and on each change. The incoming
 * stock argument is ignored. Closing cancels the grid's data registration and the stock
 * subscription before activating the main window.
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
    /// MulteChartPluginCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class MulteChartPluginCtrl :HsWindow 
    {
        public MulteChartPluginCtrl()
        {
            InitializeComponent();
        }

        private void MulteChart_Loaded(object sender, RoutedEventArgs e)
        {
            LoadMulteChart();
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
            Database.OnQuoteStockChangeEvent += OnChangeStockEvent;
            Closed -= OnCancelEvent;
            Closed += OnCancelEvent;
        }

        private void OnChangeStockEvent(Stock stock, EventArgs args)
        {
            LoadMulteChart();
        }
        private void LoadMulteChart() 
        {
            // Registration runs on every reload, before the picture type, period and stocks are
            // set.
            multeChart.registerobjectListData();
            multeChart.ChangeAnalysePicType(multeChart.PicCount);
            // Database.KlinePeroid is read on each reload, so a changed period takes effect at
            // the next load or stock change.
            multeChart.SetPeroid(Database.KlinePeroid);
            multeChart.UpdateStocks();
        }


        private void OnCancelEvent(object sender, EventArgs e)
        {
            multeChart.CancelregisterData();
            Database.OnQuoteStockChangeEvent -= OnChangeStockEvent;
            Application.Current.MainWindow.Activate();
        }
    }
}
