/*
 * Keeps process-wide lock and busy state for trading panels. Panels join a static list through
 * Add2LockerManager. LockAllTrade and UnLockAllTrade set the shared flag first and then call Lock
 * or UnLockTrade on every registered panel, so a panel registered while locked is locked at once.
 * IsBusy raises OnBusyChanged only when the value changes, and BringOwnerFront raises a window
 * through the Win32 SetForegroundWindow call.
 */
using System;
using System.Collections.Generic;
using HSUCF.WPF.Core;
using System.Windows;
using System.Windows.Interop;
using System.Threading;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace COM.Model
{
    public class LoadingHelper
    {
        /// <summary>
        /// This class only appends to the list, so a panel stays registered and receives every
        /// later lock and unlock call.
        /// </summary>
        public static List<Tuple<string, ITradePartFunc>> LstTradeUC = new List<Tuple<string, ITradePartFunc>>();

        private static bool amILocked = false;

        private static bool isBusy = false;
        public static event Action<bool> OnBusyChanged;

        [DllImport("User32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        public static void BringOwnerFront(Window owner)
        {
            if (owner == null) return;
            WindowInteropHelper helper = new WindowInteropHelper(owner);
            LoadingHelper.SetForegroundWindow(helper.Handle);
        }

        public static void Add2LockerManager(Tuple<string, ITradePartFunc> locker)
        {
            LstTradeUC.Add(locker);
            if (amILocked)
            {
                // A late joiner gets an empty message, because the text given to the earlier
                // LockAllTrade is not kept.
                locker.Item2.Lock("");
            }
        }

        public static void LockAllTrade(string msg)
        {
            amILocked = true;
            foreach (Tuple<string, ITradePartFunc> item in LstTradeUC)
            {
                item.Item2.Lock(msg);
            }
        }

        public static void UnLockAllTrade()
        {
            amILocked = false;
            foreach (Tuple<string, ITradePartFunc> item in LstTradeUC)
            {
                item.Item2.UnLockTrade();
            }
        }

        public static bool IsLock
        {
            get { return amILocked; }
        }

        public static bool IsBusy
        {
            get { return isBusy; }
            set
            {
                // Setting the same value twice raises no event: true followed by true fires
                // OnBusyChanged once.
                if (isBusy != value)
                {
                    isBusy = value;
                    if (OnBusyChanged != null)
                    {
                        OnBusyChanged(value);
                    }
                }
            }
        }
    }
}
