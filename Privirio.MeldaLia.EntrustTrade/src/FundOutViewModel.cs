/*
 * Backs the fund transfer-out screen as one shared view model. LoadPage fills the market list and
 * picks the first market. It then starts queries that report back through callbacks, filling the
 * withdrawable balance, the bank sub-account and the transfer history. The sub-account callback
 * starts the bank list query, which needs the bank code that callback just stored. FundOut asks
 * the user to confirm, scales the typed amount, sends the transfer and shows the result it gets
 * back directly in a warning box. Refresh resets the form and reloads the history, and the export
 * members pass that history to the Excel export.
 */
namespace Privirio.MeldaLia.EntrustTrade
{
    using COM.Common;
    using COM.Interface;
    using COM.Model;
    using COM.T2;
    using COM.XmlOperate;
    using Privirio.MeldaLia.Query;
    using Privirio.MeldaLia.T2;
    using HSUCF.Communication;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Windows;
    
    /// <summary>
    /// 资金转出
    /// </summary>
    public partial class FundOutViewModel : QueryBase<DatagridViewModel>, ITradeFunc, IFilter, IEPage, IExport2FileWithName, IExport2File
    {
        public FundOutViewModel()
            : base(T2FunctionID.FundRecordQuery, GlobalString.T2_4)
        {
        }

        /// <summary>
        /// 市场列表
        /// </summary>
        public List<string> ListMarketId
        {
            // Filled from GlobalData.LoginMarkets by LoadMarketList; its first entry becomes
            // MarketId.
            get { return GetValue(() => ListMarketId); }
            set { SetValue(() => ListMarketId, value); }
        }

        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketId
        {
            // BalanceQuery, SubsidiaryAccountQuery and QueryInfo skip their requests when this is
            // an empty string; every query in this class reads this value or is passed it.
            get { return GetValue(() => MarketId); }
            set { SetValue(() => MarketId, value); }
        }

        /// <summary>
        /// 银行代码
        /// </summary>
        private string BankCode
        {
            // Set from the first row of the sub-account result and matched against the same column
            // of the bank list rows.
            get { return GetValue(() => BankCode); }
            set { SetValue(() => BankCode, value); }
        }

        /// <summary>
        /// 银行列表
        /// </summary>
        private DataTable BankDt
        {
            // Holds the processed bank list; its rows are scanned only to find those whose bank
            // code equals BankCode.
            get { return GetValue(() => BankDt); }
            set { SetValue(() => BankDt, value); }
        }

        /// <summary>
        /// 提交是否失败
        /// </summary>
        public bool SubmitFailed
        {
            // Reset to false at the start of every FundOut call.
            get { return GetValue(() => SubmitFailed); }
            set { SetValue(() => SubmitFailed, value); }
        }

        /// <summary>
        /// 选中的序列
        /// </summary>
        public int Index
        {
            get { return GetValue(() => Index); }
            // Set back to 0 by Refresh.
            set { SetValue(() => Index, value); }
        }

        /// <summary>
        /// 交易的可申请提取的余额
        /// </summary>
        private string balance;

        /// <summary>
        /// 交易的可申请提取的余额
        /// </summary>
        public string Balance
        {
            get { return this.balance; }
            set
            {
                this.balance = value;
                this.OnPropertyChanged(Privirio.MeldaLia.EntrustTrade.EntrustStrings.Property_Balance);
            }
        }

        /// <summary>
        /// 银行卡名称
        /// </summary>
        private string bankName;

        /// <summary>
        /// 银行卡名称
        /// </summary>
        public string BankName
        {
            get { return this.bankName; }
            set
            {
                this.bankName = value;
                this.OnPropertyChanged(Privirio.MeldaLia.EntrustTrade.EntrustStrings.Property_BankName);
            }
        }

        /// <summary>
        /// 银行子账户
        /// </summary>
        private string subsidiaryAccount;

        /// <summary>
        /// 银行子账户
        /// </summary>
        public string SubsidiaryAccount
        {
            get { return this.subsidiaryAccount; }
            set
            {
                this.subsidiaryAccount = value;
                this.OnPropertyChanged(Privirio.MeldaLia.EntrustTrade.EntrustStrings.Property_SubsidiaryAccount);
            }
        }

        /// <summary>
        /// 转账金额
        /// </summary>
        private string amount;

        /// <summary>
        /// 转账金额
        /// </summary>
        public string Amount
        {
            get { return this.amount; }
            set
            {
                this.amount = value;
                // Kept as text; FundOut parses it, and Refresh resets it to "0.00".
                this.OnPropertyChanged(Privirio.MeldaLia.EntrustTrade.EntrustStrings.Property_Amount);
            }
        }

        /// <summary>
        /// 是否可见
        /// </summary>
        private Visibility isShow;

        /// <summary>
        /// 是否可见
        /// </summary>
        public Visibility IsShow
        {
            get { return this.isShow; }
            set
            {
                this.isShow = value;
                // Only the bank list callback sets this: a matching row's value "2" gives Hidden
                // and "1" gives Visible. Any other value leaves it unchanged, and the enum default
                // before any result is Visible.
                this.OnPropertyChanged(Privirio.MeldaLia.EntrustTrade.EntrustStrings.Property_IsShow);
            }
        }

        /// <summary>
        /// 数据列表
        /// </summary>
        private ObservableCollection<DatagridViewModel> listFundRecord;

        /// <summary>
        /// 数据列表
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListFundRecord
        {
            get
            {
                return this.listFundRecord;
            }

            set
            {
                // Notifies only when a different collection or null is assigned, so reassigning
                // the same instance raises no change.
                if (this.listFundRecord != value)
                {
                    this.listFundRecord = value;
                    this.OnPropertyChanged(Privirio.MeldaLia.EntrustTrade.EntrustStrings.Property_ListFundRecord);
                }
            }
        }

        /// <summary>
        /// 静态对象实例
        /// </summary>
        private static FundOutViewModel current;
        
        /// <summary>
        /// 单例模式
        /// </summary>
        /// <returns></returns>
        public static FundOutViewModel Current()
        {
            // Created on the first call and then reused, so values such as MarketId and BankCode
            // survive between page loads; UnLoadPage clears only ListFundRecord.
            if (current == null)
            {
                current = new FundOutViewModel();
            }

            return current;
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        public void LoadPage()
        {
            // Must run first: it sets MarketId, which the three queries below read. The history is
            // queried here and again through Refresh.
            this.LoadMarketList();
            this.BalanceQuery(MarketId);
            this.SubsidiaryAccountQuery(MarketId);
            this.QueryInfo();
            this.Refresh();
        }
        
        public event Action EveClearPwd;
        
        /// <summary>
        /// 刷新页面
        /// </summary>
        public void Refresh()
        {
            // Resets the selection and the amount, raises EveClearPwd if anything subscribed, then
            // reloads the history for the current MarketId.
            Index = 0;
            Amount = "0.00";
            if (EveClearPwd != null)
            {
                this.EveClearPwd();
            }
            QueryInfo();
        }

        /// <summary>
        /// 卸载页面
        /// </summary>
        public void UnLoadPage()
        {
            ListFundRecord = null;
        }

        /// <summary>
        /// 查询主数据列表
        /// </summary>
        protected override void QueryInfo()
        {
            // Only an empty string skips the query; a null MarketId still reaches FundRecord.
            if (this.MarketId != "")
            {
                this.FundRecord(this.MarketId);
            }
           
        }

        /// <summary>
        /// 获取市场列表
        /// </summary>
        private void LoadMarketList()
        {
            // On a repeat load the existing list instance is emptied and refilled in place rather
            // than replaced.
            if (ListMarketId != null)
            {
                ListMarketId.Clear();
                if (GlobalData.LoginMarkets != null && GlobalData.LoginMarkets.Count > 0)
                {
                    foreach (MarketModel mark in GlobalData.LoginMarkets)
                    {
                        ListMarketId.Add(mark.MarketID);
                    }
                }
                // Needs at least one login market: with none the list is empty and indexing
                // element 0 throws ArgumentOutOfRangeException.
                MarketId = ListMarketId[0];
                return;
            }
            ListMarketId = new List<string>();
            if (GlobalData.LoginMarkets != null && GlobalData.LoginMarkets.Count > 0)
            {
                foreach (MarketModel mark in GlobalData.LoginMarkets)
                {
                    ListMarketId.Add(mark.MarketID);
                }
            }
            // Same rule as above; the first market becomes the selection used by LoadPage's
            // queries.
            MarketId = ListMarketId[0];
        }

        /// <summary>
        /// 银行列表查询
        /// </summary>
        /// <param name="marketCode"></param>
        public void BankListQuery(string marketCode)
        {
            T2Operate.GetBank(marketCode, OnReceivedBankDataTable);
        }

        /// <summary>
        /// 银行列表查询结果
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="retData"></param>
        private void OnReceivedBankDataTable(IT2ESBMessage messageId, DataTable retData)
        {
            // A null or empty processed table leaves IsShow untouched. Every row whose bank code
            // equals BankCode is applied, so among duplicates the last matching row with "1" or
            // "2" decides.
            BankDt = T2Service.DealItemsListDt(retData);
            if (BankDt != null && BankDt.Rows.Count > 0)
            {
                foreach (DataRow dr in BankDt.Rows)
                {
                    if (dr["F0292V"].ToString() == BankCode)
                    {
                        if (dr["F1430V"].ToString() == "2")
                        {
                            IsShow = Visibility.Hidden;
                        }
                        if (dr["F1430V"].ToString() == "1")
                        {
                            IsShow = Visibility.Visible;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查询交易的可申请提取的余额
        /// </summary>
        /// <param name="marketCode">市场代码</param>
        public void BalanceQuery(string marketCode)
        {
            if (marketCode != "")
            {
                // The result arrives in OnReceivedBalanceDataTable, which replaces Balance with
                // the processed text.
                T2Operate.SettlementAccountBanlaceQuery(marketCode, OnReceivedBalanceDataTable);
            }
        }

        /// <summary>
        /// 查询交易的可申请提取的余额结果
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="retData"></param>
        private void OnReceivedBalanceDataTable(IT2ESBMessage messageId, DataTable retData)
        {
            Balance = T2Service.DealBalanceDt(retData);
        }
        
        /// <summary>
        /// 查询银行子账户、银行名称
        /// </summary>
        public void SubsidiaryAccountQuery(string marketCode)
        {
            if (marketCode != "")
            {
                T2Operate.GetSubsidiaryAccount(marketCode, OnReceivedAccountDataTable);
            }
        }

        /// <summary>
        /// 查询银行子账户、银行名称结果
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="retData"></param>
        private void OnReceivedAccountDataTable(IT2ESBMessage messageId, DataTable retData)
        {
            DataTable dt = T2Service.DealAccountListDt(retData);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first row is used. BankCode is stored before BankListQuery starts, so
                // the bank list callback can match against it. An empty result keeps the previous
                // account, name and code and skips the bank list query.
                SubsidiaryAccount = dt.Rows[0]["F3769V"].ToString();
                BankName = dt.Rows[0]["F0260V"].ToString();
                BankCode = dt.Rows[0]["F0292V"].ToString();
                BankListQuery(MarketId);
            }
        }

        /// <summary>
        /// 查询资金转出记录
        /// </summary>
        /// <param name="marketCode">市场代码</param>
        public void FundRecord(string marketCode)
        {
            // When the query call returns false, the history is cleared at once instead of waiting
            // for the callback. With an empty market code nothing is sent and the list stays as it
            // was.
            if (marketCode != "" && !T2Operate.FundRecordQuery(marketCode, FuncTypeEnum.资金转出, OnReceivedFundDataTable))
            {
                ListFundRecord = null;
            }
        }

        /// <summary>
        /// 查询资金转出记录结果
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="retData"></param>
        private void OnReceivedFundDataTable(IT2ESBMessage messageId, DataTable retData)
        {
            // A missing or empty result sets the list to null rather than to an empty collection,
            // which also makes CanExport return false.
            DataTable dt = T2Service.DealRecordListDt(retData);
            if (dt != null && dt.Rows.Count > 0)
            {
                ListFundRecord = Adapter.GetObserveCollection(dt);
            }
            else
            {
                ListFundRecord = null;
            }
        }

        /// <summary>
        /// 资金转出
        /// </summary>
        /// <param name="payPwd">资金密码</param>
        /// <param name="bankPwd">银行密码</param>
        public void FundOut(string marketCode, string payPwd, string bankPwd)
        {
            SubmitFailed = false;
            string strMessage = string.Empty;
            // The confirmation text puts the raw Amount text between two resource strings before
            // any parsing. Closing the box without a choice gives None, which is treated like
            // Cancel.
            MessageBoxResult result = EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("ResourcesString", "MsgFundOut", enumBizType.status) + Amount + IniOperate.GetDisplaySetting("ResourcesString", "MsgConfirmation", enumBizType.status), MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.None || result == MessageBoxResult.Cancel)
            {
                return;
            }
            decimal amountValue;
            decimal.TryParse(Amount, out amountValue);
            // Multiplies by 100 and round-trips through a two-decimal string, which rounds the
            // scaled value. Example: "12.34567" parses to 12.34567, becomes 1234.567, formats as
            // "1234.57", so 1234.57 is sent. Text that fails to parse leaves amountValue at 0, so
            // fundAmount is 0.
            decimal fundAmount = decimal.Parse((amountValue * 100).ToString("0.00"));
            // Zero, negative or unparsable amounts end the call without a message, even after the
            // user confirmed.
            if (Amount != "" && fundAmount > decimal.Zero)
            {
                string back = T2Operate.FundOut(marketCode, fundAmount, payPwd, bankPwd, out strMessage);
                // The busy flag is cleared as soon as the transfer call returns, before the
                // outcome is shown.
                LoadingHelper.IsBusy = false;
                string strResult = string.Empty;
                // Three outcomes: success prefixes the success resource text to the returned
                // message, Result_OvertimeConfirmation shows the returned message alone, and any
                // other code prefixes the failure text.
                if (back == FunctionIDEnum.Result_Successful)
                {
                    strResult = IniOperate.GetDisplaySetting("ResourcesString", "MsgFundOutSuccessful", enumBizType.status) + "\n"+strMessage;
                    
                }
                else if (back == FunctionIDEnum.Result_OvertimeConfirmation)
                {
                    strResult = strMessage;
                }
                else
                {
                    strResult = IniOperate.GetDisplaySetting("ResourcesString", "MsgFundOutFailed", enumBizType.status) + "\n" + strMessage;
                }
                EControl.Util.UIElementHelper.ShowWarning(strResult);
            }
        }

        /// <summary>
        /// 能否过滤
        /// </summary>
        /// <returns></returns>
        public bool CanFilter()
        {
            // Filtering is never offered for this screen.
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

        public void SetFilterValue(Dictionary<string, string> dic)
        {
        }

        public void ButtonClick(int buttonID)
        {
        }

        public void ExButtonClick(string key)
        {
        }
        /// <summary>
        /// 能否导出
        /// </summary>
        /// <returns></returns>
        public bool CanExport()
        {
            // Export is enabled only while a history list is loaded. Empty results, a false query
            // call and UnLoadPage all set the list to null.
            if (ListFundRecord != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 导出到excel
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool Export2Excel(string file, out string result)
        {
            // Hands the loaded history, the fund record query's function ID and GlobalString.T2_4
            // to ExcelHelper; result is set by that call.
            return ExcelHelper.GetExprotLst(T2FunctionID.FundRecordQuery, GlobalString.T2_4, ListFundRecord, file, null, out result);
        }
        /// <summary>
        /// 自定义按钮
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetExButtons()
        {
            return null;
        }
        /// <summary>
        /// 带文件名导出到excel默认值
        /// </summary>
        /// <returns></returns>
        public string FileDefaulName()
        {
            // The default name for the named export comes from EntrustStrings.
            return EntrustStrings.Export_Excel_FundOut;
        }
    }
}
