/*
 * Holds the list of cancellable orders for one screen, shared through one instance that is created
 * on first use. Loading or refreshing the page sends a query to the trading back end with a
 * callback. The callback turns the returned table into row models, or sets the list to null when
 * nothing came back. Cancelling an order passes its account, number and way straight to the back
 * end and hands back the back end's message. Export is allowed only while a list is loaded, and
 * writes it to a spreadsheet under a fixed title and default file name.
 */
using System.Collections.Generic;
using System.Data;
using HSUCF.Communication;
using Privirio.MeldaLia.Query;
using System.Collections.ObjectModel;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using COM.Interface;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 可撤委托单查询
    /// </summary>
    public class RevokeViewModel : QueryBase, ITradeFunc, IFilter, IEPage, IExport2FileWithName, IExport2File
    {
        public RevokeViewModel()
            : base(T2FunctionID.QueryRevoke, XmlConstant.T2DatagridColConfig_Revoke)
        {
        }

        private ObservableCollection<DatagridViewModel> _ListRevoke;
        /// <summary>
        /// 可撤委托单查询
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListRevoke
        {
            get { return _ListRevoke; }
            set
            {
                if (_ListRevoke != value)
                {
                    _ListRevoke = value;
                    OnPropertyChanged("ListRevoke");
                }
            }
        }

        /// <summary>
        /// Created on the first call to Current and reused afterwards, so every caller shares the
        /// same list.
        /// </summary>
        static RevokeViewModel _instance;
        /// <summary>
        /// 获取当前实例
        /// </summary>
        /// <returns></returns>
        public static RevokeViewModel Current()
        {
            if (_instance == null)
            {
                _instance = new RevokeViewModel();
            }

            return _instance;
        }

        /// <summary>
        /// 可撤委托单查询
        /// </summary>
        public void CanRevokeQuery()
        {
            // If the request cannot be sent, the list is set to null at once; otherwise
            // ResultRevokeQuery fills it when the reply arrives.
            if (!T2Operate.RevokeQuery(1, new OnReceivedDataTableDelegate(ResultRevokeQuery)))
                ListRevoke = null;
        }


        /// <summary>
        /// A null or empty table gives a null list rather than an empty one, and a null list also
        /// makes CanExport return false.
        /// </summary>
        void ResultRevokeQuery(IT2ESBMessage sender, DataTable resultDt)
        {
            if (resultDt != null && resultDt.Rows.Count > 0)
            {
                ListRevoke = Adapter.GetObserveCollection(resultDt);
                if (ListRevoke != null && ListRevoke.Count > 0)
                {
                    foreach (DatagridViewModel item in ListRevoke)
                    {
                        // Sets the field of the first column to false on every loaded row, so each
                        // row must have at least one column.
                        item.DatagridColFileds[0].Field = false;
                    }
                }
            }
            else
            {
                ListRevoke = null;
            }
        }

        public void LoadPage()
        {
            QueryInfo();
        }

        public void Refresh()
        {
            QueryInfo();
        }

        public void SetFilterValue(Dictionary<string, string> dic)
        {
        }

        /// <summary>
        /// Setting the list to null on unload means export is refused until the page loads again.
        /// </summary>
        public void UnLoadPage()
        {
            ListRevoke = null;
        }

        protected override void QueryInfo()
        {
            CanRevokeQuery();
        }

        /// <summary>
        /// 撤销委托
        /// </summary>
        /// <param name="tradeAccount">交易账号</param>
        /// <param name="entrustNo">委托编号</param>
        /// <param name="entrustWay">委托方式</param>
        /// <param name="strMsg">返回信息</param>
        /// <returns></returns>
        public bool RevokeOrder(string tradeAccount, string entrustNo, string entrustWay, out string strMsg)
        {
            string strResult = string.Empty;
            // Both branches copy out the back end's message and return its result unchanged, so
            // success and failure reach the caller in the same way.
            bool result = T2Operate.RevokeOrder(tradeAccount, entrustNo, entrustWay, out strResult);
            if (result)
            {
                strMsg = strResult;
                return result;
            }
            else
            {
                strMsg = strResult;
                return result;
            }
        }
        #region IExport2  成员

        public bool CanExport()
        {
            // The list is null after a request that could not be sent, an empty reply or an
            // unload, and any of these blocks export.
            if (ListRevoke != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Export2Excel(string file, out string result)
        {
            // Passes the revoke query function id, the screen title, the loaded list and the
            // target file; the outcome text comes back through result.
            return ExcelHelper.GetExprotLst(T2FunctionID.QueryRevoke, "可撤委托单查询", ListRevoke, file, null, out result);
        }
        #endregion

        public void ButtonClick(int buttonID)
        {
        }

        public bool CanFilter()
        {
            return false;
        }

        public object GetAdapter()
        {
            return null;
        }

        public Dictionary<string, string> GetFilters()
        {
            return null;
        }

        public Dictionary<string, string> GetExButtons()
        {
            return null;
        }

        public void ExButtonClick(string key)
        {
        }

        public string FileDefaulName()
        {
            return "可撤委托单查询.xls";
        }
    }
}
