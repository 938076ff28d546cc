/*
 * Lists current holdings, locks a quantity of matching buy and sell holdings, and exports the list
 * to a spreadsheet file. LoadPage fills the buy/sell choices, queries holdings, then calls
 * Refresh, which resets every entry field and queries again. The query callback turns the returned
 * table into grid rows in ListHold. ListHold is set to null when no rows come back or the request
 * cannot be sent, and CanExport relies on that null. LockHold sends one lock request for a long
 * goods code and a short goods code and returns the outcome with its message. Current hands out
 * one shared instance, so field values persist between loads.
 */
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.Query;
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using HSUCF.Communication;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 铉住持仓1
    /// </summary>
    public class LockHoldViewModel : QueryBase, ITradeFunc, IFilter, IEPage, IExport2FileWithName, IExport2File
    {
        public LockHoldViewModel()
            : base(T2FunctionID.HoldQuery, COM.LockHoldModel.GetFieldColumn())
        {
        }

        #region 查询条件

        /// <summary>
        /// Panel text fields; RefreshPanel and Refresh set them back to empty strings.
        /// </summary>
        private string _PurchasePlan;
        /// <summary>
        /// 入库计划
        /// </summary>
        public string PurchasePlan
        {
            get { return _PurchasePlan; }
            set
            {
                _PurchasePlan = value;
                this.OnPropertyChanged("PurchasePlan");
            }
        }

        private string _SalePlan;
        /// <summary>
        /// 销售计划
        /// </summary>
        public string SalePlan
        {
            get { return _SalePlan; }
            set 
            {
                _SalePlan = value; 
                this.OnPropertyChanged("SalePlan");
            }
        }

        /// <summary>
        /// Held as text rather than a number; it is reset to "0" instead of empty.
        /// </summary>
        private string _CanLockAmount;
        /// <summary>
        /// 可锁仓数量
        /// </summary>
        public string CanLockAmount
        {
            get { return _CanLockAmount; }
            set
            {
                _CanLockAmount = value;
                this.OnPropertyChanged("CanLockAmount");
            }
        }

        /// <summary>
        /// 商品码
        /// </summary>
        public string GoodsCode
        {
            get { return GetValue<string>(() => GoodsCode); }
            set { this.SetValue(() => GoodsCode, value); }
        }

        /// <summary>
        /// 锁仓数量
        /// </summary>
        public int LockAmount
        {
            get { return GetValue<int>(() => LockAmount); }
            set { this.SetValue(() => LockAmount, value); }
        }


        /// <summary>
        /// 买卖方向
        /// </summary>
        public List<string> ListHoldBs
        {
            get { return GetValue<List<string>>(() => ListHoldBs); }
            set { this.SetValue(() => ListHoldBs, value); }
        }

        /// <summary>
        /// 买卖方向选中Index
        /// </summary>
        public int HoldBsIndex
        {
            // -1 means no direction is chosen; 0 is the buy entry and 1 the sell entry, in the
            // order loadHold adds them.
            get { return GetValue<int>(() => HoldBsIndex); }
            set { this.SetValue(() => HoldBsIndex, value); }
        }


        #endregion
        #region 输出参数

        private ObservableCollection<DatagridViewModel> _ListHold;
        /// <summary>
        /// 持仓列表
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListHold
        {
            get { return _ListHold; }
            set { if (_ListHold != value) { _ListHold = value; this.OnPropertyChanged("ListHold"); } }
        }
        #endregion

        private static LockHoldViewModel _current;
        /// <summary>
        /// Creates the instance on first call only; later calls get the same object and its field
        /// values.
        /// </summary>
        public static LockHoldViewModel Current()
        {
            if (_current == null)
            {
                _current = new LockHoldViewModel();
            }
            return _current;
        }

        /// <summary>
        /// Resets only the panel texts; the goods code, lock amount, direction and list stay as
        /// they are.
        /// </summary>
        public void RefreshPanel()
        {
            PurchasePlan = "";
            SalePlan = "";
            CanLockAmount = "0";
        }
        /// <summary>
        /// Clears the goods code and direction but keeps the panel texts and LockAmount, then
        /// reloads the list.
        /// </summary>
        public void RefreshData()
        {
            GoodsCode = "";
            HoldBsIndex = -1;
            QueryInfo();
        }

        /// <summary>
        /// Resets every entry field to its start value and then reloads the list.
        /// </summary>
        public void Refresh()
        {
             GoodsCode = "";
             PurchasePlan = "";
             SalePlan = "";
             CanLockAmount = "0";
             LockAmount = 0;
             HoldBsIndex = -1;
             QueryInfo();
        }

        #region IADLayOut
        /// <summary>
        /// The direction list is filled first so the -1 index set by Refresh refers to it; the
        /// holdings query runs here and again inside Refresh.
        /// </summary>
        public void LoadPage()
        {
            loadHold();
            QueryInfo();
            Refresh();
        }


        public void UnLoadPage()
        {
            ListHold = null;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Reuses the existing List object when there is one and creates it otherwise; either way
        /// it ends with exactly two entries, buy then sell, read from the trade dictionary.
        /// </summary>
        private void loadHold()
        {
            if (ListHoldBs != null)
            {
                ListHoldBs.Clear();
                ListHoldBs.Add(TradeKeyValues.GetDictionValue(TradeKeyValues.Key_Hold_BS, TradeKeyValues.Key_Hold_BS_Purchase));
                ListHoldBs.Add(TradeKeyValues.GetDictionValue(TradeKeyValues.Key_Hold_BS, TradeKeyValues.Key_Hold_BS_Sale));
            }
            else
            {
                ListHoldBs = new List<string>();
                ListHoldBs.Add(TradeKeyValues.GetDictionValue(TradeKeyValues.Key_Hold_BS, TradeKeyValues.Key_Hold_BS_Purchase));
                ListHoldBs.Add(TradeKeyValues.GetDictionValue(TradeKeyValues.Key_Hold_BS, TradeKeyValues.Key_Hold_BS_Sale));
            }
        }
        #endregion

        #region 主要方法

        /// <summary>
        /// Passes an empty direction and an empty goods code, so GoodsCode and HoldBsIndex do not
        /// narrow this query.
        /// </summary>
        protected override void QueryInfo()
        {
            HoldQuery("","");
        }

        public void HoldQuery(string holdbs, string goodsCode)
        {
            // A false return clears ListHold at once; otherwise the callback sets it from the
            // table, or to null when the table is null or has no rows.
            if (!T2Operate.HoldQuery(holdbs, goodsCode, (message, table) =>
                {
                    if (table != null && table.Rows.Count > 0)
                    {
                        ListHold = Adapter.GetObserveCollection(table);
                    }
                    else 
                    {
                        ListHold = null;
                    }
                }))
            {
                ListHold = null;
            }
        }


        /// <summary>
        /// 锁仓
        /// </summary>
        /// <returns>是否成功</returns>

        public bool LockHold(string marketId, string tradeAccount, string userAccount, string longGoodsCode, string shortGoodsCode, decimal lockedAmount, out string strMsg)
        {
            string Errmsg = string.Empty;
            // lockedAmount goes through as a decimal, and null is passed for the two detail-list
            // arguments. Errmsg comes back by reference and is returned as strMsg on success and
            // on failure alike.
            bool isSuccess = T2Operate.LockPosition(marketId, tradeAccount, userAccount, longGoodsCode, shortGoodsCode, lockedAmount, null, null, ref Errmsg);
            if (isSuccess)
            {
                strMsg = Errmsg;
                return isSuccess;
            }
            else
            {
                strMsg = Errmsg;
                return isSuccess;
            }
        }


        #endregion


        #region ITradeFunc 成员

        public void ButtonClick(int buttonID)
        {
        }

        /// <summary>
        /// Export is allowed whenever ListHold is not null; a query with no rows sets it to null,
        /// so export stays off for an empty result.
        /// </summary>
        public bool CanExport()
        {
            if (this.ListHold != null)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region IFilter 成员

        public bool CanFilter()
        {
            return false;
        }
        public void ExButtonClick(string key)
        {
        }

        /// <summary>
        /// Builds the file from ListHold with the holdings query id and the holdings template key;
        /// the helper's return value and message come back unchanged.
        /// </summary>
        public bool Export2Excel(string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FunctionID.HoldQuery, TradeKeyValues.Key_Hold_Template,
                this.ListHold, file, null, out result);
        }
        public object GetAdapter()
        {
            return null;
        }

       

        public Dictionary<string, string> GetExButtons()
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
        #endregion

    #region IExport2FileWithName 成员

        /// <summary>
        /// Supplies the default export file name from TradeKeyValues.
        /// </summary>
        public string FileDefaulName()
        {
           return TradeKeyValues.Key_Hold_FileName;
        }

        #endregion
    }
}
