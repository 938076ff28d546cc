/*
 * Arbitrage plan detail screen; QueryTwoViewModel does the querying, and this class adds one extra
 * button whose clicks reach ActOpenSummary subscribers as the button key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using HSUCF.Communication;
using COM.T2;
using COM.Model;
using COM.Interface;
using COM.XmlOperate;
using HSUCF.WPF.Core;
using HSUCF.WPF.Controls;
namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// 套利方案明细
    /// </summary>
    public class ArbitragePlanDetailViewModel : QueryTwoViewModel
    {
        public ArbitragePlanDetailViewModel()
            : base(T2FunctionID.ArbitragePlanDetailQuery, "DgBuy", "套利计划明细", "EntrustBs", bs => bs == BuySell.cBuy)
        {
        }

        public event Action<string> ActOpenSummary
        {
            add
            {
                this.onActOpenSummary += value;
            }
            remove
            {
                this.onActOpenSummary -= value;
            }
        }

        Action<string> onActOpenSummary;
        Dictionary<string, string> dic;
        /// <summary>
        /// The single button, key "交易汇总" with value "交易", is created on the first request and kept
        /// for later ones.
        /// </summary>
        public override Dictionary<string, string> GetExButtons()
        {
            if (dic == null)
            {
                dic = new Dictionary<string, string>();
                dic.Add("交易汇总", "交易");
            }

            return dic;
        }
        /// <summary>
        /// An empty key or a missing subscriber ends the call silently; any other key goes to all
        /// handlers as is.
        /// </summary>
        public override void ExButtonClick(string key)
        {
            if (key != "" && this.onActOpenSummary != null)
            {               
                this.onActOpenSummary(key);
            }
        }
    }
}
