/*
 * Gives the position detail page two extra buttons, one for the held-position breakdown and one
 * for the position query, and forwards the clicked key to ActOpenSummary.
 */
using System;
using System.Collections.Generic;
using Privirio.MeldaLia.T2;
using COM.Model;

namespace Privirio.MeldaLia.Query
{    
    public class QueryHoldDetailedViewModel : QueryTwoViewModel
    {
        public QueryHoldDetailedViewModel()
            : base(T2FuncConts.IDQueryHoldDetailed, QueryModuleFormatterFile.QueryHoldBuyDetailedFormatter, "持仓明细", "HoldBs", bs => bs == BuySell.cBuy)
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
            // Built once. Unlike the plan detail page, this page has no execute button.
            if (dic == null)
            {
                dic = new Dictionary<string, string>();
                dic.Add("btnSummaryDetail", "策略持仓明细");
                dic.Add("btnHoldSummaryDetail", "持仓查询");

            }
            return dic;
        }
        /// <summary>
        /// 按钮事件
        /// </summary>
        /// <param name="key">选中的按钮对象</param>
        public override void ExButtonClick(string key)
        {
            // Empty keys are ignored, and a click with no subscriber attached does nothing.
            if (key != "")
            {
                if (ActOpenSummary != null)
                { ActOpenSummary(key); }
            }
        }

        #endregion
    }
}
