/*
 * The linked charts (图表联动, 综合屏): the quote stock's trend chart, K-line chart, quote board (F1)
 * and price table side by side. StartSort starts them following the quote stock and the quote
 * pushes; EndSort stops that.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using COM.Model;
using DB.Database;
using PRIVIRIO.Mkt.AnalyseStock.View;

namespace PRIVIRIO.Mkt.AnalyseStock
{
    public class MultipleScrCtrl : UserControl
    {
        private readonly TrendChart trendChart = new TrendChart();
        private readonly KLineChart klineChart = new KLineChart();
        private readonly FOneControl fOneControl = new FOneControl();
        private readonly SepratePriceCtrol sepratePrice = new SepratePriceCtrol();
        /// <summary>
        /// Guards the quote-stock handler so StartSort hooks it only once, and lets EndSort return
        /// early when linking never started.
        /// </summary>
        private bool started;

        public MultipleScrCtrl()
        {
            UniformGrid grid = new UniformGrid { Rows = 2, Columns = 2 };
            grid.Children.Add(trendChart);
            grid.Children.Add(klineChart);
            grid.Children.Add(fOneControl);
            grid.Children.Add(sepratePrice);
            Content = grid;
        }

        /// <summary>
        /// 开始联动：随行情品种与推送刷新
        /// </summary>
        public void StartSort()
        {
            // Without this check, a second StartSort would add the handler again and each
            // quote-stock change would refresh every view twice.
            if (!started)
            {
                started = true;
                Database.OnQuoteStockChangeEvent += OnQuoteStockChanged;
            }
            // Runs on every StartSort call, even when already started, so calling it again reloads
            // the current quote stock.
            Refresh(Database.QuoteStock);
        }

        /// <summary>
        /// 停止联动
        /// </summary>
        public void EndSort()
        {
            if (!started)
            {
                return;
            }
            started = false;
            // Unhooked before the subscriptions are cancelled, so a quote-stock change no longer
            // starts a Refresh that subscribes again.
            Database.OnQuoteStockChangeEvent -= OnQuoteStockChanged;
            // FollowsPush stays true after Unregister, so a later StartSort subscribes again
            // through Refresh.
            trendChart.Model.Unregister();
            klineChart.Model.Unregister();
            fOneControl.ViewModel.Unregister();
            sepratePrice.ViewModel.Unregister();
        }

        private void Refresh(Stock stock)
        {
            // The period is read again on each refresh, so the K-line chart follows whatever
            // period the database holds at that moment.
            klineChart.ViewModel.Period = Database.KlinePeroid;
            // FollowsPush is set before RefreshCurrentStock because that call subscribes pushes
            // only when FollowsPush is already true.
            trendChart.Model.FollowsPush = true;
            klineChart.Model.FollowsPush = true;
            fOneControl.ViewModel.FollowsPush = true;
            sepratePrice.ViewModel.FollowsPush = true;
            trendChart.Model.RefreshCurrentStock(stock);
            klineChart.Model.RefreshCurrentStock(stock);
            fOneControl.ViewModel.RefreshCurrentStock(stock);
            sepratePrice.ViewModel.RefreshCurrentStock(stock);
        }

        private void OnQuoteStockChanged(Stock stock, EventArgs e)
        {
            // BeginInvoke queues Refresh on the control's dispatcher and returns, so the handler
            // does not wait for the loads.
            Dispatcher.BeginInvoke(new Action(() => Refresh(stock)));
        }
    }
}
