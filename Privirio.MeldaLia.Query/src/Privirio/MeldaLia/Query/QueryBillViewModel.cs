/*
 * Loads the trading-day account statement for the first logged-in market and offers it for Excel
 * export. The query callback turns the reply into rows through Adapter and stores them in
 * ListBill. Export is allowed only while ListBill holds a collection. Filters, extra buttons and
 * the adapter are all reported as absent, and the remaining interface members do nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Privirio.MeldaLia.T2;
using COM.Model;
using COM.T2;
using COM.Interface;
using HSUCF.Communication;
using COM.XmlOperate;

namespace Privirio.MeldaLia.Query
{
    public class QueryBillViewModel : QueryBase, ITradeFunc, IFilter, IEPage, IExport2FileWithName,IExport2File
    {
        public QueryBillViewModel()
            : base(T2FunctionID.BillQuery, QueryModuleFormatterFile.QueryBillFormatter)
        {
        }

        /// <summary>
        /// Created on the first Current() call and shared afterwards, so the loaded statement
        /// survives between visits until UnLoadPage clears it.
        /// </summary>
        private static QueryBillViewModel _Instance = null;

        private ObservableCollection<DatagridViewModel> lstBillSummary = null;///对账单

        #region 交易界面所用到的数据

        public static QueryBillViewModel Current()
        {
            if (_Instance == null)
            {
                _Instance = new QueryBillViewModel();
            }
            return _Instance;
        }

        /// <summary>
        /// 对账单数据列表集合
        /// </summary>
        public ObservableCollection<DatagridViewModel> ListBill
        {
            get
            {
                return lstBillSummary;            
            }
            set
            {
                if (lstBillSummary != value)
                {
                    lstBillSummary = value;
                    OnPropertyChanged("ListBill");
                }
                
            }            
        }

        #endregion 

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
        /// 界面关闭的时候调用
        /// </summary>
        public void UnLoadPage()
        {
            ListBill = null;
        }

        #region 查询对账单子类覆盖的方法

        /// <summary>
        /// 查询对账单方法。
        /// 进行T2通讯，查询结果
        /// </summary>
        protected override void QueryInfo()
        {
            // Only the first entry of LoginMarkets is queried. When its market ID is empty, no
            // request is made and ListBill keeps whatever it held before.
            if (GlobalData.LoginMarkets[0].MarketID != "")
            {
                if (!T2Operate.BillQuery(GlobalData.LoginMarkets[0].MarketID, (msg, dt) =>
                {
                    DataTable dtResult = T2Service.DealRecordListDt(dt);
                    // An empty reply clears the list, which in turn makes CanExport return false.
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        ListBill = Adapter.GetObserveCollection(dtResult);
                    }
                    else
                    {
                        ListBill = null;
                    }

                }))
                {
                    // Reached when BillQuery reports that the request was not sent.
                    ListBill = null;
                }
            }
        }

        #endregion 查询对账单子类覆盖的方法

        #region ITradeFunc,IFilter,IEPage,IExport2FileWithName 接口

      

        public bool CanExport()
        {
            // ListBill is set to null for empty or failed results, so export is available only
            // after a query that returned at least one row.
            if (ListBill != null)
            {
                return true;            
            }
            return false;
        }

        //设置对账单的默认文件名称，供导出使用
        public string FileDefaulName()
        {
            return "交易日对账单";
        }

        public bool Export2Excel(string file, out string result)
        {            
            // Passes the bill query function ID, the statement title, the current rows and the
            // target file, with null for the remaining argument. The helper's success flag and
            // result message are returned as they come.
            return ExcelHelper.GetExprotLst(T2FunctionID.BillQuery, "交易日对账单", ListBill, file, null, out result);
        }

        #endregion ITradeFunc,IFilter,IEPage,IExport2FileWithName接口

        #region IFilter 成员

        public bool CanFilter()
        {
            // Returning false tells the host that this statement has no filter panel, which
            // matches GetFilters returning null.
            return false;
        }

        #endregion

        #region IEPage 成员
        public System.Collections.Generic.Dictionary<string, string> GetExButtons()
        {
            // No extra buttons are offered, so ExButtonClick and ButtonClick have nothing to
            // handle.
            return null;
        }

        public void ButtonClick(int buttonID)
        {
        }

        #endregion




        #region IEPage 成员


        public void ExButtonClick(string key)
        {
        }



        #endregion

        #region IEPage 成员

        public object GetAdapter()
        {
            return null;
        }

        #endregion

        #region IFilter 成员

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
