/*
 * Queries one member's bank-to-trading-account transfer records for a date window and exposes them
 * for display and spreadsheet export. LoadPage picks the first logged-in market, fills the
 * transfer-type choices, resets the window to the last seven days and queries. FundRecord converts
 * the dates, calls T2Operate.BankFlowQuery and, in its callback, replaces ListTransFlow with the
 * records or with null. The null/non-null state of ListTransFlow decides whether export is
 * offered, and UnLoadPage clears it.
 */
using COM.Interface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq.Expressions;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.T2;
using HSUCF.Communication;
using COM.C14;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 资金流水
    /// </summary>
    public class FundRecordViewModel : QueryBase, ITradeFunc, IExport2FileWithName, IExport2File
    {
        public FundRecordViewModel()
            : base(T2FunctionID.BankFlowQuery, SpliteConst.C473BindTransTypeList_keyvalue_2)
        {
        }

        #region 变量
        /// <summary>
        /// Stays null until LoadPage finds at least one logged-in market; it is the market code
        /// passed to every query.
        /// </summary>
        public string MarketId;
        static FundRecordViewModel _frvm;

        #endregion

        #region 属性
        /// <summary>
        /// 银期转账流水
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListTransFlow
        {
            get
            {
                return _listTransFlow;
            }
            set
            {
                if (_listTransFlow != value)
                {
                    _listTransFlow = value;
                    OnPropertyChanged("ListTransFlow");
                }

            }
        }

        private ObservableCollection<DatagridViewModel> _listTransFlow;

        /// <summary>
        /// Builds the instance on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        public static FundRecordViewModel Current()
        {
            if (_frvm == null)
            {
                _frvm = new FundRecordViewModel();
            }
            return _frvm;
        }
        //索引
        public int Index
        {
            get { return GetValue<int>(() => Index); }
            set { SetValue(() => Index, value); }
        }

        //开始日期
        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                if (_startDate != value)
                {
                    _startDate = value;
                    OnPropertyChanged("StartDate");
                }

            }
        }

        private DateTime _startDate;

        //结束日期
        public DateTime EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                if (_endDate != value)
                {
                    _endDate = value;
                    OnPropertyChanged("EndDate");
                }

            }
        }

        private DateTime _endDate;

        public List<string> ListTransType
        {
            get { return GetValue<List<string>>(() => ListTransType); }
            set { SetValue(() => ListTransType, value); }
        }

        public string TransType
        {
            get { return GetValue<string>(() => TransType); }
            set { SetValue(() => TransType, value); }
        }
        #endregion

        #region 接口方法
        /// <summary>
        /// MarketId is assigned first because Refresh and QueryInfo both query with it.
        /// </summary>
        public void LoadPage()
        {
            if (GlobalData.LoginMarkets != null && GlobalData.LoginMarkets.Count > 0)
            {
                MarketId = GlobalData.LoginMarkets[0].MarketID;
            }
            // Refresh resets the dates before QueryInfo runs, so both queries use the seven-day
            // window.
            this.BindTransTypeList();
            Refresh();
            QueryInfo();
        }
        public void Refresh()
        {
            // EndDate is the current moment and StartDate the same time of day seven days earlier,
            // so any dates the user chose are discarded.
            Index = -1;
            EndDate = DateTime.Now;
            StartDate = EndDate.AddDays(-7);
            // The query is always sent with an empty transfer type, so the TransType selection is
            // not applied here.
            if (!string.IsNullOrEmpty(MarketId))
            {
                FundRecord(MarketId, "");
            }
        }
        public void UnLoadPage()
        {
            // Clearing the records also makes CanExport return false until the next query returns
            // rows.
            ListTransFlow = null;
        }

        protected override void QueryInfo()
        {
            if (!string.IsNullOrEmpty(MarketId))
            {
                FundRecord(MarketId, "");
            }
        }
        #endregion

        #region 加载类型下拉选项
        /// <summary>
        /// Both branches produce the same five entries; clearing an existing list first keeps
        /// repeated loads from duplicating them.
        /// </summary>
        void BindTransTypeList()
        {
            if (ListTransType == null)
            {
                // The entries are added after assignment, so they go into the same instance the
                // property already holds.
                ListTransType = new List<string>();
                ListTransType.Add(TradeKeyValues.GetDictionValue(SpliteConst.C473BindTransTypeList_keyvalue_0, "期入银"));
                ListTransType.Add(TradeKeyValues.GetDictionValue(SpliteConst.C473BindTransTypeList_keyvalue_0, "期取银"));
                ListTransType.Add(TradeKeyValues.GetDictionValue(SpliteConst.C473BindTransTypeList_keyvalue_0, "其它出账"));
                ListTransType.Add(TradeKeyValues.GetDictionValue(SpliteConst.C473BindTransTypeList_keyvalue_0, "其它入账"));
                ListTransType.Add(TradeKeyValues.GetDictionValue(SpliteConst.C473BindTransTypeList_keyvalue_0, "增值运营转账"));
            }
            else
            {
                ListTransType.Clear();
                ListTransType.Add(TradeKeyValues.GetDictionValue(SpliteConst.C473BindTransTypeList_keyvalue_0, "期入银"));
                ListTransType.Add(TradeKeyValues.GetDictionValue(SpliteConst.C473BindTransTypeList_keyvalue_0, "期取银"));
                ListTransType.Add(TradeKeyValues.GetDictionValue(SpliteConst.C473BindTransTypeList_keyvalue_0, "其它出账"));
                ListTransType.Add(TradeKeyValues.GetDictionValue(SpliteConst.C473BindTransTypeList_keyvalue_0, "其它入账"));
                ListTransType.Add(TradeKeyValues.GetDictionValue(SpliteConst.C473BindTransTypeList_keyvalue_0, "增值运营转账"));
            }
        }
        #endregion

        #region 查询函数

        /// <summary>
        /// 资金流水
        /// </summary>
        /// <param name="marketCode"></param>
        /// <param name="transType"></param>
        public void FundRecord(string marketCode, string transType)
        {
            // Each date is converted with a fallback decimal: a fixed constant for the start, and
            // for the end the current time formatted with a format constant and converted to
            // decimal.
            decimal startDate = T2Operate.DateTimeToDecimal(StartDate, new decimal(19000101));
            decimal endDate = T2Operate.DateTimeToDecimal(EndDate, Convert.ToDecimal(DateTime.Now.ToString(SpliteConst.C473BindTransTypeList_keyvalue_1)));
            //传入参数
            bool bret = T2Operate.BankFlowQuery(marketCode, transType, "", startDate, endDate, (message, dt) =>
            {
                // The raw result is normalised by T2Service before it is checked, so an empty or
                // null table is treated as no records.
                DataTable dataTable = T2Service.DealTransFlowListDt(dt);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    // A new collection replaces the old one, so the property setter raises the
                    // change notification.
                    ListTransFlow = Adapter.GetObserveCollection(dataTable);
                }
                else
                {
                    ListTransFlow = null;
                }
            });
            // A failed call clears the records whether or not the callback ran.
            if (!bret)
            {
                ListTransFlow = null;
            }
        }
        #endregion

        #region ITradeFunc 成员


        /// <summary>
        /// Returns false, so this page offers no filters.
        /// </summary>
        public bool CanFilter()
        {
            return false;
        }

        public Dictionary<string, string> GetFilters()
        {
            throw new NotImplementedException();
        }

        public object GetAdapter()
        {
            throw new NotImplementedException();
        }

        public void SetFilterValue(Dictionary<string, string> dic)
        {
            throw new NotImplementedException();
        }

        public void ButtonClick(int buttonID)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> GetExButtons()
        {
            // Returns null rather than an empty dictionary.
            return null;
        }

        public void ExButtonClick(string key)
        {
            throw new NotImplementedException();
        }

        // 导出
        public bool Export2Excel(string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FunctionID.BankFlowQuery, SpliteConst.C473BindTransTypeList_keyvalue_2, ListTransFlow, file, null, out result);
        }

        /// <summary>
        /// Export is possible only after a query has returned at least one row, because every empty
        /// or failed result leaves ListTransFlow null.
        /// </summary>
        public bool CanExport()
        {
            if (ListTransFlow != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The default name is a fixed constant, so it does not depend on the market or dates.
        /// </summary>
        public string FileDefaulName()
        {
            return SpliteConst.C473BindTransTypeList_keyvalue_3;
        }

        #endregion
    }
}
