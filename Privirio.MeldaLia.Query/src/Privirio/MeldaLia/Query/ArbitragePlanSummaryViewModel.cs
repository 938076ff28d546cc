/*
 * Exposes one extra button, captioned 详细, for the arbitrage-plan summary list and passes its
 * clicks on through ActOpenSummary, while the query behaviour comes from QueryTwoViewModel.
 */
using System;
using System.Collections.Generic;
using COM.T2;
using HSUCF.Communication;
using COM.Model;
using COM.Interface;
using COM.XmlOperate;
using EControl.Util;
using COM.Definition;
using HSUCF.WPF.Controls;
using Privirio.MeldaLia.T2;
using Privirio.MeldaLia.Common;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// 套利计划摘要
    /// </summary>
    public class ArbitragePlanSummaryViewModel : QueryTwoViewModel
    {
        public ArbitragePlanSummaryViewModel()
            : base(T2FunctionID.ArbitragePlanSummaryQuery, "DgBuy", "套利计划汇总", "HoldBs", bs => bs == BuySell.cBuy)
        {
        }


        /// <summary>
        /// 打开详细
        /// </summary>
        public event Action<string> ActOpenSummary;

        private Dictionary<string, string> exButtonMap;

        public override Dictionary<string, string> GetExButtons()
        {
            // The map is built once, on the first request, and the same instance is returned on
            // every later call.
            if (exButtonMap==null)
            {
                exButtonMap = new Dictionary<string, string>();
                exButtonMap.Add("详细", "detailImg");
            }
            return exButtonMap;
       }


        public override void ExButtonClick(string key)
        {
          
            // An empty key or no subscriber makes the click do nothing.
            if ( key != ""&&ActOpenSummary != null)
            {
                ActOpenSummary(key);
            }
        }
    }
}
