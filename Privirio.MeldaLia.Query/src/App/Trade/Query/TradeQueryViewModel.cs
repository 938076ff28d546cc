/*
 * Runs the agricultural product trade query: QueryInfo sends an asynchronous back-end request, and
 * the request fields are read back through GetField, which supplies the date range, trade number,
 * serial number and any filter values. The reply handler unpacks the first result row into the
 * grid list. Export, load, refresh and button clicks all work from that list or rerun the same
 * query.
 */
using COM.T2;
using COM.XmlOperate;
using System.Data;
using HSUCF.Communication;
using System.Collections.Generic;
using COM.Interface;
using System.Windows;
using COM.Model;
using App.Query.Core;
using Privirio.MeldaLia.T2;

namespace App.Trade.Query
{
    //11190210 农产品业务查询
    internal class TradeQueryViewModel : QueryCriteriaBase, ITradeFunc, IFilter, IEPage, IExport2FileWithName, IExport2File
    {
        public TradeQueryViewModel()
            : base(T2FuncConts.IDHisOrder, T2FuncConts.DGHisOrder)
        {
        }

        protected override void QueryInfo()
        {
            // If the send reports failure the list is cleared at once; otherwise the results
            // arrive later in OnReceivedData.
            if (!SendT2Msg.AsyncSendT2Adapter(T2FuncConts.IDHisOrder, "85", this, OnReceivedData, true))
            {
                LstBuyData = null;
            }
        }
        private void OnReceivedData(IT2ESBMessage requestArgs, DataTable result)
        {
            // A null result leaves the previous list untouched, while an empty result clears it;
            // only the OUT001 cell of the first row is read, as a packed table.
            if (result!=null)
            {
                if (result.Rows.Count>0)
                {
                    DataTable dtReceiveData = T2Operate.GetDtFromByteArray(result.Rows[0]["OUT001"]);
                    LstBuyData = Adapter.GetObserveCollection(dtReceiveData);
                }
                else
                {
                    LstBuyData = null;
                }
            }
        }
        public override object GetField(string id)
        {
            string val;
            switch (id)
            {
                case "A26064":
                    // Both dates go as yyyyMMdd under the history queries' date fields, so an end
                    // time of 15:30 is sent as that day.
                    val = StartTime.ToString("yyyyMMdd");
                    break;
                case "A26065":
                    val = EndTime.ToString("yyyyMMdd");
                    break;
                case "TradeNo":
                    val = "11190210";
                    break;
                // The serial number field is filled from GoodsCode.
                case "流水号":
                    val = GoodsCode;
                    break;
                default:
                    // Any other id falls back to the filter values and then to an empty string, so
                    // this method never returns null.
                    if (fitlerValue != null && fitlerValue.ContainsKey(id))
                    {
                        val=fitlerValue[id];
                    }
                    else
                    {
                        val = string.Empty;
                    }
                    break;
            }
            return val;
        }
        #region ITradeFunc 成员

        public void LoadPage()
        {
            QueryInfo();
        }

        public void Refresh()
        {
            QueryInfo();
        }

        public void UnLoadPage()
        {
        }

        #endregion
        #region IFilter 成员

        public bool CanFilter()
        {
            return false;
        }

        public System.Collections.Generic.Dictionary<string, string> GetFilters()
        {
            return null;
        }

        public void SetFilterValue(System.Collections.Generic.Dictionary<string, string> values)
        {

        }

        #endregion

        #region IEPage 成员

        public object GetAdapter()
        {
            return Adapter;
        }

        /// <summary>
        /// The button id is not checked, so every button reruns the same query.
        /// </summary>
        public void ButtonClick(int id)
        {
            QueryInfo();
        }

        public System.Collections.Generic.Dictionary<string, string> GetExButtons()
        {
            return null;
        }

        public void ExButtonClick(string btnName)
        {
        }

        #endregion

        #region IExport2FileWithName 成员

        public bool Export2Excel(string fileFullName, out string message)
        {
            return ExcelHelper.GetExprotLst(funcID, dgvName, LstBuyData, fileFullName, null, out message);
        }

        public bool CanExport()
        {
            // A null list and an empty list both disable export.
            return LstBuyData != null && LstBuyData.Count > 0;
        }

        public string FileDefaulName()
        {
            return "农产品查询";
        }

        #endregion
    }
}
