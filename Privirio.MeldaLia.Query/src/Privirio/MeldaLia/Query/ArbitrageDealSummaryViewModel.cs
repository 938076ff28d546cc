/*
 * Arbitrage deal summary screen built on QueryTwoViewModel; it contributes one extra button, and a
 * click on it is forwarded as ActOpenSummary with the clicked key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using HSUCF.Communication;
using COM.T2;
using COM.Interface;
using COM.XmlOperate;
using COM.Model;
using HSUCF.WPF.Core;
using HSUCF.WPF.Controls;
namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// 套利单成交汇总
    /// </summary>
    public class ArbitrageDealSummaryViewModel : QueryTwoViewModel
    {
        public ArbitrageDealSummaryViewModel()
            : base(T2FunctionID.ArbitrageDealSummaryQuery, "DgBuy", "套利成交汇总", "EntrustBs", bs => bs == BuySell.cBuy)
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
        /// Lazily fills one entry, "交易汇总" mapped to "交易", and returns the same dictionary on every
        /// later call.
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
        /// Raises ActOpenSummary with the key unless the key is empty or there are no subscribers.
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
