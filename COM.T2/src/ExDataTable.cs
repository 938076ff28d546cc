/*
 * Turns each row of a DataTable into a DatagridViewModel by walking an ordered list of column
 * settings and adding exactly one field per setting, so field i of every row always belongs to
 * setting i. ToList and ToObserveCollection share the same per-row logic and differ only in the
 * collection they fill. Both pass raw cells through GetNewObjValue for type conversion and rate
 * scaling, and fold multi-column settings left to right through ComputeRowData. GetGather works on
 * rows already built this way: it groups them by key field positions and sums chosen field
 * positions into a new, narrower row layout.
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

    using System.Linq;

    /// <summary>
    /// Description: ExDataTable
    /// <para>描  述：DataTable扩展</para>
    /// <para>创建时间：2013-2-28</para>
    /// <para>版本号：1.0</para> 
    /// </summary>
    public static class ExDataTable
    {
        /// <summary>
        /// 根据不同类型的数据，将数据列表转换为List类型数据
        /// </summary>
        /// <param name="dt">被转换的DateTable</param>
        /// <param name="paras">列字段的数据类型及列与DateTable之间的关系配置参数</param>
        /// <param name="color">行字体的着色委托</param>
        /// <param name="colorKey">行着色的key</param>
        /// <param name="adder">特殊类型加载器</param>
        /// <returns>
        /// a list with datagridviewmodel
        /// </returns>
        public static List<DatagridViewModel> ToList(this DataTable dt, IEnumerable<Column> paras, Func<object, Brush> color = null, string colorKey = "", IDictionary<string, object> adder = null)
        {
            // The column settings drive every field of every row, so nothing can be built without
            // them; dt itself is not checked, and a null table throws NullReferenceException on
            // the first access to dt.Rows.
            if (paras == null)
            {
                throw new ArgumentNullException("Paras");
            }

            Func<object, Brush> needSetColor = color;

            // Capacity matches the row count because exactly one view model is added per DataRow,
            // even when all of its fields come out null.
            var targetList = new List<DatagridViewModel>(dt.Rows.Count);

            int rowIndex = 0;
            foreach (DataRow row in dt.Rows)
            {
                // Incremented before use, so the RowIndex column numbers rows from 1: the third
                // DataRow shows 3.
                rowIndex++;
                var tableModel = new DatagridViewModel(paras.Count());

                // Colouring is opt-in: with no delegate, RowForeground is never assigned. With a
                // delegate but a colorKey that is not a column of dt, every row falls back to
                // black and the delegate is never called.
                if (needSetColor != null)
                {
                    if (dt.Columns.Contains(colorKey))
                    {
                        // The raw cell value, which may be DBNull, is handed to the delegate
                        // unconverted, and the delegate alone chooses the brush.
                        var key = row[colorKey];
                        tableModel.RowForeground = needSetColor(key);
                    }
                    else
                    {
                        tableModel.RowForeground = Brushes.Black;
                    }
                }

                // Every branch below appends exactly one field per setting, which keeps field
                // positions aligned with the order of paras; ItemsSourceAdapter.IndexOf and
                // GetFieldAdapter.GetField rely on that alignment to find a field by column name.
                foreach (var column in paras)
                {
                    if (column.ComputeWay == ComputeWay.OneColOnly)
                    {
                        if (column.DataType == DataType.RowIndex)
                        {
                            // The row number replaces any cell value, and the configured ColValue
                            // is ignored for this type.
                            tableModel.DatagridColFileds.Add(new FiledValue(rowIndex));
                            continue;
                        }

                        ////20150203修改
                        if (column.DataType == DataType.SpecialAdder)
                        {
                            // SpecialAdder values come from the caller's dictionary, keyed by
                            // ColValue, and the same object goes into every row; a missing
                            // dictionary or key gives an empty string rather than null.
                            if (adder != null && adder.ContainsKey(column.ColValue))
                            {
                                tableModel.DatagridColFileds.Add(new FiledValue(adder[column.ColValue]));
                            }
                            else
                            {
                                tableModel.DatagridColFileds.Add(new FiledValue(string.Empty));
                            }

                            continue;
                        }

                        // A configured column that dt does not contain still gets a slot holding
                        // null, so the fields after it keep their positions.
                        if (dt.Columns.Contains(column.ColValue))
                        {
                            tableModel.DatagridColFileds.Add(new FiledValue(GetNewObjValue(row[column.ColValue], column.DataType, column.Rate)));
                        }
                        else
                        {
                            //// 此值需要手动添加内容
                            tableModel.DatagridColFileds.Add(new FiledValue(null));
                        }
                    }
                    else
                    {
                        // For computed settings, ColValue lists column names separated by commas,
                        // e.g. "Qty,Price" with Multiple. Names are used exactly as split, so a
                        // space after a comma becomes part of the next name and that column is not
                        // found.
                        var colNames = column.ColValue.Split(',');
                        var length = colNames.Length;
                        if (length == 0)
                        {
                            tableModel.DatagridColFileds.Add(new FiledValue(null));
                            continue;
                        }
                        else if (length == 1)
                        {
                            // A single name is converted like a plain cell, with no arithmetic
                            // applied.
                            tableModel.DatagridColFileds.Add(new FiledValue(dt.Columns.Contains(column.ColValue) ? GetNewObjValue(row[column.ColValue], column.DataType, column.Rate) : null));
                            continue;
                        }

                        decimal cValue;
                        // The first column seeds the running value. A missing column, or a DBNull
                        // or unparsable cell, seeds 0 because TryParse leaves 0 in cValue on
                        // failure; parsing uses the current culture.
                        decimal.TryParse((dt.Columns.Contains(colNames[0]) ? row[colNames[0]] : 0).ToString(), out cValue);
                        // Values are folded left to right, so "A,B,C" with Minus and cells 10, 4,
                        // 3 gives (10 - 4) - 3 = 3. With Divide and cells 12, 0, 5, the zero
                        // divisor gives 0, and then 0 / 5 = 0.
                        for (int i = 1; i < length; i++)
                        {
                            // A missing or unparsable operand counts as 0, which zeroes the result
                            // under Multiple and forces 0 under Divide.
                            decimal conVal = 0;
                            if (dt.Columns.Contains(colNames[i]))
                            {
                                decimal.TryParse(row[colNames[i]].ToString(), out conVal);
                            }

                            cValue = ComputeRowData(column.ComputeWay, cValue, conVal);
                        }

                        // The folded decimal then gets the same type conversion and rate scaling
                        // that a single cell would get.
                        tableModel.DatagridColFileds.Add(new FiledValue(GetNewObjValue(cValue, column.DataType, column.Rate)));
                    }
                }

                targetList.Add(tableModel);
            }

            // Rows come out in dt.Rows order, one view model per DataRow.
            return targetList;
        }

        /// <summary>
        /// 根据不同类型的数据，将数据列表转换为ObservableCollection类型数据
        /// </summary>
        /// <param name="dt">被转换的DateTable</param>
        /// <param name="paras">列字段的数据类型及列与DateTable之间的关系配置参数</param>
        /// <param name="color">行字体的着色委托</param>
        /// <param name="colorKey">行着色的key</param>
        /// <param name="adder">特殊类型加载器</param>
        /// <returns>
        /// a observecollection with datagridviewmodel
        /// </returns>
        public static ObservableCollection<DatagridViewModel> ToObserveCollection(this DataTable dt, IEnumerable<Column> paras, Func<object, Brush> color = null, string colorKey = "", IDictionary<string, object> adder = null)
        {
            // Applies the same conversion as ToList but fills an ObservableCollection, so a bound
            // grid sees later additions and removals. Any change to the field rules has to be made
            // in both methods to keep their output the same.
            if (paras == null)
            {
                throw new ArgumentNullException("Paras");
            }

            Func<object, Brush> needSetColor = color;

            // The colour key column is looked up once, before the loop, because dt's columns do
            // not change while rows are read.
            bool containsKey = dt.Columns.Contains(colorKey);

            var targetList = new ObservableCollection<DatagridViewModel>();

            int rowIndex = 0;
            foreach (DataRow row in dt.Rows)
            {
                rowIndex++;
                var tableModel = new DatagridViewModel(dt.Rows.Count);

                if (needSetColor != null)
                {
                    if (containsKey)
                    {
                        ////设置行字体颜色
                        var key = row[colorKey];
                        tableModel.RowForeground = needSetColor(key);
                    }
                    else
                    {
                        tableModel.RowForeground = Brushes.Black;
                    }
                }

                foreach (var column in paras)
                {
                    if (column.ComputeWay == ComputeWay.OneColOnly)
                    {
                        if (column.DataType == DataType.RowIndex)
                        {
                            tableModel.DatagridColFileds.Add(new FiledValue(rowIndex));
                            continue;
                        }

                        ////这个类型目前属于特殊处理
                        ////如果该列有编辑功能就必须采用这个类型，不然不能调用addColumn
                        ////20150203修改
                        if (column.DataType == DataType.SpecialAdder)
                        {
                            if (adder != null && adder.ContainsKey(column.ColValue))
                            {
                                tableModel.DatagridColFileds.Add(new FiledValue(adder[column.ColValue]));
                            }
                            else
                            {
                                tableModel.DatagridColFileds.Add(new FiledValue(string.Empty));
                            }

                            continue;
                        }

                        if (dt.Columns.Contains(column.ColValue))
                        {
                            tableModel.DatagridColFileds.Add(new FiledValue(GetNewObjValue(row[column.ColValue], column.DataType, column.Rate)));
                        }
                        else
                        {
                            //// 此值需要手动添加内容
                            tableModel.DatagridColFileds.Add(new FiledValue(null));
                        }
                    }
                    else
                    {
                        var colNames = column.ColValue.Split(',');
                        var length = colNames.Length;
                        if (length == 0)
                        {
                            tableModel.DatagridColFileds.Add(new FiledValue(null));
                            continue;
                        }
                        else if (length == 1)
                        {
                            tableModel.DatagridColFileds.Add(new FiledValue(dt.Columns.Contains(column.ColValue) ? GetNewObjValue(row[column.ColValue], column.DataType, column.Rate) : null));
                            continue;
                        }

                        decimal cValue;
                        decimal.TryParse((dt.Columns.Contains(colNames[0]) ? row[colNames[0]] : 0).ToString(), out cValue);
                        for (int i = 1; i < length; i++)
                        {
                            decimal conVal = 0;
                            if (dt.Columns.Contains(colNames[i]))
                            {
                                decimal.TryParse(row[colNames[i]].ToString(), out conVal);
                            }

                            cValue = ComputeRowData(column.ComputeWay, cValue, conVal);
                        }

                        tableModel.DatagridColFileds.Add(new FiledValue(GetNewObjValue(cValue, column.DataType, column.Rate)));
                    }
                }

                targetList.Add(tableModel);
            }

            return targetList;
        }

        /// <summary>
        /// 通过数据类型 转换值为 特有显示方式
        /// </summary>
        /// <param name="row">原始数据</param>
        /// <param name="type">数据类型</param>
        /// <param name="rate">换算示值</param>
        /// <returns>
        /// new object
        /// </returns>
        private static object GetNewObjValue(object row, DataType type, decimal rate)
        {
            object targetValue;

            // Any exception during conversion turns just this field into null instead of aborting
            // the whole table. Examples are a ParseExact format mismatch, a DBNull passed to
            // Convert.ToDecimal, or ToString called on a null row.
            try
            {
                switch (type)
                {
                    // Checkbox fields always start unticked, whatever the cell holds.
                    case DataType.CheckBox:

                        //// 不知道怎么处理 应该由客户端用户 来选择哪些需要打印
                        targetValue = false;
                        break;

                    case DataType.Decimal:

                        // A rate of exactly one passes the raw cell through unchanged, so it may
                        // stay a string, an int or DBNull; any other rate forces a decimal.
                        // decimal equality ignores trailing zeros, so 1.00 also counts as one.
                        if (rate == decimal.One)
                        {
                            targetValue = row;
                            break;
                        }

                        decimal srcValue;
                        ////// 直接转换string为decimal，遇到空格会出错，修改如下：
                        decimal.TryParse(row.ToString(), out srcValue);
                        // For example, cell "12.5" with rate 0.01 gives 0.125, while an empty,
                        // DBNull or non-numeric cell parses to 0 and gives 0.
                        targetValue = srcValue * rate;
                        break;

                    // The cell's text must match the yyyy-MM-dd HH:mm:ss pattern exactly; anything
                    // else, including an empty or DBNull cell, throws and ends up null through the
                    // catch.
                    case DataType.DateTime:

                        ////20140211 startTime,collectedTime,HHss
                        targetValue = DateTime.ParseExact(row.ToString(), "yyyy-MM-dd HH:mm:ss", null);
                        break;
                    // No rate is applied here. Convert.ToDecimal reads strings with the current
                    // culture and rejects DBNull, which yields null.
                    case DataType.LiteDecimal:
                        ////此类型只为转换而存在，常规计算不会用到，所以不需接入级别
                        targetValue = Convert.ToDecimal(row);
                        break;

                    case DataType.String:
                        // String settings follow the Decimal rule: with any rate other than one,
                        // the text is parsed and scaled, so the field becomes a decimal, not a
                        // string.
                        if (rate == decimal.One)
                        {
                            targetValue = row;
                            break;
                        }

                        decimal sValue;
                        decimal.TryParse(row.ToString(), out sValue);
                        targetValue = sValue * rate;

                        break;

                    // Time text is handed to FormatterHelper.DealTime, and its result becomes the
                    // field.
                    case DataType.Time:

                        ////hh:mm:ss
                        targetValue = FormatterHelper.DealTime(row.ToString());
                        break;

                    case DataType.RowIndex:

                        ////rowindex 序号列

                        //// 原样返回
                        targetValue = row;

                        break;

                    // Any other type passes the value through unchanged.
                    default:

                        targetValue = row;
                        break;
                }
            }
            catch
            {
                targetValue = null;
            }

            return targetValue;
        }

        /// <summary>
        /// 根据不同的算法规则,将同行的数据相加
        /// </summary>
        /// <param name="way">算法规则</param>
        /// <param name="value1">当前值</param>
        /// <param name="value2">需要加的值</param>
        /// <returns>
        /// a decimal computed
        /// </returns>
        private static decimal ComputeRowData(ComputeWay way, decimal value1, decimal value2)
        {
            decimal targetV;
            // Called once per extra column, with value1 as the running result and value2 as the
            // next column's number.
            switch (way)
            {
                case ComputeWay.Plus:

                    targetV = value1 + value2;
                    break;

                case ComputeWay.Minus:

                    targetV = value1 - value2;
                    break;

                case ComputeWay.Multiple:

                    targetV = value1 * value2;
                    break;

                case ComputeWay.Divide:

                    // A zero divisor gives 0 instead of throwing DivideByZeroException, e.g. 12 /
                    // 0 gives 0.
                    targetV = value2 == 0 ? 0 : value1 / value2;

                    break;

                // Any other way leaves the running value unchanged, so the result is just the
                // first column.
                default:
                    targetV = value1;
                    break;
            }

            return targetV;
        }

        /// <summary>
        /// 数据分类合计
        /// </summary>
        /// <param name="keys">主键【需要判断的字段】</param>
        /// <param name="sums">需要合计的字段的下标</param>
        /// <param name="source">数据来源 paramater for DatagridColFileds</param>
        /// <param name="stockname">仓库名字段下标序号</param>
        /// <returns>
        /// a list with fileldvalues
        /// </returns>
        public static List<DatagridViewModel> GetGather(int[] keys, int[] sums, IEnumerable<DatagridViewModel> source, int stockname)
        {
            // Output rows have the layout [keys[0], stockname, keys[1..], sums...], so each holds
            // keys.Length + sums.Length + 1 fields. Example: keys {0, 3}, sums {5, 6} and
            // stockname 2 give [f0, f2, f3, f5, f6].
            List<DatagridViewModel> table = new List<DatagridViewModel>();

            // Any exception ends processing and goes on to the caller, so no partial totals are
            // returned. Examples are an index beyond a row's fields, an empty keys array when a
            // new group is started, or a sum field that is null or not numeric.
            try
            {
                // Each source row is compared against every group built so far, in creation order;
                // the search is linear, so the cost grows with rows times groups.
                foreach (DatagridViewModel tableModel in source)
                {
                    bool isOver = false;

                    foreach (DatagridViewModel t in table)
                    {
                        int tableIndex;
                        bool continueJudge = true;

                        // The body runs at most once: it either finds a key mismatch, which clears
                        // continueJudge, or a full match, which breaks out.
                        for (tableIndex = 0; continueJudge; )
                        {
                            int i;
                            for (i = 0; i < keys.Length; i++)
                            {
                                // Group field tableIndex is compared with source field keys[i]
                                // using object Equals, so boxed values must match in type as well
                                // as value: an int 5 does not equal a decimal 5.
                                if (t.DatagridColFileds[tableIndex].Field.Equals(tableModel.DatagridColFileds[keys[i]].Field))
                                {
                                    // Stepping from position 0 to 2 skips the stockname slot at
                                    // position 1, which never takes part in matching. Rows with
                                    // the same keys but different stock names therefore merge into
                                    // the group that kept the first stock name.
                                    if (tableIndex < 1)
                                    {
                                        tableIndex = tableIndex + 2;
                                    }
                                    else
                                    {
                                        ++tableIndex;
                                    }
                                }
                                else
                                {
                                    continueJudge = false;
                                    break;
                                }
                            }
                            if (i >= keys.Length && continueJudge)
                            {
                                // Sum fields start right after the key and stockname slots, at
                                // position keys.Length + 1; with two keys, the first sum sits at
                                // 3.
                                int j = keys.Length;

                                ++j;
                                foreach (int t1 in sums)
                                {
                                    var obj1 = t.DatagridColFileds[j].Field;
                                    var obj2 = tableModel.DatagridColFileds[t1].Field;
                                    // Running total: the group's field is replaced by the decimal
                                    // sum of its current value and the source row's value, both
                                    // parsed from their text.
                                    t.DatagridColFileds[j].Field = ComputeDataTable(obj1, obj2);

                                    ++j;
                                }
                                isOver = true;
                                break;
                            }
                        }

                        ////已经找到了的
                        if (isOver)
                        {
                            break;
                        }
                    }

                    ////整个判断没有找到相同的，则添加新行
                    if (!isOver)
                    {
                        // A row that matched no group starts a new one, built from the source
                        // row's field entries placed in the output layout.
                        var newTab = new DatagridViewModel(keys.Length + sums.Length + 1);
                        newTab.DatagridColFileds.Add(tableModel.DatagridColFileds[keys[0]]);
                        // The stockname field goes second, not in key order, which is the slot the
                        // matching loop skips.
                        newTab.DatagridColFileds.Add(tableModel.DatagridColFileds[stockname]);

                        for (int i2 = 1; i2 < keys.Length; i2++)
                        {
                            newTab.DatagridColFileds.Add(tableModel.DatagridColFileds[keys[i2]]);
                        }
                        foreach (int t2 in sums)
                        {
                            newTab.DatagridColFileds.Add(new FiledValue(tableModel.DatagridColFileds[t2].Field));
                        }

                        table.Add(newTab);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return table;
        }
        /// <summary>
        /// 结合两个变量
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <returns></returns>
        private static object ComputeDataTable(object str1, object str2)
        {
            // decimal.Parse uses the current culture and throws on null, empty or non-numeric
            // text, and GetGather passes that on to its caller. Example: 3.5 and "2" give 5.5.
            decimal count = decimal.Parse(str1.ToString());
            return decimal.Parse(str2.ToString()) + count;
        }
    }
}
