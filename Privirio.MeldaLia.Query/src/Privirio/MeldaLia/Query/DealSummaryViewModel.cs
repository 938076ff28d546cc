/*
 * Queries deal statistics, shows them as grid rows and keeps four totals: buy, sell, transfer buy
 * and transfer sell amounts. Current returns one lazily created shared instance. LoadPage, Refresh
 * and ButtonClick send an asynchronous request, and receiveDealNavigate turns the reply into rows.
 * It also sums the four amount columns and pushes the totals to ActRefreshSummary subscribers.
 * Extra-button clicks are passed on by key through ActOpenSummary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using COM.T2;
using HSUCF.Communication;
using COM.Model;
using COM.Interface;
using COM.XmlOperate;
using EControl.Util;
using COM.Definition;
using HSUCF.WPF.Controls;
using Privirio.MeldaLia.T2;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// 交易统计
    /// </summary>
    public class DealSummaryViewModel : QueryBase, ITradeFunc, IFilter, IEPage
    {
        public DealSummaryViewModel()
            : base(T2FunctionID.DealSummaryQuery, "DealSummary")
        {
        }


        /// <summary>
        /// 委托摘要打开详细
        /// </summary>
        public event Action<string> ActOpenSummary;

        /// <summary>
        /// 刷新摘要金额
        /// </summary>
        public event Action<decimal, decimal, decimal, decimal> ActRefreshSummary;

        /// <summary>
        /// These are the totals over the last received rows. They are recomputed from zero on each
        /// reply and are zero when a reply has no rows.
        /// </summary>
        public decimal buyAmount;
        public decimal sellAmount;
        public decimal transBuyAmount;
        public decimal transSellAmount;


        private static DealSummaryViewModel _instance;
        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards, so its
        /// list, totals and filter value persist between page loads.
        /// </summary>
        public static DealSummaryViewModel Current()
        {
            if (_instance == null)
            {
                _instance = new DealSummaryViewModel();
            }
            return _instance;
        }


        private ObservableCollection<DatagridViewModel> _listDealSummary;
        /// <summary>
        /// 交易统计列表
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListDealSummary
        {
            get { return _listDealSummary; }
            set
            {
                // Notification is raised only when a different reference is assigned, so assigning
                // null twice notifies once.
                if (_listDealSummary!=value)
                {
                    _listDealSummary = value;
                    OnPropertyChanged("ListDealSummary");
                }
            }
        }


        
        /// <summary>
        /// 加载界面
        /// </summary>
        public void LoadPage()
        {
            // Clears the stored filter value before querying, so the shared instance keeps no
            // filter from an earlier visit.
            SetFilterValue(null);
            this.QueryInfo(); 
        }

        /// <summary>
        /// 界面卸载处理函数
        /// </summary>
        public void UnLoadPage()
        {
            ListDealSummary = null;
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public void Refresh()
        {
            this.QueryInfo();
        }

        /// <summary>
        /// 带摘要计算
        /// </summary>
        public void refreshSummary()
        {
            // Subscribers receive the totals in the order buy, sell, transfer buy, transfer sell;
            // with no subscriber the call does nothing.
            if (ActRefreshSummary != null)
            {
                ActRefreshSummary(buyAmount, sellAmount, transBuyAmount, transSellAmount);
            }
        }


        /// <summary>
        /// 查询信息 构造条件等等
        /// </summary>
        protected override void QueryInfo()
        {
            // If the request can't be sent, the list is cleared and zero totals are reported;
            // otherwise the reply arrives later in receiveDealNavigate.
            if (!SendT2Msg.AsyncSendT2Adapter(T2FunctionID.DealSummaryQuery, BizType.BIZ_DealRecord, this, receiveDealNavigate, true))
            {
                ListDealSummary = null;
                buyAmount = 0;
                sellAmount = 0;
                transBuyAmount = 0;
                transSellAmount = 0;
                refreshSummary();
            }
        }

        void receiveDealNavigate(IT2ESBMessage message, DataTable dt)
        {
            // The reply is first converted to a row table. A null or empty table takes the path at
            // the end, which clears the list and zeroes every total.
            DataTable dtRecords = Privirio.MeldaLia.T2.T2Service.DealRecordListDt(dt); 
            if (dtRecords != null && dtRecords.Rows.Count > 0)
            {
                // The totals restart at zero before summing, so repeated replies don't pile up.
                // Example: rows with BUYAMOUNT 100 and 250 give a buyAmount of 350.
                buyAmount = 0;
                sellAmount = 0;
                transBuyAmount = 0;
                transSellAmount = 0;
                ListDealSummary = Adapter.GetObserveCollection(dtRecords);
                if (ListDealSummary != null)
                {
                    foreach (DatagridViewModel row in ListDealSummary)
                    {
                        // For each cell, the column position is looked up by name through the
                        // adapter, and the value is converted to decimal before it is added.
                        buyAmount += Convert.ToDecimal(row.DatagridColFileds[Adapter.IndexOf("BUYAMOUNT", false)].Field);//总买出金额
                        sellAmount += Convert.ToDecimal(row.DatagridColFileds[Adapter.IndexOf("SELLAMOUNT", false)].Field);//总卖出金额
                        transBuyAmount += Convert.ToDecimal(row.DatagridColFileds[Adapter.IndexOf("TRANSBUYAMOUNT", false)].Field);//转让总买出金额
                        transSellAmount += Convert.ToDecimal(row.DatagridColFileds[Adapter.IndexOf("TRANSSELLAMOUNT", false)].Field);//转让总卖出金额
                    }
                }

                // The totals are published even when the converted collection is null, and in that
                // case they stay zero.
                refreshSummary();
                return;
            }
            ListDealSummary = null;
            buyAmount = 0;
            sellAmount = 0;
            transBuyAmount = 0;
            transSellAmount = 0;
            refreshSummary();
        }

        #region 查询面板以及功能按钮操作
        /// <summary>
        /// 是否有筛选面板
        /// </summary>
        /// <returns></returns>
        public bool CanFilter()
        {
            return true;
        }
        /// <summary>
        /// 获取设置过后的值
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetFilters()
        {
            return GetFilterInternal();
        }
        /// <summary>
        /// 设置保存发送过来的值
        /// </summary>
        /// <param name="dic"></param>
        public void SetFilterValue(Dictionary<string, string> dic)
        {
            fitlerValue = dic;
        }

        public Dictionary<string, string> exButtonMap;
        
        /// <summary>
        /// 额外功能按钮
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetExButtons()
        {
            if (exButtonMap==null)
            {
                exButtonMap = new Dictionary<string, string>();
                // Every key, not only 详细, is passed unchanged through ActOpenSummary when clicked.
                exButtonMap.Add("资金流水", "dealSingelFinanceDetailExportImg");
                exButtonMap.Add("成交记录", "dealQueryImg");
                exButtonMap.Add("交易摘要", "dealSummaryQueryImg");
                exButtonMap.Add("委托管理", "novationQueryImg");
                exButtonMap.Add("计划管理", "planQueryImg");
                exButtonMap.Add("详细", "detailImg");
            }

            return exButtonMap;

        }
        
        /// <summary>
        /// 额外功能按钮点击函数
        /// </summary>
        /// <param name="key"></param>
        public void ExButtonClick(string key)
        {
            if ( key != ""&&ActOpenSummary != null)
            {
                ActOpenSummary(key);
            }
        }
        /// <summary>
        /// 功能按钮
        /// </summary>
        /// <param name="buttonID"></param>
        public void ButtonClick(int buttonID)
        {
            // Any function button reruns the query; the button id is not used.
            this.QueryInfo();
        }
        #endregion



        #region 界面适配器
        /// <summary>
        /// 返回适配器 
        /// </summary>
        /// <returns></returns>
        public new object GetAdapter()
        {
            // Hides the base GetAdapter and returns the base Adapter, which turns reply tables
            // into grid rows.
            return Adapter;
        }
        #endregion
    }
}
