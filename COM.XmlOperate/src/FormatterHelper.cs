/*
 * Builds WPF DataGrid columns from a column layout that MyColumnLayout finds by function id and
 * grid name, and offers small formatting and DataRow reading helpers. InitHorAliStyle must run
 * before any text column is built, because text cell styles are read from static fields that only
 * it fills from application resources. One DisplayDatagrid overload binds each non-button cell to
 * the row's positional field DatagridColFileds[N].Field, counted over visible columns in display
 * order, the order in which the rows' fields are filled from GetT2OutParaList. The
 * other overload binds each cell to its layout ColName. Text cells whose layout has a converter
 * parameter pass through one shared converter instance. GetGrid and the GetT2OutPara methods read
 * the same layout to list fields, and the GetCol methods read row values with fallbacks when a
 * column is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using HSUCF.WPF.Core;
using COM.XmlOperate.KeyValueCvt;

namespace COM.XmlOperate
{
    //使用converter方式转码显示，效率不高，但方便做显示同步
    /// <summary>
    /// 用于表格显示参数化样式和UI工具
    /// 提供参数化生成DataGrid
    /// </summary>
    public static class FormatterHelper
    {
        //常规对齐样式
        private static Style RightStyle;
        /// <summary>
        /// All three styles stay null until InitHorAliStyle assigns them, so text columns built
        /// earlier get a null CellStyle.
        /// </summary>
        private static Style CenterStyle;
        private static Style LeftStyle;
        /// <summary>
        /// One converter instance serves every text column built here; each binding passes its own
        /// CoverterPara as the converter parameter.
        /// </summary>
        private static IValueConverter StringToTradeValueConverter = new String2TradeValue();

        [Obsolete]
        public static String DealTime(String time)//对接口取到的时间进行处理包含时钟0～6，分钟12～59
        {
            // Handles the string by length. Null input throws at this check, and an empty string
            // falls through and is returned unchanged.
            if (time.Length >= 6)
            {
                // A leading digit above 2 cannot start a two-digit hour, so only the first five
                // characters are read as H MM SS. For example, a six-character value starting with
                // 9 keeps only its first five characters. A non-numeric first character makes
                // Convert.ToDecimal throw FormatException.
                if ((Convert.ToDecimal(time.Substring(0, 1)) > 2))
                {
                    // Pads the single hour digit, so "93015x" gives "09:30:15".
                    String hour = "0" + time.Substring(0, 1);
                    String minute = time.Substring(1, 2);
                    String ss = time.Substring(3, 2);
                    return hour + ":" + minute + ":" + ss;
                }
                else
                {
                    // Reads only the first six characters as HH MM SS, so "1230459" gives
                    // "12:30:45".
                    String hour = time.Substring(0, 2);
                    String minute = time.Substring(2, 2);
                    String ss = time.Substring(4, 2);
                    return hour + ":" + minute + ":" + ss;
                }
            }
            else if (time.Length == 5)
            {
                // Five characters are read as H MM SS, so "93015" gives "09:30:15".
                String hour = "0" + time.Substring(0, 1);
                String minute = time.Substring(1, 2);
                String ss = time.Substring(3, 2);
                return hour + ":" + minute + ":" + ss;
            }
            else if (time.Length == 4)
            {
                // Four characters are read as MM SS with a zero hour, so "3015" gives "00:30:15".
                String hour = "00";
                String minute = time.Substring(0, 2);
                String ss = time.Substring(2, 2);
                return hour + ":" + minute + ":" + ss;
            }
            else if (time.Length == 3)
            {
                // Three characters are read as M SS, so "915" gives "00:09:15".
                String hour = "00";
                String minute = "0" + time.Substring(0, 1);
                String ss = time.Substring(1, 2);
                return hour + ":" + minute + ":" + ss;
            }
            else if (time.Length == 2)
            {
                // Two characters are taken as seconds only, so "15" gives "00:00:15".
                String hour = "00";
                String minute = "00";
                String ss = time.Substring(0, 2);
                return hour + ":" + minute + ":" + ss;
            }
            else if (time.Length == 1)
            {
                // A single character cannot be formatted and yields an empty string rather than
                // the input.
                return String.Empty;
            }
            // Reached only for an empty string. Every other length returns earlier.
            return time;
        }

        [Obsolete]
        public static String DealDate(String date)//对接口取到的日期进行处理
        {
            // Only an eight-character yyyyMMdd value is split into yyyy-MM-dd. The characters are
            // not checked to be digits, and any other length is returned unchanged.
            if (date.Length == 8)
            {
                String year = date.Substring(0, 4);
                String month = date.Substring(4, 2);
                String day = date.Substring(6, 2);
                return year + "-" + month + "-" + day;
            }
            return date;
        }

        public static Visibility Bool2Visibility(bool visible)
        {

            // True maps to Visible. False maps to Collapsed rather than Hidden, so the element
            // also gives up its layout space.
            Visibility cVisible = Visibility.Visible;
            if (!visible)
            {
                cVisible = Visibility.Collapsed;
            }
            return cVisible;
        }

        /// <summary>
        /// Maps the layout's Halignment code to a cell style: "1" left, "2" center, and "3" or any
        /// other value, null included, right.
        /// </summary>
        private static Style GetStyle(string alignment)
        {
            switch (alignment)
            {
                case "1": return LeftStyle;
                case "2": return CenterStyle;
                case "3": return RightStyle;
                default: return RightStyle;
            }
        }

        public static void InitHorAliStyle()
        {
            try
            {
                // FindResource throws when a key is missing. The catch then logs it, and the style
                // being assigned and those after it keep their earlier values.
                LeftStyle = Application.Current.FindResource("StyleLeft1") as Style;
                CenterStyle = Application.Current.FindResource("StyleCenter1") as Style;
                RightStyle = Application.Current.FindResource("StyleRight1") as Style;
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        //funcID 是功能id 如果只有一个功能就填写-1 主要用来避免多个功能风格不一致问题
        public static void DisplayDatagrid(this System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.DataGridColumn> columns, string datagridName, int funcID)
        {
            // The layout group is found by the decimal text of funcID, for example -1 becomes
            // "-1". A missing group or grid returns without touching columns.
            MyColumnLayout tempMyColumnLayout = MyColumnLayout.CreateInstance();
            MyGroup tempGroup = tempMyColumnLayout.FindGroupByName(funcID.ToString());
            if (tempGroup == null)
            {
                return;
            }
            MyGrid tempGrid = tempGroup.FindGridByName(datagridName);
            if (tempGrid == null)
            {
                return;
            }

            // The Visible filter and DisplayIndex sort decide column order, and orderby is stable,
            // so ties keep ColumnList order. Columns are appended, so calling twice on the same
            // collection adds a second set.
            var list = from t in tempGrid.ColumnList
                       where t.Visible == true
                       orderby t.DisplayIndex
                       select t;

            // Every column takes the next index, as every visible column takes a field of the row.
            // A layout ordered [TextBlock, Button, CheckBox] binds field 0, then the button's
            // ColName, then field 2.
            int converterIndex = 0;//需要转换的字段计数
            foreach (var item in list)
            {
                if (item.Visible == false)
                    continue;

                System.Windows.Controls.DataGridColumn col;
                // Any ColumnType not listed falls back to a text column and still consumes an
                // index.
                switch (item.ColumnType)
                {
                    case ColType.TextBlock:
                        col = CreateTextColumn(item, converterIndex);
                        ++converterIndex;
                        break;
                    case ColType.Button:
                        col = CreateButtonColumn(item);
                        ++converterIndex;
                        break;
                    case ColType.CheckBox:
                        col = CreateCheckBoxColumn(item, converterIndex);
                        ++converterIndex;
                        break;
                    case ColType.TextBox:
                        col = CreateTextBoxColumn(item, converterIndex);
                        ++converterIndex;
                        break;
                    default:
                        col = CreateTextColumn(item, converterIndex);
                        ++converterIndex;
                        break;

                }
                columns.Add(col);
            }
        }

        /// <summary>
        /// TwoWay with PropertyChanged writes a click back to field N at once. The column
        /// is fixed: no sorting, reordering or resizing.
        /// </summary>
        private static System.Windows.Controls.DataGridColumn CreateCheckBoxColumn(MyGrid.Column colinfo, int index)
        {
            System.Windows.DataTemplate dataTemplate = new System.Windows.DataTemplate();
            Binding dataBinding = new Binding(String.Format("DatagridColFileds[{0}].Field", index));
            dataBinding.Mode = BindingMode.TwoWay;
            dataBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            System.Windows.FrameworkElementFactory displayFraElementFactory2 = new System.Windows.FrameworkElementFactory(typeof(HSUCF.WPF.Controls.HsCheckBox));
            displayFraElementFactory2.SetValue(HSUCF.WPF.Controls.HsCheckBox.IsCheckedProperty, dataBinding);
            displayFraElementFactory2.SetValue(HSUCF.WPF.Controls.HsCheckBox.MarginProperty, new Thickness(5, 0, 0, 0));
            dataTemplate.VisualTree = displayFraElementFactory2;

            System.Windows.Controls.DataGridColumn column =
                new System.Windows.Controls.DataGridTemplateColumn
                {
                    Width = colinfo.Width,
                    Header = colinfo.HeaderText,
                    CanUserSort = false,
                    CanUserReorder = false,
                    CanUserResize = false,
                    CellTemplate = dataTemplate
                };

            return column;
        }

        /// <summary>
        /// LostFocus delays the write back to field N until the editor loses focus, not on
        /// every keystroke. Sorting is off, but users can still reorder and resize.
        /// </summary>
        private static System.Windows.Controls.DataGridColumn CreateTextBoxColumn(MyGrid.Column colinfo, int index)
        {
            System.Windows.DataTemplate dataTemplate = new System.Windows.DataTemplate();
            Binding dataBinding = new Binding(String.Format("DatagridColFileds[{0}].Field", index));
            dataBinding.Mode = BindingMode.TwoWay;
            dataBinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            System.Windows.FrameworkElementFactory displayFraElementFactory2 = new System.Windows.FrameworkElementFactory(typeof(HSUCF.WPF.Controls.HsTextBox));
            displayFraElementFactory2.SetValue(System.Windows.Controls.TextBox.TextProperty, dataBinding);
            dataTemplate.VisualTree = displayFraElementFactory2;

            System.Windows.Controls.DataGridColumn column =
                new System.Windows.Controls.DataGridTemplateColumn
                {
                    Width = colinfo.Width,
                    Header = colinfo.HeaderText,
                    CanUserSort = false,
                    CellTemplate = dataTemplate
                };

            return column;
        }

        /// <summary>
        /// The button's content binds one way straight to the layout's ColName rather than to its
        /// field.
        /// The button is as wide as its column.
        /// </summary>
        private static System.Windows.Controls.DataGridColumn CreateButtonColumn(MyGrid.Column colinfo)
        {
            System.Windows.DataTemplate dataTemplate = new System.Windows.DataTemplate();
            Binding dataBinding = new Binding(colinfo.ColName);
            dataBinding.Mode = BindingMode.OneWay;
            dataBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            System.Windows.FrameworkElementFactory displayFraElementFactory2 = new System.Windows.FrameworkElementFactory(typeof(HSUCF.WPF.Controls.HsButton));
            displayFraElementFactory2.SetValue(HSUCF.WPF.Controls.HsButton.ContentProperty, dataBinding);
            displayFraElementFactory2.SetValue(HSUCF.WPF.Controls.HsButton.WidthProperty, colinfo.Width);
            dataTemplate.VisualTree = displayFraElementFactory2;

            System.Windows.Controls.DataGridColumn column =
                new System.Windows.Controls.DataGridTemplateColumn
                {
                    Width = colinfo.Width,
                    Header = colinfo.HeaderText,
                    CanUserSort = false,
                    CellTemplate = dataTemplate
                };

            return column;
        }

        /// <summary>
        /// Builds a read-only text column bound to field N. CanSort false turns sorting
        /// off, while true leaves the DataGrid default.
        /// </summary>
        private static System.Windows.Controls.DataGridColumn CreateTextColumn(MyGrid.Column colinfo, int index)
        {
            System.Windows.Controls.DataGridTextColumn textColumn = new System.Windows.Controls.DataGridTextColumn();
            textColumn.Width = colinfo.Width;
            textColumn.Header = colinfo.HeaderText;
            textColumn.CellStyle = GetStyle(colinfo.Halignment);
            if (false == colinfo.CanSort)
            {
                textColumn.CanUserSort = false;
            }

            Binding binding = new Binding(String.Format("DatagridColFileds[{0}].Field", index));
            // The converter is attached only when CoverterPara differs from the empty string. WPF
            // applies StringFormat after the converter, so DisplayFormat formats the converted
            // value.
            if (colinfo.CoverterPara != String.Empty)
            {
                binding.Converter = StringToTradeValueConverter;
                binding.ConverterParameter = colinfo.CoverterPara;
            }
            binding.Mode = System.Windows.Data.BindingMode.OneWay;
            binding.StringFormat = colinfo.DisplayFormat;
            textColumn.Binding = binding;
            return textColumn;
        }

        /// <summary>
        /// Same layout lookup, filter and order as the first overload, but every cell binds to its
        /// layout ColName, so no positional fields are needed.
        /// </summary>
        public static void DisplayDatagrid(System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.DataGridColumn> columns, string datagridName, int funcID, object useFor)
        {
            MyColumnLayout tempMyColumnLayout = MyColumnLayout.CreateInstance();
            MyGroup tempGroup = tempMyColumnLayout.FindGroupByName(funcID.ToString());
            if (tempGroup == null)
            {
                return;
            }
            MyGrid tempGrid = tempGroup.FindGridByName(datagridName);
            if (tempGrid == null)
            {
                return;
            }

            var list = from t in tempGrid.ColumnList
                       where t.Visible == true
                       orderby t.DisplayIndex
                       select t;

            int converterIndex = 0;//需要转换的字段计数
            foreach (var item in list)
            {
                if (item.Visible == false)
                    continue;

                System.Windows.Controls.DataGridColumn col;
                // Only check boxes keep their own cell here. Buttons, text boxes and unknown types
                // all become read-only text columns.
                switch (item.ColumnType)
                {
                    case ColType.TextBlock:
                        col = CreateBoundTextColumn(item);
                        ++converterIndex;
                        break;
                    case ColType.CheckBox:
                        col = CreateBoundCheckBoxColumn(item);
                        ++converterIndex;
                        break;
                    default:
                        col = CreateBoundTextColumn(item);
                        ++converterIndex;
                        break;
                }
                columns.Add(col);
            }
        }

        /// <summary>
        /// Binds the check box two way to the layout ColName, with a wider left margin than the
        /// positional version. Users may reorder and resize this column.
        /// </summary>
        private static System.Windows.Controls.DataGridColumn CreateBoundCheckBoxColumn(MyGrid.Column colinfo)
        {
            System.Windows.DataTemplate dataTemplate = new System.Windows.DataTemplate();
            Binding dataBinding = new Binding(colinfo.ColName);
            dataBinding.Mode = BindingMode.TwoWay;
            dataBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            System.Windows.FrameworkElementFactory displayFraElementFactory2 = new System.Windows.FrameworkElementFactory(typeof(HSUCF.WPF.Controls.HsCheckBox));
            displayFraElementFactory2.SetValue(HSUCF.WPF.Controls.HsCheckBox.IsCheckedProperty, dataBinding);
            displayFraElementFactory2.SetValue(HSUCF.WPF.Controls.HsCheckBox.MarginProperty, new Thickness(20, 0, 5, 3));
            dataTemplate.VisualTree = displayFraElementFactory2;

            System.Windows.Controls.DataGridColumn column =
                new System.Windows.Controls.DataGridTemplateColumn
                {
                    Width = colinfo.Width,
                    Header = colinfo.HeaderText,
                    CanUserSort = false,
                    CellTemplate = dataTemplate
                };

            return column;
        }

        /// <summary>
        /// Matches CreateTextColumn in style, sorting, converter and format, but binds to the
        /// layout ColName.
        /// </summary>
        private static System.Windows.Controls.DataGridColumn CreateBoundTextColumn(MyGrid.Column colinfo)
        {
            System.Windows.Controls.DataGridTextColumn textColumn = new System.Windows.Controls.DataGridTextColumn();
            textColumn.Width = colinfo.Width;
            textColumn.Header = colinfo.HeaderText;
            textColumn.CellStyle = GetStyle(colinfo.Halignment);
            if (false == colinfo.CanSort)
            {
                textColumn.CanUserSort = false;
            }

            Binding binding = new Binding(colinfo.ColName);
            if (colinfo.CoverterPara != String.Empty)
            {
                binding.Converter = StringToTradeValueConverter;
                binding.ConverterParameter = colinfo.CoverterPara;
            }
            binding.Mode = System.Windows.Data.BindingMode.OneWay;
            binding.StringFormat = colinfo.DisplayFormat;
            textColumn.Binding = binding;
            return textColumn;
        }

        /// <summary>
        /// Unlike DisplayDatagrid, this does not check the group for null, so an unknown funcID
        /// throws NullReferenceException. An unknown grid name returns null.
        /// </summary>
        public static MyGrid GetGrid(int funcID, string datagridName)
        {
            MyColumnLayout tempMyColumnLayout = MyColumnLayout.CreateInstance();
            MyGroup tempGroup = tempMyColumnLayout.FindGroupByName(funcID.ToString());
            return tempGroup.FindGridByName(datagridName);
        }

        /// <summary>
        /// Maps each requested name to the ColValue of the first layout column with that ColName,
        /// or to an empty string when there is none. A repeated name in listAttr makes
        /// Dictionary.Add throw ArgumentException, and a null grid throws on ColumnList.
        /// </summary>
        public static Dictionary<string, string> GetT2OutParaDic(int funcID, string datagridName, IEnumerable<string> listAttr)
        {
            Dictionary<string, string> outParaDiction = new Dictionary<string, string>();
            var grid = GetGrid(funcID, datagridName);
            foreach (var item in listAttr)
            {
                MyGrid.Column colInfo2 = grid.ColumnList.FirstOrDefault(t => t.ColName == item);
                if (colInfo2 != null)
                {
                    outParaDiction.Add(item, colInfo2.ColValue);
                }
                else
                {
                    outParaDiction.Add(item, String.Empty);
                }
            }
            return outParaDiction;
        }

        /// <summary>
        /// Returns visible columns in DisplayIndex order, then every IsSaveData column in
        /// ColumnList order. A column that is both visible and IsSaveData appears twice.
        /// </summary>
        public static List<MyGrid.Column> GetT2OutParaList(int funcID, string datagridName)
        {
            var grid = GetGrid(funcID, datagridName);
            var list0 = from t in grid.ColumnList
                        where t.Visible == true
                        orderby t.DisplayIndex
                        select t;

            var list1 = grid.ColumnList.Where(t => t.IsSaveData == true);

            List<MyGrid.Column> retList = new List<MyGrid.Column>(list0);
            retList.AddRange(list1);
            return retList;
        }

        //解决字段丢失时无法取得的bug
        public static String GetColStringValue(System.Data.DataTable dt, System.Data.DataRow row, String colName)
        {
            // An empty colName or a column missing from the table gives an empty string instead of
            // an exception, and a DBNull cell also reads as empty.
            String retValue = String.Empty;
            if (colName != String.Empty && dt.Columns.Contains(colName))
            {
                retValue = row[colName].ToString();
            }
            return retValue;
        }

        public static Decimal GetColDecimalValue(System.Data.DataTable dt, System.Data.DataRow row, String colName)
        {
            // Yields 0 when the column is missing, the cell is DBNull, or the text does not parse.
            // TryParse follows the current culture's number format.
            decimal num;
            num = 0;
            if (dt.Columns.Contains(colName))
            {
                Decimal.TryParse(row[colName].ToString(), out num);
            }
            return num;
        }

        /// <summary>
        /// A missing column, an unparseable value such as "12.5", and a stored 0 all give 0 first.
        /// </summary>
        public static int GetColIntValue(System.Data.DataTable dt, System.Data.DataRow row, String colName, bool isUseDefault = true, int defaultValue = 1)
        {
            int num = 0;
            if (dt.Columns.Contains(colName))
            {
                Int32.TryParse(row[colName].ToString(), out num);
            }

            // With the defaults, any of those zero cases returns 1. A caller that needs a real
            // zero must pass isUseDefault false.
            if (num == 0 && isUseDefault == true)
            {
                num = defaultValue;
            }
            return num;//基本数据类型取值为0
        }
    }
}
