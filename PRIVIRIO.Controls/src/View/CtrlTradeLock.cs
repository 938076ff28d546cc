/*
 * The lock view laid over the trade area: a message, the fund password box, an unlock button and,
 * when a minimize action is given, a minimize button. Unlock runs the unlock action only for the
 * password the member logged in with (its MD5 is the login reply's SecPassword).
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using COM.Model;
using COM.T2;

namespace PRIVIRIO.Controls.View
{
    public class CtrlTradeLock : UserControl
    {
        private readonly TextBlock msg = new TextBlock { Margin = new Thickness(4), TextWrapping = TextWrapping.Wrap, HorizontalAlignment = HorizontalAlignment.Center };
        private readonly PasswordBox password = new PasswordBox { Width = 160, Margin = new Thickness(4) };
        private readonly Action unlock;

        public CtrlTradeLock(Action unlock, Action minimize)
        {
            this.unlock = unlock;
            Background = Brushes.White;
            Button btnUnlock = new Button { Content = "解锁", Width = 80, Margin = new Thickness(4) };
            btnUnlock.Click += (s, e) => Unlock();
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            buttons.Children.Add(btnUnlock);
            if (minimize != null)
            {
                Button btnMinimize = new Button { Content = "最小化", Width = 80, Margin = new Thickness(4) };
                btnMinimize.Click += (s, e) => minimize();
                buttons.Children.Add(btnMinimize);
            }
            StackPanel panel = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(new TextBlock { Text = "交易已锁定，请输入资金密码解锁", HorizontalAlignment = HorizontalAlignment.Center });
            panel.Children.Add(msg);
            panel.Children.Add(password);
            panel.Children.Add(buttons);
            Content = panel;
        }

        public void SetMsg(string text)
        {
            msg.Text = text;
        }

        /// <summary>
        /// 清空密码并置焦点
        /// </summary>
        public void ClearAndFoucus()
        {
            password.Clear();
            password.Focus();
        }

        private void Unlock()
        {
            if (GlobalData.CurrentUser != null && T2Operate.MD5Encrypt32(password.Password) == GlobalData.CurrentUser.SecretPwd)
            {
                password.Clear();
                unlock();
            }
            else
            {
                SetMsg("密码错误");
                ClearAndFoucus();
            }
        }
    }
}
