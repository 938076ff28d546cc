/*
 * Arbitrage deal detail screen: the querying comes from QueryTwoViewModel, and this class only
 * adds one extra toolbar button whose click is raised as ActOpenSummary, carrying the button key.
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
    /// 套利单成交明细
    /// </summary>
    public class ArbitrageDealDetailViewModel : QueryTwoViewModel
    {
        public ArbitrageDealDetailViewModel()
            : base(T2FunctionID.ArbitrageDealDetailQuery, "DgBuy", "套利成交明细", "EntrustBs", bs => bs == BuySell.cBuy)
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
        /// Created on the first call and reused afterwards, it holds one entry with key "交易汇总" and
        /// value "交易".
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
        /// Does nothing for an empty key or when nobody has subscribed; otherwise the key is passed
        /// unchanged to every handler.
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
