/*
 * The keyboard wizard: a small window with an input line and the products of the loaded catalogue
 * whose code or pinyin initials start with what was typed. Enter or a double click picks the
 * highlighted product and makes it the quote stock; Escape or leaving the window closes it without
 * a pick. Closed reports whether a product was picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using COM.Model;
using HSUCF.WPF.Controls;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// Builds its layout in code: the input line is docked on top and the result list fills the
    /// rest.
    /// </summary>
    public class KeyboardWizard : HsWindow
    {
        private readonly TextBox input = new TextBox();
        private readonly ListBox list = new ListBox();
        /// <summary>
        /// Set before Close, so that Escape, Enter, a double click and the Deactivated handler that
        /// follows closing together call Close only once.
        /// </summary>
        private bool closing;

        /// <summary>
        /// mode 0: 行情键盘精灵；1: 下单框的代码录入
        /// </summary>
        public KeyboardWizard(int mode, Window owner)
        {
            Mode = mode;
            Owner = owner;
            Title = "键盘精灵";
            Width = 250;
            Height = 200;
            WindowStyle = WindowStyle.ToolWindow;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(input, Dock.Top);
            panel.Children.Add(input);
            panel.Children.Add(list);
            Content = panel;
            // Each text change rebuilds the list. This includes the first character set through
            // InputText before the window is shown.
            input.TextChanged += (s, e) => Filter();
            input.PreviewKeyDown += OnInputKeyDown;
            // Enter in the list also picks. Handled stops the key from going further.
            list.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    Pick();
                    e.Handled = true;
                }
            };
            list.MouseDoubleClick += (s, e) => Pick();
            // Focus goes to the input with the caret after the pre-typed character, so the next
            // key extends the code instead of replacing it.
            Loaded += (s, e) =>
            {
                input.Focus();
                input.CaretIndex = input.Text.Length;
            };
            // Clicking another window deactivates this one and closes it without a pick.
            Deactivated += (s, e) => CloseOnce();
        }

        public int Mode { get; private set; }

        /// <summary>
        /// 选中的品种，未选中为 null
        /// </summary>
        public Stock Selected { get; private set; }

        /// <summary>
        /// 输入的代码或拼音首字母
        /// </summary>
        public string InputText
        {
            get { return input.Text; }
            set { input.Text = value; }
        }

        /// <summary>
        /// 代码或拼音首字母以输入开头的品种
        /// </summary>
        public static List<Stock> Match(IEnumerable<Stock> catalogue, string text)
        {
            // Input is trimmed. Blank input or a null catalogue returns an empty list. The match
            // is a case-insensitive prefix test on the code or on any FirstPinyin entry, and null
            // stocks and null entries are skipped. For example, "pa" matches a code "PA01" and a
            // FirstPinyin entry "PAYH".
            string key = (text ?? string.Empty).Trim();
            if (key.Length == 0 || catalogue == null)
            {
                return new List<Stock>();
            }
            return catalogue.Where(s => s != null && ((s.ProdCode ?? string.Empty).StartsWith(key, StringComparison.OrdinalIgnoreCase)
                || (s.FirstPinyin != null && s.FirstPinyin.Any(p => p != null && p.StartsWith(key, StringComparison.OrdinalIgnoreCase))))).ToList();
        }

        private void Filter()
        {
            list.Items.Clear();
            // Searches the full product list of DB.Database.Database. Each item keeps its Stock in
            // Tag for Pick.
            foreach (Stock stock in Match(DB.Database.Database.AllStockList, input.Text))
            {
                list.Items.Add(new ListBoxItem { Content = stock.ProdCode + "  " + stock.ProdName, Tag = stock });
            }
            // The first match is highlighted so Enter picks it at once; with no matches nothing is
            // selected.
            list.SelectedIndex = list.Items.Count > 0 ? 0 : -1;
        }

        private void OnInputKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    Pick();
                    e.Handled = true;
                    break;
                case Key.Escape:
                    CloseOnce();
                    e.Handled = true;
                    break;
                case Key.Down:
                    // Down stops at the last item. With an empty list, Min(0, -1) gives -1, so
                    // nothing is selected.
                    list.SelectedIndex = Math.Min(list.SelectedIndex + 1, list.Items.Count - 1);
                    e.Handled = true;
                    break;
                case Key.Up:
                    // Up stops at the first item: from index 0, Max(-1, 0) keeps 0.
                    list.SelectedIndex = Math.Max(list.SelectedIndex - 1, list.Items.Count > 0 ? 0 : -1);
                    e.Handled = true;
                    break;
            }
        }

        private void Pick()
        {
            // With nothing selected, Enter still closes the window, and Selected stays null, so
            // Closed reports no pick.
            ListBoxItem item = list.SelectedItem as ListBoxItem;
            if (item != null)
            {
                Selected = (Stock)item.Tag;
                DB.Database.Database.QuoteStock = Selected;
            }
            CloseOnce();
        }

        private void CloseOnce()
        {
            if (!closing)
            {
                closing = true;
                Close();
            }
        }
    }
}
