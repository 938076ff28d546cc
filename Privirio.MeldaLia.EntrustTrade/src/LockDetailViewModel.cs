/*
 * Shows the detail of one lock split into a buy side and a sell side, and passes release requests
 * through. Set MarketId and LockedNo first: LoadPage and Refresh both reach QueryInfo, which runs
 * the same lock query twice with those two values. One callback keeps only rows whose BS column is
 * '0' and the other only rows whose BS column is '1'. Each callback turns its rows into grid rows
 * and clears the HtId column's Field flag on every one. The two lists are filled independently, so
 * one side can be null while the other shows rows. Current hands out one shared instance, so its
 * query values and lists are seen by every caller.
 */
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.Query;
using COM.Interface;
using COM.Model;
using COM.XmlOperate;
using HSUCF.Communication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections.ObjectModel;
using COM.T2;

namespace Privirio.MeldaLia.EntrustTrade
{/// <summary>
 /// 铉住持仓2
 /// </summary>
    public class LockDetailViewModel : QueryBase, ITradeFunc, IFilter, IEPage
    {
        /// <summary>
        /// The rows are built with the layout the window's two grids display (named by its field
        /// list), so that a field's position in a row matches its column.
        /// </summary>
        public LockDetailViewModel()
            : base(T2FunctionID.LockQuery, "IsChecked,HoldNo,HoldNoDetailNo,ProductCode,ProductName,OwnerCode,OwnerName,ComeFrom,HoldWeight,AvailWeight,AvailableDate,BranchCode,BranchName,PlaceCode,PlaceName,TransChoose,PlantachyChoose,GoDock,Remark,PackingNo")
        {
        }

        #region 查询条件
        /// <summary>
        /// Market passed to both detail queries; it is read at query time, so changing it takes
        /// effect on the next LoadPage or Refresh.
        /// </summary>
        public string MarketId
        {
            get { return GetValue<string>(() => MarketId); }
            set { this.SetValue(() => MarketId, value); }
        }

        private string _lockedNo;
        /// <summary>
        /// Lock number whose detail QueryInfo fetches; a change notice is raised on every set, even
        /// when the value is unchanged.
        /// </summary>
        public string LockedNo
        {
            get { return _lockedNo; }
            set
            {
                _lockedNo = value;
                this.OnPropertyChanged("LockedNo");
            }

        }
        #endregion

        private ObservableCollection<DatagridViewModel> _ListPurchaseLocked;
        /// <summary>
        /// Buy-side rows from the BS = '0' filter; null when the query cannot be sent or returns no
        /// rows.
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListPurchaseLocked
        {
            get { return _ListPurchaseLocked; }
            set { if (_ListPurchaseLocked != value) { _ListPurchaseLocked = value; this.OnPropertyChanged("ListPurchaseLocked"); } }
        }

        private ObservableCollection<DatagridViewModel> _ListSaleLocked;
        /// <summary>
        /// Sell-side rows from the BS = '1' filter; null on the same conditions as the buy side.
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListSaleLocked
        {
            get { return _ListSaleLocked; }
            set { if (_ListSaleLocked != value) { _ListSaleLocked = value; this.OnPropertyChanged("ListSaleLocked"); } }
        }



        private decimal _PurchaseUnLockAmount;
        public decimal PurchaseUnLockAmount
        {
            get { return _PurchaseUnLockAmount; }
            set { _PurchaseUnLockAmount = value; this.OnPropertyChanged("PurchaseUnLockAmount"); }
        }

        private decimal _SaleUnLockAmount;
        public decimal SaleUnLockAmount
        {
            get { return _SaleUnLockAmount; }
            set { _SaleUnLockAmount = value; this.OnPropertyChanged("SaleUnLockAmount"); }
        }


        private static LockDetailViewModel _current;
        /// <summary>
        /// Creates the instance on first call only; every later call returns that same object with
        /// its current state.
        /// </summary>
        public static LockDetailViewModel Current()
        {
            if (_current == null)
            {
                _current = new LockDetailViewModel();
            }
            return _current;
        }

        #region IADLayOut
        public void LoadPage()
        {
            Refresh();
        }

        public void Refresh()
        {
            QueryInfo();
        }

        /// <summary>
        /// Clears only the two lists; MarketId and LockedNo are kept, so the next LoadPage queries
        /// the same lock again.
        /// </summary>
        public void UnLoadPage()
        {
            ListPurchaseLocked = null;
            ListSaleLocked = null;
        }
        #endregion

        #region 主要方法

        /// <summary>
        /// Two separate requests for the same lock, each filling only its own side; the sell query
        /// does not wait for the buy query.
        /// </summary>
        protected override void QueryInfo()
        {
            PurchaseLockedDetailQuery(LockedNo);
            SaleLockedDetailQuery(LockedNo);
        }
        /// <summary>
        /// 入库锁仓明细查询
        /// </summary>
        public void PurchaseLockedDetailQuery(string lockedNo)
        {
            // A false return clears the buy list straight away; otherwise the callback decides
            // what the list holds.
            if (!T2Operate.LockPositionQuery(MarketId, lockedNo, (message, table) =>
            {
                if (table != null && table.Rows.Count > 0)
                {
                    // Clone copies the column layout without rows, so ImportRow can add just the
                    // matches. For example, a result with rows whose BS is 0, 1, 0 gives a buy
                    // table of two rows.
                    DataRow[] dr = table.Select("BS = '0'");
                    DataTable dtNew = table.Clone();
                    foreach (DataRow row in dr)
                    {
                        dtNew.ImportRow(row);
                    }
                    ListPurchaseLocked = Adapter.GetObserveCollection(dtNew);
                    // The HtId position is looked up from the adapter and its Field flag is
                    // cleared on each row, the same way on both sides.
                    if (ListPurchaseLocked != null && ListPurchaseLocked.Count > 0)
                    {
                        foreach (DatagridViewModel obsLockedPurchase in ListPurchaseLocked)
                        {
                            int htIndes = Adapter.IndexOf("HtId", false);
                            obsLockedPurchase.DatagridColFileds[htIndes].Field = false;
                        }
                    }
                }
                else
                {
                    ListPurchaseLocked = null;
                }
            }))
            {
                ListPurchaseLocked = null;
            }
        }

        /// <summary>
        /// 销售锁仓明细查询
        /// </summary>
        public void SaleLockedDetailQuery(string lockedNo)
        {
            if (!T2Operate.LockPositionQuery(MarketId, lockedNo, (message, table) =>
            {
                if (table != null && table.Rows.Count > 0)

                {
                    // Same steps as the buy side but with BS = '1'; with rows whose BS is 0, 1, 0,
                    // this side gets one row.
                    DataRow[] dr = table.Select("BS = '1'");
                    DataTable dtNew = table.Clone();
                    foreach (DataRow row in dr)
                    {
                        dtNew.ImportRow(row);
                    }
                    ListSaleLocked = Adapter.GetObserveCollection(dtNew);
                    if (ListSaleLocked != null && ListSaleLocked.Count > 0)
                    {
                        foreach (DatagridViewModel obsLockedSale in ListSaleLocked)
                        {
                            int htIndes = Adapter.IndexOf("HtId", false);
                            obsLockedSale.DatagridColFileds[htIndes].Field = false;
                        }
                    }
                }
                else
                {
                    ListSaleLocked = null;
                }
            }))
            {
                ListSaleLocked = null;
            }
        }



        /// <summary>
        /// 反锁仓
        /// </summary>
        public bool UnLockHold(string marketId, string tradeAccount, string userAccount, decimal unlockedAmount, string lockedNo, List<LockedDetailModel> longLockPositionDetail, List<LockedDetailModel> shortLockPositionDetail, out string strMsg)
        {
            string Errmsg = string.Empty;
            // Errmsg is filled by reference and handed out as strMsg on both outcomes, so a
            // message can come back on success as well.
            bool isSuccess = T2Operate.UnLockPosition(marketId, tradeAccount, userAccount, unlockedAmount, lockedNo, longLockPositionDetail, shortLockPositionDetail, ref Errmsg);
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

        /// <summary>
        /// No button ids are handled here.
        /// </summary>
        public void ButtonClick(int buttonID)
        {
        }

        #endregion
        #region IFilter 成员

        /// <summary>
        /// Filtering is off for this screen, so the filter members below return null or do nothing.
        /// </summary>
        public bool CanFilter()
        {
            return false;
        }

        public void ExButtonClick(string key)
        {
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



    }
}
