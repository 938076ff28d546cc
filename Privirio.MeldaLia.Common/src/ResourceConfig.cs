/*
 * Keys of the display texts the query screens look up in the trade display file, and the keys the
 * host's summary views are opened by.
 */
namespace Privirio.MeldaLia.Common
{
    /// <summary>
    /// 显示内容的键
    /// </summary>
    public static class ResourceConfig
    {
        /// <summary>
        /// 资金余额查询
        /// </summary>
        public static class Common
        {
            /// <summary>
            /// Every value here equals its constant's name, so that text is the key looked up;
            /// renaming a constant leaves the key alone, but editing the string changes what is
            /// found.
            /// </summary>
            public const string MarketId = "MarketId";
            /// <summary>
            /// BankName and Balance have the same strings as EntrustStrings.Property_BankName and
            /// Property_Balance, but changing one set does not change the other.
            /// </summary>
            public const string BankName = "BankName";
            public const string Balance = "Balance";
            public const string Yuan = "Yuan";
            public const string Query = "Query";
            public const string Cancel = "Cancel";
            public const string PleaseEnterMarketId = "PleaseEnterMarketId";
        }

        /// <summary>
        /// 查询页面（PagePartHQ）
        /// </summary>
        public static class QueryId
        {
            /// <summary>
            /// Buy and sell keys come in pairs: WayBuy/WaySell, CheckAllBuy/CheckAllSell and
            /// WayPreBuy/WayPreSell.
            /// </summary>
            public const string WayBuy = "WayBuy";
            public const string WaySell = "WaySell";
            public const string CheckAllBuy = "CheckAllBuy";
            public const string CheckAllSell = "CheckAllSell";
            public const string WayPreBuy = "WayPreBuy";
            public const string WayPreSell = "WayPreSell";
            public const string StartDate = "StartDate";
            public const string EndDate = "EndDate";
            public const string EntrustNo = "EntrustNo";
            public const string GoodsCode = "GoodsCode";
            /// <summary>
            /// Same string as Common.Query, so both constants name one key.
            /// </summary>
            public const string Query = "Query";
            public const string BillQuery = "BillQuery";
            public const string RevokeQuery = "RevokeQuery";
            /// <summary>
            /// The six summary keys share a Summary suffix and sit with the query keys rather than
            /// in DevicesQueryKeyName.
            /// </summary>
            public const string DealSummary = "DealSummary";
            public const string TransSummary = "TransSummary";
            public const string HoldSummary = "HoldSummary";
            public const string PlanSummary = "PlanSummary";
            public const string BuySummary = "BuySummary";
            public const string SellSummary = "SellSummary";
        }
    }

    /// <summary>
    /// 资金余额查询的显示键
    /// </summary>
    public static class AA_BalanceConfig
    {
        /// <summary>
        /// Equal to EntrustStrings.Property_SubsidiaryAccount, which is a separate constant with
        /// the same text.
        /// </summary>
        public const string SubsidiaryAccount = "SubsidiaryAccount";
    }

    /// <summary>
    /// 汇总界面的键（统计汇总、自然日期）
    /// </summary>
    public static class DevicesQueryKeyName
    {
        /// <summary>
        /// As in the other classes here, each value repeats its name.
        /// </summary>
        public const string SummaryStat = "SummaryStat";
        public const string CalendarNature = "CalendarNature";
    }
}
