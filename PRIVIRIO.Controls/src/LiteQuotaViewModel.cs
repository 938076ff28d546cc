/*
 * What the lite quote panel shows: the stock with its latest snapshot copied onto it, and the
 * five-level book labelled by SnapShotCaches.CopyEntrustGroupWithTag (offers from the fifth level
 * down to the best, then the bids from the best). With no quote the book is emptied.
 */
using System.Collections.ObjectModel;
using System.Linq;
using COM.Model;
using H5SDK.Connection;
using HSUCF.WPF.Core;
using Hundsun.Framework.H5Common;
using Hundsun.Framework.H5Service;

namespace PRIVIRIO.Controls
{
    public class LiteQuotaViewModel : ViewModelBase
    {
        public Stock Stock
        {
            get { return GetValue(() => Stock); }
            private set { SetValue(() => Stock, value); }
        }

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

        public void Update(Stock stock)
        {
            SpotData spot = null;
            int marketNo;
            if (stock != null && H5CommonData.MicMarketNoDic.TryGetValue(stock.HqTypeCode.Split('.').First(), out marketNo))
            {
                spot = H5ServiceCaller.GetSpotQuoteOne(stock.ProdCode, marketNo);
            }
            if (spot == null)
            {
                Offers = null;
                Bids = null;
            }
            else
            {
                SnapShotCaches.Instance.copy(stock, spot);
                Offers = SnapShotCaches.Instance.CopyEntrustGroupWithTag(spot.offerInfos, 0, Offers);
                Bids = SnapShotCaches.Instance.CopyEntrustGroupWithTag(spot.bidInfos, 1, Bids);
            }
            Stock = stock;
        }
    }
}
