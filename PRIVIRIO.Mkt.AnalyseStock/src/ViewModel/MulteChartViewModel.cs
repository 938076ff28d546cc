/*
 * What the multi-stock chart shows: PicType rows by PicType columns of time charts or K-line
 * charts of one period, for the stocks of the market list that holds the quote stock, starting at
 * it and wrapping round to the start of the list. With no quote stock in any list the first list
 * is shown from its start.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using COM.Model;
using H5SDK.Connection;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    public class MulteChartViewModel
    {
        /// <summary>
        /// 已应用的图数：每行（列）的图数
        /// </summary>
        public AnalyseMultePic PicType { get; set; } = AnalyseMultePic.Four;

        /// <summary>
        /// 显示分时图，否则显示K线
        /// </summary>
        public bool IsTimeChart { get; set; }

        /// <summary>
        /// K线周期（分钟）
        /// </summary>
        public int Period { get; set; } = DB.Database.Database.KlinePeroid;

        public List<Stock> Stocks { get; private set; } = new List<Stock>();

        public void UpdateStocks()
        {
            Stock current = DB.Database.Database.QuoteStock;
            ObservableCollection<Stock> list = SnapShotCaches.Instance.m_marketStockList.Values.FirstOrDefault(l => l.Contains(current))
                ?? SnapShotCaches.Instance.m_marketStockList.Values.FirstOrDefault();
            if (list == null || list.Count == 0)
            {
                Stocks = new List<Stock>();
                return;
            }
            int start = Math.Max(0, list.IndexOf(current));
            int count = Math.Min(list.Count, (int)PicType * (int)PicType);
            Stocks = Enumerable.Range(0, count).Select(i => list[(start + i) % list.Count]).ToList();
        }
    }
}
