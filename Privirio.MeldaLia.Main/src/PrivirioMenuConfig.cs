/*
 * Ids of the trade host's pages (the ids of the function menu file) and the names of its three
 * order windows (kept in GlobalData.lastPageType, passed to setCurPage by the main window).
 */
namespace Privirio.MeldaLia.Main
{
    public static class PrivirioMenuConfig
    {
        /// <summary>
        /// 默认页面：持仓明细
        /// </summary>
        public const string PrivirioRealTimeQuoteUserControl = "Hold";
        /// <summary>
        /// 预埋单
        /// </summary>
        public const string PreEntrustUserControl = "PreEntrust";
        /// <summary>
        /// 套利成交明细（套利委托窗口的页面）
        /// </summary>
        public const string ExchangedClearingUserControl = "ArbitrageDeal";
        /// <summary>
        /// 委托查询
        /// </summary>
        public const string EntrustDeailQueryUserControl = "Order";
        /// <summary>
        /// 自主下单
        /// </summary>
        public const string OwnOrderTraderUserControl = "BuyEntrust";

        /// <summary>
        /// 普通委托窗口
        /// </summary>
        public const string ChargeEntrustUserControl = "ChangeEntrust";
        /// <summary>
        /// 快速委托窗口
        /// </summary>
        public const string F3EntrustUserControl = "FastLever";
        /// <summary>
        /// 套利委托窗口
        /// </summary>
        public const string BatchOrderUserControl = "BatchOrder";
    }
}
