/*
 * Drives a bank-to-trading-account transfer screen through asynchronous T2 queries and one
 * synchronous transfer call. LoadPage fills the market list and picks the first market, then asks
 * for the sub-account. That callback stores the bank code and only then requests the bank
 * dictionary, whose matching row decides whether the bank password field is visible. FundIn
 * confirms with the user, converts the amount, submits it and on success resets the page through
 * Refresh, which also reloads transfer history. The history collection is the state export depends
 * on: it is null whenever there is nothing to export.
 */
using EControl.Util;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.T2;
using HSUCF.Communication;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;
using COM.Model;
using System.Data;
using COM.T2;
using Privirio.MeldaLia.VMBase;
using COM.XmlOperate;
using COM.Interface;
using COM.Misc;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 资金转入视图模型
    /// </summary>
    public class FundInViewModel : QueryBase, ITradeFunc, IExport2FileWithName, IExport2File
    {
        public FundInViewModel()
            : base(T2FunctionID.FundRecordQuery, "EntrustTrade")
        {
        }

        #region 全局变量
        private string bankName;
        private string subsidiaryAccount;
        private string amount;
        /// <summary>
        /// Defaults to Visibility.Visible until GetBankCompleted finds the matching bank row, so
        /// the bank password field shows while the bank list is still loading.
        /// </summary>
        private Visibility isShow;
        private ObservableCollection<DatagridViewModel> listFundRecord;
        /// <summary>
        /// The single shared instance handed out by Current; its state (history, amount, bank data)
        /// survives between LoadPage and UnLoadPage calls.
        /// </summary>
        private static FundInViewModel fundInVM;
        
        /// <summary>
        /// 清空密码
        /// </summary>
        public event Action EveClearPwd;
        #endregion

        /// <summary>
        /// 市场下拉框
        /// </summary>
        public List<string> ListMarketId
        {
            get { return GetValue(() => ListMarketId); }
            set { SetValue(() => ListMarketId, value); }
        }

        /// <summary>
        /// 选择市场
        /// </summary>
        public string MarketId
        {
            get { return GetValue(() => MarketId); }
            set { SetValue(() => MarketId, value); }
        }

        /// <summary>
        /// 转账方向
        /// </summary>
        public int Index
        {
            get { return GetValue(() => Index); }
            set { SetValue(() => Index, value); }
        }

        /// <summary>
        /// 银行名称
        /// </summary>
        public string BankName
        {
            get { return bankName; }
            set 
            { 
                bankName = value;
                OnPropertyChanged("BankName");
            }
        }
        /// <summary>
        /// 活期子账号
        /// </summary>
        public string SubsidiaryAccount
        {
            get { return subsidiaryAccount; }
            set 
            { 
                subsidiaryAccount = value;
                OnPropertyChanged("SubsidiaryAccount");
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public string Amount
        {
            get { return amount; }
            set
            {
                amount = value;
                OnPropertyChanged("Amount");
            }
        }
        /// <summary>
        /// 银行密码
        /// </summary>
        public string BankPwd
        {
            get { return GetValue(() => BankPwd); }
            set { SetValue(() => BankPwd, value); }
        }

        /// <summary>
        /// 工行银联
        /// </summary>
        public Visibility IsShow
        {
            get { return isShow; }
            set 
            { 
                isShow = value;
                OnPropertyChanged("IsShow");
            }
        }
        #region IPage 成员

        /// <summary>
        /// 银行代码
        /// </summary>
        private string BankCode
        {
            // Set from FUND_SYSTEM_ID of the sub-account row and matched against the same column
            // of the bank dictionary in GetBankCompleted.
            get { return GetValue(() => BankCode); }
            set { SetValue(() => BankCode, value); }
        }

        /// <summary>
        /// 银行字典
        /// </summary>
        private DataTable BankDt
        {
            get { return GetValue(() => BankDt); }
            set { SetValue(() => BankDt, value); }
        }

        /// <summary>
        /// 提交是否失败
        /// </summary>
        public bool SubmitFailed
        {
            get { return GetValue(() => SubmitFailed); }
            set { SetValue(() => SubmitFailed, value); }
        }

        #endregion

        /// <summary>
        /// 流水查询
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListFundRecord
        {
            get { return listFundRecord; }
            set
            {
                if (listFundRecord != value)
                {
                    listFundRecord = value;
                    OnPropertyChanged("ListFundRecord");
                }
            }
        }

        /// <summary>
        /// 页面类变量（静态）
        /// </summary>
        /// <returns></returns>
        public static FundInViewModel Current()
        {
            // Created on the first call and reused afterwards.
            if (fundInVM == null) fundInVM = new FundInViewModel();
            return fundInVM;
        }
        /// <summary>
        /// 页面对象创建执行事件（子页面必须重写）
        /// </summary>
        public void LoadPage()
        {
            // Order matters: ListMarketIdQuery sets MarketId, which the sub-account query and the
            // history query then read.
            ListMarketIdQuery();
            SubsidiaryAccountQuery(this.MarketId);
            QueryInfo();
            Refresh();
        }
        /// <summary>
        /// 复位页面
        /// </summary>
        public void Refresh()
        {
            // Resets the direction to 0 and clears the amount, then reloads history; it runs on
            // load and after each successful transfer.
            Index = 0;
            Amount = "";
            if (EveClearPwd != null)
                EveClearPwd();
            QueryInfo();
        }
        /// <summary>
        /// 卸载页面控件（子页面必须重写）
        /// </summary>
        public void UnLoadPage()
        {
            // Clearing the history makes CanExport return false until a new query fills it.
            ListFundRecord = null;
        }

        /// <summary>
        /// 页面查询方法（子页面必须重写）
        /// </summary>
        protected override void QueryInfo()
        {
            // An empty MarketId means no market was chosen, so no history query is sent.
            if (this.MarketId != "")
                FundRecord(MarketId);
        }
        /// <summary>
        /// 市场
        /// </summary>
        private void ListMarketIdQuery()
        {
            // Both branches fill the list from GlobalData.LoginMarkets in login order; this one
            // reuses and clears the existing list instance, the else branch creates it on first
            // use.
            if (this.ListMarketId != null)
            {
                this.ListMarketId.Clear();

                if (COM.Model.GlobalData.LoginMarkets != null && COM.Model.GlobalData.LoginMarkets.Count > 0)
                {
                    foreach (var m in COM.Model.GlobalData.LoginMarkets)
                    {
                        this.ListMarketId.Add(m.MarketID);
                    }
                }

                // Selects the first market by default; this assumes LoginMarkets held at least one
                // entry, since index 0 is read without a check.
                this.MarketId = this.ListMarketId[0];
            }
            else
            {
                this.ListMarketId = new List<string>();
                if (COM.Model.GlobalData.LoginMarkets != null && COM.Model.GlobalData.LoginMarkets.Count > 0)
                {
                    foreach (var m in COM.Model.GlobalData.LoginMarkets)
                    {
                        this.ListMarketId.Add(m.MarketID);
                    }
                }

                this.MarketId = this.ListMarketId[0];
            }
        }

        /// <summary>
        /// 活期子账号
        /// </summary>
        public void SubsidiaryAccountQuery(string marketCode)
        {
            if (marketCode != "")
            {
                // The reply arrives in GetCompleted, which goes on to the bank list query.
                T2Operate.GetSubsidiaryAccount(marketCode, this.GetCompleted);
            }
        }
        /// <summary>
        /// 查询子账号完成事件
        /// </summary>
        /// <param name="result"></param>
        /// <param name="obj"></param>
        private void GetCompleted(IT2ESBMessage result, DataTable obj)
        {
            DataTable dt = T2Service.DealAccountListDt(obj);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first account row is used; the bank list request is sent only after
                // BankCode is set, because GetBankCompleted compares against it.
                SubsidiaryAccount = dt.Rows[0]["fund_account"].ToString();
                BankName = dt.Rows[0]["BANK_NAME"].ToString();
                BankCode = dt.Rows[0]["FUND_SYSTEM_ID"].ToString();
                BankListQuery(MarketId);
            }
        }
        /// <summary>
        /// 银行列表
        /// </summary>
        public void BankListQuery(string marketCode)
        {
            T2Operate.GetBank(marketCode, this.GetBankCompleted);
        }
        /// <summary>
        /// 查询银行列表完成
        /// </summary>
        /// <param name="result"></param>
        /// <param name="obj"></param>
        private void GetBankCompleted(IT2ESBMessage result, DataTable obj)
        {
            // Each row whose FUND_SYSTEM_ID equals BankCode sets IsShow from chk_flag, "0" hiding
            // and "1" showing the field; any other value or no matching row leaves IsShow
            // unchanged, and the last matching row wins.
            this.BankDt = T2Service.DealItemsListDt(obj);
            if (BankDt != null && BankDt.Rows.Count > 0)
            {
                foreach (DataRow dr in BankDt.Rows)
                {
                    if (dr["FUND_SYSTEM_ID"].ToString() == BankCode)
                    {
                        if (dr["chk_flag"].ToString() == "0")
                        {
                            IsShow = Visibility.Hidden;
                        }
                        if (dr["chk_flag"].ToString() == "1")
                        {
                            IsShow = Visibility.Visible;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 转入
        /// </summary>
        /// <param name="marketCode"></param>
        /// <param name="payPwd"></param>
        public void FundIn(string marketCode, string payPwd,string bankPwd)
        { 
            this.SubmitFailed = false;
            string result = string.Empty;
            // The confirmation text joins a display setting, the raw Amount text and another
            // display setting, so the amount is shown before it is validated.
            MessageBoxResult Msg = UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(
                DisplayType.C_BankTransfer, "C_QRZZ", enumBizType.Trade).ToString() + this.Amount +
                IniOperate.GetDisplaySetting(
                DisplayType.C_BankTransfer, "C_YUAN", enumBizType.Trade).ToString(), MessageBoxButton.OKCancel);
            // With OK and Cancel buttons this goes on only on OK; None or Cancel stop here.
            if (Msg != MessageBoxResult.None && Msg != MessageBoxResult.Cancel)
            {
                decimal parsedAmount;
                // The amount is converted to hundredths and rounded to two decimals through the
                // format string: "12.345" gives 1234.5, formatted as "1234.50" and parsed back as
                // 1234.50; text that does not parse becomes 0.
                decimal cashAmount = decimal.TryParse(Amount, out parsedAmount)
                    ? decimal.Parse((parsedAmount * 100).ToString("0.00"))
                    : 0;
                // Empty, unparsable, zero or negative amounts are dropped with no message.
                if (Amount != "" && cashAmount > 0)
                {
                    // The call is synchronous and returns the outcome text in result, which is
                    // appended to the success or failure message.
                    bool isOk = T2Operate.FundIn(marketCode, cashAmount,
                    payPwd, bankPwd, out result);
                    // Clears the busy indicator before the result message is shown.
                    LoadingHelper.IsBusy = false;
                    UIElementHelper.ShowWarning((isOk
                        ? IniOperate.GetDisplaySetting(
                            DisplayType.C_BankTransfer, "C_ZZCG", enumBizType.Trade).ToString() + IniOperate.GetDisplaySetting(
                            DisplayType.C_BankTransfer, "C_BTS", enumBizType.Trade)
                        : IniOperate.GetDisplaySetting(
                            DisplayType.C_BankTransfer, "C_ZZSB", enumBizType.Trade).ToString() + IniOperate.GetDisplaySetting(
                            DisplayType.C_BankTransfer, "C_BTS", enumBizType.Trade)) + result);
                    if (isOk)
                    {
                        // SubmitFailed is false from the start of the method and becomes true only
                        // on this successful path, before Refresh clears the amount.
                        this.SubmitFailed = true;
                        Refresh();

                    }

                }
            }
        }
        /// <summary>
        /// 资金流水查询
        /// </summary>
        /// <param name="marketCode"></param>
        public void FundRecord(string marketCode)
        {
            if (marketCode != "")
            {
                // When the request cannot be sent, the old history is cleared at once; otherwise
                // FundRecordCompleted sets it later.
                if (!T2Operate.FundRecordQuery(marketCode,
               "0", this.FundRecordCompleted))
                {
                    this.ListFundRecord = null;                   
                }
            }
        }
        /// <summary>
        /// 资金流水查询完成事件
        /// </summary>
        /// <param name="result"></param>
        /// <param name="obj"></param>
        private void FundRecordCompleted(IT2ESBMessage result, DataTable obj)
        {
            DataTable dt = T2Service.DealRecordListDt(obj);
            if (dt != null && dt.Rows.Count > 0)
            {
                // A null or empty result sets the list to null rather than to an empty collection,
                // which is what CanExport tests.
                this.ListFundRecord = base.Adapter.GetObserveCollection(dt);
            }
            else
            {
                this.ListFundRecord = null;
            }
        }

        #region ITradeFunc 成员

        /// <summary>
        /// 是否可导出Excel
        /// </summary>
        /// <returns></returns>
        public bool CanExport()
        {
            if (ListFundRecord != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 导出Excel文件
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool Export2Excel(string file, out string result)
        {
            // Exports whatever ListFundRecord currently holds; the list may be null, so callers
            // are expected to check CanExport first.
            return ExcelHelper.GetExprotLst(COM.T2.T2FunctionID.FundRecordQuery, "LB_FUND_RECORD",
                this.ListFundRecord, file, null, out result);
        }


        #endregion

        #region IQueryBase 成员


        /// <summary>
        /// 适配器
        /// </summary>
        /// <returns></returns>
        public object GetAdapter()
        {
            // No adapter is exposed through this member; the history rows are built with
            // base.Adapter instead.
            return null;
        }

        #endregion

        #region IFilter 成员

        /// <summary>
        /// Filtering is reported as unsupported, and the filter members below do nothing or return
        /// null.
        /// </summary>
        public bool CanFilter()
        {
            return false;
        }

        public void SetFilterValue(Dictionary<string, string> dic)
        {
        }

        public void ButtonClick(int buttonID)
        {
        }

        public Dictionary<string, string> GetFilters()
        {
            return null;
        }

        #endregion

        #region IEPage 成员

        /// <summary>
        /// No extra buttons are offered, so ExButtonClick has nothing to handle.
        /// </summary>
        public Dictionary<string, string> GetExButtons()
        {
            return null;
        }

        public void ExButtonClick(string key)
        {
        }

        #endregion

        #region IExport2FileWithName 成员

        /// <summary>
        /// Fixed default file name for the history export.
        /// </summary>
        public string FileDefaulName()
        {
            return "ZZLSCX";
        }

        #endregion
    }
}
