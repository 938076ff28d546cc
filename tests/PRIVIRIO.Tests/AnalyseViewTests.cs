using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using COM.Model;
using COM.XmlOperate;
using DB.Database;
using H5SDK.Connection;
using PRIVIRIO.Controls;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;
using Xunit;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The view models of the analysis views, the lite quote panel and the tool window's plugin list,
    /// fed from the quote server stand-in once the market catalogue is loaded. What they show depends
    /// on the time of day: before the open there are no minutes yet.
    /// </summary>
    [Collection("config files")]
    public class AnalyseViewTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Prepare runs before each one.
        /// </summary>
        public AnalyseViewTests()
        {
            QuoteTests.Prepare();
        }

        private static Stock StockOf(string group, string code)
        {
            // Single fails the test unless the group holds exactly one stock with that code.
            return SnapShotCaches.Instance.AllsnapshotList[group].Single(s => s.ProdCode == code);
        }

        [Fact]
        public void ToolWindowButtonsNameEachPluginWindow()
        {
            // The list is static and shared, so it is cleared first; the comparison below then
            // counts only the entries loaded by this GetToolCell call.
            XmlGrobal.GB_ToolUIList.Clear();

            new XMLOperate().GetToolCell();

            // Assert.Equal on sequences compares item by item, so the plugins must come in this
            // order as well as with these names.
            Assert.Equal(new[] { "PluginCtrls.TrendPluginCtrl", "PluginCtrls.KLinePluginCtrl", "PluginCtrls.FenShiOnPluginCtrl", "PluginCtrls.SepratePluginCtrl",
                "PluginCtrls.MulteChartPluginCtrl", "PluginCtrls.MultePeriodPluginCtrl", "PluginCtrls.LiteQuotaPluginCtrl" }, XmlGrobal.GB_ToolUIList.Select(t => t.ClassFullName));
            Assert.All(XmlGrobal.GB_ToolUIList, t => Assert.False(string.IsNullOrEmpty(t.PluginName)));
        }

        [Fact]
        public void TrendChartShowsTheDaysMinutesAndFollowsPushes()
        {
            QuoteTests.LoadOnline();
            Stock gold = StockOf("XSPT.METAL", "AU01");
            TrendChartViewModel trend = new TrendChartViewModel();
            int loads = 0;
            // The first DataChanged is taken as the initial load and the second as a push;
            // Interlocked keeps the count right if raises come from more than one thread.
            ManualResetEventSlim pushed = new ManualResetEventSlim();
            trend.DataChanged += () =>
            {
                if (Interlocked.Increment(ref loads) == 2)
                {
                    pushed.Set();
                }
            };

            trend.RefreshCurrentStock(gold);
            // Wait returns false after 5 seconds without a second raise, which fails the test.
            Assert.True(pushed.Wait(5000));
            // Unregistering before the asserts keeps later pushes from changing Trends while they
            // are checked.
            trend.Unregister();

            // 150 slots for the section that starts at 9:00 and 90 for the one at 13:30; at one
            // slot a minute these sections end at 11:30 and 15:00.
            Assert.Equal(150 + 90, trend.TimeSlots.Count);
            Assert.Equal(new[] { DateTime.Today.AddHours(9), DateTime.Today.AddHours(13.5) }, trend.SectionStarts);
            Assert.Equal(450m, gold.PreclosePrice);
            Assert.All(trend.Trends, t => Assert.Contains(t.curDateTime, trend.TimeSlots));
            // Every point's change is measured from the preclose of 450, so a point at 452.5 must
            // carry 2.5.
            Assert.All(trend.Trends, t => Assert.Equal(t.hqPx - 450m, t.PxChange));

            // A null stock must empty both the points and the time axis.
            trend.RefreshCurrentStock(null);
            Assert.Empty(trend.Trends);
            Assert.Empty(trend.TimeSlots);
        }

        [Fact]
        public void KLineChartLoadsTheBarsOfItsPeriod()
        {
            QuoteTests.LoadOnline();
            Stock steel = StockOf("XBLK.STEEL", "RB01");
            // FollowsPush is off so that no push changes the bars between the two loads compared
            // here.
            KLineChartViewModel kline = new KLineChartViewModel { FollowsPush = false };

            kline.RefreshCurrentStock(steel);
            List<DateTime> days = kline.Bars.Select(KLineChartViewModel.TimeOf).ToList();
            // Setting Period and loading again gives the 5-minute bars; the daily bars were taken
            // first.
            kline.Period = 5;
            kline.RefreshCurrentStock(steel);
            List<DateTime> ends = kline.Bars.Select(KLineChartViewModel.TimeOf).ToList();

            // One bar fewer than BarCount is also accepted.
            Assert.InRange(days.Count, KLineChartViewModel.BarCount - 1, KLineChartViewModel.BarCount);
            // The daily bars must fall on consecutive calendar days from the first one, with no
            // gaps.
            Assert.Equal(Enumerable.Range(0, days.Count).Select(i => days[0].AddDays(i)), days);
            // The last day is today or yesterday, because before the open there may be no bar for
            // today yet.
            Assert.True(days.Last() >= DateTime.Today.AddDays(-1));
            Assert.All(ends, t => Assert.Equal(DateTime.Today, t.Date));
            // The last bar is left out, since its end may not yet fall on a 5-minute mark.
            Assert.All(ends.Take(ends.Count - 1), t => Assert.Equal(0, t.Minute % 5));
            Assert.Equal(ends.OrderBy(t => t), ends);
        }

        [Fact]
        public void QuoteBoardShowsTheLabelledBookAndTheNewestDealFirst()
        {
            QuoteTests.LoadOnline();
            Stock silver = StockOf("XSPT.METAL", "AG01");
            FOneViewModel board = new FOneViewModel();

            board.RefreshCurrentStock(silver);

            // Offers run from the fifth level down to the first, so Offers[4] is the best offer;
            // Bids start with the best bid at index 0.
            Assert.Equal(new[] { "卖五", "卖四", "卖三", "卖二", "卖一" }, board.Offers.Select(o => o.EntrustStr));
            Assert.Equal(new[] { "买一", "买二", "买三", "买四", "买五" }, board.Bids.Select(b => b.EntrustStr));
            Assert.Equal(silver.SellOnePic, board.Offers[4].EntrustPx);
            Assert.Equal(silver.BuyOnePic, board.Bids[0].EntrustPx);
            // Deals are expected newest first.
            Assert.Equal(board.Deals.OrderByDescending(d => d.curDateTime), board.Deals);
        }

        [Fact]
        public void PriceTableAddsTheVolumeAtEachPrice()
        {
            QuoteTests.LoadOnline();
            SepratePriceViewModel table = new SepratePriceViewModel();

            table.RefreshCurrentStock(StockOf("XSPT.AGRI", "TEA01"));

            // Comparing with the distinct prices sorted descending fails both on a repeated price
            // and on a price out of order.
            Assert.Equal(table.Prices.Select(p => p.Price).Distinct().OrderByDescending(p => p), table.Prices.Select(p => p.Price));
            // Before the open the table can be empty, and then there are no ratios to sum.
            if (table.Prices.Count > 0)
            {
                // The ratios are percentages of the total volume; rounding to 10 places absorbs
                // decimal division remainders, as with three equal volumes of 33.333… each.
                Assert.Equal(100m, Math.Round(table.Prices.Sum(p => p.Ratio), 10));
            }
        }

        [Fact]
        public void MulteChartTakesTheQuoteStocksMarketListFromIt()
        {
            QuoteTests.LoadOnline();
            ObservableCollection<Stock> spot = SnapShotCaches.Instance.m_marketStockList["XSPT"];
            MulteChartViewModel multe = new MulteChartViewModel { PicType = AnalyseMultePic.FOUR_PIC };
            // The expected result is the quote stock first, then the stocks after it in the market
            // list, wrapping round to the start.
            Database.QuoteStock = spot[1];

            multe.UpdateStocks();
            List<Stock> four = multe.Stocks;
            multe.PicType = AnalyseMultePic._1X1;
            multe.UpdateStocks();
            // QuoteStock is static, so it is cleared again before the asserts run.
            Database.QuoteStock = null;

            Assert.Equal(new[] { spot[1], spot[2], spot[0] }, four);
            Assert.Equal(new[] { spot[1] }, multe.Stocks);
        }

        [Fact]
        public void LiteQuotaPanelTakesTheSnapshotAndBook()
        {
            QuoteTests.LoadOnline();
            Stock tea = StockOf("XSPT.AGRI", "TEA01");
            LiteQuotaViewModel lite = new LiteQuotaViewModel();

            // Update keeps the stock object itself, which is checked with Assert.Same below.
            lite.Update(tea);

            Assert.Same(tea, lite.Stock);
            Assert.Equal(320.5m, tea.PreclosePrice);
            Assert.Equal("卖一", lite.Offers[4].EntrustStr);
            Assert.Equal(tea.SellOnePic, lite.Offers[4].EntrustPx);
            Assert.Equal("买一", lite.Bids[0].EntrustStr);

            // A stock with no quote data leaves Offers null.
            lite.Update(new Stock { ProdCode = "NONE", HqTypeCode = "XNONE.X" });
            Assert.Null(lite.Offers);
        }
    }
}
