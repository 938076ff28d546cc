/*
 * Supplies the plan detail page's extra buttons and forwards a clicked button's key to
 * ActOpenSummary, so the subscriber chooses which screen to open.
 */
using System;
using System.Collections.Generic;
using COM.Model;
using COM.T2;

namespace Privirio.MeldaLia.Query
{
    public class PlanDetailViewModel : QueryTwoViewModel
    {
        public PlanDetailViewModel()
            : base(T2FunctionID.PlanDetailQuery, "User", "计划明细", "HoldBs", bs => bs == BuySell.cBuy)
        {
        }

        #region 执行下单界面

        /// <summary>
        /// 打开查询界面事件
        /// </summary>
        public event Action<string> ActOpenSummary;

        private Dictionary<string, string> dic = null;
        /// <summary>
        /// 获取表单对应事件码
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> GetExButtons()
        {
            // Filled on first request only. This page offers btnExecOrder, whereas the
            // held-position summary offers btnExecPlan.
            if (dic == null)
            {
                dic = new Dictionary<string, string>();
                dic.Add("btnSummaryDetail", "策略持仓明细");
                dic.Add("btnHoldSummaryDetail", "持仓查询");
                dic.Add("btnExecOrder", "执行策略");
            }
            return dic;
        }
        /// <summary>
        /// 按钮事件
        /// </summary>
        /// <param name="key">选中的按钮对象</param>
        public override void ExButtonClick(string key)
        {            
            // Empty keys are dropped; any other key reaches every ActOpenSummary subscriber.
            if (key != "")
            {
                if (ActOpenSummary != null)
                { ActOpenSummary(key); }
            }
        }

        #endregion
    }
}
