/*
 * Holds one grid of the layout: a name and an ordered list of Column objects. Each Column carries
 * the display, filtering, sorting, summary and conversion settings that MyColumnLayout.LoadLayout
 * reads. The lookups here match columns by ColName, which holds the TITLE attribute, while
 * SaveFilters pairs columns by ColValue.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using COM.Model;
using COM.XmlOperate;

namespace COM.XmlOperate
{
    /**
     * 格栅类，
     * 包含表头的信息
     *
     */
    public class MyGrid
    {
        /// <summary>
        /// Columns are kept in file order, not DisplayIndex order.
        /// </summary>
        private List<Column> m_columnList;
        // 格栅的值
        private string m_gridName;

        public MyGrid()
        {
            m_columnList = new List<Column>();
        }

        public List<Column> ColumnList
        {
            get { return m_columnList; }
            set { m_columnList = value; }
        }

        public string GridName
        {
            get { return m_gridName; }
            set { m_gridName = value; }
        }

        /// <summary>
        /// Returns true when any column's ColName equals the argument exactly (case-sensitive); an
        /// empty list gives false.
        /// </summary>
        public bool isColumnExist(String columnName)
        {
            bool _IsColumnExist = false;
            for (int i = 0; i < m_columnList.Count; i++)
            {
                if (m_columnList[i].ColName == columnName)
                {
                    _IsColumnExist = true;
                    break;
                }
            }
            return _IsColumnExist;
        }

        /**
         * 根据属性名称得到属性
         * @param columnName
         * @return
         */
        public Column findColumnByName(String columnName)
        {
            // Returns the first column whose ColName equals the argument, or null when none does,
            // so callers must check for null; MyGroup.FindGridByName instead returns an empty
            // grid.
            Column retColumn = null;
            for (int i = 0; i < m_columnList.Count; i++)
            {
                if (m_columnList[i].ColName == columnName)
                {
                    retColumn = m_columnList[i];
                    break;
                }
            }
            return retColumn;
        }

        /// <summary>
        /// Plain settings holder. A Column built directly keeps type defaults: CanSort false, Rate
        /// 0, Visible false and null strings. These differ from the fallbacks of true and 1 that
        /// LoadLayout gives for missing attributes.
        /// </summary>
        public class Column
        {
            /// <summary>
            /// Whether SaveFilters writes this column's IsUseFilter value back to the file.
            /// </summary>
            private bool m_canFilter;
            // 是否使用过滤
            private bool m_isUseFilter;
            // 列名
            private string m_colName;
            // 存储在数据中的列编号，即引用该列的编号
            private string m_colValue;
            // 数据的类型
            private DataType m_dataType;
            // 列的标题
            private string m_headerText;
            // 显示还是隐藏
            private bool m_visible;
            // 转换路径
            private string m_coverterPara;
            // 显示出来时候的顺序
            private int m_displayIndex;
            // 是否保存编辑的信息
            private bool m_isSaveData;
            // 列的宽度
            private double m_width;
            // 计算类型
            private int m_summaryType;
            /// <summary>
            /// Filled from the SUMMARYDISPLAYFORMAT attribute.
            /// </summary>
            private string m_summaryDispalyFormat;
            // 文本对齐方式 left right center
            private string m_halignment;
            // 显示格式 p1 p2 r2 n2
            private string m_displayFormat;
            // 是否可以排序
            private bool m_canSort;
            //列的类型
            private ColType m_columnType;
            /// <summary>
            /// 汇率
            /// </summary>
            private decimal m_rate;
            /// <summary>
            /// 换算方式
            /// </summary>
            private ComputeWay m_computeWay;
            public bool CanFilter
            {
                get { return m_canFilter; }
                set { m_canFilter = value; }
            }

            public bool IsUseFilter
            {
                get { return m_isUseFilter; }
                set { m_isUseFilter = value; }
            }

            public string ColName
            {
                get { return m_colName; }
                set { m_colName = value; }
            }

            public string ColValue
            {
                get { return m_colValue; }
                set { m_colValue = value; }
            }

            public DataType DataType
            {
                get { return m_dataType; }
                set { m_dataType = value; }
            }

            public string HeaderText
            {
                get { return m_headerText; }
                set { m_headerText = value; }
            }

            public bool Visible
            {
                get { return m_visible; }
                set { m_visible = value; }
            }

            public string CoverterPara
            {
                get { return m_coverterPara; }
                set { m_coverterPara = value; }
            }

            public int DisplayIndex
            {
                get { return m_displayIndex; }
                set { m_displayIndex = value; }
            }

            public bool IsSaveData
            {
                get { return m_isSaveData; }
                set { m_isSaveData = value; }
            }

            public double Width
            {
                get { return m_width; }
                set { m_width = value; }
            }

            public int SummaryType
            {
                get { return m_summaryType; }
                set { m_summaryType = value; }
            }

            public string SummaryDispalyFormat
            {
                get { return m_summaryDispalyFormat; }
                set { m_summaryDispalyFormat = value; }
            }

            public string Halignment
            {
                get { return m_halignment; }
                set { m_halignment = value; }
            }

            public string DisplayFormat
            {
                get { return m_displayFormat; }
                set { m_displayFormat = value; }
            }

            public bool CanSort
            {
                get { return m_canSort; }
                set { m_canSort = value; }
            }
            public ColType ColumnType
            {
                get { return m_columnType; }
                set { m_columnType = value; }
            }

            public decimal Rate
            {
                get { return m_rate; }
                set { m_rate = value; }
            }

            public ComputeWay ComputeWay
            {
                get { return m_computeWay; }
                set { m_computeWay = value; }
            }

            /// <summary>
            /// Any text conversion of a column, such as a WPF list item without a template, shows
            /// HeaderText. That is an empty string after LoadLayout when HEADER_TEXT is absent, and
            /// null for a directly constructed column.
            /// </summary>
            public override string ToString()
            {
                return this.m_headerText;
            }
        }
    }
}
