// Stand-in for the outside tools library's idle lock (HSUCF.Tools.LockWindowService): counts the
// seconds since the last keyboard or mouse input of the application and, once AutoLockTimeout is
// reached with AutoLock on, locks: it raises AutoLockEvent and, when ActiveLockWindow is set,
// shows its lock window over the main window. Closing that window raises LockWindowCloseEvent;
// unless a handler cancels, the application shuts down. Unlock ends the lock.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace HSUCF.Tools
{
    public class AutoLockEventArgs : EventArgs
    {
        public AutoLockEventArgs(uint idleSeconds)
        {
            IdleSeconds = idleSeconds;
        }

        /// <summary>
        /// 锁定时的空闲秒数
        /// </summary>
        public uint IdleSeconds { get; private set; }
    }

    public static class LockWindowService
    {
        private static DispatcherTimer timer;
        private static DateTime lastInput = DateTime.Now;
        private static Window lockWindow;
        private static bool closingByUnlock;

        /// <summary>
        /// 空闲多少秒后自动锁定
        /// </summary>
        public static uint AutoLockTimeout { get; set; }

        /// <summary>
        /// 锁定时是否显示锁定窗口
        /// </summary>
        public static bool ActiveLockWindow { get; set; }

        /// <summary>
        /// 是否已锁定
        /// </summary>
        public static bool IsLocked { get; private set; }

        public static event EventHandler<AutoLockEventArgs> AutoLockEvent;

        public static event CancelEventHandler LockWindowCloseEvent;

        /// <summary>
        /// 空闲自动锁定开关
        /// </summary>
        public static bool AutoLock
        {
            get { return timer != null && timer.IsEnabled; }
            set
            {
                if (value && timer == null)
                {
                    InputManager.Current.PreProcessInput += (s, e) =>
                    {
                        if (e.StagingItem.Input is KeyboardEventArgs || e.StagingItem.Input is MouseButtonEventArgs || e.StagingItem.Input is MouseWheelEventArgs)
                        {
                            lastInput = DateTime.Now;
                        }
                    };
                    timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                    timer.Tick += OnTick;
                }
                if (timer != null)
                {
                    lastInput = DateTime.Now;
                    timer.IsEnabled = value;
                }
            }
        }

        /// <summary>
        /// 解除锁定
        /// </summary>
        public static void Unlock()
        {
            IsLocked = false;
            lastInput = DateTime.Now;
            if (lockWindow != null)
            {
                closingByUnlock = true;
                lockWindow.Close();
                closingByUnlock = false;
                lockWindow = null;
            }
        }

        private static void OnTick(object sender, EventArgs e)
        {
            uint idle = (uint)(DateTime.Now - lastInput).TotalSeconds;
            if (IsLocked || AutoLockTimeout == 0 || idle < AutoLockTimeout)
            {
                return;
            }
            IsLocked = true;
            AutoLockEvent?.Invoke(null, new AutoLockEventArgs(idle));
            if (ActiveLockWindow)
            {
                ShowLockWindow();
            }
        }

        private static void ShowLockWindow()
        {
            Window owner = Application.Current.MainWindow;
            lockWindow = new Window
            {
                Title = "已锁定",
                Content = new TextBlock { Text = "程序已锁定", HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center },
                Topmost = true,
                ShowInTaskbar = false
            };
            if (owner != null && owner.IsVisible)
            {
                lockWindow.Owner = owner;
                lockWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                lockWindow.Width = owner.ActualWidth;
                lockWindow.Height = owner.ActualHeight;
            }
            lockWindow.Closing += OnLockWindowClosing;
            lockWindow.Show();
        }

        private static void OnLockWindowClosing(object sender, CancelEventArgs e)
        {
            if (closingByUnlock)
            {
                return;
            }
            LockWindowCloseEvent?.Invoke(sender, e);
            if (!e.Cancel)
            {
                lockWindow = null;
                Application.Current.Shutdown();
            }
        }
    }
}
