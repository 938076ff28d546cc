/*
 * Holds the shared state of a grid query screen: the function id and grid name that select the
 * column layout, a lazily built items-source adapter, the result list and a visibility flag.
 * Derived classes supply QueryInfo, which the query command runs, and GetField for request fields.
 * The first read of the adapter also fills HeaderValues with an empty entry for each filterable
 * column. BuildColumnValues reads the current values of the columns marked for filtering.
 */
using System;
using COM.T2;
using System.Data;
using HSUCF.WPF.Core;
using System.Linq;
using System.Collections.Generic;
using COM.Model;
using System.Windows;
using HSUCF.Communication;
using COM.XmlOperate;

namespace App.Query.ViewModels
{
    internal abstract  class GridQueryViewModelBase : ViewModelBase,IGetClassField
    { 
        private int funcID;
        private string dgvName;
        protected Dictionary<string, string> HeaderValues;

        protected abstract void QueryInfo();

        public GridQueryViewModelBase(int funcID, string dgvName)
        {
            // Visibility starts collapsed before Init records the layout keys.
            mVisibix = System.Windows.Visibility.Collapsed;
            Init(funcID, dgvName);
        }

        protected void Init(int funcID, string dgvName)
        {
            this.funcID = funcID;
            this.dgvName = dgvName;
        }

        /// <summary>
        /// Each header text becomes a key, so two such columns with the same header make
        /// Dictionary.Add throw.
        /// </summary>
        protected Dictionary<string, string> BuildColumnValues()
        {
            IEnumerable<COM.XmlOperate.MyGrid.Column> lstColumns =
             GetItemsSourceAdapter().T2OutList.Where(a => a.IsUseFilter);
            Dictionary<string, string> fitlerValue =
             new Dictionary<string, string>(lstColumns.Count());
            if (lstColumns != null)
            {
                foreach (var item in lstColumns)
                {
                    fitlerValue.Add(item.HeaderText, item.ColValue);
                }
            }
            return fitlerValue;
        }

        public abstract object GetField(string id);

        private RelayCommand cmdQuery;
        public RelayCommand CmdQuery
        {
            get
            {
                if (cmdQuery == null)
                {
                    // Created once and reused, so every binding gets the same command instance.
                    cmdQuery = new RelayCommand(new Action(QueryInfo));
                }
                return cmdQuery;
            }
        }

        System.Windows.Visibility mVisibix;
        public System.Windows.Visibility GetVisibility()
        {
            return mVisibix;
        }
        public void SetVisibility(System.Windows.Visibility value)
        {
            if (mVisibix == value)
                return;
            mVisibix = value;
            // The notification uses the name Visibix, which bindings must match.
            OnPropertyChanged("Visibix");
        }

        List<DatagridViewModel> _LstData;
        public List<DatagridViewModel> LstData
        {
            get { return _LstData; }
            set
            {
                if (_LstData != value)
                {
                    _LstData = value;
                    OnPropertyChanged("LstData");
                }
            }
        }


        private ItemsSourceAdapter adapter;

        /// <summary>
        /// The adapter is built from whatever funcID and dgvName hold at the first call; calling
        /// Init afterwards does not rebuild it, and HeaderValues stays null until that first call.
        /// </summary>
        protected ItemsSourceAdapter GetItemsSourceAdapter()
        {
            if (adapter == null)
            {
                adapter = new ItemsSourceAdapter(funcID, dgvName);
                IEnumerable<COM.XmlOperate.MyGrid.Column> lstColumns =
                    adapter.T2OutList.Where(a => a.CanFilter);
                HeaderValues =
                  new Dictionary<string, string>(lstColumns.Count());
                if (lstColumns != null)
                {
                    foreach (var item in lstColumns)
                    {
                        HeaderValues.Add(item.HeaderText, string.Empty);
                    }
                }
            }
            return adapter;
        }
    }
}
