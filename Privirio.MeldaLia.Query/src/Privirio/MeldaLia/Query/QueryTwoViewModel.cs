/*
 * Runs one trading query screen with two paged grids, one for the buy side and one for the sell
 * side, plus a summary bar of four totals. QueryInfo reads the saved filter into shared condition
 * strings. It then picks by function ID a summary request plus one paged request per side, or
 * falls back to a single request whose reply CallbackBuy splits into the two grids with a
 * caller-supplied predicate. Every reply arrives in a callback: grid collections are changed on
 * the UI dispatcher, and totals reach listeners through ActRefreshSummary. Paging state must be
 * set before a query because request offsets are computed from it, which LoadPage does, and Excel
 * export writes the last unsplit list from CallbackBuy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.T2;
using HSUCF.Communication;
using HSUCF.WPF.Core;
using COM.T2;
using System.Windows.Media;
using COM.Model;
using COM.Interface;
using COM.XmlOperate;
using H5SDK.Connection;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// Screen model for the paging, trade-button, filter, export and delayed-load contracts;
    /// funcID, dgvName, Adapter, fitlerValue, LstBuyData, LstSellData and SelectAll are not
    /// declared here and come from QueryBase.
    /// </summary>
    public class QueryTwoViewModel : QueryBase, IDelayPage, ITradeFunc, IFilter, IEPage, IDelayLoad, IExport2FileWithName, IExport2File
    {
        //初始化查询基础
        /// <summary>
        /// 查看权控制key
        /// </summary>
        protected string m_funcName;
        /// <summary>
        /// Column key resolved with Adapter.IndexOf in CallbackBuy; the value in that column of
        /// each row decides which grid the row goes to.
        /// </summary>
        private string m_funcRightKey;
        /// <summary>
        /// Predicate applied to the text of that column: true sends the row to the buy grid, false
        /// to the sell grid. It is called only when the column exists.
        /// </summary>
        private Func<string, bool> m_funcRight; //权限判断
        /// <summary>
        /// Full, unsplit row list from the latest CallbackBuy reply, kept for export; only
        /// CallbackBuy assigns it, so the paged per-side queries never change it.
        /// </summary>
        private List<DatagridViewModel> m_lstAllData;
        /// <summary>
        /// Optional row colouring passed to Adapter.GetList together with m_colorkey; when null,
        /// CallbackBuy converts rows without colour.
        /// </summary>
        private Func<object, Brush> m_colorfunction = null;
        private string m_colorkey = "";
        private uint FuncId;

        /// <summary>
        /// Summary totals: plain buy, plain sell, transfer buy and transfer sell. Each summary
        /// callback and CallbackBuy resets them to zero before filling them, and refreshSummary
        /// sends them in this order.
        /// </summary>
        public decimal buyAmount = 0m;
        public decimal sellAmount = 0m;
        public decimal transBuyAmount = 0m;
        public decimal transSellAmount = 0m;



        /// <summary>
        /// Stores the function name, split key, predicate and optional colouring, and offers the
        /// page sizes the pagers can pick from; funcId and dgName go to the base class, which keeps
        /// the function ID that QueryInfo routes on.
        /// </summary>
        public QueryTwoViewModel(int funcId, string dgName, string funcName, string key, Func<string, bool> funcRight, Func<object, Brush> color = null, string colorKey = "")
            : base(funcId, dgName)
        {
            m_funcName = funcName;
            m_funcRightKey = key;
            m_funcRight = funcRight;

            this.m_colorfunction = color;
            this.m_colorkey = colorKey;
            PageSizeItems = new uint[] { 10, 20, 30, 50, 80, 100, 200, 500 };
        }

        /// <summary>
        /// Lets a subclass change the colouring after construction; it affects only the next
        /// CallbackBuy conversion, not rows already shown, and calling it with no arguments turns
        /// colouring off.
        /// </summary>
        protected void SetColorer(Func<object, Brush> color = null, string colorKey = "")
        {

            this.m_colorfunction = color;
            this.m_colorkey = colorKey;
        }

        #region 窗口属性

        #region 分页
        /// <summary>
        /// Page size choices; the buy and sell pagers pick from the same list.
        /// </summary>
        public uint[] PageSizeItems
        {
            get { return GetValue(() => PageSizeItems); }
            set { SetValue(() => PageSizeItems, value); }
        }

        /// <summary>
        /// One-based page index of the buy grid. Requests start at (PageIndex - 1) * PageSize, so
        /// page 3 with 20 rows starts at row 40.
        /// </summary>
        public int PageIndex
        {
            get
            {
                return GetValue(() => PageIndex);
            }
            set
            {
                SetValue(() => PageIndex, value);
            }
        }

        public int PageCount
        {
            get
            {
                return GetValue(() => PageCount);
            }
            set
            {
                SetValue(() => PageCount, value);
            }
        }

        /// <summary>
        /// Number of buy-side records, set by the summary callbacks from the reply's Total or
        /// BuyCount field.
        /// </summary>
        public int RecordCount
        {
            get { return GetValue(() => RecordCount); }
            set { SetValue(() => RecordCount, value); }
        }

        /// <summary>
        /// Rows per buy page; sent as the request row count and used in the offset.
        /// </summary>
        public uint PageSize
        {
            get { return GetValue(() => PageSize); }
            set { SetValue(() => PageSize, value); }
        }
        /// <summary>
        /// Sell-side twin of PageIndex. The sell grid pages on its own, so its offset is
        /// (SellPageIndex - 1) * SellPageSize.
        /// </summary>
        public int SellPageIndex
        {
            get
            {
                return GetValue(() => SellPageIndex);
            }
            set
            {
                SetValue(() => SellPageIndex, value);
            }
        }

        public int SellPageCount
        {
            get
            {
                return GetValue(() => SellPageCount);
            }
            set
            {
                SetValue(() => SellPageCount, value);
            }
        }

        /// <summary>
        /// Sell-side record count, filled from the SellCount field of each summary reply.
        /// </summary>
        public int SellRecordCount
        {
            get { return GetValue(() => SellRecordCount); }
            set { SetValue(() => SellRecordCount, value); }
        }

        public uint SellPageSize
        {
            get { return GetValue(() => SellPageSize); }
            set { SetValue(() => SellPageSize, value); }
        }

        /// <summary>
        /// Resets both pagers to page 1 with 20 rows and zero counts, then queries. The values must
        /// be set before Refresh because every request reads them; page 1 with 20 rows gives offset
        /// 0 on both sides.
        /// </summary>
        public void LoadPage()
        {
            PageSize = 20;
            RecordCount = 0;
            SellPageSize = 20;
            SellRecordCount = 0;
            PageIndex = 1;
            SellPageIndex = 1;
            Refresh();
        }

        /// <summary>
        /// Re-runs the current query with the saved filter and the current pages.
        /// </summary>
        public void Refresh()
        {
            QueryInfo();
        }

        /// <summary>
        /// Drops both grids when the page unloads; the next query builds new collections when it
        /// finds them null.
        /// </summary>
        public void UnLoadPage()
        {
            LstBuyData = LstSellData = null;
        }


        #endregion
        #endregion


        /// <summary>
        /// Virtual so a subclass can turn the filter off; here filtering is always on.
        /// </summary>
        public virtual bool CanFilter()
        {
            return true;
        }

        /// <summary>
        /// Returns the filter fields this screen offers, as built by the base class.
        /// </summary>
        public Dictionary<string, string> GetFilters()
        {
            return GetFilterInternal();
        }

        /// <summary>
        /// 筛选框的值
        /// </summary>
        /// <param name="dic"></param>
        public void SetFilterValue(Dictionary<string, string> dic)
        {
            // Only stored here; QueryInfo reads the PlanNo and StrategyOrDealCode entries on the
            // next query.
            fitlerValue = dic;
        }

        /// <summary>
        /// Exposes the column adapter that turns reply tables into grid rows and resolves column
        /// keys to indexes.
        /// </summary>
        public object GetAdapter()
        {
            return Adapter;
        }

        /// <summary>
        /// Every extra button just re-runs the query; the button ID is not used.
        /// </summary>
        public void ButtonClick(int buttonID)
        {
            QueryInfo();
        }

        /// <summary>
        /// Filter values shared by all request methods. qryCondition carries the PlanNo entry and
        /// is sent by every query; qryStrategy carries StrategyOrDealCode and is sent only by the
        /// position-detail requests.
        /// </summary>
        string qryCondition = "";
        string qryStrategy = "";
        /// <summary>
        /// 查询请求
        /// </summary>
        protected override void QueryInfo()
        {
            // With a filter set, each value is replaced only when its key is present, so a missing
            // key keeps the previous value; with no filter both are cleared.
            if (fitlerValue != null)
            {
                if (fitlerValue.ContainsKey(QueryFilterKey.PlanNo))
                {
                    qryCondition = fitlerValue[QueryFilterKey.PlanNo].ToString();
                }
                if (fitlerValue.ContainsKey(QueryFilterKey.StrategyOrDealCode))
                {
                    qryStrategy = fitlerValue[QueryFilterKey.StrategyOrDealCode].ToString();
                }
            }
            else
            {
                qryCondition = "";
                qryStrategy = "";
            }
            // Five function IDs each get their own summary request plus one paged request per
            // side. The summary call is made first, but neither call waits for the other, and each
            // reply updates its own state. Any other ID falls through to a single request answered
            // by CallbackBuy.
            if (funcID == T2FuncConts.IDQueryDeal)
            {
                GetDealDetailSummery();
                QueryDealDetail();
            }
            else if (funcID == T2FunctionID.PlanDetailQuery)
            {
                GetHoldlDetailSummery();
                QueryHoldDetail();
            }
            else if (funcID == T2FunctionID.ArbitrageDealDetailQuery)
            {
                // Arbitrage deal detail calls RefreshAbrBuy and RefreshAbrSell directly, the same
                // pair that QueryAbrDealDetail wraps.
                GetAbrDealDetailSummery();
                RefreshAbrBuy();
                RefreshAbrSell();
            }
            else if (funcID == T2FunctionID.ArbitragePlanDetailQuery)
            {
                GetAbrPlanDetailSummery();
                QueryAbrPlanDetail();
            }
            else if (funcID == 305643)
            {
                // 305643 uses the split-detail pair; CallbackBuy also resets the select-all boxes
                // for this ID.
                GetAbrSplitDetailSummery();
                RefreshAbrSplitBuy();
                RefreshAbrSplitSell();
            }
            else if (!SendT2Msg.AsyncSendT2Adapter(funcID, m_funcName, this, CallbackBuy))
            {
                // If the generic request cannot be sent, both grids are cleared so old rows are
                // not shown, and zero totals are reported.
                LstBuyData = LstSellData = null;
                buyAmount = 0;
                sellAmount = 0;
                transBuyAmount = 0;
                transSellAmount = 0;
                refreshSummary();
            }
        }

        /// <summary>
        /// Raised with the buy, sell, transfer buy and transfer sell totals, in that order, after a
        /// callback finishes computing them.
        /// </summary>
        public event Action<decimal, decimal, decimal, decimal> ActRefreshSummary;

        /// <summary>
        /// Pushes the current four totals to listeners; does nothing when nobody has subscribed.
        /// </summary>
        public void refreshSummary()
        {
            if (ActRefreshSummary != null)
            {
                ActRefreshSummary(buyAmount, sellAmount, transBuyAmount, transSellAmount);
            }
        }
        /// <summary>
        /// Handles the reply to the generic request. It builds a table, converts it to rows, splits
        /// the rows into the buy and sell grids with m_funcRight, keeps the full list for export,
        /// and recomputes the totals for the function ID. It is virtual so a subclass can replace
        /// this handling.
        /// </summary>
        protected virtual void CallbackBuy(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // While the screen is hidden the reply is dropped entirely, so grids, the export list
            // and the totals keep their old values. bolcansee starts false, so SetCanSee(true)
            // must come first.
            if (!bolcansee)
            {
                return;
            }
            List<DatagridViewModel> listdata = null;
            // A null table also returns early and leaves everything unchanged instead of clearing
            // it.
            if (dataTable == null)
            {
                return;
            }
            DataTable resultDataTable = new DataTable();
            // For these function IDs the raw reply is rebuilt into a record table by
            // T2Service.RecordListDt before conversion; all other IDs use the reply table as it
            // came.
            if (esbmsg.FunctionID == T2FunctionID.PlanDetailQuery || esbmsg.FunctionID == T2FunctionID.ArbitrageDealSummaryQuery
                || esbmsg.FunctionID == T2FunctionID.ArbitrageDealDetailQuery || esbmsg.FunctionID == T2FunctionID.ArbitragePlanSummaryQuery
                || esbmsg.FunctionID == T2FunctionID.ArbitragePlanDetailQuery || esbmsg.FunctionID == T2FunctionID.ArbitrageHoldSummaryQuery
                || esbmsg.FunctionID == T2FunctionID.ArbitrageDealQuery)
            {
                resultDataTable = T2Service.RecordListDt(esbmsg.FunctionID, dataTable);
            }
            else
            {
                // For 305640 a column is appended before conversion that joins the variety code
                // and contract code with a slash, so a row holding X and Y shows X/Y. The reply
                // table itself is changed.
                if (esbmsg.FunctionID == T2FuncConts.IDArbitrageOrder)
                {
                    //个数为品种合约的拼接
                    DataColumn dataColumn = new DataColumn("Dynamic_VarietyCode_Contract_code", typeof(string));
                    dataTable.Columns.Add(dataColumn);
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        string varietyCodeone = dataTable.Rows[i]["Dynamic_VarietyCode"].ToString();
                        string contractCode = dataTable.Rows[i]["Dynamic_Contract_Code"].ToString();
                        dataTable.Rows[i]["Dynamic_VarietyCode_Contract_code"] = varietyCodeone + "/" + contractCode;
                    }
                }
                resultDataTable = dataTable;
            }

            // The colouring overload is used only when a colouring function was given.
            if (this.m_colorfunction == null)
            {
                listdata = Adapter.GetList(resultDataTable);
            }
            else
            {
                listdata = Adapter.GetList(resultDataTable, m_colorfunction, m_colorkey);
            }
            // Stored before any check, so an empty or null result makes CanExport return false.
            m_lstAllData = listdata;
            if (listdata != null && listdata.Count > 0)
            {

                // Both side lists are filled here, before the UI call, and only handed to the
                // bound grids inside the queued dispatcher action.
                ObservableCollection<DatagridViewModel> lstbuy = new ObservableCollection<DatagridViewModel>(), lstSell = new ObservableCollection<DatagridViewModel>();
                // If the split column is missing the index is -1. No rows are sorted and the grids
                // are not touched, and the totals below are then computed over two empty lists and
                // come out zero.
                int index = Adapter.IndexOf(m_funcRightKey);
                if (index > -1)
                {
                    foreach (var temp in listdata)
                    {
                        // The column value is turned into text before the predicate sees it; rows
                        // for which it returns false go to the sell grid.
                        if (m_funcRight(temp.DatagridColFileds[index].ToString()))
                        {
                            lstbuy.Add(temp);
                        }
                        else
                        {

                            lstSell.Add(temp);
                        }
                    }

                    // The bound collections are changed on the UI dispatcher. Each existing
                    // collection is cleared and refilled rather than replaced, so a grid bound to
                    // it keeps the same instance; a new one is made only when the property is
                    // null.
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (lstbuy == null)
                        {
                            lstbuy = new ObservableCollection<DatagridViewModel>();
                        }
                        if (this.LstBuyData == null)
                        {
                            this.LstBuyData = new ObservableCollection<DatagridViewModel>();
                        }
                        if (this.LstBuyData.Count > 0)
                        {
                            this.LstBuyData.Clear();
                        }
                        foreach (var data in lstbuy)
                        {
                            this.LstBuyData.Add(data);
                        }
                        if (lstSell == null)
                        {
                            lstSell = new ObservableCollection<DatagridViewModel>();
                        }
                        if (this.LstSellData == null)
                        {
                            this.LstSellData = new ObservableCollection<DatagridViewModel>();
                        }
                        if (this.LstSellData.Count > 0)
                        {
                            this.LstSellData.Clear();
                        }
                        foreach (var data in lstSell)
                        {
                            this.LstSellData.Add(data);
                        }

                    }));
                }
                // For 305643, column 0 of each row holds the selection flag. After a refresh every
                // flag is set to false and both select-all switches are turned off. Errors here
                // are only logged, so the totals below are still computed.
                try
                {
                    //刷新列表则全选状态取消
                    if (esbmsg.FunctionID == 305643)
                    {
                        if (LstBuyData != null)
                        {
                            for (int i = 0; i <= this.LstBuyData.Count - 1; i++)
                            {
                                LstBuyData[i].DatagridColFileds[0].Field = false;
                            }
                        }
                        if (LstSellData != null)
                        {
                            for (int i = 0; i <= this.LstSellData.Count - 1; i++)
                            {
                                LstSellData[i].DatagridColFileds[0].Field = false;
                            }
                        }
                        // These setters call SelectAll only when the value actually changes.
                        IsSelectAllBuy = false;
                        IsSelectAllSell = false;
                    }
                }
                catch (Exception ex)
                {
                    UcfContext.LogInfo(ex.Message);
                }
                // Totals always start at zero and are rebuilt only from the rows of this reply,
                // that is, from the current page of each side.
                buyAmount = 0;
                sellAmount = 0;
                transBuyAmount = 0;
                transSellAmount = 0;
                // Summary queries: the buy total sums HoldAmount over buy rows and the sell total
                // sums RestAmount over sell rows; transfer totals stay zero.
                if (esbmsg.FunctionID == T2FunctionID.PlanSummaryQuery || esbmsg.FunctionID == T2FunctionID.HoldSummaryQuery)
                {
                    if (lstbuy != null)
                    {
                        foreach (DatagridViewModel item in lstbuy)
                        {
                            this.buyAmount += Convert.ToDecimal(item.DatagridColFileds[Adapter.IndexOf("HoldAmount")].Field);
                        }
                    }
                    if (lstSell != null)
                    {
                        foreach (DatagridViewModel item in lstSell)
                        {
                            this.sellAmount += Convert.ToDecimal(item.DatagridColFileds[Adapter.IndexOf("RestAmount")].Field);
                        }
                    }
                }
                // Plan detail: both sides sum their Num column, and transfer totals stay zero.
                if (esbmsg.FunctionID == T2FunctionID.PlanDetailQuery)
                {
                    buyAmount = 0;
                    sellAmount = 0;
                    transBuyAmount = 0;
                    transSellAmount = 0;
                    if (lstbuy != null)
                    {
                        foreach (DatagridViewModel item in lstbuy)
                        {
                            buyAmount += Convert.ToDecimal(item.DatagridColFileds[Adapter.IndexOf("Num")].Field);
                        }
                    }
                    if (lstSell != null)
                    {
                        foreach (DatagridViewModel item in lstSell)
                        {
                            sellAmount += Convert.ToDecimal(item.DatagridColFileds[Adapter.IndexOf("Num")].Field);
                        }
                    } 
                }
                // This branch checks the screen's funcID, not the reply's ID. Each row's Qty goes
                // to the transfer total when its Transfer column is the text "1" and to the plain
                // total otherwise. For example, buy rows with Qty 5 (Transfer 1) and Qty 3
                // (Transfer 0) give transBuyAmount 5 and buyAmount 3.
                if (funcID == T2FuncConts.IDQueryDeal)
                {

                    if (lstbuy != null)
                    {
                        foreach (DatagridViewModel item in lstbuy)
                        {
                            if (Convert.ToString(item.DatagridColFileds[Adapter.IndexOf("Transfer")].Field) == "1")
                            {
                                transBuyAmount += Convert.ToDecimal(item.DatagridColFileds[Adapter.IndexOf("Qty")].Field);
                            }
                            else
                            {
                                buyAmount += Convert.ToDecimal(item.DatagridColFileds[Adapter.IndexOf("Qty")].Field);
                            }
                           
                        }
                    }
                    if (lstSell != null)
                    {
                        foreach (DatagridViewModel item in lstSell)
                        {
                            if (Convert.ToString(item.DatagridColFileds[Adapter.IndexOf("Transfer")].Field) == "1")
                            {
                                transSellAmount += Convert.ToDecimal(item.DatagridColFileds[Adapter.IndexOf("Qty")].Field);
                            }
                            else
                            {
                                sellAmount += Convert.ToDecimal(item.DatagridColFileds[Adapter.IndexOf("Qty")].Field);
                            }
                        }
                    }
                }
                // Listeners are told once, after all totals for this reply are final.
                refreshSummary();
            }
            else
            {
                // No rows: both grids are cleared and zero totals are pushed, so the summary bar
                // does not keep showing the previous result.
                LstSellData = LstBuyData = null;
                buyAmount = 0;
                sellAmount = 0;
                transBuyAmount = 0;
                transSellAmount = 0;
                refreshSummary();
            }
        }

        #region 套利成交明细查询
        /// <summary>
        /// Requests both sides of the arbitrage deal detail; each side pages with its own index and
        /// size.
        /// </summary>
        public void QueryAbrDealDetail()
        {
            RefreshAbrBuy();
            RefreshAbrSell();
        }
        //卖
        public void RefreshAbrSell()
        {
            // The sell-side request sends isOpen "1" and uses the sell pager. For example,
            // SellPageIndex 2 with SellPageSize 50 asks for 50 rows starting at offset 50.
            string isOpen = "1";
           
            UcfContext.LogInfo("SellPageIndex=" + SellPageIndex);
            T2Service.QueryAbrDealDetail(isOpen, SellPageSize, qryCondition, (SellPageIndex - 1) * (int)SellPageSize,
                                           (esbmsg, dataTable) =>
                                           {
                                               DataTable sellData = new DataTable();
                                              
                                               List<DatagridViewModel> lstSell;
                                               // A null or empty reply returns without touching the
                                               // grid, so the previous page stays on screen.
                                               if (dataTable == null || dataTable.Rows.Count == 0) return;
                                               // The records arrive packed in the first cell of the
                                               // first reply row, and T2Operate.GetDtFromByteArray
                                               // unpacks that cell into a table.
                                               sellData = T2Operate.GetDtFromByteArray(dataTable.Rows[0][0]);

                                               if (sellData != null && sellData.Rows.Count > 0)
                                               {
                                                   // Rows are converted on the dispatcher after the
                                                   // grid is cleared, so if GetList returns null the
                                                   // grid ends up empty instead of keeping old rows.
                                                   Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                   {
                                                       if (LstSellData == null)
                                                       {
                                                           LstSellData = new ObservableCollection<DatagridViewModel>();
                                                       }
                                                       if (LstSellData.Count > 0)
                                                       {
                                                           LstSellData.Clear();
                                                       }
                                                       lstSell = Adapter.GetList(sellData);
                                                       if (lstSell == null)
                                                       {
                                                           return;
                                                       }
                                                       foreach (var data in lstSell)
                                                       {
                                                           LstSellData.Add(data);
                                                       }
                                                   }));
                                               }
                                               else
                                               {
                                                   // An unpacked table with no rows sets the grid to
                                                   // null, unlike a wholly empty reply, which leaves
                                                   // the grid as it was.
                                                   LstSellData = null;
                                               }
                                           });
        }
        public void RefreshAbrBuy()
        {
            UcfContext.LogInfo("trace:err fuck003");
            // Buy side: mirrors RefreshAbrSell with isOpen "0" and the buy pager, so PageIndex 1
            // with PageSize 20 asks for 20 rows from offset 0.
            string isOpen = "0";
            

            UcfContext.LogInfo("PageIndex=" + PageIndex);
            T2Service.QueryAbrDealDetail(isOpen, PageSize, qryCondition, (PageIndex - 1) * (int)PageSize,
                                           (esbmsg, dataTable) =>
                                           {
                                               UcfContext.LogInfo("trace:err begin");
                                               DataTable buyData = new DataTable();
                                               
                                               List<DatagridViewModel> lstbuy;
                                               if (dataTable == null || dataTable.Rows.Count == 0) return;
                                               buyData = T2Operate.GetDtFromByteArray(dataTable.Rows[0][0]);

                                               if (buyData != null && buyData.Rows.Count > 0)
                                               {
                                                   Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                   {
                                                       if (LstBuyData == null)
                                                       {
                                                           LstBuyData = new ObservableCollection<DatagridViewModel>();
                                                       }
                                                       if (LstBuyData.Count > 0)
                                                       {
                                                           LstBuyData.Clear();
                                                       }
                                                       lstbuy = Adapter.GetList(buyData);
                                                       if (lstbuy == null)
                                                       {
                                                           return;
                                                       }
                                                       foreach (var data in lstbuy)
                                                       {
                                                           LstBuyData.Add(data);
                                                       }
                                                      
                                                   }));
                                               }
                                               else
                                               {
                                                   LstBuyData = null;
                                               }
                                           });
        }
        /// <summary>
        /// Requests the record counts for the arbitrage deal detail pagers. The four totals are
        /// zeroed here but not sent, because this callback never calls refreshSummary.
        /// </summary>
        public void GetAbrDealDetailSummery()
        {
            UcfContext.LogInfo("begin");
            T2Service.QueryAbrDealDetailSummery(qryCondition,
                                               (esbmsg, dataTable) =>
                                               {
                                                   UcfContext.LogInfo("end");
                                                   transSellAmount = 0;
                                                   sellAmount = 0;
                                                   transBuyAmount = 0;
                                                   buyAmount = 0;
                                                   if (dataTable == null)
                                                   {
                                                       return;
                                                   }
                                                   try
                                                   {
                                                       DataTable allData = new DataTable();
                                                       if (dataTable == null || dataTable.Rows.Count == 0) return;
                                                       // The counts arrive packed in the first cell, like
                                                       // the page replies. Total fills RecordCount and
                                                       // SellCount fills SellRecordCount; a conversion
                                                       // error is logged and leaves the counts as they
                                                       // were.
                                                       allData = T2Operate.GetDtFromByteArray(dataTable.Rows[0][0]);
                                                       if (allData != null && allData.Rows.Count > 0)
                                                       {
                                                           RecordCount = Convert.ToInt32(allData.Rows[0]["Total"]);
                                                           SellRecordCount = Convert.ToInt32(allData.Rows[0]["SellCount"]);
                                                          
                                                       }
                                                   }
                                                   catch (Exception ex)
                                                   {
                                                       UcfContext.LogInfo(ex.Message);
                                                   }


                                               });
        }
        #endregion

        #region 套利组合持仓明细查询
        /// <summary>
        /// Arbitrage plan detail pair; same flow as the deal detail, but the request goes through
        /// T2Service.QueryAbrPlanDetail.
        /// </summary>
        public void QueryAbrPlanDetail()
        {
            RefreshAbrPlanBuy();
            RefreshAbrPlanSell();
        }
        //卖
        public void RefreshAbrPlanSell()
        {
            // Sell side with isOpen "1" and the sell pager. It unpacks the first cell and follows
            // the same empty-reply rules as RefreshAbrSell.
            string isOpen = "1";
            
            UcfContext.LogInfo("SellPageIndex=" + SellPageIndex);
            T2Service.QueryAbrPlanDetail(isOpen, SellPageSize, qryCondition, (SellPageIndex - 1) * (int)SellPageSize,
                                           (esbmsg, dataTable) =>
                                           {
                                               DataTable sellData = new DataTable();
                                            
                                               List<DatagridViewModel> lstSell;
                                               if (dataTable == null || dataTable.Rows.Count == 0) return;
                                               sellData = T2Operate.GetDtFromByteArray(dataTable.Rows[0][0]);

                                               if (sellData != null && sellData.Rows.Count > 0)
                                               {
                                                   Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                   {
                                                       if (LstSellData == null)
                                                       {
                                                           LstSellData = new ObservableCollection<DatagridViewModel>();
                                                       }
                                                       if (LstSellData.Count > 0)
                                                       {
                                                           LstSellData.Clear();
                                                       }
                                                       lstSell = Adapter.GetList(sellData);
                                                       if (lstSell == null)
                                                       {
                                                           return;
                                                       }
                                                       foreach (var data in lstSell)
                                                       {
                                                           LstSellData.Add(data);
                                                       }
                                                   }));
                                               }
                                               else
                                               {
                                                   LstSellData = null;
                                               }
                                           });
        }
        public void RefreshAbrPlanBuy()
        {
            // Buy side with isOpen "0" and the buy pager, handled like RefreshAbrPlanSell.
            string isOpen = "0";
          
            UcfContext.LogInfo("PageIndex=" + PageIndex);
            T2Service.QueryAbrPlanDetail(isOpen, PageSize, qryCondition, (PageIndex - 1) * (int)PageSize,
                                           (esbmsg, dataTable) =>
                                           {
                                               UcfContext.LogInfo("trace:err begin");
                                               DataTable buyData = new DataTable();
                                              
                                               List<DatagridViewModel> lstbuy;
                                               if (dataTable == null || dataTable.Rows.Count == 0) return;
                                               buyData = T2Operate.GetDtFromByteArray(dataTable.Rows[0][0]);

                                               if (buyData != null && buyData.Rows.Count > 0)
                                               {
                                                   Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                   {
                                                       if (LstBuyData == null)
                                                       {
                                                           LstBuyData = new ObservableCollection<DatagridViewModel>();
                                                       }
                                                       if (LstBuyData.Count > 0)
                                                       {
                                                           LstBuyData.Clear();
                                                       }
                                                       lstbuy = Adapter.GetList(buyData);
                                                       if (lstbuy == null)
                                                       {
                                                           return;
                                                       }
                                                       foreach (var data in lstbuy)
                                                       {
                                                           LstBuyData.Add(data);
                                                       }

                                                   }));
                                               }
                                               else
                                               {
                                                   LstBuyData = null;
                                               }
                                           });
        }
        /// <summary>
        /// Pager counts for the arbitrage plan detail, read from the Total and SellCount fields of
        /// the packed first cell; the totals are zeroed here and not pushed.
        /// </summary>
        public void GetAbrPlanDetailSummery()
        {
            T2Service.QueryAbrPlaDetailSummery(qryCondition,
                                               (esbmsg, dataTable) =>
                                               {
                                                   UcfContext.LogInfo("end");
                                                   transSellAmount = 0;
                                                   sellAmount = 0;
                                                   transBuyAmount = 0;
                                                   buyAmount = 0;
                                                   if (dataTable == null)
                                                   {
                                                       return;
                                                   }
                                                   try
                                                   {
                                                       DataTable allData = new DataTable();
                                                       if (dataTable == null || dataTable.Rows.Count == 0) return;
                                                       allData = T2Operate.GetDtFromByteArray(dataTable.Rows[0][0]);
                                                       if (allData != null && allData.Rows.Count > 0)
                                                       {
                                                           RecordCount = Convert.ToInt32(allData.Rows[0]["Total"]);
                                                           SellRecordCount = Convert.ToInt32(allData.Rows[0]["SellCount"]);
                                                           
                                                       }
                                                   }
                                                   catch (Exception ex)
                                                   {
                                                       UcfContext.LogInfo(ex.Message);
                                                   }


                                               });
        }
        #endregion

        #region 套利拆分明细查询
        /// <summary>
        /// Arbitrage split detail pair, reached from QueryInfo for function ID 305643.
        /// </summary>
        public void QueryAbrSplitDetail()
        {
            RefreshAbrSplitBuy();
            RefreshAbrSplitSell();
        }
        //卖
        public void RefreshAbrSplitSell()
        {
            string isOpen = "1";
           
            UcfContext.LogInfo("SellPageIndex=" + SellPageIndex);
            T2Service.QueryAbrSplitDetail(isOpen, SellPageSize, qryCondition, (SellPageIndex - 1) * (int)SellPageSize,
                                           (esbmsg, dataTable) =>
                                           {
                                               // Unlike the deal and plan detail, this reply is
                                               // converted directly, with no unpacking and no empty
                                               // check. The grid is cleared on every reply, so an
                                               // empty reply leaves an empty grid.
                                               List<DatagridViewModel> lstSell;
                                                   Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                   {
                                                       if (LstSellData == null)
                                                       {
                                                           LstSellData = new ObservableCollection<DatagridViewModel>();
                                                       }
                                                       if (LstSellData.Count > 0)
                                                       {
                                                           LstSellData.Clear();
                                                       }
                                                       lstSell = Adapter.GetList(dataTable);
                                                       if (lstSell == null)
                                                       {
                                                           return;
                                                       }
                                                       foreach (var data in lstSell)
                                                       {
                                                           LstSellData.Add(data);
                                                       }
                                                   }));
                                           });
        }
        public void RefreshAbrSplitBuy()
        {
            // Buy-side twin of RefreshAbrSplitSell, with isOpen "0" and the buy pager.
            string isOpen = "0";
           
            UcfContext.LogInfo("PageIndex=" + PageIndex);
            T2Service.QueryAbrSplitDetail(isOpen, PageSize, qryCondition, (PageIndex - 1) * (int)PageSize,
                                           (esbmsg, dataTable) =>
                                           {
                                               List<DatagridViewModel> lstbuy;
                                                   Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                   {
                                                       if (LstBuyData == null)
                                                       {
                                                           LstBuyData = new ObservableCollection<DatagridViewModel>();
                                                       }
                                                       if (LstBuyData.Count > 0)
                                                       {
                                                           LstBuyData.Clear();
                                                       }
                                                       lstbuy = Adapter.GetList(dataTable);
                                                       if (lstbuy == null)
                                                       {
                                                           return;
                                                       }
                                                       foreach (var data in lstbuy)
                                                       {
                                                           LstBuyData.Add(data);
                                                       }

                                                   }));
                                           });
        }
        /// <summary>
        /// Split detail counts come straight from the reply table: BuyCount fills RecordCount and
        /// SellCount fills SellRecordCount. A reply with no rows leaves the counts unchanged, and
        /// the totals are zeroed without being pushed.
        /// </summary>
        public void GetAbrSplitDetailSummery()
        {
            T2Service.QueryAbrSplitDetailSummery(qryCondition,
                                               (esbmsg, dataTable) =>
                                               {
                                                   transSellAmount = 0;
                                                   sellAmount = 0;
                                                   transBuyAmount = 0;
                                                   buyAmount = 0;
                                                   if (dataTable == null)
                                                   {
                                                       return;
                                                   }
                                                   if (dataTable.Rows.Count > 0)
                                                   {
                                                       RecordCount = Convert.ToInt32(dataTable.Rows[0]["BuyCount"]);
                                                       SellRecordCount = Convert.ToInt32(dataTable.Rows[0]["SellCount"]);
                                                       
                                                   }
                                               });
        }
        #endregion
        /// <summary>
        /// Backing flag for the buy-side select-all box.
        /// </summary>
        private bool m_isselectall = false;
        /// <summary>
        /// A new value is applied to every row of the buy grid through SelectAll, and then change
        /// notification is raised; setting the same value again does nothing.
        /// </summary>
        public bool IsSelectAllBuy
        {
            get
            {
                return m_isselectall;
            }
            set
            {
                if (m_isselectall != value)
                {
                    m_isselectall = value;
                    SelectAll(LstBuyData, value);
                    OnPropertyChanged("IsSelectAllBuy");
                }
            }
        }
        private bool m_isselectSell = false;
        /// <summary>
        /// Sell-side counterpart, with its own backing flag and acting on LstSellData.
        /// </summary>
        public bool IsSelectAllSell
        {
            get
            {
                return m_isselectSell;
            }
            set
            {
                if (m_isselectSell != value)
                {
                    m_isselectSell = value;
                    SelectAll(LstSellData, value);
                    OnPropertyChanged("IsSelectAllSell");
                }
            }
        }
        /// <summary>
        /// Position detail pair; both requests also send qryStrategy along with qryCondition.
        /// </summary>
        public void QueryHoldDetail()
        {
            RefreshPlanDetailBuy();
            RefreshPlanDetailSell();
        }
        //买
        public void RefreshPlanDetailBuy()
        {
            // The buy grid is set to null before the request, so it shows empty until the reply
            // arrives, and it stays empty if the reply has no rows.
            string isOpen = "0";
            LstBuyData = null;
            UcfContext.LogInfo("PageIndex=" + PageIndex);
            T2Service.QueryHoldDetail(isOpen, qryStrategy, PageSize, qryCondition, (PageIndex - 1) * (int)PageSize,
                                           (esbmsg, dataTable) =>
                                           {
                                               DataTable resultDt = new DataTable();
                                               if (dataTable == null || dataTable.Rows.Count == 0) return;
                                               // Here the packed records sit in column 3 of the
                                               // first reply row, not in column 0 as in the
                                               // arbitrage replies.
                                               resultDt = T2Operate.GetDtFromByteArray(dataTable.Rows[0][3]);

                                               if (resultDt != null && resultDt.Rows.Count > 0)
                                               {
                                                   List<DatagridViewModel> lstbuy = new List<DatagridViewModel>();
                                                   Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                   {
                                                       if (LstBuyData == null)
                                                       {
                                                           LstBuyData = new ObservableCollection<DatagridViewModel>();
                                                       }
                                                       if (LstBuyData.Count > 0)
                                                       {
                                                           LstBuyData.Clear();
                                                       }
                                                       lstbuy = Adapter.GetList(resultDt);
                                                       if (lstbuy == null)
                                                       {
                                                           return;
                                                       }
                                                       foreach (var data in lstbuy)
                                                       {
                                                           LstBuyData.Add(data);
                                                       }
                                                   }));
                                               }
                                               else
                                               {
                                                   LstBuyData = null;
                                               }
                                           });
        }
        //卖
        public void RefreshPlanDetailSell()
        {
            // Sell side of the position detail. It clears the sell grid first and uses the sell
            // pager, so SellPageIndex 3 with SellPageSize 30 gives offset 60.
            string isOpen = "1";
            LstSellData = null;
            UcfContext.LogInfo("SellPageIndex=" + SellPageIndex);
            T2Service.QueryHoldDetail(isOpen, qryStrategy, SellPageSize, qryCondition, (SellPageIndex - 1) * (int)SellPageSize,
                                           (esbmsg, dataTable) =>
                                           {
                                               DataTable resultDt = new DataTable();
                                               if (dataTable == null || dataTable.Rows.Count == 0) return;
                                               resultDt = T2Operate.GetDtFromByteArray(dataTable.Rows[0][3]);

                                               if (resultDt != null && resultDt.Rows.Count > 0)
                                               {
                                                   List<DatagridViewModel> lstSell = new List<DatagridViewModel>();
                                                   Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                   {
                                                       if (LstSellData == null)
                                                       {
                                                           LstSellData = new ObservableCollection<DatagridViewModel>();
                                                       }
                                                       if (LstSellData.Count > 0)
                                                       {
                                                           LstSellData.Clear();
                                                       }
                                                       lstSell = Adapter.GetList(resultDt);
                                                       if (lstSell == null)
                                                       {
                                                           return;
                                                       }
                                                       foreach (var data in lstSell)
                                                       {
                                                           LstSellData.Add(data);
                                                       }
                                                   }));
                                               }
                                               else
                                               {
                                                   LstSellData = null;
                                               }
                                           });
        }


        /// <summary>
        /// Position detail summary. Unlike the per-page sums in CallbackBuy, the buy and sell
        /// totals come from the server's BuyTotal and SellTotal, and transfer totals stay zero.
        /// Listeners are told only when the unpacked table has rows.
        /// </summary>
        public void GetHoldlDetailSummery()
        {

            T2Service.QueryHoldDetailSummery(qryStrategy, qryCondition,
                                               (esbmsg, dataTable) =>
                                               {
                                                   transSellAmount = 0;
                                                   sellAmount = 0;
                                                   transBuyAmount = 0;
                                                   buyAmount = 0;
                                                   if (dataTable == null)
                                                   {
                                                       return;
                                                   }
                                                   DataTable allData = new DataTable();
                                                   if (dataTable == null || dataTable.Rows.Count == 0) return;
                                                   allData = T2Operate.GetDtFromByteArray(dataTable.Rows[0][0]);
                                                   if (allData != null && allData.Rows.Count > 0)
                                                   {
                                                       buyAmount = Convert.ToDecimal(allData.Rows[0]["BuyTotal"]);
                                                       sellAmount = Convert.ToDecimal(allData.Rows[0]["SellTotal"]);
                                                       RecordCount = Convert.ToInt32(allData.Rows[0]["Total"]);
                                                       SellRecordCount = Convert.ToInt32(allData.Rows[0]["SellCount"]);
                       
                                                       refreshSummary();
                                                   }
                                               });
        }

        /// <summary>
        /// Empty; loading is driven by LoadPage and Refresh.
        /// </summary>
        public void LoadData()
        {
        }

        /// <summary>
        /// Deal detail pair, reached from QueryInfo for function ID 305634.
        /// </summary>
        public void QueryDealDetail()
        {
            RefreshBuy();
            RefreshSell();
        }
        //买
        public void RefreshBuy()
        {
            string isOpen = "0";
          
            UcfContext.LogInfo("PageIndex=" + PageIndex);
            // The reply table is converted as it came, with no unpacking. The grid is cleared on
            // every reply, so when GetList returns null the grid stays empty.
            T2Service.QueryDealDetail(isOpen, PageSize, qryCondition, (PageIndex - 1) * (int)PageSize,
                                           (esbmsg, dataTable) =>
                                           {
                                               List<DatagridViewModel> lstbuy = new List<DatagridViewModel>();
                                               
                                               System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                {
                                                    if (LstBuyData == null)
                                                    {
                                                        LstBuyData = new ObservableCollection<DatagridViewModel>();
                                                    }
                                                    if (LstBuyData.Count > 0)
                                                    {
                                                        LstBuyData.Clear();
                                                    }
                                                   lstbuy = Adapter.GetList(dataTable);
                                                    if (lstbuy == null)
                                                    {
                                                        return;
                                                    }
                                                    foreach (var data in lstbuy)
                                                    {
                                                        LstBuyData.Add(data);
                                                    }
                                                }));
                                           });
        }
        //卖
        public void RefreshSell()
        {
            string isOpen = "1";
            UcfContext.LogInfo("SellPageIndex=" + SellPageIndex);
            // Sell side with isOpen "1" and the sell pager, handled like RefreshBuy.
            T2Service.QueryDealDetail(isOpen, SellPageSize, qryCondition, (SellPageIndex - 1) * (int)SellPageSize,
                                           (esbmsg, dataTable) =>
                                           {
                                               List<DatagridViewModel> lstSell = new List<DatagridViewModel>();
                                               System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                               {
                                                   if (LstSellData == null)
                                                   {
                                                       LstSellData = new ObservableCollection<DatagridViewModel>();
                                                   }
                                                   if (LstSellData.Count > 0)
                                                   {
                                                       LstSellData.Clear();
                                                   }

                                                   lstSell = Adapter.GetList(dataTable);

                                                  
                                                   if (lstSell == null)
                                                   {
                                                       return;
                                                   }
                                                   foreach (var data in lstSell)
                                                   {
                                                       LstSellData.Add(data);
                                                   }
                                               }));
                                           });
        }

        /// <summary>
        /// Deal detail summary: fills all four totals and both pager counts from one reply row,
        /// then pushes the totals. With a null reply the totals are zeroed but not pushed, and with
        /// no rows nothing changes after the reset.
        /// </summary>
        public void GetDealDetailSummery()
        {
            T2Service.QueryDealDetailSummery(qryCondition,
                                               (esbmsg, dataTable) =>
                                               {
                                                   transSellAmount = 0;
                                                   sellAmount = 0;
                                                   transBuyAmount = 0;
                                                   buyAmount = 0;
                                                   if (dataTable == null)
                                                   {
                                                       return;
                                                   }
                                                   if (dataTable.Rows.Count > 0)
                                                   {
                                                       // Mapping: CalcTransBuy and CalcBuy go to the
                                                       // buy-side totals and CalcTransSell and CalcSell to
                                                       // the sell side, so CalcBuy 100 with CalcTransBuy 20
                                                       // shows 100 plain and 20 transfer on the buy side.
                                                       transBuyAmount = Convert.ToDecimal(dataTable.Rows[0]["CalcTransBuy"]);
                                                       buyAmount = Convert.ToDecimal(dataTable.Rows[0]["CalcBuy"]);
                                                       transSellAmount = Convert.ToDecimal(dataTable.Rows[0]["CalcTransSell"]);
                                                       sellAmount = Convert.ToDecimal(dataTable.Rows[0]["CalcSell"]);
                                                       RecordCount = Convert.ToInt32(dataTable.Rows[0]["BuyCount"]);
                                                       SellRecordCount = Convert.ToInt32(dataTable.Rows[0]["SellCount"]);
                                                       
                                                       refreshSummary();
                                                   }
                                               });
        }

        /// <summary>
        /// 是否可见
        /// </summary>
        /// <param name="issee"></param>
        public void SetCanSee(bool issee)
        {
            // Only CallbackBuy checks this flag; the paged per-side callbacks update their grids
            // whether the screen is visible or not.
            bolcansee = issee;
        }

        #region 交易功能
        /// <summary>
        /// Starts false, so generic replies are dropped until SetCanSee(true) is called.
        /// </summary>
        private bool bolcansee = false;

        /// <summary>
        /// Built on the first call and then reused, so every caller gets the same dictionary.
        /// </summary>
        private Dictionary<string, string> m_tradebuttons;
        /// <summary>
        /// Keys are function IDs turned into strings and values are captions looked up by resource
        /// key. It is virtual so a subclass can offer other buttons.
        /// </summary>
        public virtual Dictionary<string, string> GetExButtons()
        {
            if (m_tradebuttons == null)
            {
                m_tradebuttons = new Dictionary<string, string>();
                m_tradebuttons.Add(T2FunctionID.RealTimePosition.ToString(), ResAdapter.GetR("Q_RealTimePosition"));
                m_tradebuttons.Add(T2FunctionID.SettlementProcessQuery.ToString(), ResAdapter.GetR("Q_SperateSettlementProcess"));
                m_tradebuttons.Add(T2FunctionID.SettlementProcessQueryDetail.ToString(), ResAdapter.GetR("Q_UnionSettlementProcess"));
                m_tradebuttons.Add(T2FunctionID.MarketData.ToString(), ResAdapter.GetR("Q_MarketData"));
                m_tradebuttons.Add(T2FunctionID.HoldPositionPortion.ToString(), ResAdapter.GetR("Q_HoldPositionPortion"));
                m_tradebuttons.Add(T2FunctionID.TradePoundageQuery.ToString(), ResAdapter.GetR("Q_TradePoundageQuery"));
            }
            return m_tradebuttons;
        }

        /// <summary>
        /// Does nothing here; a subclass overrides it to act on a key from GetExButtons.
        /// </summary>
        public virtual void ExButtonClick(string key)
        {
        }

        #endregion

        /// <summary>
        /// Writes the last full result from CallbackBuy, both sides together and not split, passing
        /// this screen's function ID and grid name along with the target file.
        /// </summary>
        public bool Export2Excel(string file, out string result)
        {
            return ExcelHelper.GetExprotLst(funcID, dgvName, m_lstAllData, file, null, out result);
        }

        public bool CanExport()
        {
            // True only when CallbackBuy has produced at least one row; the paged per-side queries
            // never make export available.
            return m_lstAllData != null && m_lstAllData.Count > 0;
        }

        public string FileDefaulName()
        {
            // The export file is named after the function name given to the constructor.
            return m_funcName;
        }
    }
}
