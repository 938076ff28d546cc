/*
 * Lists a trader's open orders and cancels them in bulk. QueryData fetches rows through the shared
 * ItemsSourceAdapter into LstData, and column 0 of every row holds the tick-box bool. Both the
 * selection commands and the cancel commands read and write that column. CancelByFilter ticks
 * exactly the rows a predicate matches, asks for confirmation, then cancels them one by one on a
 * background task. That task ends by calling Refresh, which queries the list again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HSUCF.WPF.Core;
using COM.Model;
using COM.T2;
using HSUCF.Communication;
using System.Data;
using EControl.Util;
using System.Windows;
using Privirio.MeldaLia.T2;
using COM.Interface;
using COM.XmlOperate;
using System.Threading.Tasks;
using Privirio.MeldaLia.Common;

namespace PRIVIRIO.MeldaLia.EntrustTrade._01_EntrustPlace
{
    /// <summary>
    /// 批量撤单
    /// </summary>
    internal class PageBatCancelOrd : ViewModelBase, IDelayPage, ITradeFunc, IFilter, IEPage, IDelayLoad, IGetClassField, IExport2FileWithName, IExport2File
    {
        public PageBatCancelOrd()
        {
            // A negative value means the entrust_flag column has not been looked up yet;
            // GetEntrustFlagIndex resolves it on first use.
            entrustFlagIndex = -1;
        }

        #region

        /// <summary>
        /// 撤单
        /// </summary>
        private RelayCommand<int> cmdCancel;
        public RelayCommand<int> CmdCancel
        {
            get
            {
                return cmdCancel ?? (cmdCancel = new RelayCommand<int>(Cancel));
            }
        }

        /// <summary>
        /// 选择 0-全不选 1-全选 10-反选
        /// </summary>
        private RelayCommand<int> cmdSelect;
        public RelayCommand<int> CmdSelect
        {
            get
            {
                return cmdSelect ?? (cmdSelect = new RelayCommand<int>(Select));
            }
        }

        /// <summary>
        /// The command parameter picks the action: 0 clears every tick, 1 ticks every row and 10
        /// inverts the ticks. Any other value, or a null or empty list, does nothing.
        /// </summary>
        private void Select(int a)
        {
            List<DatagridViewModel> listAgencyArb = lstData;
            if (listAgencyArb == null || listAgencyArb.Count <= 0)
                return;

            switch (a)
            {
                case 0:
                    UnselectAll();
                    break;
                case 1:
                    SelectAll();
                    break;
                case 10:
                    InvertSelection();
                    break;
            }
        }

        private void InvertSelection()
        {
            List<DatagridViewModel> listAgencyArb = lstData;
            for (int i = 0; i < listAgencyArb.Count; i++)
            {
                // Column 0 must hold a bool, because the cast throws on any other value.
                bool isSelcted = (bool)(listAgencyArb[i].DatagridColFileds[0].Field);
                listAgencyArb[i].DatagridColFileds[0].Field = (!isSelcted);
            }
        }
        private void UnselectAll()
        {
            List<DatagridViewModel> listAgencyArb = lstData;
            for (int i = 0; i < listAgencyArb.Count; i++)
            {
                if ((bool)listAgencyArb[i].DatagridColFileds[0].Field)
                {
                    listAgencyArb[i].DatagridColFileds[0].Field = false;
                }
            }
        }
        private void SelectAll()
        {
            List<DatagridViewModel> listAgencyArb = lstData;
            for (int i = 0; i < listAgencyArb.Count; i++)
            {
                if (!(bool)listAgencyArb[i].DatagridColFileds[0].Field)
                {
                    listAgencyArb[i].DatagridColFileds[0].Field = true;
                }
            }
        }

        public object GetField(string field)
        {
            // Answers only entrust_flag, with "2"; any other field name gets an empty string.
            // QueryData passes this page into the query call.
            if (field == "entrust_flag")
            {
                return "2";
            }
            return String.Empty;
        }

        bool isFlagFilter = false;
        /// <summary>
        /// 10 cancels the ticked rows, 11 cancels every row, 0 cancels rows whose entrust_flag is
        /// "2" and 1 cancels those whose flag is "1". isFlagFilter only chooses which warning
        /// CancelByFilter shows when nothing matches.
        /// </summary>
        private void Cancel(int a)
        {
            isFlagFilter = false;
            switch (a)
            {
                case 10:
                    CancelSelected();
                    break;

                case 11:
                    CancelAll();
                    break;

                case 0:
                    isFlagFilter = true;
                    CancelByEntrustFlag2();
                    break;

                case 1:
                    isFlagFilter = true;
                    CancelByEntrustFlag1();
                    break;
            }
        }

        private void CancelByEntrustFlag1()
        {
            CancelByFilter((a) =>
            {
                // The column index comes from GetEntrustFlagIndex. The cell is compared as a
                // string, so a null cell throws.
                return a.DatagridColFileds[GetEntrustFlagIndex()].Field.ToString() == "1";
            });
        }

        private void CancelByEntrustFlag2()
        {
            CancelByFilter((a) =>
            {
                return a.DatagridColFileds[GetEntrustFlagIndex()].Field.ToString() == "2";
            });
        }

        private void CancelAll()
        {
            CancelByFilter((a) =>
            {
                return true;
            });
        }

        private void CancelSelected()
        {
            CancelByFilter((a) =>
            {
                // The first pass of CancelByFilter writes column 0 from this same predicate, so
                // every row it reads here is already ticked or cleared.
                return (bool)a.DatagridColFileds[0].Field;
            });
        }


        private void ShowBusy(bool ishow)
        {
            LoadingHelper.IsBusy = ishow;
        }

        /// <summary>
        /// 根据指定的筛选操作做撤单
        /// </summary>
        /// <param name="fiter"></param>
        void CancelByFilter(Func<DatagridViewModel, bool> fiter)
        {
            // tmp keeps the list reference from this moment. Refresh can replace LstData while the
            // background loop runs without changing which rows get cancelled.
            List<DatagridViewModel> tmp = lstData;

            if (tmp == null || tmp.Count < 1)
                return;

            int selectRowCount = 0;
            //设置筛选的筛选
            for (int i = 0; i < tmp.Count; i++)
            {
                // Column 0 is overwritten for every row, so the user's earlier ticks are replaced
                // by the rows this filter matches.
                if (fiter(tmp[i]))
                {
                    tmp[i].DatagridColFileds[0].Field = true;
                    selectRowCount++;
                }
                else
                {
                    tmp[i].DatagridColFileds[0].Field = false;
                }
            }

            //没达成条件时弹出提示
            if (selectRowCount <= 0)
            {
                if (isFlagFilter)
                {
                    UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("sel_wt", "wtcd", enumBizType.Hsuc));
                }
                else
                {
                    UIElementHelper.ShowWarning("请选中要撤单的委托单！");
                }

                return;
            }

            // Confirmation is asked only when the batch_ent/cancel_wit setting is true; otherwise
            // cancelling starts right away.
            if (XmlGrobal.OrdRansact["batch_ent"]["cancel_wit"])
            {
                MessageBoxResult mbr = UIElementHelper.ShowWarning("确认批量撤单吗？", MessageBoxButton.YesNo);

                //是否撤单
                if (MessageBoxResult.Yes != mbr)
                    return;
            }
            // The busy indicator stays on until the background task has cancelled the rows and
            // started the refresh.
            ShowBusy(true);

            Task.Factory.StartNew(new Action(delegate
            {
                string errors = string.Empty;
                bool result = true;
                int failCount = 0;
                int Succount = 0;

                //循环的对委托信息进行撤单
                GetFieldAdapter ad = null;
                // The filter is run again inside the task, and the same rows as in the counting
                // pass get cancelled. For example, with matching rows A, B and C, if A fails the
                // user is asked before B; answering No stops the loop, so B and C are not sent.
                for (int i = 0; i < tmp.Count; i++)
                {
                    //如果是选中才进行撤单
                    if (!fiter(tmp[i]))
                        continue;

                    // One GetFieldAdapter is built on the first matching row and then pointed at
                    // each later row with SetRowData.
                    if (ad == null)
                    {
                        ad = new GetFieldAdapter(tmp[i], GetItemsSourceAdapter());
                    }
                    else
                        ad.SetRowData(tmp[i]);

                    // result holds the outcome of the previous cancellation. The prompt appears
                    // only when another matching row remains after a failure. Dispatcher.Invoke
                    // runs the dialog on the UI thread and waits for the answer.
                    if (!result)
                    {
                        //是否继续撤单
                        MessageBoxResult mbr = (MessageBoxResult)Application.Current.Dispatcher.Invoke(new Func<MessageBoxResult>(delegate
                        {
                            return UIElementHelper.ShowWarning(string.Format("委托“{0}“的撤单失败,错误信息:{1}" + Environment.NewLine + "是否继续批量撤单？", "", errors), MessageBoxButton.YesNo);
                        }));

                        if (mbr != MessageBoxResult.Yes)
                            break;
                    }

                    result = T2Service.CancelArbEntrust(ad, ref errors);
                    if (result)
                        Succount++;
                    else
                        failCount++;
                }

                // The counters only decide whether a summary is shown at all. Its wording depends
                // on the last attempt alone: if A fails and B then succeeds, "撤单处理完成！" is shown.
                if (failCount != 0 || Succount != 0)
                {
                    if (result)
                        UIElementHelper.AsyncShowWaring("撤单处理完成！");
                    else
                        UIElementHelper.AsyncShowWaring(string.Format("{0} 返回错误：{1}", "", errors));


                }

                //刷新页面
                Refresh();
                ShowBusy(false);
            }));
        }

        void QueryData()
        {
            // If the send call returns false, the callback is not relied on and LstData is set to
            // null. That makes Select and Cancel return early and CanExport return false.
            if (!SendT2Msg.AsyncSendT2Adapter(T2FuncConts.IDArbitrageOrder, "ent_batchord_req", this, ((message, t2Data) =>
            {
                // A wt_no column is added and filled with fund_account and entrust_no joined by an
                // underscore; for example, account 1001 with entrust number 57 gives "1001_57".
                DataColumn column = new DataColumn("wt_no", typeof(string));
                t2Data.Columns.Add(column);

                for (int i = 0; i < t2Data.Rows.Count; i++)
                {
                    string fundAcc = t2Data.Rows[i]["fund_account"].ToString();
                    string entrustNo = t2Data.Rows[i]["entrust_no"].ToString();

                    t2Data.Rows[i]["wt_no"] = fundAcc + "_" + entrustNo;
                }

                // The list is assigned through the property so that the grid gets a change
                // notification.
                LstData = GetItemsSourceAdapter().GetList(t2Data);
            }), true))
            {
                LstData = null;
            }
        }

        #endregion

        #region IDelayPage
        /// <summary>
        /// Refresh and LoadPage both run the same query; UnLoadPage keeps nothing to release.
        /// </summary>
        public void Refresh()
        {
            QueryData();
        }

        public void LoadPage()
        {
            QueryData();
        }

        public void UnLoadPage()
        {
        }
        #endregion

        #region IExport2File 接口
        /// <summary>
        /// 导出文件
        /// </summary>
        /// <param name="filepath">保存文件的路径</param>
        /// <param name="errorInfo">出错时返回的错误信息</param>
        /// <returns>true－导出成功；false－失败，且返回错误信息</returns>
        public bool Export2Excel(string filepath, out string errorInfo)
        {
            // Exports the rows currently held, using the same function number and layout name that
            // the query uses.
            return ExcelHelper.GetExprotLst(T2FuncConts.IDArbitrageOrder, "ent_batchord_req", this.lstData, filepath, null, out errorInfo);
        }

        /// <summary>
        /// 能否下载
        /// </summary>
        /// <returns>true - 可下载</returns>
        public bool CanExport()
        {
            return lstData != null && lstData.Count > 0;
        }

        /// <summary>
        /// 导出时的默认保存文件名
        /// </summary>
        public string FileDefaulName()
        {
            return "批量撤单查询.xls";
        }
        #endregion

        #region ITradeFunc接口
        /// <summary>
        /// 获取业务对象
        /// </summary>
        public object GetAdapter()
        {
            return null;
        }

        /// <summary>
        /// 页面是否有筛选条件可以过滤
        /// </summary>
        public bool CanFilter()
        {
            // Returning false tells the host that this page offers no filter fields, which is why
            // GetFilters returns null.
            return false;
        }

        /// <summary>
        /// 获取筛选字段
        /// </summary>
        public Dictionary<string, string> GetFilters()
        {
            return null;
        }

        /// <summary>
        /// 设置筛选条件
        /// </summary>
        public void SetFilterValue(Dictionary<string, string> item4Value)
        {
        }

        /// <summary>
        /// 按钮控制，目前暂时未用
        /// </summary>
        public void ButtonClick(int mTag)
        {
        }

        public void LoadData()
        {
            //do nothing
        }

        bool isCanSee;

        /// <summary>
        /// 是否可见
        /// </summary>
        public void SetCanSee(bool isCanSee)
        {
            this.isCanSee = isCanSee;
        }
        #endregion

        #region 单独的业务控制按钮

        /// <summary>
        /// 根据业务有额外业务按钮时，设置这个属性进行控制，返回数据的形式是：Header为按钮的标题, Tag为后面的方法内置的参数
        /// 如撤单等
        /// </summary>
        public Dictionary<string, string> GetExButtons()
        {
            return null;
        }

        /// <summary>
        /// 实现点击时的事件，Tag是定时时使用的参数
        /// </summary>
        /// <param name="tag">
        /// </param>
        public void ExButtonClick(string tag)
        {
        }
        #endregion

        int entrustFlagIndex;
        /// <summary>
        /// Looks the column up once through the items-source adapter and caches the result. If the
        /// lookup returns a negative index, nothing is cached and the next call searches again.
        /// </summary>
        int GetEntrustFlagIndex()
        {

            if (entrustFlagIndex < 0)
                entrustFlagIndex = GetItemsSourceAdapter().IndexOf("entrust_flag", false);

            return entrustFlagIndex;
        }

        COM.T2.ItemsSourceAdapter itemsSourceAdapter;


        public COM.T2.ItemsSourceAdapter GetItemsSourceAdapter()
        {
            // Created lazily and shared by the query, the row conversion, the cancel adapter and
            // the column-index lookup.
            return itemsSourceAdapter ?? (itemsSourceAdapter = new COM.T2.ItemsSourceAdapter(T2FuncConts.IDArbitrageOrder, "ent_batchord_req"));
        }



        List<DatagridViewModel> lstData;
        public List<DatagridViewModel> LstData
        {
            get { return lstData; }
            // The setter is private, and it raises PropertyChanged only when a different list
            // reference is assigned.
            private set
            {
                if (lstData != value)
                {
                    lstData = value;
                    this.OnPropertyChanged("LstData");
                }
            }
        }
    }
}
