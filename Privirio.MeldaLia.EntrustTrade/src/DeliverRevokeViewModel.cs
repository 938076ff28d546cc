/*
 * Lists today's cancellable deliveries for one shared screen and submits cancellations. A query
 * sends the delivery request with a callback, and the callback unpacks the returned cursor bytes
 * into grid rows with nothing selected. Loading and refreshing the page both reach the query
 * through QueryInfo, and unloading drops the rows. Cancellation and export pass straight through
 * to T2Operate and ExcelHelper. A null list doubles as the signal that there is nothing to export.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using COM.T2;
using COM.XmlOperate;
using COM.Model;
using System.Windows;
using EControl;
using COM.Interface;
using HSUCF.Communication;
using System.Data;
using Privirio.MeldaLia.Common;
using HSUCF.WPF.Controls;
using System.Collections;
using Privirio.MeldaLia.Query;

namespace Privirio.MeldaLia.EntrustTrade
{
    public class DeliverRevokeViewModel : QueryBase, ITradeFunc, IFilter, IEPage, IExport2FileWithName, IExport2File
    {
        public DeliverRevokeViewModel()
            : base(T2FunctionID.TodayDeliveryQuery, COM.Common.ConstDefined.TodayDelivery)
        {
        }

        private ObservableCollection<DatagridViewModel> _ListDeliverRevoke;
        public ObservableCollection<DatagridViewModel> ListDeliverRevoke
        {
                get
                {
                    return _ListDeliverRevoke;
                }
                set
                {
                    // Assigning the same collection instance raises no change notification, so
                    // in-place edits to items are not announced through this property.
                    if (_ListDeliverRevoke != value)
                    {
                        _ListDeliverRevoke = value;
                        OnPropertyChanged("ListDeliverRevoke");
                    }
                }
        }

        private static DeliverRevokeViewModel _instance;

        /// <summary>
        /// Every call after the first returns the same instance, so the list survives between page
        /// loads until UnLoadPage clears it.
        /// </summary>
        public static DeliverRevokeViewModel Current()
        {
            if (null == _instance)
            {
                _instance = new DeliverRevokeViewModel();
            }
            return _instance;
        }

        public void CanRevokeQuery()
        {
            // If the request cannot be sent, the list is cleared at once; otherwise the rows
            // arrive later in OnTodayDeliveryQuery.
            if (!T2Operate.TodayDeliveryQuery("", "0", "*",OnTodayDeliveryQuery))
            {
                ListDeliverRevoke = null;
            }
        }

        private void OnTodayDeliveryQuery(IT2ESBMessage message, DataTable table)
        {
            // A missing or empty reply clears the list instead of leaving earlier rows on screen.
            if (table == null || table.Rows.Count <= 0) 
            {
                ListDeliverRevoke = null;
                return;
            }

            // Only the first reply row is read, and its CursorData column holds the result set as
            // bytes that are rebuilt into a table.
            DataTable dt = T2Operate.GetDtFromByteArray(table.Rows[0]["CursorData"]);
             
            if(dt != null && dt.Rows.Count > 0)
            {
                ListDeliverRevoke = Adapter.GetObserveCollection(dt);
                if (ListDeliverRevoke != null && ListDeliverRevoke.Count > 0)
                {
                    foreach (var item in ListDeliverRevoke)
                    {
                        // Setting column 0 to false on every row leaves no delivery selected.
                        item.DatagridColFileds[0].Field = false;
                    }
                }
            }
            else
            {
                ListDeliverRevoke = null;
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

        public void UnLoadPage()
        {
            ListDeliverRevoke = null;
        }

        protected override void QueryInfo()
        {
            CanRevokeQuery();
        }

        public bool DeliveryRevoke(string marketId, string userId, string tradeUserId, string tradeAccount, string userAccount, string deliveryNo, out string strMsg)
        {
            var msg = string.Empty;
            // strMsg gets the service message on both success and failure, and both branches
            // return the same result.
            var result = T2Operate.DeliveryRevoke(marketId, userId, tradeUserId, tradeAccount, userAccount, deliveryNo, ref msg);
            if (result)
            {
                strMsg = msg;
                return result;
            }
            strMsg = msg;
            return result;
        }

        public bool CanExport()
        {
            // Any list allows export, even an empty one, while a null list disables it.
            if (ListDeliverRevoke != null) return true;
            return false;
        }

        public bool Export2Excel(string file, out string result)
        {
            // ObservableCollection implements IList, so the cast passes the list itself, or null
            // when no list has loaded.
            return ExcelHelper.GetExprotLst(T2FunctionID.TodayDeliveryQuery, "0", ListDeliverRevoke as IList<DatagridViewModel>, file, null, out result);
        }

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
            return ConstTypeManager.TodayDeliverQuery;
        }
    }
}
