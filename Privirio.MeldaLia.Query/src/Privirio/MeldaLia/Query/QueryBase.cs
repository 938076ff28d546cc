/*
 * Base view model for the order query screens. It holds buy and sell row lists that notify the
 * view when they are replaced, a lazily built ItemsSourceAdapter keyed by function id and grid
 * name, and a query command that runs the subclass's QueryInfo. Subclasses must supply the id and
 * name through the constructor or SetAdapterPara before Adapter is first read, because the adapter
 * is created once with the values set at that moment. Column 0 of every row is treated as its
 * selection flag, and GetField serves filter values to the view by key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using HSUCF.WPF.Core;
using COM.Model;
using System.Windows;
using COM.T2;
using COM.XmlOperate;
using COM.Interface;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// 提供一个子类的简单实现
    /// 用于规范下单改的流程
    /// </summary>


    public abstract class QueryBase : ViewModelBase, IGetClassField
    {
        /// <summary>
        /// Function id handed to the adapter when it is first created; changing it afterwards does
        /// not rebuild an existing adapter.
        /// </summary>
        protected int funcID;

        protected string dgvName;

        /// <summary>
        /// 查询的状态
        /// </summary>
        protected Dictionary<string, string> fitlerValue;

        /// <summary>
        /// 查询命令
        /// </summary>
        /// <returns></returns>
        private RelayCommand _cmdQuery;


        private ObservableCollection<DatagridViewModel> _lstBuyData;

        /// <summary>
        /// 买列表数据
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<DatagridViewModel> LstBuyData
        {
            get { return _lstBuyData; }
            set
            {
                // Only a different collection instance raises the notification; changes inside the
                // same collection rely on its own change events.
                if (this._lstBuyData != value)
                {
                    this._lstBuyData = value;
                    this.OnPropertyChanged("LstBuyData");
                }
            }
        }

        private ObservableCollection<DatagridViewModel> _lstSellData;
        /// <summary>
        /// 卖列表数据
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<DatagridViewModel> LstSellData
        {
            get { return _lstSellData; }
            set
            {
                if (this._lstSellData != value)
                {
                    this._lstSellData = value;
                    this.OnPropertyChanged("LstSellData");
                }
            }
        }

        /// <summary>
        /// 提供表格源的适配器
        /// </summary>
        private ItemsSourceAdapter _adapter;

        public ItemsSourceAdapter Adapter
        {
            get 
            {
                // Created on first read, so it uses the funcID and dgvName set by the constructor;
                // later SetAdapterPara calls leave an existing adapter unchanged.
                if(_adapter==null)
                {
                    _adapter = new ItemsSourceAdapter(funcID,dgvName);
                }

                return _adapter; 
            }
        }


        protected abstract void QueryInfo();

        public QueryBase(int id,string name)
        {
            SetAdapterPara(id, name);
        }

        protected void SetAdapterPara(int id, string name)
        {
            this.funcID = id;
            this.dgvName = name;
        }

        protected Dictionary<string,string> GetFilterInternal()
        {
            // Maps each output column flagged IsUseFilter from ColName to HeaderText; two such
            // columns with the same ColName would make Add throw.
            var list = Adapter.T2OutList.Where(p => p.IsUseFilter);
            Dictionary<string, string> dic = new Dictionary<string, string>(list.Count());
            if (list != null)
            {
                foreach (var obj in list)
                {
                    dic.Add(obj.ColName, obj.HeaderText);
                }
            }

            return dic;
        }


        #region CmdQuery Property

        /// <summary>
        /// 查询命令
        /// </summary>
        /// <returns></returns>
        public RelayCommand CmdQuery
        {
            get
            {
                if (_cmdQuery == null)
                {
                    // Executing the command calls the subclass's QueryInfo.
                    _cmdQuery = new RelayCommand(QueryInfo);
                }
                return _cmdQuery;
            }
        }

        #endregion

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="srcs"></param>
        /// <param name="value"></param>
        protected void SelectAll(ObservableCollection<DatagridViewModel>srcs,bool value)
        {
            if (srcs == null) return;

            // Writes the value into column 0 of every row, which holds the row's selection flag; a
            // null list is ignored.
            foreach (var obj in srcs)
            {
                obj.DatagridColFileds[0].Field = value;
            }
        }

        /// <summary>
        /// 供界面调用的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>

        public virtual object GetField(string key)
        {
            // An unset filter map or an unknown key yields an empty string rather than null.
            if (fitlerValue != null && fitlerValue.ContainsKey(key))
            {
                return fitlerValue[key];
            }

            return string.Empty;
        }



    }

    /// <summary>
    /// 行类型为 T 的查询界面
    /// </summary>
    public abstract class QueryBase<T> : QueryBase
    {
        protected QueryBase(int id, string name)
            : base(id, name)
        {
        }
    }
}
