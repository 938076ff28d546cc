/*
 * The analysis area (K线功能区): the quote stock's trend chart, K-line chart of the current period
 * or quote board (F1), whichever the layout's current panel names, beside the quote panel. While
 * the control is registered it follows the quote stock and the panel, and its charts follow
 * pushes; a control added to ObjectListData is cancelled when the main window switches area.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using COM.Layout;
using COM.Model;
using DB.Database;
using PRIVIRIO.Mkt.AnalyseStock.View;

namespace PRIVIRIO.Mkt.AnalyseStock
{
    public class AnalyseMain : UserControl, IRegistEvent
    {
        private readonly TrendChart trendChart = new TrendChart();
        private readonly KLineChart klineChart = new KLineChart();
        private readonly FOneControl fOneControl = new FOneControl();
        private bool registered;

        /// <summary>
        /// 右侧报价面板
        /// </summary>
        public readonly QuotePanel quoPanel = new QuotePanel();

        public AnalyseMain()
        {
            Grid root = new Grid();
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            root.Children.Add(trendChart);
            root.Children.Add(klineChart);
            root.Children.Add(fOneControl);
            Grid.SetColumn(quoPanel, 1);
            root.Children.Add(quoPanel);
            Content = root;
            trendChart.Model.DataChanged += () => Dispatcher.BeginInvoke(new Action(() => quoPanel.UpdateQuote(trendChart.Model.CurrentStock)));
            SetAnalyseZIndexFormer();
        }

        /// <summary>
        /// 注册并加入主窗口功能区的注册列表，显示当前行情品种
        /// </summary>
        public void AddObjectListData()
        {
            if (!registered)
            {
                registered = true;
                ObjectListData.RegistEventList.Add(this);
                Database.OnQuoteStockChangeEvent += OnQuoteStockChanged;
                LayoutOperation.CurLayout.curPanelIdChanged += SetAnalyseZIndexFormer;
            }
            RefreshCurrentStock();
        }

        /// <summary>
        /// 显示布局当前面板对应的图：分时、K线或F1
        /// </summary>
        public void SetAnalyseZIndexFormer()
        {
            int panel = LayoutOperation.CurLayout.CurPanelId;
            klineChart.Visibility = panel == (int)LayoutOperation.PANELTYPE.KLine ? Visibility.Visible : Visibility.Collapsed;
            fOneControl.Visibility = panel == (int)LayoutOperation.PANELTYPE.FOne ? Visibility.Visible : Visibility.Collapsed;
            trendChart.Visibility = klineChart.Visibility == Visibility.Visible || fOneControl.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// 按当前行情品种重新加载
        /// </summary>
        public void RefreshCurrentStock()
        {
            Stock stock = Database.QuoteStock;
            klineChart.ViewModel.Period = Database.KlinePeroid;
            trendChart.Model.FollowsPush = registered;
            klineChart.Model.FollowsPush = registered;
            fOneControl.ViewModel.FollowsPush = registered;
            trendChart.Model.RefreshCurrentStock(stock);
            klineChart.Model.RefreshCurrentStock(stock);
            fOneControl.ViewModel.RefreshCurrentStock(stock);
        }

        public void DeleteHandle()
        {
            registered = false;
            Database.OnQuoteStockChangeEvent -= OnQuoteStockChanged;
            LayoutOperation.CurLayout.curPanelIdChanged -= SetAnalyseZIndexFormer;
            trendChart.Model.Unregister();
            klineChart.Model.Unregister();
            fOneControl.ViewModel.Unregister();
        }

        private void OnQuoteStockChanged(Stock stock, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(RefreshCurrentStock));
        }
    }
}
