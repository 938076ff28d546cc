// Stand-in for the outside UI framework's grid, pager, input and layout controls
// (HSUCF.WPF.Controls): the plain WPF controls under the framework's names, a pager built from
// plain buttons and a page-size combo box, and a panel that stacks its children in resizable rows.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace HSUCF.WPF.Controls
{
    public class HsDataGrid : DataGrid
    {
        /// <summary>
        /// 右键菜单名
        /// </summary>
        public string HsContextMenuStrip { get; set; }

        /// <summary>
        /// 选中行的背景
        /// </summary>
        public SolidColorBrush DataGridRowBackgroundSelectedBrush { get; set; } = SystemColors.HighlightBrush;

        /// <summary>
        /// 提示文字
        /// </summary>
        public string BalloonHelp
        {
            get { return ToolTip as string; }
            set { ToolTip = value; }
        }
    }

    public partial class HsComboBox : ComboBox
    {
        public static readonly DependencyProperty LabelContentProperty = DependencyProperty.Register("LabelContent", typeof(object), typeof(HsComboBox));

        /// <summary>
        /// 点击标签
        /// </summary>
        public static readonly RoutedEvent LabelContentMouseLeftButtonDownEvent = EventManager.RegisterRoutedEvent("LabelContentMouseLeftButtonDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HsComboBox));

        public HsComboBox()
        {
            AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler((s, e) => TextChanged?.Invoke(s, e)));
        }

        public event RoutedEventHandler LabelContentMouseLeftButtonDown
        {
            add { AddHandler(LabelContentMouseLeftButtonDownEvent, value); }
            remove { RemoveHandler(LabelContentMouseLeftButtonDownEvent, value); }
        }

        /// <summary>
        /// 输入框中的文字
        /// </summary>
        public string InnerText
        {
            get { return Text; }
        }

        public double LabelContainerWidth { get; set; }
        public HorizontalAlignment LabelHorizontalContentAlignment { get; set; }
        public object WatermarkContent { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsShowTip { get; set; }
        public bool HidePopupWhenLostFocus { get; set; }

        public object LabelContent
        {
            get { return GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }

        /// <summary>
        /// 可编辑文本改变
        /// </summary>
        public event TextChangedEventHandler TextChanged;
    }

    public class HsLabel : Label
    {
    }

    public class HsDatePicker : DatePicker
    {
        public object LabelContent { get; set; }

        /// <summary>
        /// 选中的日期
        /// </summary>
        public DateTime? Value
        {
            get { return SelectedDate; }
            set { SelectedDate = value; }
        }
    }

    public partial class HsProgressBar : ProgressBar
    {
    }

    public enum HideUpDownButtons
    {
        None,
        Up,
        Down,
        Both
    }

    public enum ButtonsAlignment
    {
        Right,
        Left,
        Opposite
    }

    public enum NumericInputMode
    {
        Integer,
        Decimal
    }

    public class NumericUpDownChangedRoutedEventArgs : RoutedEventArgs
    {
        public NumericUpDownChangedRoutedEventArgs(decimal? value)
        {
            Value = value;
        }

        public decimal? Value { get; private set; }
    }

    /// <summary>
    /// 数字输入框（上下调节按钮不绘出，增减事件不触发）
    /// </summary>
    public class HsNumericUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal?), typeof(HsNumericUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((HsNumericUpDown)d).OnValueChanged((decimal?)e.OldValue, (decimal?)e.NewValue)));

        public static readonly DependencyProperty RightButtonImageProperty = DependencyProperty.Register("RightButtonImage", typeof(object), typeof(HsNumericUpDown));

        public event RoutedPropertyChangedEventHandler<decimal?> ValueChanged;
        public event System.EventHandler<NumericUpDownChangedRoutedEventArgs> ValueIncremented;
        public event System.EventHandler<NumericUpDownChangedRoutedEventArgs> ValueDecremented;

        public HideUpDownButtons HideUpDownButtons { get; set; }
        public ButtonsAlignment ButtonsAlignment { get; set; }
        public NumericInputMode NumericInputMode { get; set; }
        public decimal IncreaseValue { get; set; } = 1;
        public double TextBoxWidth { get; set; }
        public object LabelContent { get; set; }
        public double LabelContainerWidth { get; set; }
        public HorizontalAlignment LabelHorizontalContentAlignment { get; set; }
        public object WatermarkContent { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsShowTip { get; set; }

        public object RightButtonImage
        {
            get { return GetValue(RightButtonImageProperty); }
            set { SetValue(RightButtonImageProperty, value); }
        }

        private void OnValueChanged(decimal? oldValue, decimal? newValue)
        {
            // Text being typed that already reads as the value (such as "12.") is left as it is.
            decimal typed;
            if (!(decimal.TryParse(Text, out typed) && typed == newValue))
            {
                Text = Convert.ToString(newValue);
            }
            ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<decimal?>(oldValue, newValue));
        }

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(decimal), typeof(HsNumericUpDown), new PropertyMetadata(decimal.MinValue));

        public decimal? Value
        {
            get { return (decimal?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public decimal Minimum
        {
            get { return (decimal)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            decimal value;
            decimal? parsed = decimal.TryParse(Text, out value) ? Math.Max(value, Minimum) : (decimal?)null;
            if (parsed != Value)
            {
                Value = parsed;
            }
        }
    }

    /// <summary>
    /// 可拖动面板的一行
    /// </summary>
    public class HsDragAbleRow
    {
        public int Row { get; set; }
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
        public double MinHeight { get; set; }
        public double MaxHeight { get; set; } = double.PositiveInfinity;
    }

    /// <summary>
    /// 可拖动面板：子元素依次放在 Rows 给出的行里，行间可拖动分隔
    /// </summary>
    public class HsDragablePanel : Grid
    {
        public Collection<HsDragAbleRow> Rows { get; } = new Collection<HsDragAbleRow>();

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            UIElement[] children = new UIElement[Children.Count];
            Children.CopyTo(children, 0);
            for (int i = 0; i < children.Length; i++)
            {
                HsDragAbleRow row = i < Rows.Count ? Rows[i] : new HsDragAbleRow();
                RowDefinitions.Add(new RowDefinition { Height = row.Height, MinHeight = row.MinHeight, MaxHeight = row.MaxHeight });
                SetRow(children[i], i);
                if (i > 0)
                {
                    GridSplitter splitter = new GridSplitter { Height = 3, HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Top, ResizeBehavior = GridResizeBehavior.PreviousAndCurrent };
                    SetRow(splitter, i);
                    Children.Add(splitter);
                }
            }
        }
    }

    /// <summary>
    /// 可拖动面板的标题
    /// </summary>
    public class HsDragableHeader : ContentControl
    {
        public string TextContent
        {
            get { return Content as string; }
            set { Content = value; }
        }
    }

    public class PageIndexChangedEventArgs : EventArgs
    {
        public PageIndexChangedEventArgs(int pageIndex)
        {
            PageIndex = pageIndex;
        }

        public int PageIndex { get; private set; }
    }

    /// <summary>
    /// 分页控件：首页、上页、页码、下页、末页、每页条数、刷新
    /// </summary>
    public class HsPagination : UserControl
    {
        public delegate void PageIndexChangedEventHandler(DependencyObject sender, PageIndexChangedEventArgs e);

        public static readonly DependencyProperty PageIndexProperty = DependencyProperty.Register("PageIndex", typeof(int), typeof(HsPagination),
            new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((HsPagination)d).ShowPages()));

        public static readonly DependencyProperty PageSizeProperty = DependencyProperty.Register("PageSize", typeof(uint), typeof(HsPagination),
            new FrameworkPropertyMetadata(20u, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((HsPagination)d).ShowPages()));

        public static readonly DependencyProperty RecordCountProperty = DependencyProperty.Register("RecordCount", typeof(int), typeof(HsPagination),
            new PropertyMetadata(0, (d, e) => ((HsPagination)d).ShowPages()));

        public static readonly DependencyProperty PageSizeItemsProperty = DependencyProperty.Register("PageSizeItems", typeof(IEnumerable), typeof(HsPagination),
            new PropertyMetadata(new uint[] { 10, 20, 30, 50, 80, 100, 200, 500 }));

        private readonly TextBlock pages = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(6, 0, 6, 0) };

        public HsPagination()
        {
            HsComboBox sizes = new HsComboBox { Width = 60 };
            sizes.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("PageSizeItems") { Source = this });
            sizes.SetBinding(Selector.SelectedItemProperty, new Binding("PageSize") { Source = this, Mode = BindingMode.TwoWay });
            sizes.SelectionChanged += (s, e) => GoTo(1, true);
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(PageButton("|<", () => 1));
            panel.Children.Add(PageButton("<", () => PageIndex - 1));
            panel.Children.Add(pages);
            panel.Children.Add(PageButton(">", () => PageIndex + 1));
            panel.Children.Add(PageButton(">|", () => PageCount));
            panel.Children.Add(sizes);
            Button refresh = new Button { Content = "刷新", Margin = new Thickness(6, 0, 0, 0) };
            refresh.Click += (s, e) => RefreshButtonClick?.Invoke(this, e);
            panel.Children.Add(refresh);
            Content = panel;
            ShowPages();
        }

        public event RoutedEventHandler RefreshButtonClick;

        public event PageIndexChangedEventHandler PageIndexChanged;

        public int PageIndex
        {
            get { return (int)GetValue(PageIndexProperty); }
            set { SetValue(PageIndexProperty, value); }
        }

        public uint PageSize
        {
            get { return (uint)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }

        public int RecordCount
        {
            get { return (int)GetValue(RecordCountProperty); }
            set { SetValue(RecordCountProperty, value); }
        }

        public IEnumerable PageSizeItems
        {
            get { return (IEnumerable)GetValue(PageSizeItemsProperty); }
            set { SetValue(PageSizeItemsProperty, value); }
        }

        public int PageCount
        {
            get { return PageSize == 0 ? 1 : Math.Max(1, (int)((RecordCount + PageSize - 1) / PageSize)); }
        }

        private Button PageButton(string text, Func<int> target)
        {
            Button button = new Button { Content = text, MinWidth = 24 };
            button.Click += (s, e) => GoTo(Math.Min(Math.Max(1, target()), PageCount), false);
            return button;
        }

        private void ShowPages()
        {
            pages.Text = PageIndex + "/" + PageCount + "  (" + RecordCount + ")";
        }

        /// <summary>
        /// 用户翻页或改变每页条数：换页并通知
        /// </summary>
        private void GoTo(int pageIndex, bool always)
        {
            if (pageIndex == PageIndex && !always)
            {
                return;
            }
            PageIndex = pageIndex;
            PageIndexChanged?.Invoke(this, new PageIndexChangedEventArgs(PageIndex));
        }
    }
}
