/*
 * Picks which columns of a page's grid appear in the filter bar: one check box per column that can
 * filter, bound to the column's IsUseFilter in the page's adapter (the main window saves them to
 * the layout file on exit).
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using COM.T2;

namespace PRIVIRIO.Controls.Dialog.View
{
    public class WndFilterSet : Window
    {
        private readonly ItemsControl columns = new ItemsControl { Margin = new Thickness(4) };

        public WndFilterSet()
        {
            Title = "过滤条件设置";
            Width = 260;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            FrameworkElementFactory check = new FrameworkElementFactory(typeof(CheckBox));
            check.SetBinding(ContentControl.ContentProperty, new Binding("HeaderText"));
            check.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsUseFilter"));
            check.SetValue(FrameworkElement.MarginProperty, new Thickness(2));
            columns.ItemTemplate = new DataTemplate { VisualTree = check };
            Button ok = new Button { Content = "确定", Width = 80, Margin = new Thickness(4), IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => Close();
            StackPanel panel = new StackPanel();
            panel.Children.Add(columns);
            panel.Children.Add(ok);
            Content = panel;
        }

        /// <summary>
        /// 绑定页面的表格字段
        /// </summary>
        public void BindAdapter(object adapter)
        {
            ItemsSourceAdapter itemsSource = adapter as ItemsSourceAdapter;
            columns.ItemsSource = itemsSource == null ? null : itemsSource.T2OutList.Where(c => c.CanFilter).ToList();
        }
    }
}
