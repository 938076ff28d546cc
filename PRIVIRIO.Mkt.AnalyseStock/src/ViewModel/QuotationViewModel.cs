/*
 * The market list of the quote area: the stocks of one market of the catalogue loaded at login
 * (SnapShotCaches.AllmarketStockList by market code), each with its latest snapshot copied onto it.
 * A market menu (XmlGrobal.marketBelongList) names the market to show. While it follows pushes,
 * every stock of the shown market is subscribed and updated on each push until Unsubscribe.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using COM.Model;
using COM.XmlOperate;
using H5SDK.Connection;
using HSUCF.WPF.Core;
using Hundsun.Framework.H5Common;
using Hundsun.Framework.H5Service;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    public class QuotationViewModel : ViewModelBase
    {
        /// <summary>
        /// 已订阅推送的品种代码及其市场号
        /// </summary>
        private readonly Dictionary<string, int> subscribed = new Dictionary<string, int>();

        /// <summary>
        /// 是否订阅所显示品种的行情推送
        /// </summary>
        public bool FollowsPush { get; set; } = true;

        /// <summary>
        /// 当前显示的市场代码
        /// </summary>
        public string MarketCode
        {
            get { return GetValue(() => MarketCode); }
            private set { SetValue(() => MarketCode, value); }
        }

        /// <summary>
        /// 当前市场的品种
        /// </summary>
        public ObservableCollection<Stock> Stocks
        {
            get { return GetValue(() => Stocks); }
            private set { SetValue(() => Stocks, value); }
        }

        /// <summary>
        /// 显示市场菜单对应的市场；菜单不对应市场时重新加载当前市场，尚无市场时加载第一个市场
        /// </summary>
        public void ShowMarket(int menuId)
        {
            List<MarketBelong> belongs = XmlGrobal.marketBelongList ?? new List<MarketBelong>();
            MarketBelong belong = belongs.FirstOrDefault(b => b.MenuID == menuId);
            if (belong == null && MarketCode == null)
            {
                belong = belongs.FirstOrDefault();
            }
            Load(belong == null ? MarketCode : belong.MarketCode);
        }

        /// <summary>
        /// 加载市场的品种并取快照，需要时订阅推送
        /// </summary>
        public void Load(string marketCode)
        {
            Unsubscribe();
            MarketCode = marketCode;
            ObservableCollection<Stock> stocks;
            if (marketCode == null || !SnapShotCaches.Instance.AllmarketStockList.TryGetValue(marketCode, out stocks))
            {
                Stocks = new ObservableCollection<Stock>();
                return;
            }
            foreach (Stock stock in stocks)
            {
                int marketNo;
                if (!H5CommonData.MicMarketNoDic.TryGetValue(stock.HqTypeCode.Split('.').First(), out marketNo))
                {
                    continue;
                }
                SpotData spot = H5ServiceCaller.GetSpotQuoteOne(stock.ProdCode, marketNo);
                if (spot != null)
                {
                    SnapShotCaches.Instance.copy(stock, spot);
                }
                if (FollowsPush && !subscribed.ContainsKey(stock.ProdCode))
                {
                    subscribed.Add(stock.ProdCode, marketNo);
                    H5ServiceCaller.AddSpotSubOne(marketNo, stock.ProdCode, OnPush);
                }
            }
            Stocks = stocks;
        }

        /// <summary>
        /// 取消全部推送订阅
        /// </summary>
        public void Unsubscribe()
        {
            foreach (KeyValuePair<string, int> item in subscribed)
            {
                H5ServiceCaller.CancelSpotSubOne(item.Value, item.Key, OnPush);
            }
            subscribed.Clear();
        }

        private void OnPush(SpotData spot)
        {
            ObservableCollection<Stock> stocks = Stocks;
            Stock stock = stocks == null ? null : stocks.FirstOrDefault(s => s.ProdCode == spot.ProdCode);
            if (stock != null)
            {
                SnapShotCaches.Instance.copy(stock, spot);
            }
        }
    }
}
