/*
 * Shows current holdings summed per contract. A holding-summary request goes to the back end,
 * T2Service.DealRecordListDt reshapes the reply table, and the reshaped rows are bound through
 * ListHoldSummary. Loading the page, refreshing and every toolbar button all send the same
 * request, while unloading clears the list. The screen also exposes filter columns and one extra
 * button whose click is forwarded to ActOpenSummary subscribers.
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
using System.Data;
using System.Collections.ObjectModel;

namespace Privirio.MeldaLia.Query
{
    public partial class AccountSummaryViewModel:QueryBase,ITradeFunc,IFilter,IEPage
    {
        public AccountSummaryViewModel()
            : base(T2FunctionID.HoldSummaryQuery, "dgHoldSummary")
        {
        }

        private static AccountSummaryViewModel current = null;
        /// <summary>
        /// Created on the first call and shared by every later caller.
        /// </summary>
        public static AccountSummaryViewModel Current()
        {
            if (current == null)
            {
                current = new AccountSummaryViewModel();
            }

            return current;
        }

        ObservableCollection<DatagridViewModel> holdSummaryList;
        public ObservableCollection<DatagridViewModel> ListHoldSummary
        {
            get { return holdSummaryList; }
            set
            {
                if (holdSummaryList != value)
                {
                    holdSummaryList = value;
                    this.OnPropertyChanged("ListHoldSummary");
                }
            }
        }


        protected override void QueryInfo()
        {
            // If the send fails at once, the summary is cleared; otherwise OnHoldSummaryReceived
            // receives the reply table.
            if (!SendT2Msg.AsyncSendT2Adapter(T2FunctionID.HoldSummaryQuery, "合约当前持仓合计", this, OnHoldSummaryReceived, true))
            {
                ListHoldSummary = null;
            }
        }

        void OnHoldSummaryReceived(IT2ESBMessage esb, DataTable dt)
        {
            // Only a reshaped table with at least one row is shown; a null or empty table sets the
            // list to null, not to an empty collection.
            DataTable newDt = Privirio.MeldaLia.T2.T2Service.DealRecordListDt(dt);
            if (newDt != null && newDt.Rows.Count > 0)
            {
                ListHoldSummary = this.Adapter.GetObserveCollection(newDt);
            }
            else
            {
                ListHoldSummary = null;
            }
        }


        public void LoadPage()
        {
            QueryInfo();
        }

        public void UnLoadPage()
        {
            ListHoldSummary = null;
        }

        public void Refresh()
        {
            QueryInfo();
        }


        #region IFilter 成员

        public bool CanFilter()
        {
            return true;
        }

        /// <summary>
        /// Stores the reference it is given and replaces any earlier filter values.
        /// </summary>
        public void SetFilterValue(Dictionary<string, string> dic)
        {
            this.fitlerValue = dic;
        }

        public Dictionary<string, string> GetFilters()
        {
            return GetFilterInternal();
        }
        #endregion

        #region IFilterDetail 成员


        /// <summary>
        /// Built once with a single button keyed "交易汇总" whose value is "交易"; because dic is public,
        /// anything assigned to it beforehand is returned instead.
        /// </summary>
        public Dictionary<string, string> GetExButtons()
        {
            if (dic == null)
            {
                dic = new Dictionary<string, string>();
                dic.Add("交易汇总", "交易");
            }

            return dic;
        }

        public Dictionary<string, string> dic;
        public void ExButtonClick(string key)
        {
            // An empty key or a missing subscriber does nothing; a null key is not excluded and
            // reaches the handlers.
            if (key != "" && onActOpenSummary != null) 
            {
               this.onActOpenSummary(key);  
            }


            
        }

        public event Action<string> ActOpenSummary
        {
            add{ onActOpenSummary += value;}
            remove{onActOpenSummary-= value;}
        }

        Action<string> onActOpenSummary;
        #endregion


        /// <summary>
        /// Every button ID, whatever its value, simply re-runs the query.
        /// </summary>
        public void ButtonClick(int buttonID)
        {
            QueryInfo();
        }

        public object GetAdapter()
        {
            return Adapter;
        }
    }
}
