/*
 * Three query screens for holdings, orders and trades share one base, Normal, which sends an
 * asynchronous back-end request for its function ID and routes the reply table into CallbackData.
 * The base turns the table into grid rows through an ItemsSourceAdapter built on first use from
 * the function ID and grid name, so those two values must be set before Adapter is first read.
 * Each screen overrides CallbackData to pick a colouring column and decide where the rows go:
 * holdings hand them to a delegate, orders refill the bound list through the dispatcher, and
 * trades replace it. The base also supplies filter columns and Excel export based on the same grid
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using COM.T2;
using COM.XmlOperate;
using static COM.XmlOperate.MyGrid;
using COM.Model;
using COM.Interface;
using HSUCF.WPF.Core;
using HSUCF.Communication;
using System.Data;
using System.Collections.ObjectModel;
using Privirio.MeldaLia.T2;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// 当前持仓信息 委托对象
    /// </summary>
    public partial class HoldViewModel : Normal
    {
        public HoldViewModel()
            : base(T2FuncConts.IDQueryPlan, "Privirio.MeldaLia.Query.HoldQueryView", "持仓查询")
        {
        }

        private static HoldViewModel current = null;
        /// <summary>
        /// Returns the one shared instance, creating it on the first call, so anything attached to
        /// it, such as ResetHoldIndex, stays in place across screens.
        /// </summary>
        public static HoldViewModel Currnet()
        {
            if (current == null)
            {
                current = new HoldViewModel();
            }

            return current;
        }

        public ResetHoldIndexDelegate ResetHoldIndex;


        /// <summary>
        /// Colour rule handed to the adapter: a cell text of exactly "-" gives red and anything
        /// else, including an empty cell, gives green; a null value throws at ToString.
        /// </summary>
        private System.Windows.Media.Brush DoCallMinus(object a)
        {
            if (a.ToString() == "-") return Brushes.Red;
            return Brushes.Green;
        }

        protected override void CallbackData(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Rows are coloured by the "买卖方向" column and are not stored in LstData but passed to
            // ResetHoldIndex; if no delegate is attached, the reply is discarded.
            ObservableCollection<DatagridViewModel> oList=Adapter.GetObserveCollection(dataTable, DoCallMinus, "买卖方向");
            if (ResetHoldIndex != null)
            {
                ResetHoldIndex(oList);
            }
        }

    }

    public partial class OrderViewModel : Normal
    {
        public OrderViewModel()
            : base(T2FuncConts.IDQueryOrder, "Privirio.MeldaLia.Query.OrderQueryView", "委托查询")
        {
        }

        private static OrderViewModel current = null;
        public static OrderViewModel Currnet()
        {
            if (current == null)
            {
                current = new OrderViewModel();
            }

            return current;
        }

        /// <summary>
        /// Highlights the row whose "合约代码" value equals CurLightNo in blue and paints every other
        /// row black.
        /// </summary>
        private System.Windows.Media.Brush DoCallMinus(object a)
        {
            if (a.ToString() == CurLightNo) return Brushes.Blue;
            return Brushes.Black;
        }
       
       
        protected override void CallbackData(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The snapshot row from SnapShotCaches is passed along with the table, and a null
            // result is swapped for an empty collection so the UI step below clears the grid
            // instead of failing.
            ObservableCollection<DatagridViewModel> lstdata = Adapter.GetObserveCollection(dataTable, DoCallMinus, "合约代码", H5SDK.Connection.SnapShotCaches.Instance.GetOneRow());
            if (lstdata == null) lstdata = new ObservableCollection<COM.Model.DatagridViewModel>();
            // The existing collection is cleared and refilled through the application dispatcher
            // rather than replaced, because LstData's setter only raises a change when the
            // reference changes, while an ObservableCollection reports its own adds and clears.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.LstData == null) this.LstData = new ObservableCollection<DatagridViewModel>();
                if (this.LstData.Count > 0) this.LstData.Clear();
                foreach (var item in lstdata)
                {
                    this.LstData.Add(item);
                }
            }), null);
            
            // This runs as soon as the UI update is queued, not after it finishes, and clears the
            // highlight code so a later reply does not reuse it unless it is set again.
            CurLightNo = "";
        }

        /// <summary>
        /// 当前价格变化后合约代码变色
        /// </summary>
        public string CurLightNo
        {
            get { return GetValue<string>(() => CurLightNo); }
            set { SetValue(() => CurLightNo, value); }
        }
    }

    public partial class DealViewModel : Normal
    {
        public DealViewModel()
            : base(T2FuncConts.IDQueryDeal, "Privirio.MeldaLia.Query.DealQueryView", "成交查询")
        {
        }

        private static DealViewModel current = null;
        public static DealViewModel Currnet()
        {
            if (current == null)
            {
                current = new DealViewModel();
            }

            return current;
        }


        private System.Windows.Media.Brush DoCallMinus(object a)
        {
            if (a.ToString() == "-") return Brushes.Red;
            return Brushes.Green;
        }

       
        protected override void CallbackData(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Replaces the whole list in one assignment, colouring rows by "成交状态": "-" gives red,
            // and any other value gives green.
            LstData = Adapter.GetObserveCollection(dataTable, DoCallMinus, "成交状态");
        }
    }



    /// <summary>
    /// Holds the function ID, the grid name and a caption that serves both as the request label and
    /// as the default export file name.
    /// </summary>
    public abstract class Normal : ViewModelBase, IGetClassField, IExport2FileWithName
    {
        protected int funcID;
        protected string dgvName;
        protected string userFor;

        public Normal(int id, string name, string useFor)
        {
            userFor = useFor;
            SetAdapterPara(id, name);
        }

        #region "func"
        RelayCommand cmdQuery;
        public RelayCommand CmdQuery
        {
            get
            {
                if (cmdQuery == null)
                {
                    cmdQuery = new RelayCommand(QueryInfo);
                }

                return cmdQuery;
            }
        }


        /// <summary>
        /// CallbackData runs when the reply arrives; if the send fails at once, LstData is set to
        /// null, which empties the grid.
        /// </summary>
        public void QueryInfo()
        {
            if (!SendT2Msg.AsyncSendT2Adapter(funcID, userFor, this, CallbackData, true))
            {
                LstData = null;
            }
        }

        /// <summary>
        /// Default handling fills the grid without colouring; the screens above override it.
        /// </summary>
        protected virtual void CallbackData(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            LstData =Adapter.GetObserveCollection(dataTable);
        }

        protected void SetAdapterPara(int id, string name)
        {
            funcID = id;
            dgvName = name;
        }
        #endregion


        ObservableCollection<DatagridViewModel> lstData;
        public ObservableCollection<DatagridViewModel> LstData
        {
            get { return lstData; }
            set
            {
                if (lstData != value)
                {
                    lstData = value;
                    this.OnPropertyChanged("LstData");
                }
            }
        }

        int lstDataIndex;
        public int LstDataIndex
        {
            get { return lstDataIndex; }
            set
            {
                if (lstDataIndex != value)
                {
                    lstDataIndex = value;
                    this.OnPropertyChanged("LstDataIndex");
                }
            }
        }

        ItemsSourceAdapter adapter;
        /// <summary>
        /// Built once on first read; calling SetAdapterPara afterwards changes funcID and dgvName
        /// but does not rebuild the adapter.
        /// </summary>
        public ItemsSourceAdapter Adapter
        {
            get {
                if (adapter == null)
                {

                    adapter = new ItemsSourceAdapter(funcID, dgvName);
                }

                return adapter; 
            }
        }


        /// <summary>
        /// Maps the name of each filterable column to its header text; two filterable columns with
        /// the same name make Dictionary.Add throw.
        /// </summary>
        protected Dictionary<string, string> GetFilterInternal()
        {

            var t = Adapter.T2OutList.Where(n => n.IsUseFilter);
            Dictionary<string, string> dic = new Dictionary<string, string>(t.Count());

            if (t != null)
            {
                foreach (Column item in t)
                {
                    dic.Add(item.ColName, item.HeaderText);
                }
            }


            return dic;
        }



        #region IGetClassField 成员

        public virtual object GetField(string key)
        {
            // Returns an empty string for every key unless a subclass overrides it.
            return string.Empty;
        }

        #endregion

        #region IExport2File 成员

        /// <summary>
        /// Uses the same function ID and grid name as the adapter, so the exported columns follow
        /// the screen's grid layout.
        /// </summary>
        public bool Export2Excel(string file, out string result)
        {

            return ExcelHelper.GetExprotLst(funcID, dgvName, this.LstData, file, null, out result);
        }

        public string FileDefaulName()
        {
            return userFor;
        }

        /// <summary>
        /// Export is offered only when the grid holds at least one row.
        /// </summary>
        public bool CanExport()
        {
            return this.LstData != null && this.LstData.Count > 0;
        }
	
        #endregion
    }
}
