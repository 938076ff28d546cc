/*
 * Holds one grid's ordered list of column settings and uses it in two directions. It converts a
 * DataTable into view-model rows through ExDataTable, and it maps a column name back to the
 * position of its field in such a row. Because ExDataTable adds one field per setting in list
 * order, a setting's index by ColName is also its field's index in every row built from the same
 * list. The list is fixed at construction, either supplied by the caller or loaded through
 * FormatterHelper from a function ID and grid name.
 */
namespace COM.T2
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Windows.Media;
    using COM.Model;
    using COM.XmlOperate;
    using static COM.XmlOperate.MyGrid;

    /// <summary>
    /// Description: ItemsSourceAdapter
    /// <para>描  述：表格字段数据转换器 继承iitemssource接口，方便使用，并且提供自定义的上色器</para>
    /// <para>创建时间：2013-2-28</para>
    /// <para>版本号：1.0</para> 
    /// </summary>
    public class ItemsSourceAdapter
    {
        /// <summary>
        /// 表格配置数据源
        /// </summary>
        private IList<Column> datagridSources;

        /// <summary>
        /// 表格输出行列列表
        /// </summary>
        /// <value>
        /// 表格输出行列列表
        /// </value>
        public IList<Column> T2OutList
        {
            // Returns the same list instance, not a copy, so a caller that changes it also changes
            // how later tables are converted and how names map to fields.
            get { return this.datagridSources; }
        }

        #region 构造函数

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsSourceAdapter"/> class.
        /// sorted t2outlist
        /// </summary>
        /// <param name="sortedT2OutList">单据排序表格配置数据源</param>
        public ItemsSourceAdapter(IList<Column> sortedT2OutList)
        {
            // A null list is rejected here because every conversion and every name lookup
            // enumerates it.
            if (sortedT2OutList == null)
            {
                throw new ArgumentNullException("SortedT2OutList");
            }

            this.datagridSources = sortedT2OutList;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsSourceAdapter"/> class.
        /// using a function id and datagrid name to create 
        /// </summary>
        /// <param name="functionID">The function ID.</param>
        /// <param name="datagridName">Name of the datagrid.</param>
        public ItemsSourceAdapter(int functionID, string datagridName)
        {
            ////20150126 - 导出功能
            this.datagridSources = FormatterHelper.GetT2OutParaList(functionID, datagridName);
        }
        #endregion
        #region Auxlilary Method

        /// <summary>
        /// 获取字段的值
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="row">行</param>
        /// <returns>
        /// a object target
        /// </returns>
        public object GetField(string key, DatagridViewModel row)
        {
            // Looks up the name without a default, so an unknown name gives -1.
            var index = this.IndexOf(key, false);

            if (index > -1)
            {
                return row.DatagridColFileds[index].Field;
            }
            // Unknown names return an empty string rather than null.
            return string.Empty;
        }

        /// <summary>
        /// 下标
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="useDefault">if set to <c>true</c> [use default].</param>
        /// <returns>
        /// current index
        /// </returns>
        public int IndexOf(string field, bool useDefault = false)
        {
            var index = 0;
            var isExist = false;

            // Linear scan using ordinal, case-sensitive string comparison; when two settings share
            // a ColName, the first one wins.
            for (; index < this.datagridSources.Count; index++)
            {
                if (datagridSources[index].ColName == field)
                {
                    isExist = true;
                    break;
                }
            }

            // Example: with settings [Code, Name], "Name" gives 1, and "Price" gives -1, or 0 when
            // useDefault is true, which maps an unknown name onto the first column.
            index = isExist ? index : (useDefault ? 0 : -1);

            return index;
        }

        /// <summary>
        /// 获取源数据
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <returns>
        /// a datagridviewmodel list
        /// </returns>
        public List<DatagridViewModel> GetList(DataTable dt)
        {
            // A null or row-less table gives null, not an empty list, so code binding the result
            // has to handle null; the same guard opens every overload.
            if (dt == null || dt.Rows.Count < 1)
            {
                return null;
            }

            // Called as a plain static method, with no colour delegate, so RowForeground stays
            // unset on every row.
            return ExDataTable.ToList(dt, this.datagridSources);
        }

        /// <summary>
        /// Gets the observe collection.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <returns>
        /// a observablecollection DatagridViewModel
        /// </returns>
        public ObservableCollection<DatagridViewModel> GetObserveCollection(DataTable dt)
        {
            if (dt == null || dt.Rows.Count < 1)
            {
                return null;
            }

            return ExDataTable.ToObserveCollection(dt, this.datagridSources);
        }

        /// <summary>
        /// Gets the observe collection.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="color">The color.</param>
        /// <param name="key">The key.</param>
        /// <returns>
        /// a observablecollection DatagridViewModel
        /// </returns>
        public ObservableCollection<DatagridViewModel> GetObserveCollection(DataTable dt, Func<object, Brush> color, string key)
        {
            if (dt == null || dt.Rows.Count < 1)
            {
                return null;
            }

            // The colour delegate and key column are passed through; if key is not a column of dt,
            // every row is black.
            return ExDataTable.ToObserveCollection(dt, this.datagridSources, color, key);
        }

        /// <summary>
        /// 对外提供的转换方法,带字体设置的ItemsSource扩展
        /// </summary>
        /// <param name="dt">数据源</param>
        /// <param name="color">自定义的设置字体颜色的算法</param>
        /// <param name="key">颜色判断的主键,即着色触发要求的DataTable的行的字段名,一般为Key</param>
        /// <returns>
        /// a datagridviewmodel list
        /// </returns>
        public List<DatagridViewModel> GetList(DataTable dt, Func<object, Brush> color, string key)
        {
            if (dt == null || dt.Rows.Count < 1)
            {
                return null;
            }

            return ExDataTable.ToList(dt, this.datagridSources, color, key);
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="color">The color.</param>
        /// <param name="key">The key.</param>
        /// <param name="src">The columnname and value Dictionary.</param>
        /// <returns>
        /// a list for datagridviewmodel
        /// </returns>
        public List<DatagridViewModel> GetList(DataTable dt, Func<object, Brush> color, string key, IDictionary<string, object> src)
        {
            if (dt == null || dt.Rows.Count < 1)
            {
                return null;
            }

            // src supplies the values for SpecialAdder settings, looked up by each setting's
            // ColValue.
            return ExDataTable.ToList(dt, this.datagridSources, color, key, src);
        }

        /// <summary>
        /// Gets the observe collection.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="color">The color.</param>
        /// <param name="key">The key.</param>
        /// <param name="src">The columnname and value Dictionary.</param>
        /// <returns>
        /// a observablecollection DatagridViewModel
        /// </returns>
        public ObservableCollection<DatagridViewModel> GetObserveCollection(DataTable dt, Func<object, Brush> color, string key, IDictionary<string, object> src)
        {
            if (dt == null || dt.Rows.Count < 1)
            {
                return null;
            }

            return ExDataTable.ToObserveCollection(dt, this.datagridSources, color, key, src);
        }
        #endregion
    }
}
