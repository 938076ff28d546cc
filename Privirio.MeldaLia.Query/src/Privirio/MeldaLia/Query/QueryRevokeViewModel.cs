/*
 * Keeps the list of revoked orders for a grid page and exports it to Excel. Loading or refreshing
 * the page sends an asynchronous query, and its callback replaces ListRevoke. A null ListRevoke is
 * the only empty state: a failed send, a null or zero-row reply, and unloading all set it, and
 * CanExport reads it. Filtering and extra buttons are not offered, so those interface members
 * return false or null, or do nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.T2;
using HSUCF.Communication;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;

namespace Privirio.MeldaLia.Query
{
    public class QueryRevokeViewModel : QueryBase, ITradeFunc, IFilter, IEPage, IExport2FileWithName, IExport2File
    {
        public QueryRevokeViewModel()
            : base(T2FunctionID.QueryRevoke, QueryModuleFormatterFile.RevokeQueryFormatter)
        {
        }

        /// <summary>
        /// One shared instance, created on the first call to Current and returned by every later
        /// call.
        /// </summary>
        private static QueryRevokeViewModel _Me;
        private ObservableCollection<DatagridViewModel> _listRevoke;

        public static QueryRevokeViewModel Current()
        {
            if (_Me == null)
            {
                _Me = new QueryRevokeViewModel();
            }

            return _Me;
        }

        public ObservableCollection<DatagridViewModel> ListRevoke
        {
            get { return _listRevoke; }
            set
            {
                // Views are told of a change only when a different collection reference is
                // assigned, so assigning the same collection again raises nothing.
                if (_listRevoke != value)
                {
                    _listRevoke = value;
                    OnPropertyChanged("ListRevoke");
                }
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

        public void UnLoadPage()
        {
            ListRevoke = null; 
        }

        protected override void QueryInfo()
        {
            // When the request can't be sent, no callback will arrive, so the list is cleared here
            // instead.
            if (!T2Operate.RevokeQuery(2, OnRevokeListReceived))
            {
                ListRevoke = null; 
            }
        }

        private void OnRevokeListReceived(IT2ESBMessage message, DataTable dataTable)
        {
            // A reply with zero rows becomes null rather than an empty collection, so CanExport
            // returns false for it.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                ListRevoke = Adapter.GetObserveCollection(dataTable);
            }
            else
            {
                ListRevoke = null; 
            }
        }


        public bool CanExport()
        {
            return ListRevoke != null;
        }

        public string FileDefaulName()
        {
            return "反撤";
        }

        public bool Export2Excel(string file, out string result)
        {
            // Passes the revoke function ID, a column label and the current rows to the helper,
            // which writes the file; the outcome text comes back through result.
            return ExcelHelper.GetExprotLst(T2FunctionID.QueryRevoke, "操作类型", ListRevoke, file, null, out result);
        }

        public bool CanFilter()
        {
            return false;
        }

        public Dictionary<string, string> GetExButtons()
        {
            return null;
        }

        public void ButtonClick(int buttonID)
        {
        }

        public void ExButtonClick(string key)
        {
        }

        public object GetAdapter()
        {
            return null;
        }

        public Dictionary<string, string> GetFilters()
        {
            return null;
        }

        public void SetFilterValue(Dictionary<string, string> dic)
        {
        }
    }
}
