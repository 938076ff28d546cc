/*
 * Names the query screens share: the summary views they ask the host to open, the grid layouts of
 * their column files and the filter columns their queries read.
 */
using Privirio.MeldaLia.T2;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// 汇总界面（传给宿主的 showSummary）
    /// </summary>
    public static class ShowSummaryType
    {
        public const string Hold = "Hold";
        public const string ArbitrageDeal = "ArbitrageDeal";
        public const string ArbitragePlan = "ArbitragePlan";
    }

    /// <summary>
    /// 表格布局名（未触发条件单、预埋单）
    /// </summary>
    public static class CustomResource
    {
        public const string QueryDaytimeFormatter = T2FuncConts.DGPlan;
        public const string QueryPreFormatter = T2FuncConts.DGPre;
    }

    /// <summary>
    /// 查询模块的表格布局名
    /// </summary>
    public static class QueryModuleFormatterFile
    {
        public const string PlanSummaryQueryFormatter = "PlanSummary";
        public const string QueryBillFormatter = "QueryBill";
        public const string QueryHoldBuyDetailedFormatter = "QueryHoldDetailed";
        public const string RevokeQueryFormatter = "QueryRevoke";
        public const string TransSummaryQueryFormatter = "TransSummary";
    }

    /// <summary>
    /// 筛选栏的列名：合约代码、交易账号
    /// </summary>
    public static class QueryFilterKey
    {
        public const string PlanNo = "StockCode";
        public const string StrategyOrDealCode = "FundAccount";
    }
}
