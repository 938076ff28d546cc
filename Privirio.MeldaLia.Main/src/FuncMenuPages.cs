/*
 * The trade host's pages by the ids of the function menu file: each id makes its query, order,
 * cancel, fund, delivery, lock or password screen; a summary screen gets the host's callbacks, one
 * that opens another page by id and one that shows its totals in the filter bar.
 */
using System;
using System.Collections.Generic;
using Privirio.MeldaLia.EntrustTrade;
using Privirio.MeldaLia.EntrustTrade.Trade;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.Query.View;
using Privirio.MeldaLia.Query.ViewModel;

namespace Privirio.MeldaLia.Main
{
    /// <summary>
    /// Pages maps each menu id to a factory that builds a new page on every call, so a page keeps
    /// no state between openings. Factories that ignore the Host argument can be called with null,
    /// but any summary entry reads its fields. The initializer adds keys one by one, so a repeated
    /// id throws when the class is first used. For example,
    /// PrivirioMenuConfig.OwnOrderTraderUserControl is "BuyEntrust", which is already a literal key
    /// here. Ids pulled from PrivirioMenuConfig hide their text: PrivirioRealTimeQuoteUserControl
    /// is "Hold" and builds QueryHoldDetailed.
    /// </summary>
    public static class FuncMenuPages
    {
        /// <summary>
        /// 宿主给汇总页面的回调
        /// </summary>
        public class Host
        {
            /// <summary>
            /// Given as showSummary to every summary page in Pages, including those that take no
            /// totals callback, such as AccountSummary, GoodsSummary and the arbitrage pages.
            /// </summary>
            public ShowSummary Show;
            /// <summary>
            /// Delegate type from the Query namespace, assigned as refreshSummary on
            /// QueryHoldDetailed, HoldSummaryQuery, DealSummary, TransSummary, PlanSummary and
            /// PlanDetail. A page left with this field unset gets null for refreshSummary.
            /// </summary>
            public Query.RefreshSummary Totals;
            /// <summary>
            /// Same short name as Totals but a separate delegate type from Query.View, so the two
            /// cannot stand in for each other. Only QueryDeal and QueryPlan take this one. A host
            /// serving both groups of pages has to fill Totals and ViewTotals separately.
            /// </summary>
            public Query.View.RefreshSummary ViewTotals;
        }

        /// <summary>
        /// 功能菜单编号 -> 页面
        /// </summary>
        public static readonly Dictionary<string, Func<Host, object>> Pages = new Dictionary<string, Func<Host, object>>
        {
            // 交易
            { "BuyEntrust", h => new PgComEntrust(ConstStr.Buy) },
            { "SellEntrust", h => new PgComEntrust(ConstStr.Sell) },
            { PrivirioMenuConfig.PreEntrustUserControl, h => new PgPreEntrust(ConstStr.Buy) },
            { "Revoke", h => new Revoke() },
            { "BatCancelOrd", h => new PRIVIRIO.MeldaLia.EntrustTrade._01_EntrustPlace.PageBatCancelOrdView() },
            { "ArbCancelOrder", h => new ArbCancelOrder() },
            // 查询
            { PrivirioMenuConfig.EntrustDeailQueryUserControl, h => new QueryOrder() },
            { "Deal", h => new QueryDeal { showSummary = h.Show, refreshSummary = h.ViewTotals } },
            { PrivirioMenuConfig.PrivirioRealTimeQuoteUserControl, h => new QueryHoldDetailed { showSummary = h.Show, refreshSummary = h.Totals } },
            { "Holder", h => new HoldSummaryQuery { showSummary = h.Show, refreshSummary = h.Totals } },
            { "AccountSummary", h => new AccountSummary { showSummary = h.Show } },
            { "DealSummary", h => new DealSummary { showSummary = h.Show, refreshSummary = h.Totals } },
            { "TransSummary", h => new TransSummary { showSummary = h.Show, refreshSummary = h.Totals } },
            { "Plan", h => new PlanSummary { showSummary = h.Show, refreshSummary = h.Totals } },
            { "PlanDetail", h => new PlanDetail { showSummary = h.Show, refreshSummary = h.Totals } },
            { "GoodsSummary", h => new GoodsSummary { showSummary = h.Show } },
            { "ConditionOrder", h => new QueryPlan { showSummary = h.Show, refreshSummary = h.ViewTotals } },
            { "QueryPre", h => new QueryPre() },
            { "Revoked", h => new QueryRevoke() },
            { "HisOrder", h => new QueryHisOrder() },
            { "HisDeal", h => new QueryHisDeal() },
            { "Bill", h => new QueryBill() },
            { "Balance", h => new BalanceQuery() },
            { "LockQuery", h => new LockQuery() },
            // 套利
            { PrivirioMenuConfig.ExchangedClearingUserControl, h => new ArbitrageDealDetail { showSummary = h.Show } },
            { "ArbitrageDealSummary", h => new ArbitrageDealSummary { showSummary = h.Show } },
            { "ArbitragePlan", h => new ArbitragePlanDetail { showSummary = h.Show } },
            { "ArbitragePlanSummary", h => new ArbitragePlanSummary { showSummary = h.Show } },
            { "HisArbitrageOrder", h => new QueryHisArbitrageOrder() },
            { "HisArbitrageDeal", h => new QueryHisArbitrageDeal() },
            { "HoldSplit", h => new WndHoldDetail() },
            // 资金
            { "FundIn", h => new FundIn() },
            { "FundOut", h => new FundOut() },
            { "WithdrawCash", h => new WithdrawCash() },
            { "FundRecord", h => new FundRecord() },
            // 交割
            { "Delivery", h => new Delivery() },
            { "DeliverRevoke", h => new DeliverRevoke() },
            { "DeliverQuery", h => new DeliverQuery() },
            // 锁仓
            { "LockHold", h => new LockHold() },
            { "LockRecord", h => new LockRecord() },
            // 密码
            { "ResetPassword", h => new ResetPassword() },
            { "ResetLoginPassword", h => new ResetLoginPassword() }
        };
    }
}
