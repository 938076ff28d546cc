/*
 * Backs the position detail screen. One shared instance holds the market id, buy/sell direction
 * and goods code used to query position details, and turns the asynchronous reply into the rows
 * the grid binds to. LoadPage fills the direction choices and queries. Refresh clears the amount
 * and queries again with the same filters, and UnLoadPage drops the rows. QueryInfo maps the
 * displayed direction text back to its key before sending. DeliveryApply is separate from the
 * query path: it forwards a delivery application with its position details to the server and
 * returns the server's message text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using Privirio.MeldaLia.Query;
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using HSUCF.Communication;
using HSUCF.WPF.Controls;
using Privirio.MeldaLia.Common;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 持仓明细视图模型
    /// </summary>
    public class HoldDetailedViewModel : QueryBase, ITradeFunc, IFilter, IEPage
    {
        public HoldDetailedViewModel()
            : base(T2FunctionID.HoldDetailQuery, IniOperate.Main.SystemCode)
        {
        }

        #region 交割申请办理参数

        /// <summary>
        /// 交割申请办理实例
        /// </summary>
        private static HoldDetailedViewModel _holdDetailedInstance;

        /// <summary>
        /// 交易账户
        /// </summary>
        public string MarketId
        {
            get { return GetValue(() => MarketId); }
            set { SetValue(() => MarketId, value); }
        }

        /// <summary>
        /// 商品类型
        /// </summary>
        private string _goodsCode;
        /// <summary>
        /// 商品类型
        /// </summary>
        public string GoodsCode
        {
            get { return this._goodsCode; }
            set
            {
                // Unlike the collection setter, this raises change notification on every
                // assignment, even when the value is unchanged. HoldBs and HoldAmount behave the
                // same way.
                this._goodsCode = value;
                base.OnPropertyChanged("GoodsCode");
            }
        }

        /// <summary>
        /// 持有方向
        /// </summary>
        private string _holdBs;
        /// <summary>
        /// 持有方向
        /// </summary>
        public string HoldBs
        {
            get { return this._holdBs; }
            set
            {
                this._holdBs = value;
                base.OnPropertyChanged("HoldBs");
            }
        }

        /// <summary>
        /// 持仓列表
        /// </summary>
        public List<string> ListHoldBs
        {
            get { return GetValue(() => ListHoldBs); }
            set { SetValue(() => ListHoldBs, value); }
        }

        /// <summary>
        /// 交割数量
        /// </summary>
        private decimal _holdAmount;
        /// <summary>
        /// 交割数量
        /// </summary>
        public decimal HoldAmount
        {
            get { return this._holdAmount; }
            set
            {
                // Refresh resets this to zero before each requery. DeliveryApply takes its amount
                // as a parameter instead of reading this property.
                this._holdAmount = value;
                base.OnPropertyChanged("HoldAmount");
            }
        }

        /// <summary>
        /// 交割申请信息
        /// </summary>
        private ObservableCollection<DatagridViewModel> _listHoldDetail;
        /// <summary>
        /// 交割申请信息
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListHoldDetail
        {
            get { return this._listHoldDetail; }
            set
            {
                if (this._listHoldDetail != value)
                {
                    this._listHoldDetail = value;
                    base.OnPropertyChanged("ListHoldDetail");
                }
            }
        }
        #endregion 交割申请办理参数

        #region 交割申请办理方法
        /// <summary>
        /// 获取交割申请办理实例
        /// </summary>
        /// <returns></returns>
        public static HoldDetailedViewModel Current()
        {
            // The instance is created on the first call and then shared, so the filters chosen on
            // one visit are still set when the screen loads again.
            if (_holdDetailedInstance == null)
                _holdDetailedInstance = new HoldDetailedViewModel();

            return _holdDetailedInstance;
        }

        /// <summary>
        /// 持仓方向
        /// </summary>
        private void InitHoldBs()
        {
            // The list holds the display text for the buy and sell keys, in that order. An
            // existing list is cleared first so repeated loads keep exactly two entries.
            if (ListHoldBs != null)
            {
                ListHoldBs.Clear();
                ListHoldBs.Add(TradeKeyValues.GetDictionValue("TradeBsFlag", "买"));
                ListHoldBs.Add(TradeKeyValues.GetDictionValue("TradeBsFlag", "卖"));
            }
            else
            {
                ListHoldBs = new List<string>();
                ListHoldBs.Add(TradeKeyValues.GetDictionValue("TradeBsFlag", "买"));
                ListHoldBs.Add(TradeKeyValues.GetDictionValue("TradeBsFlag", "卖"));
            }
        }

        /// <summary>
        /// 加载页面
        /// </summary>
        public void LoadPage()
        {
            // Directions are filled before querying so the drop-down has its choices. The query
            // uses whatever MarketId, HoldBs and GoodsCode the shared instance already holds.
            InitHoldBs();
            QueryInfo();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            // Direction and goods filters are kept; only the amount is cleared before querying
            // again.
            this.HoldAmount = 0;
            QueryInfo();
        }

        /// <summary>
        /// 清除页面数据
        /// </summary>
        public void UnLoadPage()
        {
            // Only the rows are dropped. The filters and the direction list stay on the shared
            // instance.
            this.ListHoldDetail = null;
        }

        /// <summary>
        /// 查询信息
        /// </summary>
        protected override void QueryInfo()
        {
            // HoldBs holds display text, so GetDictionKey maps it back to its key before sending,
            // through the same dictionary the window's query uses. Direction goes first and goods
            // code second, matching HoldDetailQuery's parameter order.
            HoldDetailQuery(TradeKeyValues.GetDictionKey(IniOperate.Main.HoldBs, HoldBs), GoodsCode);
        }


        /// <summary>
        /// 持仓明细查询
        /// </summary>
        public void HoldDetailQuery(string holdbs, string goodscode)
        {
            // A false return clears the rows at once. Otherwise they change only when
            // OnReceivedHoldDetail runs.
            if (!T2Operate.HoldDetailQuery(this.MarketId, holdbs, goodscode, OnReceivedHoldDetail))
            {
                //查询失败的时候，清空数据
                this.ListHoldDetail = null;
            }
        }

        /// <summary>
        /// 服务端应答
        /// </summary>
        /// <param name="res"></param>
        /// <param name="ds"></param>
        private void OnReceivedHoldDetail(IT2ESBMessage res, System.Data.DataTable ds)
        {
            // The reply table is converted directly. Unlike the delivery history reply, it is not
            // unpacked from a byte column.
            if (ds != null && ds.Rows.Count > 0)
            {
                this.ListHoldDetail = Adapter.GetObserveCollection(ds);
                if (ListHoldDetail != null && ListHoldDetail.Count > 0)
                {
                    foreach (DatagridViewModel item in ListHoldDetail)
                    {
                        // On every row, the column entry at index 10 has its Field flag set to
                        // false. Each row must have at least eleven entries, or the indexer
                        // throws.
                        item.DatagridColFileds[10].Field = false;
                    }
                }
            }
            else
            {
                this.ListHoldDetail = null;
            }
        }

        /// <summary>
        /// 交割申请办理
        /// </summary>
        /// <param name="tradeAccount">交易账户</param>
        /// <param name="userAccount">用户资金账户</param>
        /// <returns></returns>
        public bool DeliveryApply(string marketId, string tradeAccount, string userAccount, string goodsCode, string entrustBs, decimal deliveryAmount
            , List<ShiftPositionDetailModel> shiftPositionDetail
            , out string strMsg)
        {

            // The server's result flag is returned unchanged, and its message text is always
            // handed back through strMsg on success and failure alike, so callers can show it
            // either way.
            string result = string.Empty;
            bool ret = T2Operate.DeliveryApply(marketId, tradeAccount, userAccount, goodsCode, entrustBs, deliveryAmount, shiftPositionDetail, out result);
            if (ret)
            {
                strMsg = result;
                return ret;
            }
            strMsg = result;
            return ret;
        }
        #endregion 交割申请办理方法

        #region ITradeFunc 成员

        /// <summary>
        /// Returns false, so this screen reports that it cannot filter.
        /// </summary>
        public bool CanFilter()
        {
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

        public Dictionary<string, string> GetExButtons()
        {
            return null;
        }

        #endregion
    }
}
