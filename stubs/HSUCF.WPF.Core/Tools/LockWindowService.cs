// Stand-in for the outside tools library's idle lock (HSUCF.Tools.LockWindowService): counts the
// seconds since the last keyboard or mouse input of the application and, once AutoLockTimeout is
// reached with AutoLock on, locks: it raises AutoLockEvent. The program keeps ActiveLockWindow
// off, so the stand-in shows no lock window and LockWindowCloseEvent is never raised. Unlock ends
// the lock.
using System;
using System.ComponentModel;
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
        }
    }
}
