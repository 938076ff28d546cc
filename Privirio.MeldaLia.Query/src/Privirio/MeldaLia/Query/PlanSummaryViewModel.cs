/*
 * Queries trading-plan summaries into one shared instance. The query callback turns the reply into
 * rows through Adapter, stores them in ListPlanSummary, and sums the buy and sell position
 * columns. It then reports four totals through ActRefreshSummary. Loading clears the stored filter
 * before querying, and closing drops the rows. The extra buttons and the standard button either
 * forward a key to ActOpenSummary or rerun the same query.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Privirio.MeldaLia.T2;
using COM.Model;
using COM.T2;
using COM.Interface;
using HSUCF.Communication;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// 策略汇总查询类。
    /// </summary>
    public class PlanSummaryViewModel : QueryBase, ITradeFunc, IFilter, IEPage
    {
        public PlanSummaryViewModel()
            : base(T2FunctionID.PlanSummaryQuery, QueryModuleFormatterFile.PlanSummaryQueryFormatter)
        {
        }

        /// <summary>
        /// Created lazily by Current() and reused for every later call, so rows, totals and
        /// subscribers persist between visits to the screen.
        /// </summary>
        private static PlanSummaryViewModel _Instance = null;

        private ObservableCollection<DatagridViewModel> lstPlanSummary = null;///策略

        public Dictionary<string, string> ExButtonMap = null;

        #region 交易界面所用到的数据

        public static PlanSummaryViewModel Current()
        {
            if (_Instance == null)
            {
                _Instance = new PlanSummaryViewModel();
            }
            return _Instance;
        }

        //策略数据列表集合
        public ObservableCollection<DatagridViewModel> ListPlanSummary
        {
            get
            {
                return lstPlanSummary;            
            }
            set
            {
                // Notifies bindings only when a different reference is assigned; assigning null
                // empties the grid.
                if (lstPlanSummary != value)
                {
                    lstPlanSummary = value;
                    OnPropertyChanged("ListPlanSummary");
                }
                
            }            
        }

        //打开策略详细页面
        public event Action<string> ActOpenSummary;

        //刷新汇总
        public event Action<decimal, decimal, decimal, decimal> ActRefreshSummary;

        //买入量
        public decimal buyAmount;

        //卖出量
        public decimal sellAmount;

        //外投买入量
        public decimal transBuyAmount;

        //外投卖出量
        public decimal transSellAmount;

        public void refreshSummary()
        {            
            if (this.ActRefreshSummary != null)
            {
                // Sends the buy and sell totals, followed by the two outside-investment totals.
                // Only the first pair is recalculated by QueryInfo, so the second pair is passed
                // as it currently stands.
                this.ActRefreshSummary(buyAmount, sellAmount, transBuyAmount, transSellAmount); 
            }
        }
        #endregion 

        /// <summary>
        /// 加载界面
        /// </summary>
        public void LoadPage()
        {            
            // Resets stored filter values to null so that each load starts without an earlier
            // filter.
            SetFilterValue(null);
            QueryInfo();
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public void Refresh()
        {
            QueryInfo();
        }

        /// <summary>
        /// 界面关闭的时候调用
        /// </summary>
        public void UnLoadPage()
        {
            // Dropping the list on close lets the grid release its rows. The totals are not reset
            // here.
            ListPlanSummary = null;
        }
        #region 查询策略持仓子类覆盖的方法

        /// <summary>
        /// 查询策略汇总方法。
        /// 进行T2通讯，查询结果
        /// </summary>
        protected override void QueryInfo()
        {
            if (!SendT2Msg.AsyncSendT2Adapter(T2FunctionID.PlanSummaryQuery
                    , SystemCfg.cfg.SetValue("installment", "SHFE").SetValue("_small_index","0").SetValue("_records",
                                            SystemCfg.cfg.GetValue("DEFAULT_RECORD_COUNT"))
                    , this, (msg, dt) =>
                    {
                                DataTable dtResult = T2Service.RecordListDt(T2FunctionID.PlanSummaryQuery, dt);
                                // Totals start from zero on each reply so a refresh does not
                                // accumulate over earlier results.
                                buyAmount = 0;
                                sellAmount = 0;
                                if (dtResult != null && dtResult.Rows.Count > 0)
                                {
                                    ListPlanSummary = Adapter.GetObserveCollection(dtResult);
                                    if (ListPlanSummary != null)
                                    {
                                        foreach (DatagridViewModel dvm in ListPlanSummary)
                                        {
                                            // Adds the buy and sell position cells of every row,
                                            // located by column name through Adapter.IndexOf. For
                                            // example, rows with sell quantities 2, 4 and 1 give a
                                            // sellAmount of 7.
                                            buyAmount  += Convert.ToDecimal(dvm.DatagridColFileds[Adapter.IndexOf("买入持仓量")].Field);
                                            sellAmount += Convert.ToDecimal(dvm.DatagridColFileds[Adapter.IndexOf("卖出持仓量")].Field);
                                        }
                                    }   
                                    refreshSummary();
                                }
                                else
                                {                                    
                                    // With no rows, the grid is cleared and zero buy and sell
                                    // totals are still reported, so the summary display is reset
                                    // too.
                                    ListPlanSummary = null;
                                    buyAmount = 0;
                                    sellAmount = 0;
                                    refreshSummary();
                                }
                    }, true))
            {
                // Reached when the request was not sent. The list is cleared and zero totals are
                // reported, as for an empty reply.
                ListPlanSummary = null;
                buyAmount = 0;
                sellAmount = 0;
                refreshSummary();
            }
        }
        #endregion 查询策略持仓子类覆盖的方法

        #region ITradeFunc,IFilter,IEPage 接口

        public bool CanFilter()
        {
            return true;
        }

        public Dictionary<string, string> GetExButtons()        
        {
            if (ExButtonMap == null)
            {
                // Built once. The keys come back through ExButtonClick, and the values are the
                // captions shown on the buttons.
                ExButtonMap = new Dictionary<string, string>();
                ExButtonMap.Add("btnSummaryDetail", "策略持仓明细");
                ExButtonMap.Add("btnHoldSummaryDetail", "持仓查询");
                ExButtonMap.Add("btnExecOrder", "执行策略");
            }
            return ExButtonMap;
        }
                
        public Dictionary<string, string> GetFilters()
        {
            return GetFilterInternal();
        }

        //表单对应按钮事件
        public void ExButtonClick(string key)
        {
            // Empty keys are ignored, and nothing is raised while no handler is attached.
            if (key != "")
            {
                if (ActOpenSummary != null)
                { ActOpenSummary(key); }
            }
        }

        public void ButtonClick(int buttonID)
        {
            // Any standard button, whatever its ID, simply reruns the query.
            QueryInfo();
        }
        #endregion ITradeFunc,IFilter,IEPage接口

        public object GetAdapter()
        {
            return Adapter;
        }

        #region IFilter 成员
        public void SetFilterValue(Dictionary<string, string> dic)
        {
            this.fitlerValue = dic;
        }
        #endregion
    }
}
