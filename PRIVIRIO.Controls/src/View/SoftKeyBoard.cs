/*
 * The soft keyboard of the password boxes: a button per digit and letter and a back key; a
 * pressed key goes into the password box it serves and raises EveInputCharClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using HSUCF.WPF.Controls;

namespace PRIVIRIO.Controls.View
{
    public class SoftKeyBoard : UserControl
    {
        private const string Keys = "1234567890qwertyuiopasdfghjklzxcvbnm";

        private HsSecureTextBox user;

        public SoftKeyBoard()
        {
            UniformGrid grid = new UniformGrid { Columns = 10 };
            foreach (char c in Keys)
            {
                grid.Children.Add(KeyButton(c.ToString(), () => Input(user.Value + c)));
            }
            grid.Children.Add(KeyButton("←", () => Input(user.Value.Length == 0 ? "" : user.Value.Substring(0, user.Value.Length - 1))));
            Content = grid;
        }

        /// <summary>
        /// 按下一个键
        /// </summary>
        public event Action EveInputCharClick;

        /// <summary>
        /// 设置键盘服务的密码框
        /// </summary>
        public void SetUser(HsSecureTextBox box)
        {
            user = box;
        }

        private Button KeyButton(string text, Action press)
        {
            Button button = new Button { Content = text, MinWidth = 24, Focusable = false };
            button.Click += (s, e) =>
            {
                if (user != null)
                {
                    press();
                }
            };
            return button;
        }

        private void Input(string value)
        {
            user.Value = value;
            EveInputCharClick?.Invoke();
        }
    }
}
