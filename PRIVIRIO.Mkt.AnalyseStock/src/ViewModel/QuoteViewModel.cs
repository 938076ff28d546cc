/*
 * Base of the analysis views' view models: the stock a view shows, with its latest snapshot copied
 * onto it, and the data the view loads from the quote server for that stock. A view model that
 * follows pushes subscribes the stock's snapshot and loads again on each push until Unregister.
 * DataChanged is raised after every load, on the loading thread (pushes arrive off the UI thread).
 */
using System;
using System.Linq;
using COM.Model;
using H5SDK.Connection;
using HSUCF.WPF.Core;
using Hundsun.Framework.H5Common;
using Hundsun.Framework.H5Service;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    public abstract class QuoteViewModel : ViewModelBase
    {
        /// <summary>
        /// 已订阅推送的品种及其市场号
        /// </summary>
        private Stock pushedStock;
        private int pushedMarketNo;

        /// <summary>
        /// 数据已重新加载
        /// </summary>
        public event Action DataChanged;

        /// <summary>
        /// 当前显示的品种
        /// </summary>
        public Stock CurrentStock
        {
            get { return GetValue(() => CurrentStock); }
            private set { SetValue(() => CurrentStock, value); }
        }

        /// <summary>
        /// 是否订阅行情推送，随推送刷新
        /// </summary>
        public bool FollowsPush { get; set; }

        /// <summary>
        /// 切换品种：取快照并加载数据，需要时订阅推送
        /// </summary>
        public void RefreshCurrentStock(Stock stock)
        {
            Unregister();
            CurrentStock = stock;
            int marketNo;
            if (stock != null && H5CommonData.MicMarketNoDic.TryGetValue(stock.HqTypeCode.Split('.').First(), out marketNo))
            {
                SpotData spot = H5ServiceCaller.GetSpotQuoteOne(stock.ProdCode, marketNo);
                if (spot != null)
                {
                    SnapShotCaches.Instance.copy(stock, spot);
                }
                Load(stock, marketNo, spot);
                if (FollowsPush)
                {
                    pushedStock = stock;
                    pushedMarketNo = marketNo;
                    H5ServiceCaller.AddSpotSubOne(marketNo, stock.ProdCode, OnPush);
                }
            }
            else
            {
                Clear();
            }
            DataChanged?.Invoke();
        }

        /// <summary>
        /// 取消推送订阅
        /// </summary>
        public void Unregister()
        {
            if (pushedStock != null)
            {
                H5ServiceCaller.CancelSpotSubOne(pushedMarketNo, pushedStock.ProdCode, OnPush);
                pushedStock = null;
            }
        }

        private void OnPush(SpotData spot)
        {
            Stock stock = pushedStock;
            if (stock == null || stock.ProdCode != spot.ProdCode)
            {
                return;
            }
            SnapShotCaches.Instance.copy(stock, spot);
            Load(stock, pushedMarketNo, spot);
            DataChanged?.Invoke();
        }

        /// <summary>
        /// 从行情服务器加载该品种的数据；spot为其最新快照，可能为null
        /// </summary>
        protected abstract void Load(Stock stock, int marketNo, SpotData spot);

        /// <summary>
        /// 无品种或无行情时清空数据
        /// </summary>
        protected abstract void Clear();
    }
}
