/*
 * Backs the delivery history screen. One shared instance holds the date range and filter values,
 * sends a history delivery query through T2Operate, and turns the asynchronous reply into the
 * collection the grid binds to. LoadPage fills the status choices, resets the range to the last
 * seven days and queries, and UnLoadPage drops the rows. A failed send and an empty reply both set
 * ListHisDeliver to null. Export reads that same collection, so CanExport stays false until a
 * reply with rows has arrived.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Privirio.MeldaLia.Query;
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using HSUCF.Communication;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 交割查询视图模型
    /// </summary>
    public class DeliverQueryViewModel : QueryBase, ITradeFunc, IFilter, IEPage, IExport2FileWithName, IExport2File
    {
        public DeliverQueryViewModel()
            : base(T2FunctionID.HisDeliveryQuery, Privirio.MeldaLia.T2.FunctionIds.FunctionIdHeader.HisDeliveryQuery)
        {
        }

        #region 交割查询返回结果数据

        /// <summary>
        /// 交割查询返回结果
        /// </summary>
        private ObservableCollection<DatagridViewModel> _listHisDeliver;
        /// <summary>
        /// 交割订单列表
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListHisDeliver
        {
            get { return this._listHisDeliver; }
            set
            {
                // Change notification fires only when a different collection instance is assigned;
                // adding or removing items in the current collection is not signalled by this
                // setter.
                if (this._listHisDeliver != value)
                {
                    this._listHisDeliver = value;
                    base.OnPropertyChanged("ListHisDeliver");
                }
            }
        }

        #endregion 交割查询返回结果数据

        #region 交割查询参数

        /// <summary>
        /// 交割查询实例
        /// </summary>
        private static DeliverQueryViewModel _deliverQueryInstance;

        /// <summary>
        /// 获取交割查询实例
        /// </summary>
        /// <returns></returns>
        public static DeliverQueryViewModel Current()
        {
            // The instance is created on the first call and reused after that, so every caller of
            // Current shares the same dates, filters and rows.
            if (_deliverQueryInstance == null)
                _deliverQueryInstance = new DeliverQueryViewModel();

            return _deliverQueryInstance;
        }

        /// <summary>
        /// 品种编码
        /// </summary>
        private string _goodsCodde;
        /// <summary>
        /// 品种编码
        /// </summary>
        public string GoodsCodde
        {
            get { return this._goodsCodde; }
            set
            {
                if (this._goodsCodde != value)
                {
                    this._goodsCodde = value;
                    base.OnPropertyChanged("GoodsCodde");
                }
            }
        }

        /// <summary>
        /// 下拉列表选中项索引
        /// </summary>
        public int Index
        {
            get { return GetValue(() => Index); }
            set { SetValue(() => Index, value); }
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        private DateTime _beginDate;
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime BeginDate
        {
            get { return this._beginDate; }
            set
            {
                if (this._beginDate != value)
                {
                    this._beginDate = value;
                    base.OnPropertyChanged("BeginDate");
                }
            }
        }

        /// <summary>
        /// 截至日期
        /// </summary>
        private DateTime _endDate;
        /// <summary>
        /// 截至日期
        /// </summary>
        public DateTime EndDate
        {
            get { return this._endDate; }
            set
            {
                if (this._endDate != value)
                {
                    this._endDate = value;
                    base.OnPropertyChanged("EndDate");
                }
            }
        }

        /// <summary>
        /// 交割状态列表
        /// </summary>
        public List<string> ListDeliverStatus
        {
            get { return GetValue(() => ListDeliverStatus); }
            set { SetValue(() => ListDeliverStatus, value); }
        }

        /// <summary>
        /// 交割状态
        /// </summary>
        public string DeliverStatus
        {
            get { return GetValue(() => DeliverStatus); }
            set { SetValue(() => DeliverStatus, value); }
        }

        #endregion 交割查询参数

        #region 交割查询方法

        /// <summary>
        /// 加载页面
        /// </summary>
        public void LoadPage()
        {
            // Status choices are built before the filters are reset. Refresh already sends one
            // query, and QueryInfo then sends the same empty-filter query again.
            InitDeliverStatus();
            Refresh();
            QueryInfo();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            this.GoodsCodde = "";
            // -1 is the WPF selected-index value for no selection, so the drop-down is cleared.
            this.Index = -1;
            // EndDate is set first because BeginDate is computed from it. A refresh at time T
            // gives a range from T minus seven days to T, both keeping the current time of day.
            this.EndDate = DateTime.Now; //截至时间
            this.BeginDate = this.EndDate.AddDays(-7); //开始时间
            // Empty goods code and status are passed, so GoodsCodde and DeliverStatus do not
            // narrow this query; only the date range does.
            DeliveryQuery("", "");
        }

        /// <summary>
        /// 清除页面数据
        /// </summary>
        public void UnLoadPage()
        {
            // Only the rows are dropped. Dates, code and status list stay on the shared instance,
            // and the next LoadPage resets them anyway.
            this.ListHisDeliver = null;
        }

        /// <summary>
        /// 查询信息
        /// </summary>
        protected override void QueryInfo()
        {
            // The query always ignores GoodsCodde and DeliverStatus and uses only the current date
            // range.
            DeliveryQuery("", "");
        }

        /// <summary>
        /// 初始化交割状态
        /// </summary>
        private void InitDeliverStatus()
        {
            // Both branches add the same six entries in the same order, so the list always ends
            // with exactly these six display strings. An existing list is cleared first so
            // repeated loads do not duplicate entries.
            if (ListDeliverStatus != null)
            {
                ListDeliverStatus.Clear();
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "0")); //交割申请
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "5")); //交割确认金额
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "6")); //交割处理中
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "7")); //已完成交割
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "1")); //交割单回盘
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "9")); //作废
            }
            else
            {
                ListDeliverStatus = new List<string>();
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "0")); //交割申请
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "5")); //交割确认金额
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "6")); //交割处理中
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "7")); //已完成交割
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "1")); //交割单回盘
                ListDeliverStatus.Add(TradeKeyValues.GetDictionValue("DeliveryStatus", "9")); //作废
            }
        }

        /// <summary>
        /// 交割查询
        /// </summary>
        /// <param name="goodsCode"></param>
        /// <param name="deliverStatus"></param>
        public void DeliveryQuery(string goodsCode, string deliverStatus)
        {
            // Each date is converted to the decimal form the server query takes. The second
            // argument differs: a fixed value for the start, and today's yyyyMMdd digits as a
            // decimal for the end.
            decimal BeginDateDec = T2Operate.DateTimeToDecimal(this.BeginDate, 19000101);
            decimal EndDateDec = T2Operate.DateTimeToDecimal(this.EndDate, Convert.ToDecimal(DateTime.Now.ToString("yyyyMMdd")));

            // A false return clears the rows at once. On true, the rows change only later, when
            // OnReceivedDataTable runs.
            if (!T2Operate.HisDeliveryQuery(goodsCode, BeginDateDec, EndDateDec, deliverStatus, OnReceivedDataTable))
            {
                //查询失败的时候，清空数据
                this.ListHisDeliver = null;
            }
        }

        /// <summary>
        /// 服务端应答
        /// </summary>
        /// <param name="res"></param>
        /// <param name="ds"></param>
        private void OnReceivedDataTable(IT2ESBMessage res, System.Data.DataTable ds)
        {
            // A missing or empty reply clears the grid and returns before Rows[0] is indexed,
            // which would otherwise throw.
            if (ds == null || ds.Rows.Count <= 0)
            {
                this.ListHisDeliver = null;
                return;
            }

            // The reply wraps the real data: only its first row is read, and its WEI_TUO_LIE_BIAO
            // column holds bytes that GetDtFromByteArray turns into the table of delivery rows.
            DataTable dt = T2Operate.GetDtFromByteArray(ds.Rows[0]["WEI_TUO_LIE_BIAO"]);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Adapter converts the unpacked table into the bindable collection. Assigning a
                // new instance raises the change notification so the grid rebinds.
                this.ListHisDeliver = Adapter.GetObserveCollection(dt);
            }
            else
            {
                this.ListHisDeliver = null;
            }
        }
        #endregion 交割查询方法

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


        /// <summary>
        /// HisDeliveryQuery is the function id, the screen title is the sheet name, and the current
        /// collection is the data. CanExport is false while the collection is null, so checking it
        /// first avoids exporting a null list.
        /// </summary>
        public bool Export2Excel(string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FunctionID.HisDeliveryQuery, "交割查询",
                (IList<DatagridViewModel>)ListHisDeliver, file, null, out result);
        }



        /// <summary>
        /// The reply handler assigns a collection only when the unpacked table has rows. Any other
        /// outcome leaves null, which makes this false.
        /// </summary>
        public bool CanExport()
        {
            if (ListHisDeliver != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// This is the same title that Export2Excel passes, so the default file name matches the
        /// exported sheet.
        /// </summary>
        public string FileDefaulName()
        {
            return "交割查询";
        }
    }
}
