/*
 * The arbitrage cancel page: the orders that can still be cancelled (batch-order query 305640,
 * layout "datagrid_common"), ticked in column 0, and cancels of the ticked, all, the buy or the
 * sell orders, one arbitrage cancel per order, after which the list is queried again.
 */
using System;
using System.Collections.Generic;
using COM.Model;
using COM.T2;
using HSUCF.WPF.Core;
using Privirio.MeldaLia.T2;

namespace Privirio.MeldaLia.VMBase.Query
{
    /// <summary>
    /// 套利撤单
    /// </summary>
    public class ArbCancelOrderVM : ViewModelBase, IGetClassField
    {
        private const int FuncID = T2FuncConts.IDArbitrageOrder;
        private const string GridName = "datagrid_common";

        private ItemsSourceAdapter adapter;
        private List<DatagridViewModel> lstData;
        private RelayCommand<int> cmdSelect;
        private RelayCommand<int> cmdCancel;

        public ArbCancelOrderVM()
        {
            Refresh();
        }

        /// <summary>
        /// 可撤的套利委托
        /// </summary>
        public List<DatagridViewModel> LstData
        {
            get { return lstData; }
            private set
            {
                lstData = value;
                OnPropertyChanged("LstData");
            }
        }

        /// <summary>
        /// 选择 1-全选 0-清除 10-反选
        /// </summary>
        public RelayCommand<int> CmdSelect
        {
            get { return cmdSelect ?? (cmdSelect = new RelayCommand<int>(Select)); }
        }

        /// <summary>
        /// 撤单 10-撤选中 11-全撤 0-撤买 1-撤卖
        /// </summary>
        public RelayCommand<int> CmdCancel
        {
            get { return cmdCancel ?? (cmdCancel = new RelayCommand<int>(Cancel)); }
        }

        /// <summary>
        /// 表格的列设置，撤单时取行的字段
        /// </summary>
        public ItemsSourceAdapter GetPageCode()
        {
            return adapter ?? (adapter = new ItemsSourceAdapter(FuncID, GridName));
        }

        public void Refresh()
        {
            if (!SendT2Msg.AsyncSendT2Adapter(FuncID, GridName, this, (message, table) => LstData = GetPageCode().GetList(table), true))
            {
                LstData = null;
            }
        }

        /// <summary>
        /// 查询条件：全部可撤委托
        /// </summary>
        public object GetField(string key)
        {
            return string.Empty;
        }

        private void Select(int how)
        {
            if (lstData == null)
            {
                return;
            }
            foreach (DatagridViewModel row in lstData)
            {
                row.DatagridColFileds[0].Field = how == 10 ? !(bool)row.DatagridColFileds[0].Field : how == 1;
            }
        }

        private void Cancel(int how)
        {
            List<DatagridViewModel> rows = lstData;
            if (rows == null)
            {
                return;
            }
            Func<DatagridViewModel, bool> chosen = row => how == 11
                || (how == 10 && (bool)row.DatagridColFileds[0].Field)
                || ((how == 0 || how == 1) && Convert.ToString(GetPageCode().GetField("EntrustBs", row)) == how.ToString());
            string error = string.Empty;
            foreach (DatagridViewModel row in rows)
            {
                if (chosen(row))
                {
                    T2Service.CancelArbEntrust(new GetFieldAdapter(row, GetPageCode()), ref error);
                }
            }
            Refresh();
        }
    }
}
