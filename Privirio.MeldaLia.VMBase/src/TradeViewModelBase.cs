/*
 * Holds the selected commodity's quote fields as bindable properties and keeps one live quote
 * subscription for the view. MsgHandle is the entry point for a newly selected stock. When the
 * view is focusable it refreshes the displayed fields through UpdataStock. When IsNeedSub is 1 it
 * also moves the single push subscription to Database.QuoteStock. Pushes arrive in
 * SpotOnApushData, which updates the cached snapshot, notifies subclasses and, when IsPriceFollow
 * is 1, refreshes Price. Subclasses extend it through the empty virtual hooks and the export
 * methods, which default to disabled.
 */
using COM.Interface;
using COM.Model;
using DB.Database;
using Hundsun.Framework.H5Service;
using Hundsun.Framework.H5Common;
using H5SDK.Connection;
using HSUCF.WPF.Core;
using System;
using System.Linq;
using System.Threading;
using Privirio.MeldaLia.VMBase;

namespace Privirio.MeldaLia.VMBase
{
    /// <summary>
    /// 行情视图父类
    /// 其他视图需要集成这个产品
    /// </summary>
    public class TradeViewModelBase : ViewModelBase, IExport2FileWithName
    {
        /// <summary>
        /// Records only the code, market value and quote type of the stock last subscribed, so it
        /// can be unsubscribed later. These values are copied in rather than kept as a reference to
        /// Database.QuoteStock, so a later change to that shared stock cannot alter what gets
        /// cancelled.
        /// </summary>
        private Stock lastSubscribedStock = new Stock();

        protected void ManualUpdata()
        {
            // Runs the subclass's initial load for the current global stock on a background
            // thread, so that work does not block the caller.
            new Thread(delegate()
            {
                InitTransactionAndFiveQuotation(Database.QuoteStock);
            })
            {
                IsBackground = true
            }.Start();
            // Passing Database.QuoteStock here reruns the normal selection path: field refresh
            // plus resubscription.
            MsgHandle(Database.QuoteStock, null);

        }
        /// <summary>
        /// 处理快照推送信息
        /// </summary>
        /// <param name="value"></param>
        /// <param name="args"></param>
        protected void MsgHandle(Stock value, EventArgs args)
        {
            // Views that are not focusable ignore selection changes entirely, including the
            // subscription switch below.
            if (!Focusabled)
            {
                return;
            }

            if (!IsLockStockCode)//默认可切换栏目加载新码信息
            {
                UpdataStock(value);//更新快照类全局变量
            }

            // Only the value 1 enables subscriptions; any other value leaves the current
            // subscription untouched.
            if (IsNeedSub == 1)
            {
                //先取消旧的订阅
                if (lastSubscribedStock.ProdCode != null)
                {
                    CancelSubscribedStock(lastSubscribedStock);
                }
                // The subscription follows the global Database.QuoteStock, not the value argument,
                // and it still happens when IsLockStockCode keeps the displayed fields from
                // changing.
                if (Database.QuoteStock != null && Database.QuoteStock.ProdCode != null)
                {
                    SubscribedStock(Database.QuoteStock);
                    lastSubscribedStock.ProdCode = Database.QuoteStock.ProdCode;//记录下订阅的产品
                    lastSubscribedStock.MarketValue = Database.QuoteStock.MarketValue;
                    lastSubscribedStock.HqTypeCode = Database.QuoteStock.HqTypeCode;
                }
            }

        }
        /// <summary>
        /// 可以修改视图数据，如期权等
        /// </summary>
        /// <param name="code"></param>
        protected virtual void OnCodeChange(String code)
        { }

        /// <summary>
        /// 更新视图中factta
        /// 非主线程的需求
        /// </summary>
        /// <param name="stock"></param>
        /// <param name="isHis">是否延迟推送2中订阅id</param>
        protected virtual void updateTransactionAndFiveQuotation(Hundsun.Framework.H5Common.SpotData stock, bool isHis = false)
        { }

        /// <summary>
        /// 初始化视图中factta
        /// </summary>
        protected virtual void InitTransactionAndFiveQuotation(Stock stock)
        { }

        /// <summary>
        /// 视图共有的快照初始化
        /// 子类需要重新以满足个性
        /// </summary>
        /// <param name="curStock"></param>
        protected virtual void UpdataStock(Stock curStock)
        {
            // After the null return, every curStock == null ternary below always takes the
            // curStock branch.
            if (!Focusabled) { return; }
            if (curStock == null) { return; }
            // Setting StockCode fires OnCodeChange only when the code actually differs from the
            // current one.
            StockCode = curStock == null ? string.Empty : curStock.ProdCode;
            StockName = curStock == null ? string.Empty : curStock.ProdName;
            Brand = curStock == null ? string.Empty : curStock.Brand;
            Level = curStock == null ? string.Empty : curStock.Grade;
            DliveryPlace = curStock == null ? string.Empty : curStock.DeliveryPlace;
            Warehouse = curStock == null ? string.Empty : curStock.Warehouse;
            Company = curStock == null ? string.Empty : curStock.Company;
            if (curStock != null)
            {
                string year = ""; string month = ""; string day = ""; string result = "";
                // The date is expected to start with eight digits in year, month, day order. For
                // example, ABCDEFGH becomes ABCD, then the separator, then EF, then the separator,
                // then GH. Any characters after the eighth are dropped. A null or shorter value
                // leaves DeliveryDate empty.
                if (curStock.DeliveryDate != null && curStock.DeliveryDate.Length >= 8)
                {
                    year = curStock.DeliveryDate.Substring(0, 4);
                    month = curStock.DeliveryDate.Substring(4, 2);
                    day = curStock.DeliveryDate.Substring(6, 2);
                    result = year + DataConstant.PUBLIC_SEPARATOR_ONE + month + DataConstant.PUBLIC_SEPARATOR_ONE + day;
                }
                DeliveryDate = curStock == null ? string.Empty : result;
            }
            else
            {
                DeliveryDate = "";
            }
            setPrice(curStock);
            // The subclass load runs after the fields and price are set, on a background thread,
            // so subclasses must not assume they are on the UI thread.
            new Thread(delegate()
            {
                InitTransactionAndFiveQuotation(curStock);
            })
            {
                IsBackground = true
            }.Start();
        }

        /// <summary>
        /// 价格不同产品显示不同
        /// </summary>
        /// <param name="stock"></param>
        private void setPrice(Stock stock)
        {
            // Price falls back from the last trade price to the previous settlement price, then to
            // 0. For example, LastPx 0 and PrevSettle 12.5 give 12.5, and LastPx 13 gives 13
            // whatever the settlement is.
            if (stock == null)
            {
                Price = 0;
                return;
            }
            if (stock.LastPx == 0)
            {
                if (stock.PrevSettle == 0)
                {
                    Price = 0;
                    return;
                }
                Price = stock.PrevSettle;
            }
            else
            {
                Price = stock.LastPx;
            }
        }

        /// <summary>
        /// Gates both MsgHandle and UpdataStock. While it is false, selection changes neither
        /// update the fields nor switch the subscription.
        /// </summary>
        public bool Focusabled
        {
            get { return GetValue(() => Focusabled); }
            set { SetValue(() => Focusabled, value); }
        }
        /// <summary>
        /// 行情数据是否需要请求，也就是表格的是否需要绑定数据源
        /// </summary>
        public int IsNeedSub
        {
            get { return GetValue(() => IsNeedSub); }
            set { SetValue(() => IsNeedSub, value); }
        }

        /// <summary>
        /// 是否锁住切换
        /// </summary>
        public bool IsLockStockCode
        {
            get { return GetValue(() => IsLockStockCode); }
            set { SetValue(() => IsLockStockCode, value); }
        }

        /// <summary>
        /// 提交委托是否失败
        /// </summary>
        public bool SubmitFailed
        {
            get { return GetValue(() => SubmitFailed); }
            set { SetValue(() => SubmitFailed, value); }
        }

        /// <summary>
        /// 委托价格随最新价是否变化
        /// </summary>
        public int IsPriceFollow
        {
            get { return GetValue(() => IsPriceFollow); }
            set { SetValue(() => IsPriceFollow, value); }
        }
        #region 全局变量与快照绑定

        /// <summary>
        /// 快照保存的合约代码
        /// </summary>
        public string StockCode
        {
            get { return GetValue(() => StockCode); }
            set
            {
                // The equality check keeps OnCodeChange from firing when the same code is assigned
                // again, such as on a repeated push for the unchanged stock.
                if (StockCode != value)
                {
                    SetValue(() => StockCode, value);
                    OnCodeChange(value);
                }
            }
        }

        /// <summary>
        /// 快照保存的合约名称
        /// </summary>
        public string StockName
        {
            get { return GetValue(() => StockName); }
            set { SetValue(() => StockName, value); }
        }

        /// <summary>
        /// 最新价
        /// </summary>
        public decimal Price
        {
            get { return GetValue(() => Price); }
            set { SetValue(() => Price, value); }
        }

        public string Brand
        {
            get { return GetValue(() => Brand); }
            set { SetValue(() => Brand, value); }
        }
        public string Level
        {
            get { return GetValue(() => Level); }
            set { SetValue(() => Level, value); }
        }

        public string DliveryPlace
        {
            get { return GetValue(() => DliveryPlace); }
            set { SetValue(() => DliveryPlace, value); }
        }

        public string Warehouse
        {
            get { return GetValue(() => Warehouse); }
            set { SetValue(() => Warehouse, value); }
        }

        public string Company
        {
            get { return GetValue(() => Company); }
            set { SetValue(() => Company, value); }
        }

        public string DeliveryDate
        {
            get { return GetValue(() => DeliveryDate); }
            set { SetValue(() => DeliveryDate, value); }
        }

        #endregion

        /// <summary>
        /// 订阅产品，订阅推送
        /// </summary>
        /// <param name="stock"></param>
        private void SubscribedStock(Stock stock)
        {
            // The quote type code is cut at its first dot, and that leading segment is the key for
            // looking up the market number. For example, a value with no dot uses the whole
            // string.
            string hqCode = stock.HqTypeCode.Split('.').First();
            // SpotOnApushData is registered as the callback. CancelSubscribedStock passes the same
            // method so the matching registration can be removed.
            H5ServiceCaller.AddSpotSubOne(H5CommonData.MicMarketNoDic[hqCode], stock.ProdCode, SpotOnApushData);
        }

        private void SpotOnApushData(Hundsun.Framework.H5Common.SpotData spotData)
        {
            Stock newStock = null;
            // Pushes for a quote type with no cached snapshot list are ignored.
            if (!SnapShotCaches.Instance.m_snapshotList.ContainsKey(spotData.HqTypeCode))
            {
                return;
            }
            // Linear search of the cached list for the pushed product. The cached Stock object is
            // updated in place, so other holders of that instance see the new values too.
            foreach (Stock stock in SnapShotCaches.Instance.m_snapshotList[spotData.HqTypeCode])
            {
                if (stock.ProdCode == spotData.ProdCode)
                {
                    newStock = stock;
                    break;
                }
            }
            if (newStock != null && newStock.ProdCode == spotData.ProdCode)
            {
                // The cache is copied first, so that setPrice below reads the pushed LastPx rather
                // than the previous one.
                SnapShotCaches.Instance.copy(newStock, spotData);
                updateTransactionAndFiveQuotation(spotData);
                if (IsPriceFollow == 1 && newStock.ProdCode == StockCode)
                {
                    setPrice(newStock);
                }
            }
        }
        /// <summary>
        /// 取消订阅产品
        /// </summary>
        /// <param name="stock"></param>
        private void CancelSubscribedStock(Stock stock)
        {
            // The market lookup must match SubscribedStock's exactly, since the cancel is keyed by
            // market number, code and callback.
            string hqCode = stock.HqTypeCode.Split('.').First();
            H5ServiceCaller.CancelSpotSubOne(H5CommonData.MicMarketNoDic[hqCode], stock.ProdCode, SpotOnApushData);
        }

        #region IExport2FileWithName实现
        /// <summary>
        /// 执行导出函数
        /// </summary>
        /// <param name="file">导出后的文件全路径</param>
        /// <param name="result">结果返回</param>
        /// <returns></returns>
        public virtual bool Export2Excel(String file, out String result)
        {
            // The out parameter must be assigned before returning. The base class reports failure
            // with an empty message, and subclasses override this to export.
            result = String.Empty;
            return false;
        }

        /// <summary>
        /// 是否允许导出
        /// </summary>
        /// <returns></returns>
        public virtual bool CanExport()
        {
            // Export stays disabled unless a subclass overrides this.
            return false;
        }

        /// <summary>
        /// 用于前台菜单展示
        /// </summary>
        /// <returns></returns>
        public virtual string GetUseFor()
        {
            // An empty label by default; subclasses supply the menu text.
            return String.Empty;
        }

        /// <summary>
        /// 用于导出文件默认命名
        /// </summary>
        /// <returns></returns>
        public virtual string FileDefaulName()
        {
            // An empty default file name; subclasses supply a name when they enable export.
            return String.Empty;
        }
        #endregion
    }
}
