/*
 * Lists plan summaries in a grid and passes clicks on the single 详细 button to ActOpenSummary
 * subscribers with the clicked key. Current hands out one lazily created shared instance.
 * LoadPage, Refresh and ButtonClick all send the same asynchronous plan-summary request, and
 * receiveDealNavigate turns the reply into rows; UnLoadPage drops the rows. Unlike the deal
 * statistics screen, this one computes no totals, and LoadPage keeps the stored filter value.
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
using Privirio.MeldaLia.Common;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// 计划摘要
    /// </summary>
    public class GoodsSummaryViewModel : QueryBase, ITradeFunc, IFilter, IEPage
    {
        public GoodsSummaryViewModel()
            : base(T2FunctionID.PlanSummaryQuery, "GoodsSummary")
        {
        }


         /// <summary>
        /// 打开详细
        /// </summary>
        public event Action<string> ActOpenSummary;
        public Dictionary<string, string> exButtonMap;


        private static GoodsSummaryViewModel _instance;
        /// <summary>
        /// The first call creates the instance and every later call returns it, so the row list and
        /// filter value survive between loads.
        /// </summary>
        public static GoodsSummaryViewModel Current()
        {
            if (_instance == null)
            {
                _instance = new GoodsSummaryViewModel();
            }
            return _instance;
        }


        private ObservableCollection<DatagridViewModel> _listPlanSummary;
        /// <summary>
        /// 计划列表
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListPlanSummary
        {
            get { return _listPlanSummary; }
            set
            {
                // Notifies only when the reference changes.
                if (_listPlanSummary!=value)
                {
                    _listPlanSummary = value;
                    OnPropertyChanged("ListPlanSummary");
                }
            }
        }


        
        /// <summary>
        /// 加载界面
        /// </summary>
        public void LoadPage()
        {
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
        /// 界面卸载处理函数
        /// </summary>
        public void UnLoadPage()
        {
            ListPlanSummary = null;
        }
        


        /// <summary>
        /// 查询信息 构造条件等等
        /// </summary>
        protected override void QueryInfo()
        {
            // If the request can't be sent, the list is cleared at once; otherwise the reply is
            // handled later by receiveDealNavigate.
            if (!SendT2Msg.AsyncSendT2Adapter(T2FunctionID.PlanSummaryQuery, BizType.BIZ_DealRecord, this, receiveDealNavigate, true))
            {
                ListPlanSummary = null;
            }
        }


        void receiveDealNavigate(IT2ESBMessage message, DataTable dt)
        {
            // The reply goes through the same row-table conversion as deal records, and a null or
            // empty table sets the list to null.
            DataTable dtGoods = Privirio.MeldaLia.T2.T2Service.DealRecordListDt(dt); 
            if (dtGoods != null && dtGoods.Rows.Count > 0)
            {
                ListPlanSummary = Adapter.GetObserveCollection(dtGoods);
                return;
            }
            ListPlanSummary = null;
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
        /// 额外功能按钮
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetExButtons()
        {
            // Built once, on the first request; the same map is returned afterwards.
            if (exButtonMap==null)
            {
                exButtonMap = new Dictionary<string, string>();
                exButtonMap.Add("详细", "detailImg");
            }
            return exButtonMap;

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
        /// 额外功能按钮点击函数
        /// </summary>
        /// <param name="key"></param>
        public void ExButtonClick(string key)
        {
           
            // An empty key or no subscriber means the click is ignored.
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
            // The button id is ignored; every function button reruns the query.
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
            // Hides the base GetAdapter and returns the base Adapter, which builds the grid rows.
            return Adapter;
        }
        #endregion


        #region 设置过滤条件
        /// <summary>
        /// 设置保存发送过来的值
        /// </summary>
        /// <param name="dic"></param>
        public void SetFilterValue(Dictionary<string, string> dic)
        {
            // Stores the dictionary reference exactly as given, null included, with no copy made.
            fitlerValue = dic;
        }
        #endregion
    }
}
