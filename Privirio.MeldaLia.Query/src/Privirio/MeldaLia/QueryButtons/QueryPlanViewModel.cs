/*
 * Offers the plan page an execute-plan button and a deal query button, and passes the clicked key
 * to handlers registered through AddOpenSummaryHandler.
 */
using System;
using System.Collections.Generic;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.T2;
using COM.Model;

namespace Privirio.MeldaLia.QueryButtons
{
    internal class QueryPlanViewModel : QueryTwoViewModel
    {
        public QueryPlanViewModel()
            : base(T2FuncConts.IDQueryPlan, CustomResource.QueryDaytimeFormatter, "持仓查询", "HoldBs", bs => bs == BuySell.cBuy)
        {
        }

        #region 执行策略界面

        private Dictionary<string, string> dic = null;

        /// <summary>
        /// 打开查询界面事件
        /// </summary>
        private Action<string> actOpenSummary;

        /// <summary>
        /// 注册打开查询界面事件
        /// </summary>
        public void AddOpenSummaryHandler(Action<string> handler)
        {
            // Handlers are combined into one multicast delegate. Adding the same handler twice
            // makes it run twice per click, and each removal drops one of those copies.
            actOpenSummary += handler;
        }

        /// <summary>
        /// 注销打开查询界面事件
        /// </summary>
        public void RemoveOpenSummaryHandler(Action<string> handler)
        {
            actOpenSummary -= handler;
        }

        /// <summary>
        /// 获取表单对应事件码
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> GetExButtons()
        {
            if (dic == null)
            {
                dic = new Dictionary<string, string>();
                dic.Add("btnExecPlan", "执行策略");
                dic.Add("btnSummaryDeal", "成交查询");
            }
            return dic;
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        /// <param name="key">选中的按钮对象</param>
        public override void ExButtonClick(string key)
        {
            if (key != "")
            {
                // The null check covers the case where every handler has been removed, since
                // removing the last one leaves the delegate null.
                if (actOpenSummary != null)
                { actOpenSummary(key); }
            }
        }

        #endregion
    }
}
