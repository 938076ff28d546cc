/*
 * The price table of a stock (分价表): today's volume in hands at each price, taken from the minute
 * trend (each minute's volume at the price it closed at), highest price first, with each price's
 * share of the day's volume in percent. It loads when the stock changes.
 */
using System.Collections.Generic;
using System.Linq;
using COM.Model;
using H5SDK.Connection;
using Hundsun.Framework.H5Common;
using Hundsun.Framework.H5Service;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    /// <summary>
    /// 分价表的一行
    /// </summary>
    public class PriceVolume
    {
        public decimal Price { get; set; }
        public decimal Volume { get; set; }
        /// <summary>
        /// 占当日成交量的百分比
        /// </summary>
        public decimal Ratio { get; set; }
    }

    public class SepratePriceViewModel : QuoteViewModel
    {
        public List<PriceVolume> Prices
        {
            get { return GetValue(() => Prices); }
            private set { SetValue(() => Prices, value); }
        }

        protected override void Load(Stock stock, int marketNo, SpotData spot)
        {
            List<TrendInfo> trends = SnapShotCaches.Instance.CopyTrends(H5ServiceCaller.GetTrend(stock.ProdCode, marketNo), stock);
            decimal total = trends.Sum(t => t.businessAmount);
            Prices = trends.GroupBy(t => t.hqPx).OrderByDescending(g => g.Key)
                .Select(g => new PriceVolume { Price = g.Key, Volume = g.Sum(t => t.businessAmount), Ratio = total == 0 ? 0 : g.Sum(t => t.businessAmount) * 100 / total })
                .ToList();
        }

        protected override void Clear()
        {
            Prices = new List<PriceVolume>();
        }
    }
}
