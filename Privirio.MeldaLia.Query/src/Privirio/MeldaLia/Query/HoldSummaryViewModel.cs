/*
 * Queries held-position summaries and keeps the resulting rows and buy and sell totals on one
 * shared instance. Loading or refreshing sends one asynchronous query. Its callback turns the
 * reply into a table, rebuilds ListHoldSummary through Adapter, sums two columns into buyAmount
 * and sellAmount, and reports them through ActRefreshSummary. The extra buttons only pass their
 * key to ActOpenSummary, so the subscriber decides which screen opens.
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
    /// 策略持仓汇总查询类。
    /// </summary>
    public class HoldSummaryViewModel : QueryBase, ITradeFunc, IFilter, IEPage
    {
        public HoldSummaryViewModel()
            : base(T2FunctionID.HoldSummaryQuery, "HoldSummaryQuery")
        {
        }

        /// <summary>
        /// Created on the first Current() call and returned from then on, so the list, the totals
        /// and the event subscribers last for the whole program rather than for one page visit.
        /// </summary>
        private static HoldSummaryViewModel _Instance = null;

        private ObservableCollection<DatagridViewModel> lstHoldSummary = null;///策略持仓汇总

        public Dictionary<string, string> ExButtonMap = null;

        #region 交易界面所用到的数据

        public static HoldSummaryViewModel Current()
        {
            if (_Instance == null)
            {
                _Instance = new HoldSummaryViewModel();
            }
            return _Instance;
        }

        //策略持仓数据列表集合
        public ObservableCollection<DatagridViewModel> ListHoldSummary
        {
            get
            {
                return lstHoldSummary;            
            }
            set
            {
                // The change notice is raised only when a different reference is assigned.
                // Assigning the same collection again does not notify the bound grid, and
                // assigning null clears it.
                if (lstHoldSummary != value)
                {
                    lstHoldSummary = value;
                    OnPropertyChanged("ListHoldSummary");
                }
                
            }            
        }

        //打开策略持仓详细页面
        public event Action<string> ActOpenSummary;

        //刷新汇总
        public event Action<decimal, decimal, decimal, decimal> ActRefreshSummary;

        //买持仓量
        public decimal buyAmount;

        //卖持仓量
        public decimal sellAmount;

        public void refreshSummary()
        {
            if (this.ActRefreshSummary != null)
            {
                // The last two arguments are always zero here because this screen computes only
                // one pair of totals. The plan summary screen fills those same two slots with its
                // own values.
                this.ActRefreshSummary(buyAmount, sellAmount, 0, 0);
            }
        }
        #endregion 

        #region 查询策略持仓子类覆盖的方法

        protected override void QueryInfo()
        {
            if (!SendT2Msg.AsyncSendT2Adapter(T2FunctionID.HoldSummaryQuery
                    , SystemCfg.cfg.SetValue("installment", "SHFE").SetValue("_small_index","0").SetValue("_records",
                                            SystemCfg.cfg.GetValue("DEFAULT_RECORD_COUNT"))
                    , this, (msg, dt) =>
                    {
                                DataTable dtResult = T2Service.RecordListDt(T2FunctionID.HoldSummaryQuery, dt);
                                // Totals are reset before summing, so a refresh does not add onto
                                // the previous reply's figures.
                                buyAmount = 0;
                                sellAmount = 0;
                                if (dtResult != null && dtResult.Rows.Count > 0)
                                {
                                    ListHoldSummary = Adapter.GetObserveCollection(dtResult);
                                    if (ListHoldSummary != null)
                                    {
                                        foreach (DatagridViewModel dvm in ListHoldSummary)
                                        {
                                            // Each row adds the cell found by column name through
                                            // Adapter.IndexOf. For example, rows with buy
                                            // quantities 3 and 5 give a buyAmount of 8.
                                            buyAmount  += Convert.ToDecimal(dvm.DatagridColFileds[Adapter.IndexOf("买入持仓量")].Field);
                                            sellAmount += Convert.ToDecimal(dvm.DatagridColFileds[Adapter.IndexOf("卖出持仓量")].Field);
                                        }
                                    }
                                    refreshSummary();
                                }
                                else
                                {                                    
                                    // An empty or missing result clears the grid and still reports
                                    // zero totals, so the summary does not keep figures from an
                                    // earlier reply.
                                    ListHoldSummary = null;
                                    buyAmount = 0;
                                    sellAmount = 0;
                                    refreshSummary();
                                }
                    }, true))
            {
                // Runs when the request could not be sent. The list is cleared and zero totals
                // are reported, so the summary does not keep figures from an earlier reply.
                ListHoldSummary = null;
                buyAmount = 0;
                sellAmount = 0;
                refreshSummary();
            }
        }
        

        #endregion 查询策略持仓子类覆盖的方法

        #region ITradeFunc,IFilter,IEPage 接口

        public void LoadPage()
        {            
            // Stored filter values are dropped before each load, so a filter chosen on an earlier
            // visit is not carried over.
            SetFilterValue(null);
            QueryInfo();
        }

        public void UnLoadPage()
        {
            ListHoldSummary = null;
        }

        public void Refresh()
        {
            QueryInfo();
        }

        //是否可以过滤
        public bool CanFilter()
        {
            return true;
        }

        //设置过滤数据
        public void SetFilterValue(Dictionary<string, string> dic)
        {
            this.fitlerValue = dic;            
        }

        //获取需要的过滤字段
        public Dictionary<string, string> GetFilters()
        {
            return GetFilterInternal();
        }

        public Dictionary<string, string> GetExButtons()
        {
            // Built on first request and reused after that. The keys are the button identifiers
            // passed back to ExButtonClick, and the values are the button captions.
            if (ExButtonMap == null)
            {
                ExButtonMap = new Dictionary<string, string>();
                ExButtonMap.Add("btnSummaryDetail","策略持仓明细");
                ExButtonMap.Add("btnHoldSummaryDetail","持仓查询");
                ExButtonMap.Add("btnExecPlan","执行策略");
                ExButtonMap.Add("btnSummaryDeal", "成交查询");
            }
            return ExButtonMap;
        }

        //表单对应按钮事件
        public void ExButtonClick(string key)
        {
            // An empty key is ignored. Any other key is forwarded unchanged, and nothing happens
            // when no handler is attached.
            if (key != "")
            {
                if (ActOpenSummary != null)
                { ActOpenSummary(key); }
            }
        }

        public void ButtonClick(int buttonID)
        {
            QueryInfo();
        }
        #endregion ITradeFunc,IFilter,IEPage接口

        public object GetAdapter()
        {
            return Adapter;
        }
    }
}
