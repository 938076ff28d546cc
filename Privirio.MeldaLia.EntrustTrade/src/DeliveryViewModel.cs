/*
 * Screen model for two grids: the user's open positions and today's delivery applications.
 * LoadPage points the focus at the position grid, fills the direction and status pick lists, sends
 * both queries and then clears the input fields. Each query hands T2Operate a callback, and the
 * callback later replaces ListHold or ListDeliver, or sets it to null when the request fails or
 * returns no rows. curFocusGrid decides which of the two collections CanExport, Export2Excel and
 * FileDefaulName act on. Callers share one instance, which Current creates on its first call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.Common;
using COM.T2;
using COM.Model;
using COM.XmlOperate;
using COM.Interface;
using System.Windows;
using HSUCF.Communication;
using System.Data;

namespace Privirio.MeldaLia.EntrustTrade
{
    public class DeliveryViewModel:QueryBase,ITradeFunc,IFilter,IEPage,IExport2FileWithName,IExport2File
    {
        public DeliveryViewModel()
            : base(T2FunctionID.HoldQuery, "DataGrid")
        {
        }

        /// <summary>
        /// 买卖方向（字典 SellBuy）和申请状态（字典 ApplyStatus）的键；申请状态与交割查询的
        /// 状态码相同（0 申请，5 确认，1 回盘，9 作废，7 完成，6 处理中）
        /// </summary>
        private const string Buy = "0";
        private const string Sell = "1";
        private const string Applying = "0";
        private const string Pass = "5";
        private const string Failed = "1";
        private const string Cancel = "9";
        private const string Finish = "7";
        private const string Other = "6";

        /// <summary>
        /// Backing field for Current: null until the first call, then the same instance for every
        /// later call.
        /// </summary>
        static DeliveryViewModel mDeliveryViewModel=null;

        /// <summary>
        /// Chooses the grid that export and the default file name use. LoadPage sets it to hold.
        /// Only hold and delivery are tested, so any other value makes CanExport false,
        /// FileDefaulName empty and Export2Excel use ListDeliver.
        /// </summary>
        public curGrid curFocusGrid;

        private string _PlanCode;
        /// <summary>
        /// These explicit-field properties raise a change notification on every set, even when the
        /// value does not change.
        /// </summary>
        public string PlanCode
        {
            get { return _PlanCode; }
            set
            {
                _PlanCode = value;
                OnPropertyChanged("PlanCode");
            }
        }
        public string GoodsCode
        {
            get { return GetValue<string>(() =>GoodsCode); }
            set { SetValue<string>(() =>GoodsCode, value); }
        }
       
        public string StockCode
        {
            get { return GetValue<string>(() => StockCode); }
            set { SetValue<string>(() => StockCode, value); }
        }

        private int _AvailableAmount;
        public int AvailableAmount
        {
            get { return _AvailableAmount; }
            set
            {
                _AvailableAmount = value;
                OnPropertyChanged("AvailableAmount");
            }
        }
        private int _MinDeliveryAmount;
        public int MinDeliveryAmount
        {
            get { return _MinDeliveryAmount; }
            set
            {
                _MinDeliveryAmount = value;
                OnPropertyChanged("MinDeliveryAmount");
            }
        }

        public int Amount
        {
            get { return GetValue<int>(() => Amount); }
            set { SetValue<int>(() => Amount, value); }
        }

        /// <summary>
        /// Index into ListHoldBs, where 0 is the Buy entry and 1 the Sell entry, as FillBS adds
        /// them; Refresh and RefreshHold set it to -1 so that nothing is selected.
        /// </summary>
        public int HoldBsIndex
        {
            get { return GetValue<int>(() => HoldBsIndex); }
            set { SetValue<int>(() => HoldBsIndex, value); }
        }
        public List<string> ListHoldBs
        {
            get { return GetValue<List<string>>(() => ListHoldBs); }
            set { SetValue<List<string>>(() => ListHoldBs, value); }
        }

        public List<string> ListDeliverStatus
        {
            get { return GetValue<List<string>>(() => ListDeliverStatus); }
            set { SetValue<List<string>>(() => ListDeliverStatus, value); }
        }

        /// <summary>
        /// Index into ListDeliverStatus in FillDeliverStaus order: 0 Applying, 1 Pass, 2 Failed, 3
        /// Cancel, 4 Finish, 5 Other; -1 means no selection.
        /// </summary>
        public int StatusIndex
        {
            get { return GetValue<int>(() => StatusIndex); }
            set { SetValue<int>(() => StatusIndex, value); }
        }

        private ObservableCollection<DatagridViewModel> _ListHold;
        /// <summary>
        /// Null means the last position query could not be sent or returned no rows, and CanExport
        /// reads null as nothing to export. The setter notifies only when the reference changes.
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListHold
        {
            get
            {
                return _ListHold;

            }
            set
            {
                if (_ListHold != value)
                {
                    _ListHold = value;
                    OnPropertyChanged("ListHold");
                }
            }
        }

        private ObservableCollection<DatagridViewModel> _ListDeliver;
        /// <summary>
        /// Same rules as ListHold, but for today's delivery applications, which are filled by
        /// OnReceivedTodayDeliveryQuery.
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListDeliver
        {
            get
            {
                return _ListDeliver;

            }
            set
            {
                if (_ListDeliver != value)
                {
                    _ListDeliver = value;
                    OnPropertyChanged("ListDeliver");
                }
            }
        }


        public static DeliveryViewModel Current()
        {
            if (mDeliveryViewModel == null)
            {
                mDeliveryViewModel = new DeliveryViewModel();
            }
            return mDeliveryViewModel;
        }


        /// <summary>
        /// Order matters here. The focus is set before any export check can run, the pick lists are
        /// filled before the queries, and Refresh runs last so both selection indexes end at -1
        /// once the lists exist.
        /// </summary>
        public void LoadPage()
        {
            curFocusGrid = curGrid.hold;
            FillBS();
            FillDeliverStaus();
            QueryInfo();

            Refresh();

        }

        /// <summary>
        /// Clears all inputs and both filter selections. RefreshPanel, RefreshHold and
        /// RefreshDeliver each clear only part of this.
        /// </summary>
        public void Refresh()
        {
            PlanCode = "";
            AvailableAmount = 0;
            MinDeliveryAmount = 0;
            Amount=0;
            GoodsCode ="";
            StockCode = "";    
            HoldBsIndex=-1;
            StatusIndex=-1;
        
        }
        /// <summary>
        /// Clears only the delivery-apply fields and leaves the goods code, stock code and filter
        /// selections as they are.
        /// </summary>
        public void RefreshPanel()
        {
            PlanCode = "";
            AvailableAmount = 0;
            MinDeliveryAmount = 0;
            Amount = 0;
          
          
        }
        /// <summary>
        /// Clears the position filter: the goods code and the direction selection.
        /// </summary>
        public void RefreshHold()
        {
            GoodsCode = "";
            HoldBsIndex = -1;

        }

        /// <summary>
        /// Clears the delivery filter: the stock code and the status selection.
        /// </summary>
        public void RefreshDeliver()
        {
            StockCode = "";
            StatusIndex = -1;

        }

        /// <summary>
        /// 卸载界面时清除
        /// </summary>
        public void UnLoadPage()
        {
            // Only the position list is set to null here; ListDeliver and the input fields keep
            // their values.
            ListHold = null;
            
           
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        protected override void QueryInfo()
        {
            // Sends both queries with empty strings for every filter argument. Their results
            // arrive separately through the two callbacks.
            HoldQuery(string.Empty,string.Empty);
            TodayDeliveryQuery(string.Empty,string.Empty);
         
        }

        /// <summary>
        /// 填充买卖方向
        /// </summary>
        private void FillBS()
        {
            // If the list already exists it is cleared and filled again in place, so calling
            // LoadPage again does not duplicate entries and the bound list keeps the same
            // instance.
            if (ListHoldBs != null)
            {
                ListHoldBs.Clear();
                ListHoldBs.Add(TradeKeyValues.GetDictionValue("SellBuy", Buy));
                ListHoldBs.Add(TradeKeyValues.GetDictionValue("SellBuy", Sell));

            }
            else
            {

                ListHoldBs = new List<string>();
                ListHoldBs.Add(TradeKeyValues.GetDictionValue("SellBuy", Buy));
                ListHoldBs.Add(TradeKeyValues.GetDictionValue("SellBuy", Sell));
            }
   
        }
        /// <summary>
        /// 填充交割申请状态
        /// </summary>
        private void FillDeliverStaus()
        {
            // Same reuse-or-create pattern as FillBS. The order of adds fixes what each
            // StatusIndex value means.
            if (ListDeliverStatus != null)
            {
                ListDeliverStatus.Clear();
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Applying));
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Pass));
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Failed));
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Cancel));
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Finish));
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Other));
            }
            else
            {
                ListDeliverStatus = new List<string>();
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Applying));
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Pass));
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Failed));
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Cancel));
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Finish));
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("ApplyStatus", Other));
            }
        }


        /// <summary>
        ///持仓查询
        /// </summary>
        public void HoldQuery(string holdbs,string goodsCode)
        {
            // If the request cannot be sent, the list is cleared at once. Otherwise ListHold is
            // set later in OnReceivedHoldQuery. Note the argument order: direction first, then
            // goods code.
            if (!T2Operate.HoldQuery(holdbs, goodsCode, OnReceivedHoldQuery))
            {
                ListHold = null;
            }
        }

        /// <summary>
        /// The reply rows are adapted straight into grid rows, with no unpacking step, unlike the
        /// delivery reply.
        /// </summary>
        private void OnReceivedHoldQuery(IT2ESBMessage msg, DataTable dt)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                ListHold = Adapter.GetObserveCollection(dt);
               
            }
            else
            {
                ListHold = null;
            }
        }



        /// <summary>
        ///当日交割查询
        /// </summary>
        public void TodayDeliveryQuery(string goodsCode,string deliverStatus)
        {
            // The argument order here is goods code first, then status, which is the reverse of
            // HoldQuery's first two. The third argument is always passed as an empty string.
            if (!T2Operate.TodayDeliveryQuery(goodsCode, deliverStatus,string.Empty, OnReceivedTodayDeliveryQuery))
            {
                ListDeliver = null;
            }
        }

        private void OnReceivedTodayDeliveryQuery(IT2ESBMessage msg, DataTable dt)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                // The real rows come packed in the "result" column of the first reply row. Only
                // row 0 is read, and GetDtFromByteArray turns it into its own table.
                DataTable result = T2Operate.GetDtFromByteArray(dt.Rows[0]["result"]);
               if( result!=null && result.Rows.Count>0)
               {
                   // The adapter is keyed by the delivery query's function ID and "DataGrid", the
                   // same pair Export2Excel passes when it exports this list.
                   var adapter = new ItemsSourceAdapter(T2FunctionID.TodayDeliveryQuery, "DataGrid");
                   ListDeliver = adapter.GetObserveCollection(result);
               }
               else
               {
                   ListDeliver = null;
               }
               
            }
            else
            {
                ListDeliver = null;
            }
        }


        /// <summary>
        /// 交割申请
        /// </summary>
        /// <param name="entrustBs">1 多 2 空</param>
        public bool DeliveryApply(string marketId, string tradeAccount, string userAccount, string goodsCode, string entrustBs, decimal deliveryAmount, out string strMsg)
        {
            // strMsg always gets the message T2Operate returns, on success and on failure alike,
            // and the bool is passed back unchanged. The extra argument is always null.
            string msg = string.Empty;
            bool result = T2Operate.DeliveryApply(marketId, tradeAccount, userAccount,goodsCode, entrustBs, deliveryAmount, null, out msg);
            if (result)
            {
                strMsg = msg;
                return result;
            }
            else
            {
                strMsg = msg;
                return result;
            }
           
        }

        #region Interface
         #region ITradeFunc
        
        /// <summary>
        /// 自定义按钮
        /// </summary>
        public void ButtonClick(int buttonID)
        {
           throw new NotImplementedException();
        }
        #endregion

        #region IExport2File
        /// <summary>
        /// Returns true only when the focused grid's list is non-null. The callbacks store null for
        /// zero rows, so true means the last query for that grid returned data.
        /// </summary>
        public bool CanExport()
        {
            if (curFocusGrid == curGrid.hold)
            {
                if (ListHold != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            if (curFocusGrid == curGrid.delivery)
            {
                if (ListDeliver != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        #endregion

        #region IFilter
        /// <summary>
        /// Filtering is always reported as unavailable for this screen.
        /// </summary>
        public bool CanFilter()
        {
            return false;
        }

        #endregion

        #region IExport2File
        /// <summary>
        /// With focus on hold, ListHold is exported under the position query's ID. Any other focus
        /// exports ListDeliver. CanExport is the only place that checks for a null list.
        /// </summary>
        public bool Export2Excel(string file, out string result)
        {
            if (curFocusGrid == curGrid.hold)
            {
                return ExcelHelper.GetExprotLst(T2FunctionID.HoldQuery, "DataGrid", ListHold, file, null, out result);
            }
            else
            {
                return ExcelHelper.GetExprotLst(T2FunctionID.TodayDeliveryQuery, "DataGrid", ListDeliver, file, null, out result);
            }
        }
        #endregion

        #region IEPage
        public object GetAdapter()
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> GetFilters()
        {
            throw new NotImplementedException();
        }

        public void SetFilterValue(Dictionary<string, string> dic)
        {
            throw new NotImplementedException();
        }
        public Dictionary<string, string> GetExButtons()
        {
            // Null means the screen offers no extra buttons.
            return null;
        }
        public void ExButtonClick(string key)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Returns the Chinese grid title for the position or delivery grid. Any other focus value
        /// returns an empty string.
        /// </summary>
        public string FileDefaulName()
        {
            string fileName="";
            if (curFocusGrid == curGrid.hold)
            {
                fileName = "持仓情况";
            }
            else
            if (curFocusGrid == curGrid.delivery)
            {
                fileName = "交割申请";
            }

            return fileName;
        }
        #endregion

        #endregion
    }
}
