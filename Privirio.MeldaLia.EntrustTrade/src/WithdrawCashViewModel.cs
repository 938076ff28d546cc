/*
 * Runs a screen for withdrawing money from a sub-account to its bank. LoadPage fills the market
 * list and selects the first market, reads that market's balance and the status options, and
 * requests the sub-account. The sub-account callback then starts the bank list lookup and the bank
 * account lookup. Last, LoadPage resets the form and loads the last seven days of transfer
 * records. Withdrawcash confirms the amount in a dialog, converts it, submits it and calls Refresh
 * on success. The view model is created once and reused, so its values outlive a page unload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Privirio.MeldaLia.VMBase;
using Privirio.MeldaLia.Query;
using System.Windows;
using COM.T2;
using System.Data;
using COM.XmlOperate;
using EControl.Util;
using Privirio.MeldaLia.Common;
using COM.Model;
using HSUCF.Communication;
using Privirio.MeldaLia.T2;
using HSUCF.WPF.Core;
using COM.Layout;
using Privirio.MeldaLia.BusinessModel;
using COM.Interface;


namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// Besides the query base, it implements the trade, filter, page and export interfaces, most of
    /// whose members return empty results.
    /// </summary>
    public class WithdrawCashViewModel:QueryBase,ITradeFunc,IFilter,IEPage,IExport2FileWithName,IExport2File
    {
        public WithdrawCashViewModel()
            : base(T2FunctionID.BankFlowQuery, "银行流水查询")
        {
        }

        #region 市场列表
        /// <summary>
        /// 市场列表
        /// </summary>
        public List<string> ListMarketId
        {
            // MarketIDQuery fills this from the logged-in markets, and its first entry becomes
            // MarketId.
            get { return GetValue(() => ListMarketId); }
            set { SetValue(() => ListMarketId, value); }
        }
        #endregion

        #region 选择的市场
        /// <summary>
        /// 选择的市场
        /// </summary>
        public string MarketId
        {
            // The balance, sub-account, bank and record queries all take this value, so it must be
            // set before they run.
            get { return GetValue(() => MarketId); }
            set { SetValue(() => MarketId, value); }
        }
        #endregion
        #region 错误码
        /// <summary>
        /// 错误码
        /// </summary>
        public int Index
        {
            // Refresh sets this to 0; nothing else here assigns it.
            get { return GetValue(() => Index); }
            set { SetValue(() => Index, value); }
        }
        #endregion
        #region 银行名称
        /// <summary>
        /// 银行名称
        /// </summary>
        public string BankName
        {
            // Taken from the bank_name column of the first sub-account row.
            get { return _bankName; }
            set { _bankName = value; OnPropertyChanged("BankName"); }
        }
        string _bankName;
        #endregion
        #region 子账户号
        /// <summary>
        /// 子账户号
        /// </summary>
        public string SubsidiaryAccount
        {
            // Taken from free_no of the first sub-account row and shown in the withdrawal
            // confirmation dialog.
            get { return _subsidiaryAccount; }
            set { _subsidiaryAccount = value; OnPropertyChanged("SubsidiaryAccount"); }
        }
        string _subsidiaryAccount;
        #endregion
        #region 提现金额
        /// <summary>
        /// 提现金额
        /// </summary>
        public string Amount
        {
            // Kept as text: Refresh writes "0.00" and Withdrawcash parses it when the user
            // confirms.
            get { return _amount; }
            set { _amount = value; OnPropertyChanged("Amount"); }
        }
        string _amount;
        #endregion
        #region 交易密码
        /// <summary>
        /// 交易密码
        /// </summary>
        public string PayPwd
        {
            get { return GetValue(() => PayPwd); }
            set { SetValue(() => PayPwd, value); }
        }
        #endregion
        #region 银行密码
        /// <summary>
        /// 银行密码
        /// </summary>
        public string BankPwd
        {
            get { return GetValue(() => BankPwd); }
            set { SetValue(() => BankPwd, value); }
        }
        #endregion
        #region 是否显示银行密码
        /// <summary>
        /// 是否显示银行密码
        /// </summary>
        public Visibility IsShow
        {
            // BankListQuery sets this from the service_option of the bank row whose bank_id equals
            // BankCode.
            get { return _isShow; }
            set { _isShow = value; OnPropertyChanged("IsShow"); }
        }
        Visibility _isShow;
        #endregion
        #region 备付银行编码
        /// <summary>
        /// 备付银行编码
        /// </summary>
        public string BankCode
        {
            // Holds the bank_id of the sub-account. BankListQuery matches bank rows against it,
            // and Withdrawcash submits nothing while it is empty.
            get { return GetValue(() => BankCode); }
            set { SetValue(() => BankCode, value); }
        }
        #endregion
        #region 银行账号
        /// <summary>
        /// 银行账号
        /// </summary>
        public string BankNO
        {
            // Filled by BankNoQuery from the bankaccount column of its first result row.
            get { return GetValue(() => BankNO); }
            set { SetValue(() => BankNO, value); }
        }
        #endregion

     



        /// <summary>
        /// Holds the latest result of BankListQuery; only that method reads it.
        /// </summary>
        private DataTable BankDt
        {
            get { return GetValue(() => BankDt); }
            set { SetValue(() => BankDt, value); }
        }





        #region 开始时间
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                // A notification is raised only when the value actually changes.
                if (_startDate != value)
                {
                    _startDate = value;
                    OnPropertyChanged("StartDate");
                }
            }
        }
        DateTime _startDate;
        #endregion
        #region 结束时间
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return _enddate;
            }
            set
            {
                if (_enddate != value)
                {
                    _enddate = value;
                    OnPropertyChanged("EndDate");
                }
            }
        }
        DateTime _enddate;
        #endregion
        #region 状态列表
        /// <summary> 状态列表
        /// </summary>
        public List<string> ListTransStatus
        {
            get { return GetValue(() => ListTransStatus); }
            set { SetValue(() => ListTransStatus, value); }
        }
        #endregion
        /// <summary>
        /// 选中的状态
        /// </summary>
        public string TransStatus
        {
            get { return GetValue(() => TransStatus); }
            set { SetValue(() => TransStatus, value); }
        }
        /// <summary>
        /// 选中的交易类型序号
        /// </summary>
        public int SelectIndex
        {
            get { return GetValue(() => SelectIndex); }
            set { SetValue(() => SelectIndex, value); }
        }
        #region 列表数据源
        /// <summary>
        /// 列表数据源
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListBankFlow
        {
            get
            {
                return _listBankFlow;
            }
            set
            {
                // The setter notifies only when the collection reference changes, so the callbacks
                // assign a whole new collection rather than editing items.
                if (_listBankFlow != value)
                {
                    _listBankFlow = value;
                    OnPropertyChanged("ListBankFlow");
                }
            }
        }
        ObservableCollection<DatagridViewModel> _listBankFlow;
        #endregion


        #region 提交成功
        /// <summary>
        /// Withdrawcash resets this to false at the start of every attempt and sets it to true only
        /// after the submission returns true.
        /// </summary>
        public bool SubmitFailed
        {
            get { return GetValue(() => SubmitFailed); }
            set { SetValue(() => SubmitFailed, value); }
        } 
        #endregion


        private static WithdrawCashViewModel instance;

        /// <summary>
        /// The instance is created on the first call and returned on every later call.
        /// </summary>
        public static WithdrawCashViewModel Current()
        {
            if (instance == null)
            {
                instance = new WithdrawCashViewModel();
            }
            return instance;
        }
        #region 可取资金
        public string Balance
        {
            get { return _balance; }
            set { _balance = value; OnPropertyChanged("Balance"); }
        }
        string _balance;
        #endregion
        private void QueryUpdate()
        {
            // The balance call fills Query by reference, but the value is not read here; Balance
            // takes the returned string unchanged.
            string Query = "";
            Balance = T2Operate.SubsidiaryAccountBanlaceQuery(MarketId, out Query);
        }
        public void LoadPage()
        {
            // Order matters: MarketIDQuery sets MarketId, which QueryUpdate,
            // SubsidiaryAccountQuery and the record load inside Refresh all read.
            MarketIDQuery();
            QueryUpdate();
            LoadStatus();
            SubsidiaryAccountQuery(MarketId);
            Refresh();
        }
        public void UnLoadPage()
        {
            // Only the record list is dropped; market, bank and balance values stay on the shared
            // instance until the next LoadPage.
            ListBankFlow = null;
        }
        #region 加载市场列表
        /// <summary>
        /// 加载市场列表
        /// </summary>
        private void MarketIDQuery()
        {
            // Both branches build the same contents; the first keeps the existing list instance
            // and only clears it.
            if (ListMarketId != null)
            {
                ListMarketId.Clear();
                if (GlobalData.LoginMarkets != null && GlobalData.LoginMarkets.Count > 0)
                {
                    foreach (var mk in GlobalData.LoginMarkets)
                    {
                        ListMarketId.Add(mk.MarketID);
                    }
                }
                // Each load resets the selection to the first logged-in market.
                MarketId = ListMarketId.Count > 0 ? ListMarketId[0] : "";
            }
            else
            {
                ListMarketId = new List<string>();
                if (GlobalData.LoginMarkets != null && GlobalData.LoginMarkets.Count > 0)
                {
                    foreach (var mk in GlobalData.LoginMarkets)
                    {
                        ListMarketId.Add(mk.MarketID);
                    }
                }
                MarketId = ListMarketId.Count > 0 ? ListMarketId[0] : "";
            }
        }
        #endregion
        #region 加载列表
        /// <summary>
        /// 加载列表
        /// </summary>
        private void LoadStatus()
        {
            // The four status texts are always added in the same order: All, Success, Inprocess,
            // Fail.
            if (ListTransStatus != null)
            {
                ListTransStatus.Clear();
                ListTransStatus.Add(TradeKeyValues.GetDictionValue("FundRecordStatus", "All"));
                ListTransStatus.Add(TradeKeyValues.GetDictionValue("FundRecordStatus", "Success"));
                ListTransStatus.Add(TradeKeyValues.GetDictionValue("FundRecordStatus", "Inprocess"));
                ListTransStatus.Add(TradeKeyValues.GetDictionValue("FundRecordStatus", "Fail"));
            }
            else
            {
                ListTransStatus =new List<string>();
                ListTransStatus.Add(TradeKeyValues.GetDictionValue("FundRecordStatus", "All"));
                ListTransStatus.Add(TradeKeyValues.GetDictionValue("FundRecordStatus", "Success"));
                ListTransStatus.Add(TradeKeyValues.GetDictionValue("FundRecordStatus", "Inprocess"));
                ListTransStatus.Add(TradeKeyValues.GetDictionValue("FundRecordStatus", "Fail"));
            }
        }
        #endregion
        #region 委托子账户信息查询
        /// <summary>
        /// 委托子账户信息查询
        /// </summary>
        /// <param name="marketCode"></param>
        public void SubsidiaryAccountQuery(string marketCode)
        {
            // An empty market code skips the request; the result arrives later in the callback.
            if (marketCode != "")
            {
                T2Operate.GetSubsidiaryAccount(marketCode, (a, e) =>
                    {
                        DataTable SubsidiaryAccountDt = T2Service.DealAccountListDt(e);
                        // Only the first returned row is used.
                        if (SubsidiaryAccountDt != null && SubsidiaryAccountDt.Rows.Count > 0)
                        {
                            SubsidiaryAccount = SubsidiaryAccountDt.Rows[0]["free_no"].ToString();  //子账户号
                            BankName = SubsidiaryAccountDt.Rows[0]["bank_name"].ToString();//开户银行
                            BankCode = SubsidiaryAccountDt.Rows[0]["bank_id"].ToString();//银行编码
                            // The valid_mean value is what BankNoQuery sends as its fund account
                            // argument.
                            string validmean = SubsidiaryAccountDt.Rows[0]["valid_mean"].ToString();//有效意义
                            // BankCode is assigned just above because the bank list callback
                            // compares each row with it.
                            BankListQuery(MarketId);
                            BankNoQuery(validmean);
                        }
                    });
            }
        }
        public void BankNoQuery(string fundaccount)
        {
            T2Operate.GetBankAccount(fundaccount, MarketId, (a, e) =>
                {
                    DataTable dt = new DataTable();
                    // The empty table created above is replaced at once by the converted result.
                    dt = T2Service.DealItemsListDt(e);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        BankNO = dt.Rows[0]["bankaccount"].ToString();
                    }
                });
        }
        #endregion
        #region 银行列表
        /// <summary>
        /// 银行列表
        /// </summary>
        /// <param name="marketCode"></param>
        public void BankListQuery(string marketCode)
        {
            T2Operate.GetBank(marketCode, (a, e) =>
                {
                    BankDt = T2Service.DealItemsListDt(e);
                    if (BankDt != null && BankDt.Rows.Count > 0)
                    {
                        // Rows with a different bank_id are ignored. A service_option other than
                        // "0" or "1" leaves IsShow unchanged. If several rows match, the last one
                        // decides.
                        foreach (DataRow dr in BankDt.Rows)
                        {
                            if (dr["bank_id"].ToString() == BankCode)
                            {
                                if (dr["service_option"].ToString() == "0")
                                {
                                    IsShow = Visibility.Hidden;
                                }
                                if (dr["service_option"].ToString() == "1")
                                {
                                    IsShow = Visibility.Visible;
                                }
                            }
                        }
                    }
                }); //银行列表
        }
        #endregion
        #region 交易成功日志查询
        /// <summary>
        /// 交易成功日志查询
        /// </summary>
        /// <param name="marketCode"></param>
        /// <param name="transStatus"></param>
        public void FundRecord(string marketCode, string transStatus)
        {
            // The second argument of each conversion differs: 19000101 for the start, and today's
            // date as yyyyMMdd for the end.
            decimal startDate = T2Operate.DateTimeToDecimal(StartDate, 19000101);
            decimal endDate = T2Operate.DateTimeToDecimal(EndDate, Convert.ToDecimal(DateTime.Now.ToString("yyyyMMdd")));
            // A false return means no list is loaded, so the list is cleared here; otherwise the
            // callback replaces it.
            bool Loaded = T2Operate.BankFlowQuery(marketCode, Constant.FundRecordCode, transStatus, startDate, endDate,
                delegate(IT2ESBMessage message, DataTable dt)
                {
                    DataTable BankFlow = T2Service.DealTransFlowListDt(dt);
                    if (BankFlow != null && BankFlow.Rows.Count > 0)
                    {
                        ListBankFlow = base.Adapter.GetObserveCollection(BankFlow)  ;
                    }
                    else
                    {
                        // An empty result clears the list, which makes CanExport return false.
                        ListBankFlow = null;
                    }
                });
            if (!Loaded)
                ListBankFlow = null;
        }
        #endregion
        #region 取款
        /// <summary>
        /// 取款
        /// </summary>
        /// <param name="marketCode"></param>
        /// <param name="bankCode"></param>
        /// <param name="payPwd"></param>
        /// <param name="bankPwd"></param>
        public void Withdrawcash(string marketCode, string bankCode, string payPwd, string bankPwd)
        {
            // The flag is reset even when the user later cancels the dialog.
            SubmitFailed = false;
            string Error = string.Empty;
            // The prompt joins two configured texts with the sub-account number and the amount
            // text, ending in "万元？".
            MessageBoxResult result = UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting(Constant.MagInList, Constant.MagKeyListIDIsNull) + SubsidiaryAccount + "，" + COM.XmlOperate.IniOperate.GetDisplaySetting(Constant.MagInList, Constant.MagKeyListIDIsNullClew) + Amount + "万元？", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                decimal inputAmount;
                // Example: "1.5" gives 1.5 × 100 = 150, formatted as "150.00" and parsed to 150.
                // "1.23456" gives "123.46". Text that does not parse gives 0, and the check below
                // then sends nothing.
                decimal cashAmount = decimal.TryParse(Amount, out inputAmount) ? decimal.Parse((inputAmount * 100).ToString("0.00")) : 0;
                // Empty text or a non-positive amount ends the method without a message.
                if (BankCode != "" && Amount != "" && cashAmount > 0)
                {
                    bool Chack = T2Operate.WithdrawCash(marketCode, bankCode, cashAmount, payPwd, bankPwd, ref Error);
                    // The busy indicator is cleared right after the call, whatever its result.
                    LoadingHelper.IsBusy = false;
                    // The success or failure text is shown, and the Error text is appended in both
                    // cases; the failure text gets a colon first.
                    UIElementHelper.ShowWarning((Chack ? COM.XmlOperate.IniOperate.GetDisplaySetting(Constant.MagInList, Constant.MagKeyWithdrawSuc) : COM.XmlOperate.IniOperate.GetDisplaySetting(Constant.MagInList, Constant.MagKeyWithdrawFai) + ":") + Error);
                    if (Chack)
                    {
                       
                        SubmitFailed = true;
                        // On success the form is reset and the record list reloaded, so the new
                        // withdrawal can appear.
                        Refresh();
                       
                    }
                    //委托子账号取款
                }
            }
        } 
        #endregion



        /// <summary>
        /// Raised by Refresh with no arguments whenever it has subscribers.
        /// </summary>
        public event Action EveClearPwd;
        public void Refresh()
        {
            Index = 0;
            // StartDate is derived from EndDate so that the range covers exactly the seven days
            // ending now.
            Amount = "0.00";
            EndDate = System.DateTime.Now;
            StartDate = EndDate.AddDays(-7);
            SelectIndex = -1;
            if (EveClearPwd!= null)
                EveClearPwd();
            // An empty status string is passed, so records of every status are requested.
            if (MarketId != "")
            {
                FundRecord(MarketId, "");
            }
        }

        #region 导出
        #region 导出文件数据源适配器
        /// <summary>
        /// No adapter is supplied for export.
        /// </summary>
        public object GetAdapter()
        {
            return null;
        }
        #endregion
        #region 是否可以导出文件
        /// <summary>
        /// Export is offered only while a record list is loaded.
        /// </summary>
        public bool CanExport()
        {
            if (ListBankFlow != null)
                return true;
            else
                return false;
        }
        #endregion
        #region 导出文件
        public bool Export2Excel(string file, out string result)
        {
            // Exports the current records under the bank flow query function id and a fixed
            // caption.
            return ExcelHelper.GetExprotLst(T2FunctionID.BankFlowQuery, "银行流水查询", ListBankFlow, file, null, out result);
        }
        #endregion
        #region 导出文件默认名称
        public string FileDefaulName()
        {
            // The suggested file name is always this fixed text.
            return  "取款";
        }
        #endregion
        #endregion
        #region 过滤接口
        /// <summary>
        /// Filtering is not offered: GetFilters returns null and SetFilterValue ignores its input.
        /// </summary>
        public bool CanFilter()
        {
            return false;
        }
        public Dictionary<string, string> GetFilters()
        {
            return null;
        }
        public void SetFilterValue(Dictionary<string, string> dic)
        {
        }
        #endregion


        #region 自定义按钮接口


        /// <summary>
        /// No extra buttons are declared, and clicks on any key or button id do nothing.
        /// </summary>
        public Dictionary<string, string> GetExButtons()
        {
            return null;
        }
        public void ExButtonClick(string key)
        {
        }
        #endregion
        public void ButtonClick(int buttonID)
        {
        }
        #region MyRegion
        /// <summary>
        /// Left empty: loading goes through LoadPage instead.
        /// </summary>
        protected override void QueryInfo()
        {
        } 
        #endregion
    }
}
