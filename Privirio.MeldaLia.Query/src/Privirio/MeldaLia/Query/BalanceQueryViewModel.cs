/*
 * Shows the sub-account number, bank name and balance for one of the markets the user is logged in
 * to. LoadPage fills the market list from GlobalData.LoginMarkets and selects the first market. It
 * then starts the sub-account lookup for that market through a callback and resets the balance and
 * index. The balance is read only when BalanceQuery is called with a market code. The filter,
 * export, adapter and extra-button members are stubs that offer nothing.
 */
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using HSUCF.WPF.Core;
using System;
using System.Collections.Generic;
using System.Data;
using Privirio.MeldaLia.T2;
using COM.Definition;
using EControl.Util;
using HSUCF.Communication;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// 余额查询
    /// </summary>
    public class BalanceQueryViewModel:ViewModelBase, ITradeFunc, IFilter, IEPage, IExport2File
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BalanceQueryViewModel()
        {
        }

        /// <summary>
        /// 市场代码数据源
        /// </summary>
        public List<string> ListMarketId
        {
            get { return GetValue(() => ListMarketId); }
            set { SetValue(() => ListMarketId, value); }
        }

        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketId
        {
            get { return GetValue(() => MarketId); }
            set { SetValue(() => MarketId, value); }
        }

        /// <summary>
        /// 0为子帐户余额，1为银行余额
        /// </summary>
        public int Index
        {
            get { return GetValue(() => Index); }
            set { SetValue(() => Index, value); }
        }

        /// <summary>
        /// 余额
        /// </summary>
        public string Balance
        {
            get { return balance; }
            set
            {
                balance = value;
                OnPropertyChanged("Balance");
            }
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
        /// 子帐户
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
        /// 刷新界面清除数据
        /// </summary>
        public void Refresh()
        {
            // Clears the shown balance and selects index 0, the sub-account view; bank name and
            // sub-account number keep their values.
            Balance = "";
            Index = 0;
        }
        /// <summary>
        /// 加载界面
        /// </summary>
        public void LoadPage()
        {  
            //初始化市场代码数据源
            InitMarketId();

            //子账户
            SubsidiaryAccountQuery(MarketId);

            // The reset runs after the lookup is started, and that lookup reports through a
            // callback, so the sub-account fields are set whenever the callback runs, independent
            // of this reset.
            Refresh();
        }

        /// <summary>
        /// 界面卸载处理函数
        /// </summary>
        public void UnLoadPage()
        {
        }

        #region 内部辅助函数

        /// <summary>
        /// These back Balance, BankName and SubsidiaryAccount, which raise change notification by
        /// name instead of using GetValue/SetValue like the properties above.
        /// </summary>
        private string balance;
        private string bankName;
        private string subsidiaryAccount;

        /// <summary>
        /// 初始化市场代码数据源
        /// </summary>
        private void InitMarketId()
        {
            // The first call creates the list; later calls clear and refill the same list
            // instance, and both paths reset MarketId. Example: two logged-in markets give a list
            // of both IDs with the first selected; no markets give an empty list and MarketId "".
            if (ListMarketId == null)
            {
                ListMarketId = new List<string>();
                if (GlobalData.LoginMarkets != null && GlobalData.LoginMarkets.Count > 0)
                {
                    foreach (MarketModel marketModel in GlobalData.LoginMarkets)
                    {
                        ListMarketId.Add(marketModel.MarketID);
                    }
                }
                MarketId = ListMarketId.Count > 0 ? ListMarketId[0] : "";
            }
            else
            {
                ListMarketId.Clear();
                if (GlobalData.LoginMarkets != null && GlobalData.LoginMarkets.Count > 0)
                {
                    foreach (MarketModel marketModel in GlobalData.LoginMarkets)
                    {
                        ListMarketId.Add(marketModel.MarketID);
                    }
                }
                MarketId = ListMarketId.Count > 0 ? ListMarketId[0] : "";
            }
           
        }

        /// <summary>
        /// 余额查询(根据市场)
        /// </summary>
        public void BalanceQuery(string marketCode)
        {

            // An empty code skips the query and leaves Balance as it was.
            if (marketCode != "")
            {
                string msg="";
                // The returned string becomes Balance as is; msg is filled by the call and read
                // only for the warning below.
                Balance = T2Operate.SubsidiaryAccountBanlaceQuery(marketCode, out msg);
                // A warning appears only when the balance came back empty and a message was
                // returned; an empty balance with no message stays blank silently.
                if (Balance == "" && msg!="")
                { 
                    UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(enumBizType.Continuous,"C19") + "失败：" + msg);
                }
            }
        }

        /// <summary>
        /// 子账户查询
        /// </summary>
        public void SubsidiaryAccountQuery(string marketCode)
        {
            if (marketCode != "")
            {
                // The callback reads the first row of the converted table: CLTBANKNO becomes
                // SubsidiaryAccount and CLTBANKNAME becomes BankName. With a null table or no
                // rows, both keep their previous values.
                T2Operate.GetSubsidiaryAccount(marketCode, delegate(IT2ESBMessage message, DataTable dt)
                {
                    DataTable dtGoods = Privirio.MeldaLia.T2.T2Service.DealAccountListDt(dt); if (dtGoods != null && dtGoods.Rows.Count > 0)
                    {
                        SubsidiaryAccount = dtGoods.Rows[0]["CLTBANKNO"].ToString();
                        BankName = dtGoods.Rows[0]["CLTBANKNAME"].ToString();
                    }
                });
            }
        }

        #region 导出方法
        /// <summary>
        /// 导出方法
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool Export2Excel(string file, out string result)
        {
            // Export is not offered: CanExport answers false, and Export2Excel always returns
            // false with an empty result.
            result = "";
            return false;
        }
        /// <summary>
        /// 是否可以导出
        /// </summary>
        /// <returns></returns>
        public bool CanExport()
        {
            return false;
        }
        #endregion

        #region 界面适配器
        /// <summary>
        /// 返回适配器 
        /// </summary>
        /// <returns></returns>
        public object GetAdapter()
        {
            // Returns null, because this screen binds single values and keeps no grid adapter.
            return null;
        }
        #endregion

        #region 查询面板以及功能按钮操作

        /// <summary>
        /// 是否有筛选面板
        /// </summary>
        public bool CanFilter()
        {
            // There is no filter panel: CanFilter is false, GetFilters returns null, and
            // SetFilterValue, ButtonClick and ExButtonClick ignore their input.
            return false;
        }

        /// <summary>
        /// 获取筛选页面
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetFilters()
        {
            return null;
        }

        /// <summary>
        /// 设置保存发送过来的值
        /// </summary>
        /// <param name="dic"></param>
        public void SetFilterValue(Dictionary<string, string> dic)
        {
        }

     

        /// <summary>
        /// 功能按钮
        /// </summary>
        /// <param name="buttonID"></param>
        public void ButtonClick(int buttonID)
        {
        }

        /// <summary>
        /// 额外功能按钮
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetExButtons()
        {
            // Null means this screen adds no extra buttons.
            return null;
        }
        /// <summary>
        /// 额外功能按钮点击函数
        /// </summary>
        /// <param name="key"></param>
        public void ExButtonClick(string key)
        {
        }
        #endregion

        #endregion
    }
}
