/*
 * Sums buy, sell, transfer-buy and transfer-sell amounts across transaction records and offers
 * extra action buttons on a filterable page. A query's reply is first passed through
 * DealRecordListDt, then turned into grid rows and totalled into four public fields. The totals
 * are pushed to ActRefreshSummary subscribers. Clicking an extra button forwards its key to
 * ActOpenSummary subscribers. LoadPage clears stored filter values before querying, and
 * SetFilterValue stores them in the base field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Controls;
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
    public class TransSummaryViewModel : QueryBase, ITradeFunc, IFilter, IEPage
    {
        public TransSummaryViewModel()
            : base(T2FunctionID.TransSummaryQuery, QueryModuleFormatterFile.TransSummaryQueryFormatter)
        {
        }

        /// <summary>
        /// One shared instance, created on the first call to Current.
        /// </summary>
        private static TransSummaryViewModel _Me;
        private ObservableCollection<DatagridViewModel> _listTransSummary;
        /// <summary>
        /// Button table, built lazily by GetExButtons and then reused; it is a public field, so
        /// callers can change it.
        /// </summary>
        public Dictionary<string, string> dic;
        /// <summary>
        /// Private delegates behind the custom event accessors, which only add or remove handlers.
        /// </summary>
        private Action<string> ActOpenSummaryList;
        private Action<decimal, decimal, decimal, decimal> ActRefreshSummaryList;

        public static TransSummaryViewModel Current()
        {
            if (_Me == null)
            {
                _Me = new TransSummaryViewModel();
            }

            return _Me;
        }

        public ObservableCollection<DatagridViewModel> ListTransSummary
        {
            get { return _listTransSummary; }
            set
            {
                if (_listTransSummary != value)
                {
                    _listTransSummary = value;
                    OnPropertyChanged("ListTransSummary");
                }
            }
        }

        /// <summary>
        /// Totals persist between replies until the next reply resets them; refreshSummary sends
        /// their current values.
        /// </summary>
        public decimal buyAmount = 0;
        public decimal sellAmount = 0;
        public decimal transBuyAmount = 0;
        public decimal transSellAmount = 0;
        public event Action<string> ActOpenSummary
        {
            add { ActOpenSummaryList += value; }
            remove { ActOpenSummaryList -= value; }
        }

        public event Action<decimal, decimal, decimal, decimal> ActRefreshSummary
        {
            add { ActRefreshSummaryList += value; }
            remove { ActRefreshSummaryList -= value; }
        }

        /// <summary>
        /// 刷新清单笔数
        /// </summary>
        public void refreshSummary()
        {
            // With no subscribers, nothing is raised.
            if (ActRefreshSummaryList != null)
            {
                ActRefreshSummaryList(buyAmount, sellAmount, transBuyAmount, transSellAmount);
            }
        }

        public void LoadPage()
        {
            // Resets the stored filter values to null, so loading starts without filters set by an
            // earlier visit.
            SetFilterValue(null);
            QueryInfo();
        }

        public void Refresh()
        {
            QueryInfo();
        }

        public void UnLoadPage()
        {
            ListTransSummary = null;
        }

        protected override void QueryInfo()
        {
            // If the send fails, the list is cleared and zero totals are reported.
            if (
                !SendT2Msg.AsyncSendT2Adapter(T2FunctionID.TransSummaryQuery, T2OpType.TransSummaryQueryText, this,
                    OnTransSummaryReceived, true))
            {
                ListTransSummary = null;
                buyAmount = 0;
                sellAmount = 0;
                transBuyAmount = 0;
                transSellAmount = 0;
                refreshSummary();
            }
        }
        private void OnTransSummaryReceived(IT2ESBMessage message, DataTable dataTable)
        {
            // All checks and sums below apply to the table DealRecordListDt returns, not to the
            // raw reply.
            DataTable t2dt = T2Service.DealRecordListDt(dataTable);
            if (t2dt != null && t2dt.Rows.Count > 0)
            {
                buyAmount = 0;
                sellAmount = 0;
                transBuyAmount = 0;
                transSellAmount = 0;
                ListTransSummary = Adapter.GetObserveCollection(t2dt);
                if (ListTransSummary != null)
                {
                    foreach (DatagridViewModel model in ListTransSummary)
                    {
                        // Each column is found by field name through Adapter.IndexOf, and its
                        // value is converted and added. For example, buy values 10 and 5.5 give
                        // buyAmount 15.5.
                        buyAmount = buyAmount + Convert.ToDecimal(model.DatagridColFileds[Adapter.IndexOf(T2FieldName.BuyAmount)].Field);
                        sellAmount = sellAmount + Convert.ToDecimal(model.DatagridColFileds[Adapter.IndexOf(T2FieldName.SellAmount)].Field);
                        transBuyAmount = transBuyAmount + Convert.ToDecimal(model.DatagridColFileds[Adapter.IndexOf(T2FieldName.TransBuyAmount)].Field);
                        transSellAmount = transSellAmount + Convert.ToDecimal(model.DatagridColFileds[Adapter.IndexOf(T2FieldName.TransSellAmount)].Field);
                    }
                }
                // Raised only after every row is summed, so subscribers get final totals.
                refreshSummary();
            }
            else
            {
                // An empty reply still raises the event, with all four totals at zero, so displays
                // show zeros rather than stale sums.
                ListTransSummary = null;
                buyAmount = 0;
                sellAmount = 0;
                transBuyAmount = 0;
                transSellAmount = 0;
                refreshSummary();
            }
        }

        public bool CanFilter()
        {
            return true;
        }

        public Dictionary<string, string> GetExButtons()
        {
            // Keys are the IDs later passed to ExButtonClick, and values are the button labels.
            // The table is built on the first call only.
            if (dic == null)
            {
                dic = new Dictionary<string, string>();
                dic.Add("openSummary", "打开汇总记录列表");
                dic.Add("openList", "打开清单记录列表");
                dic.Add("creatOrder", "据清单生成交易单");
                dic.Add("transOrder", "转让申请");
                dic.Add("repotrOrder", "挂失申请");
                dic.Add("auditOrder", "审核竞买应价");
            }
            return dic;
        }

        public Dictionary<string, string> GetFilters()
        {
            return GetFilterInternal();
        }

        public void ExButtonClick(string key)
        {
            // An empty key is ignored; any other key is forwarded unchanged, without checking it
            // against the button table.
            if (key != "" && ActOpenSummaryList != null)
            {
                ActOpenSummaryList(key);
            }
        }

        public void ButtonClick(int buttonID)
        {
            // Every button ID has the same effect: it reruns the query.
            QueryInfo();
        }

        public object GetAdapter()
        {
            return Adapter;
        }

        public void SetFilterValue(Dictionary<string, string> dic)
        {
            // Stores the caller's dictionary reference as given, with no copy.
            fitlerValue = dic;
        }
    }
}
