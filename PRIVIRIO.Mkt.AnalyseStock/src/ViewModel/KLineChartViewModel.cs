/*
 * The K-line bars of a stock for one period in minutes (1440: days), the last BarCount of them from
 * the quote server; a bar's time is its date, and for a minute bar also its last minute. The
 * period starts as Database.KlinePeroid. It follows pushes unless told otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using COM.Model;
using Hundsun.Framework.H5Common;
using Hundsun.Framework.H5Service;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    public class KLineChartViewModel : QuoteViewModel
    {
        /// <summary>
        /// 每次请求的K线根数
        /// </summary>
        public const int BarCount = 100;

        public KLineChartViewModel()
        {
            FollowsPush = true;
            Period = DB.Database.Database.KlinePeroid;
        }

        /// <summary>
        /// K线周期（分钟），1440为日线
        /// </summary>
        public int Period { get; set; }

        public List<KLine> Bars { get; private set; } = new List<KLine>();

        /// <summary>
        /// K线的时间：日期加上其最后一分钟（日线为0）
        /// </summary>
        public static DateTime TimeOf(KLine bar)
        {
            return DateTime.ParseExact(bar.date.ToString(), DateTimeFormat.SHORT_DATE, CultureInfo.InvariantCulture).AddMinutes(bar.time / 100 * 60 + bar.time % 100);
        }

        protected override void Load(Stock stock, int marketNo, SpotData spot)
        {
            Bars = H5ServiceCaller.GetKLine(stock.ProdCode, marketNo, Period, BarCount);
        }

        protected override void Clear()
        {
            Bars = new List<KLine>();
        }
    }
}
