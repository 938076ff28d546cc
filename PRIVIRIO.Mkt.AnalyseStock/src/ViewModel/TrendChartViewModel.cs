/*
 * The intraday trend of a stock: today's minutes from the quote server, converted by
 * SnapShotCaches.CopyTrends (price, average price, volume in hands, change against the previous
 * close), and the minute slots of the day's trade sections of the stock's group, which the chart
 * spreads across its width. It follows pushes unless told otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COM.Model;
using H5SDK.Connection;
using Hundsun.Framework.H5Common;
using Hundsun.Framework.H5Service;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    public class TrendChartViewModel : QuoteViewModel
    {
        public TrendChartViewModel()
        {
            FollowsPush = true;
        }

        /// <summary>
        /// 当日分时数据
        /// </summary>
        public List<TrendInfo> Trends { get; private set; } = new List<TrendInfo>();

        /// <summary>
        /// 当日各交易时段的每一分钟
        /// </summary>
        public List<DateTime> TimeSlots { get; private set; } = new List<DateTime>();

        /// <summary>
        /// 各交易时段的开始分钟，作为X轴刻度
        /// </summary>
        public List<DateTime> SectionStarts { get; private set; } = new List<DateTime>();

        protected override void Load(Stock stock, int marketNo, SpotData spot)
        {
            List<TrendInfo> trends = SnapShotCaches.Instance.CopyTrends(H5ServiceCaller.GetTrend(stock.ProdCode, marketNo), stock);
            DateTime day = trends.Count > 0 ? trends[0].curDateTime.Date : DateTime.Today;
            string[] key = stock.HqTypeCode.Split('.');
            MarketInfo market = SnapShotCaches.Instance.AllmarketList.FirstOrDefault(m => m.FinanceMic == key[0]);
            HQType type = market == null || market.HQTypeGroup == null ? null : market.HQTypeGroup.FirstOrDefault(t => t.HQTypeCode == key.Last());
            List<DateTime> slots = new List<DateTime>();
            List<DateTime> starts = new List<DateTime>();
            if (type != null)
            {
                foreach (TradeSection section in type.TradeSectionGroup)
                {
                    starts.Add(day.AddMinutes(section.OpenMin));
                    for (int minute = section.OpenMin; minute < section.CloseMin; minute++)
                    {
                        slots.Add(day.AddMinutes(minute));
                    }
                }
            }
            TimeSlots = slots;
            SectionStarts = starts;
            Trends = trends;
        }

        protected override void Clear()
        {
            Trends = new List<TrendInfo>();
            TimeSlots = new List<DateTime>();
            SectionStarts = new List<DateTime>();
        }
    }
}
