/*
 * Summary views the query screens ask the host to open, and the hold-detail columns the close
 * order is built from.
 */
namespace Privirio.MeldaLia.Query.Base
{
    /// <summary>
    /// 汇总明细界面（传给宿主的 showSummary）
    /// </summary>
    public static class SummaryType
    {
        public const string SUBPLAN = "SubPlan";
        public const string PLAN_BUY = "PlanBuy";
        public const string PLAN_SELL = "PlanSell";
        public const string CHANGE_BUY = "ChangeBuy";
        public const string CHANGE_SELL = "ChangeSell";
    }

    /// <summary>
    /// 持仓明细的列名：平仓确认窗口的客户（交易账号）、合约、可用量、价格
    /// </summary>
    public static class ViewFields
    {
        public const string CONTRACT_NO = "FundAccount";
        public const string SIGN_TYPE = "StockCode";
        public const string AMOUNT_AVAILABLE = "EnableAmount";
        public const string PRICE_ENTRUST = "HoldPrice";
    }
}
