/*
 * Opens the keyboard wizard for a product code box: a letter or digit key starts it below the box
 * with that character typed; when it closes, the callback learns whether a product was picked
 * (the pick is then Database.QuoteStock).
 */
using System;
using System.Windows;
using System.Windows.Input;
using HSUCF.WPF.Controls;
using PRIVIRIO.Controls.Dialog.View;

namespace PRIVIRIO.Controls.ContrlOperate
{
    public static class TradeOperate
    {
        /// <summary>
        /// 键盘精灵，位置为输入框内的偏移
        /// </summary>
        public static void ShowKeyboardWizard(HsTextBox tb, Key key, Action<bool> onClosed, Point offset, int mode = 1)
        {
            Show(Window.GetWindow(tb), tb, key, onClosed, offset, mode);
        }

        /// <summary>
        /// 键盘精灵，属于指定窗口
        /// </summary>
        public static void ShowKeyboardWizardT(Window owner, HsTextBox tb, Key key, Action<bool> onClosed, Point offset, int mode)
        {
            Show(owner, tb, key, onClosed, offset, mode);
        }

        /// <summary>
        /// 键盘精灵，属于指定窗口（横盘交易）
        /// </summary>
        public static void ShowKeyboardWizardT1(Window owner, HsTextBox tb, Key key, Action<bool> onClosed, Point offset, int mode)
        {
            Show(owner, tb, key, onClosed, offset, mode);
        }

        private static void Show(Window owner, HsTextBox tb, Key key, Action<bool> onClosed, Point offset, int mode)
        {
            string typed = KeyText(key);
            if (typed == null)
            {
                return;
            }
            KeyboardWizard wizard = new KeyboardWizard(mode, owner) { WindowStartupLocation = WindowStartupLocation.Manual };
            Point at = tb.PointToScreen(offset);
            wizard.Left = at.X;
            wizard.Top = at.Y;
            wizard.InputText = typed;
            wizard.Closed += (s, e) =>
            {
                if (onClosed != null)
                {
                    onClosed(wizard.Selected != null);
                }
            };
            wizard.Show();
        }

        /// <summary>
        /// 字母或数字键的字符，其他键为 null
        /// </summary>
        private static string KeyText(Key key)
        {
            if (key >= Key.A && key <= Key.Z)
            {
                return ((char)('A' + (key - Key.A))).ToString();
            }
            if (key >= Key.D0 && key <= Key.D9)
            {
                return ((char)('0' + (key - Key.D0))).ToString();
            }
            if (key >= Key.NumPad0 && key <= Key.NumPad9)
            {
                return ((char)('0' + (key - Key.NumPad0))).ToString();
            }
            return null;
        }
    }
}
