/*
 * The quote board of a stock (F1): its snapshot, copied onto the stock, the five-level book labelled
 * by SnapShotCaches.CopyEntrustGroupWithTag (offers from the fifth level down to the best, then the
 * bids from the best), and today's minute deals, newest first. It loads when the stock changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using COM.Model;
using H5SDK.Connection;
using Hundsun.Framework.H5Common;
using Hundsun.Framework.H5Service;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    public class FOneViewModel : QuoteViewModel
    {
        /// <summary>
        /// 卖五档：卖五在前，卖一在后
        /// </summary>
        public ObservableCollection<EntrustInfo> Offers
        {
            get { return GetValue(() => Offers); }
            private set { SetValue(() => Offers, value); }
        }

        /// <summary>
        /// 买五档：买一在前
        /// </summary>
        public ObservableCollection<EntrustInfo> Bids
        {
            get { return GetValue(() => Bids); }
            private set { SetValue(() => Bids, value); }
        }

        /// <summary>
        /// 当日分钟成交，最新在前
        /// </summary>
        public List<TrendInfo> Deals
        {
            get { return GetValue(() => Deals); }
            private set { SetValue(() => Deals, value); }
        }

        protected override void Load(Stock stock, int marketNo, SpotData spot)
        {
            if (spot != null)
            {
                Offers = SnapShotCaches.Instance.CopyEntrustGroupWithTag(spot.offerInfos, 0, Offers);
                Bids = SnapShotCaches.Instance.CopyEntrustGroupWithTag(spot.bidInfos, 1, Bids);
            }
            Deals = Enumerable.Reverse(SnapShotCaches.Instance.CopyTrends(H5ServiceCaller.GetTrend(stock.ProdCode, marketNo), stock)).ToList();
        }

        protected override void Clear()
        {
            Offers = null;
            Bids = null;
            Deals = new List<TrendInfo>();
        }
    }
}
