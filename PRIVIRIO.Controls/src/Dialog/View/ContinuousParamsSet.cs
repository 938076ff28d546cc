/*
 * The trade area's parameters: whether the order windows show their extended area and their price
 * range (the Common flags of the user's order settings), saved to the user settings on OK.
 */
using System.Windows;
using System.Windows.Controls;
using COM.XmlOperate;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// Builds its whole layout in code: two check boxes and an OK/Cancel row, stacked vertically.
    /// </summary>
    public class ContinuousParamsSet : Window
    {
        private readonly CheckBox expend = new CheckBox { Content = "显示委托扩展区", Margin = new Thickness(4) };
        private readonly CheckBox priceRange = new CheckBox { Content = "显示价格范围", Margin = new Thickness(4) };

        public ContinuousParamsSet()
        {
            Title = "设置";
            Width = 240;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Both boxes start from the Common section of the user's order settings, so they show
            // the values currently stored.
            expend.IsChecked = XmlGrobal.OrdRansact["Common"]["IsShowHorizontalExpEntrust"];
            priceRange.IsChecked = XmlGrobal.OrdRansact["Common"]["PriceRange"];
            Button ok = new Button { Content = "确定", Width = 80, Margin = new Thickness(4), IsDefault = true };
            ok.Click += (s, e) =>
            {
                // IsChecked is a bool?, so comparing with true turns an unset (null) state into
                // false before it is stored.
                XmlGrobal.OrdRansact["Common"]["IsShowHorizontalExpEntrust"] = expend.IsChecked == true;
                XmlGrobal.OrdRansact["Common"]["PriceRange"] = priceRange.IsChecked == true;
                // The flags are saved to the settings store first. Setting DialogResult then
                // closes the dialog, and ShowDialog returns true.
                XMLOperate.Instance.SaveTemParam();
                DialogResult = true;
            };
            // IsCancel lets Escape or this button close the window with nothing written. IsDefault
            // on OK makes Enter save.
            Button cancel = new Button { Content = "取消", Width = 80, Margin = new Thickness(4), IsCancel = true };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            StackPanel panel = new StackPanel();
            panel.Children.Add(expend);
            panel.Children.Add(priceRange);
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
