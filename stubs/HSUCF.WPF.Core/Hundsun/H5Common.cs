// Stand-in for the quote library's data types (Hundsun.Framework.H5Common): the MIC <-> market number
// maps, the market/group/trade-section catalogue, the code list items, the snapshot with its book,
// the minute trend, the tick and the K-line bar. Prices are in yuan; amplitude, chgPct, orderPct and
// turnoverRatio are percentages times 100 (350 is 3.5 %).
using System.Collections.Generic;

namespace Hundsun.Framework.H5Common
{
    public static class H5CommonData
    {
        public static Dictionary<string, int> MicMarketNoDic = new Dictionary<string, int>();

        public static Dictionary<int, string> MarketNoMicDic = new Dictionary<int, string>();
    }

    public static class DateTimeFormat
    {
        public const string SHORT_DATE = "yyyyMMdd";
    }

    /// <summary>
    /// Direction of a tick: bought at the offer or sold at the bid.
    /// </summary>
    public enum ArbitrageEntrustDirection
    {
        Arb_buy_position = 1,
        Arb_sell_position = 2
    }

    public class MarketInfo
    {
        public string FinanceMic { get; set; }
        public string FinanceName { get; set; }
        /// <summary>yyyyMMdd</summary>
        public int MarketDate { get; set; }
        /// <summary>yyyyMMdd</summary>
        public int InitDate { get; set; }
        public List<HQType> HQTypeGroup { get; set; }
    }

    public class HQType
    {
        public string HQTypeCode { get; set; }
        public string HQTypeName { get; set; }
        public List<TradeSection> TradeSectionGroup { get; set; }
    }

    public class TradeSection
    {
        /// <summary>Minutes since midnight.</summary>
        public int OpenMin { get; set; }
        /// <summary>Minutes since midnight.</summary>
        public int CloseMin { get; set; }
        /// <summary>HHmm</summary>
        public int CloseTime { get; set; }
    }

    public class ChiSpelling
    {
        public string chiSpelling { get; set; }
    }

    public class SpotSecu
    {
        public string SecuCode { get; set; }
        public string ProdName { get; set; }
        /// <summary>MIC + "." + group code.</summary>
        public string HqTypeCode { get; set; }
        public string MarketMic { get; set; }
        public List<ChiSpelling> ChiSpellingGroup { get; set; }
    }

    public class BidOfferInfo
    {
        public decimal Price { get; set; }
        public long Amount { get; set; }
    }

    public class SpotData
    {
        public string ProdCode { get; set; }
        public string HqTypeCode { get; set; }
        public decimal open { get; set; }
        public decimal high { get; set; }
        public decimal low { get; set; }
        public decimal preClose { get; set; }
        public decimal close { get; set; }
        public decimal last { get; set; }
        public decimal SettleMent { get; set; }
        public decimal uppx { get; set; }
        public decimal downpx { get; set; }
        public decimal amplitude { get; set; }
        public decimal orderPct { get; set; }
        public decimal chgPct { get; set; }
        public decimal turnoverRatio { get; set; }
        public decimal vol { get; set; }
        public decimal invol { get; set; }
        public decimal outvol { get; set; }
        public decimal turnover { get; set; }
        public decimal lastVol { get; set; }
        public decimal circulationValue { get; set; }
        public decimal circulationShares { get; set; }
        public decimal totalShares { get; set; }
        public decimal dynPb { get; set; }
        public decimal orderDiff { get; set; }
        public decimal marketValue { get; set; }
        public decimal tolBuyAmount { get; set; }
        public decimal tolSellAmount { get; set; }
        public decimal Amount { get; set; }
        public double AmountDelta { get; set; }
        public decimal PrevSettle { get; set; }
        public decimal pe { get; set; }
        public decimal chg { get; set; }
        public decimal volRatio { get; set; }
        public decimal fallCount { get; set; }
        public decimal riseCount { get; set; }
        public decimal memberCount { get; set; }
        public int sharesPerHand { get; set; }
        /// <summary>Trading minutes passed today.</summary>
        public int mins { get; set; }
        /// <summary>yyyyMMddHHmmss</summary>
        public long dataTimeStamp { get; set; }
        public TradeStatus tradeStatus { get; set; }
        public List<BidOfferInfo> bidInfos { get; set; }
        public List<BidOfferInfo> offerInfos { get; set; }
    }

    /// <summary>
    /// One minute of the intraday trend.
    /// </summary>
    public class Trend
    {
        public decimal businessAmount { get; set; }
        public decimal businessBalance { get; set; }
        public decimal hqPx { get; set; }
        public decimal wavgPx { get; set; }
        /// <summary>yyyyMMdd</summary>
        public int marketDate { get; set; }
        /// <summary>HHmm</summary>
        public int minTime { get; set; }
        public string prodName { get; set; }
    }

    public class Transaction
    {
        public decimal businessAmount { get; set; }
        public int businessDirection { get; set; }
        public long businessTime { get; set; }
        public decimal hqPx { get; set; }
    }

    /// <summary>
    /// One K-line bar: a day (date only) or a run of minutes (date and the HHmm of its last minute).
    /// </summary>
    public class KLine
    {
        public int date { get; set; }
        public int time { get; set; }
        public decimal open { get; set; }
        public decimal high { get; set; }
        public decimal low { get; set; }
        public decimal close { get; set; }
        public decimal vol { get; set; }
        public decimal turnover { get; set; }
    }
}
