/*
 * Reads the fields of one view-model row by column name, using an ItemsSourceAdapter's column list
 * to turn the name into a field position. When that position lies beyond the row's fields, an
 * optional second IGetClassField is consulted, so lookups can chain to another source. SetRowData
 * swaps the current row, so one adapter can be reused across rows that share the same column
 * layout.
 */
namespace COM.T2
{
    using System;
    using COM.Model;

    /// <summary>
    /// GetFieldAdapter
    /// <para>描  述：表格一行数据适配器</para>
    /// <para>创建时间：2013-2-28</para>
    /// <para>版本号：1.0</para> 
    /// </summary>
    public class GetFieldAdapter : IGetClassField
    {
        /// <summary>
        /// 表格行的数据
        /// </summary>
        private DatagridViewModel model;

        /// <summary>
        /// 数据源适配器 这里提供 构造函数以供测试
        /// </summary>
        private ItemsSourceAdapter outputSettingParater;

        /// <summary>
        /// 其他的适配器
        /// </summary>
        private IGetClassField restAdapter;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetFieldAdapter" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="adapter">The adapter.</param>
        /// <exception cref="System.ArgumentNullException">
        /// 参数1：获取数据的委托
        /// or
        /// 参数2：数据源适配器
        /// </exception>
        public GetFieldAdapter(DatagridViewModel source, ItemsSourceAdapter adapter)
        {
            if (source == null || adapter == null)
            {
                throw new ArgumentNullException("参数1：获取数据的委托 或  参数2：数据源适配器");
            }

            this.model = source;
            this.outputSettingParater = adapter;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetFieldAdapter" /> class.
        /// </summary>
        /// <param name="srcGetter">The source getter.</param>
        /// <param name="source">The source.</param>
        /// <param name="adapter">The adapter.</param>
        /// <exception cref="System.ArgumentNullException">参数3：其他适配器不能为空</exception>
        public GetFieldAdapter(IGetClassField srcGetter, DatagridViewModel source, ItemsSourceAdapter adapter)
            : this(source, adapter)
        {
            // The two-argument constructor runs first, so a null row or adapter is reported before
            // a null srcGetter.
            if (srcGetter == null)
            {
                throw new ArgumentNullException("参数3：其他适配器不能为空");
            }

            this.restAdapter = srcGetter;
        }

        /// <summary>
        /// Sets the row data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <exception cref="System.ArgumentNullException">参数1：数据源不能为空</exception>
        public void SetRowData(DatagridViewModel data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("参数1：数据源不能为空");
            }

            // Only the row is replaced; the column list and the chained adapter stay as they were
            // given at construction.
            this.model = data;
        }

        /// <summary>
        /// Gets the field.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// a object with key field
        /// </returns>
        public object GetField(string key)
        {
            object targeValue;
            var index = 0;
            // Linear, case-sensitive scan where the first match wins; an unknown key leaves index
            // equal to the list's count.
            for (; index < outputSettingParater.T2OutList.Count; index++)
            {
                if (this.outputSettingParater.T2OutList[index].ColName == key)
                {
                    break;
                }
            }

            // Example: with three configured columns, an unknown key gives index 3. It goes to the
            // fallback unless the row holds four or more fields, in which case the field at
            // position 3 is returned.
            if (this.model.DatagridColFileds.Count > index)
            {
                targeValue = this.model.DatagridColFileds[index].Field;
            }
            else
            {
                if (this.restAdapter == null)
                {
                    // Without a chained adapter the fallback is an empty string, the same value
                    // ItemsSourceAdapter.GetField returns for an unknown name.
                    targeValue = string.Empty;
                }
                else
                {
                    targeValue = this.restAdapter.GetField(key);
                }
            }

            return targeValue;
        }
    }
}
