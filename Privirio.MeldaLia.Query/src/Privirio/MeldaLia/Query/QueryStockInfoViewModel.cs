/*
 * Looks up product details for the user and for a trade counterparty through one stock query,
 * telling the two apart only by the callback each passes. The user's reply is parsed in full on a
 * background task, then replaces LstStockInfo and is shared through LocalData. The counterparty
 * reply keeps only code and name. It is marshalled to the UI thread, where it refills
 * LstStockInfoFar in place and preselects the first entry as StockFarItem. Assigning StockInfoFar
 * calls the getEnabledAmount hook. QueryInfo does nothing, so a base-class query leaves both lists
 * as they are.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using COM.Interface;
using COM.Model;
using COM.XmlOperate;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.T2;
using HSUCF.Communication;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;

namespace Privirio.MeldaLia.Query
{
    public class QueryStockInfoViewModel : QueryBase
    {
        /// <summary>
        /// 库存记录
        /// </summary>
        public ObservableCollection<StockInfoModel> LstStockInfo
        {
            get { return GetValue(() => LstStockInfo); }
            set { SetValue(() => LstStockInfo, value); }
        }

        public int StockFarIndex
        {
            get { return GetValue(() => StockFarIndex); }
            set { SetValue(() => StockFarIndex, value); }
        }

        public StockInfoModel StockFarItem
        {
            get { return GetValue(() => StockFarItem); }
            set { SetValue(() => StockFarItem, value); }
        }

        public string StockInfoFar
        {
            get { return GetValue(() => StockInfoFar); }
            set
            {
                SetValue(() => StockInfoFar, value);
                // The hook runs on every assignment through this setter, after SetValue, so a
                // listener reads the new value.
                if (getEnabledAmount != null)
                    getEnabledAmount();
            }
        }
        /// <summary>
        /// A public field holding one delegate: assigning it replaces any earlier listener, and
        /// while it is null the setter calls nothing.
        /// </summary>
        public getEnabledAmountDelegate getEnabledAmount;

        /// <summary>
        /// 库存记录
        /// </summary>
        public ObservableCollection<StockInfoModel> LstStockInfoFar
        {
            get { return GetValue(() => LstStockInfoFar); }
            set { SetValue(() => LstStockInfoFar, value); }
        }


        public QueryStockInfoViewModel(int id, string name)
            : base(id, name)
        {
            // This collection is created once. The counterparty callback only clears and refills
            // it, so views bound to this instance stay attached. LstStockInfo, by contrast, is
            // replaced with a new collection on each reply.
            LstStockInfoFar = new ObservableCollection<StockInfoModel>();
        }

        protected override void QueryInfo()
        {


        }

        /// <summary>
        /// 查询买卖方库存信息
        /// </summary>
        public void GetStockInfo(string stockCode, string userId, int actionIn)
        {
            // Same query as GetStockInfoFar with an empty third argument; only the callback
            // differs, which decides how the reply is parsed and stored.
            T2Service.QueryStockInfo(stockCode, userId, "", actionIn, OnReturnStockInfoTableDelegate);
        }

        /// <summary>
        /// 查询买卖方库存信息
        /// </summary>
        public void GetStockInfoFar(string stockCode, string userId, int actionIn)
        {
            T2Service.QueryStockInfo(stockCode, userId, "", actionIn, OnReturnStockInfoTableDelegate_Far);
            // The log entry is written as soon as the request is sent, before any reply.
            UcfContext.LogInfo(string.Format("查询交易对手X[{0}]库存信息", stockCode));
        }

        private void OnReturnStockInfoTableDelegate(IT2ESBMessage message, DataTable dataTable)
        {
            // Parsing runs on a pool task. GetStockInfoByDataTable catches its own exceptions, so
            // a.Result holds a list, possibly partial, rather than throwing.
            Task.Factory.StartNew(() => GetStockInfoByDataTable(dataTable))
                .ContinueWith(a =>
                {
                    LstStockInfo = a.Result;
                    // The same collection reference is stored in LocalData, so other code reading
                    // it sees this reply.
                    LocalData.LstStockInfo = LstStockInfo;
                });
        }

        private void OnReturnStockInfoTableDelegate_Far(IT2ESBMessage message, DataTable dataTable)
        {
            Task.Factory.StartNew(() => GetStockInfoByDataTable_Far(dataTable)).ContinueWith(a =>
            {
                // Invoke runs the refill synchronously on the dispatcher thread, which WPF
                // requires for changes to a bound ObservableCollection.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    LstStockInfoFar.Clear();
                    foreach (var item in a.Result)
                    {
                        LstStockInfoFar.Add(item);
                    }
                    // With three rows, the first is preselected; with none, StockFarItem is
                    // cleared so no earlier counterparty product stays selected.
                    if (LstStockInfoFar.Count == 0)
                    {
                        StockFarItem = null;
                    }
                    else
                    {
                        StockFarItem = LstStockInfoFar[0];
                    }
                }));
            });
        }

        /// <summary>
        /// Reads only code and name and has no exception handling. A null table gives an empty
        /// list, so the caller sets StockFarItem to null.
        /// </summary>
        private ObservableCollection<StockInfoModel> GetStockInfoByDataTable_Far(DataTable dataTable)
        {
            ObservableCollection<StockInfoModel> lst = new ObservableCollection<StockInfoModel>();
            if (dataTable != null)
            {
                foreach (DataRow dr in dataTable.Rows)
                {
                    StockInfoModel model = new StockInfoModel();
                    model.StockCode = FormatterHelper.GetColStringValue(dataTable, dr, T2FieldName.StockCode);

                    model.StockName = FormatterHelper.GetColStringValue(dataTable, dr, T2FieldName.StockName);
                    lst.Add(model);
                    UcfContext.LogInfo(string.Format("交易对手X:[{0}]", FormatterHelper.GetColStringValue(dataTable, dr, T2FieldName.StockCode)));
                }
            }
            return lst;
        }
        private ObservableCollection<StockInfoModel> GetStockInfoByDataTable(DataTable dataTable)
        {
            ObservableCollection<StockInfoModel> lst = new ObservableCollection<StockInfoModel>();
            if (dataTable != null)
            {
                int i = 0;

                // The try wraps the whole loop, so a failure on one row stops parsing. It logs the
                // message and returns the rows added before it; a failure on the third row returns
                // two models.
                try
                {
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        i++;
                        StockInfoModel model = new StockInfoModel();
                        model.StockCode = FormatterHelper.GetColStringValue(dataTable, dr, T2FieldName.StockCode);
                        model.GoodType = FormatterHelper.GetColStringValue(dataTable, dr, T2FieldName.GoodType);
                        model.StockName = FormatterHelper.GetColStringValue(dataTable, dr, T2FieldName.StockName);
                        model.MarketId = FormatterHelper.GetColStringValue(dataTable, dr, T2FieldName.MarketId);
                        // Limit, step, unit and price-limit columns are read as decimals, while
                        // code, type, name and market stay strings.
                        model.MinLimitAmount = FormatterHelper.GetColDecimalValue(dataTable, dr, T2FieldName.MinLimitAmount);
                        model.PriceStep = FormatterHelper.GetColDecimalValue(dataTable, dr, T2FieldName.PriceStep);
                        model.ExchangeUnit = FormatterHelper.GetColDecimalValue(dataTable, dr, T2FieldName.ExchangeUnit);
                        model.UpLimitPrice = FormatterHelper.GetColDecimalValue(dataTable, dr, T2FieldName.UpLimitPrice);
                        model.DownLimitPrice = FormatterHelper.GetColDecimalValue(dataTable, dr, T2FieldName.DownLimitPrice);

                        lst.Add(model);

                    }
                }
                catch (Exception ex)
                {
                    UcfContext.LogInfo(string.Format("查询库存信息本地列表出错：[{0}]", ex.Message));
                }
            }
            return lst;
        }
    }
}
