/*
 * Exposes display names for query types and query fields as static string properties, all resolved
 * from one shared XML cache list built for the balance business type. Every getter scans the
 * cache's query-base list for the first pair whose first item equals a resource-config query ID,
 * and returns that pair's second item. The cache is created on the first property read, and all
 * later reads reuse the same instance. Each read walks the list from its start, so lookups are
 * linear in the list length.
 */
using System.Linq;
using COM.XmlOperate;
using Common = Privirio.MeldaLia.Common;

namespace QueryCatalog
{
    internal static class QueryTypeCatalog
    {
        /// <summary>
        /// Backing field for the lazily built cache; it stays null until some property is first
        /// read.
        /// </summary>
        private static XMLCacheList cacheList;
        private static XMLCacheList _CacheList
        {
            get
            {
                // The cache is built once, on first access, and every later call returns that same
                // instance.
                if(cacheList == null)
                {
                    cacheList = new XMLCacheList(enumBizType.AA_BALANCE);
                }
                return cacheList;
            }
        }

        /// <summary>
        /// Example: if the list holds pairs whose first items equal QueryId.WayBuy, the second item
        /// of the first such pair is returned, and any later pair with the same ID is ignored.
        /// </summary>
        public static string WayBuy
        {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 == Common.ResourceConfig.QueryId.WayBuy).Item2; }
        }
        public static string WaySell
        {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 == Common.ResourceConfig.QueryId.WaySell).Item2; }
        }
        public static string CheckAllBuy
        {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 == Common.ResourceConfig.QueryId.CheckAllBuy).Item2; }
        }
        public static string CheckAllSell
        {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.CheckAllSell).Item2; }
        }
        /// <summary>
        /// The pre-buy and pre-sell names resolve the same way as the buy and sell names; only the
        /// key differs.
        /// </summary>
        public static string WayPreBuy {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.WayPreBuy).Item2; }
        }
        public static string WayPreSell {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.WayPreSell).Item2; }
        }
        /// <summary>
        /// The start-date and end-date names are also looked up by query ID in the shared list, not
        /// read from any date value.
        /// </summary>
        public static string StartDate {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.StartDate).Item2; }
        }
        public static string EndDate {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.EndDate).Item2; }
        }
        public static string EntrustNo {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.EntrustNo).Item2; }
        }
        public static string GoodsCode {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.GoodsCode).Item2; }
        }
        /// <summary>
        /// Query, BillQuery and RevokeQuery each return the name paired with their own query ID.
        /// </summary>
        public static string Query {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.Query).Item2; }
        }
        public static string BillQuery {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.BillQuery).Item2; }
        }
        public static string RevokeQuery {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.RevokeQuery).Item2; }
        }
        /// <summary>
        /// The summary names that follow repeat the same first-match lookup, one query ID per
        /// property.
        /// </summary>
        public static string DealSummary {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.DealSummary).Item2; }
        }
        public static string TransSummary {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.TransSummary).Item2; }
        }
        public static string HoldSummary {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.HoldSummary).Item2; }
        }
        public static string PlanSummary {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.PlanSummary).Item2; }
        }
        public static string BuySummary {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.BuySummary).Item2; }
        }
        /// <summary>
        /// SellSummary is the last entry and uses the same first-match rule on its query ID.
        /// </summary>
        public static string SellSummary {
            get { return _CacheList.LstQueryBase.FirstOrDefault(x => x.Item1 ==Common.ResourceConfig.QueryId.SellSummary).Item2; }
        }
    }
}
