/*
 * Checks one entrust row against the trading server by sending request 305624 with the root
 * account, the account and two cells taken from the row. CheckEntrustRow blocks and returns the
 * outcome with a message. StartEntrustCheck runs the same request in the background and shows the
 * result in a dialog. Both first find three columns by name in the adapter and stop if any of them
 * is missing. Filtering is turned off.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using COM.Model;
using COM.T2;
using EControl.Util;
using HSUCF.Communication;
using Privirio.MeldaLia.Query;
using ResourceStrings;

namespace EntrustCheck
{
    /// <summary>
    /// 委托检查
    /// </summary>
    class EntrustCheckViewModel : QueryTwoViewModel
    {
        public EntrustCheckViewModel()
            : base(305643, "HoldDetailBuy", "批量强平", "EntrustBs", bs => bs == BuySell.cBuy)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool CanFilter()
        {
            return false;
        }

        /// <summary>
        /// 同步检查选中行
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CheckEntrustRow(DatagridViewModel row, out string message)
        {
            // message is always set on return. The method returns true only when the reply has at
            // least one row and contains the expected column.
            message = string.Empty;
            // IndexOf gives a negative index for a column that is missing. The check below relies
            // on this to stop before any cell is read.
            int firstCol = Adapter.IndexOf(StringTable.U9TnGCJNPw(8398), false);
            int secondCol = Adapter.IndexOf(StringTable.U9TnGCJNPw(8426), false);
            int thirdCol = Adapter.IndexOf(StringTable.U9TnGCJNPw(8434), false);
            if (firstCol < 0 || secondCol < 0 || thirdCol < 0)
            {
                LoadingHelper.IsBusy = false;
                message = StringTable.U9TnGCJNPw(8460);
                return false;
            }

            // Names and values are matched by position, so both lists must keep the same order and
            // length.
            var names = new List<string>
            {
                StringTable.U9TnGCJNPw(8482),
                StringTable.U9TnGCJNPw(8510),
                StringTable.U9TnGCJNPw(8550),
                StringTable.U9TnGCJNPw(8580)
            };
            var values = new List<object>
            {
                GlobalData.CurrentUser.RootUserAccount,
                GlobalData.Account,
                row.DatagridColFileds[firstCol].ToString(),
                row.DatagridColFileds[secondCol].ToString()
            };

            T2Exception error = null;
            // Blocks the calling thread until the reply arrives. Failures come back through error,
            // and its ErrorInfo becomes the message.
            DataTable result = SendT2Msg.SyncSendT2(305624, names, values, StringTable.U9TnGCJNPw(8618), ref error, true, null, 10000);
            if (error != null)
            {
                message = error.ErrorInfo;
                return false;
            }
            // A null result, an empty table, or a table without the named column all fall through
            // to the failure message.
            if (result != null && result.Rows.Count > 0 && result.Columns.Contains(StringTable.U9TnGCJNPw(8626)))
            {
                message = StringTable.U9TnGCJNPw(8646);
                return true;
            }
            message = StringTable.U9TnGCJNPw(8660);
            return false;
        }

        /// <summary>
        /// 后台发送检查请求，完成后提示结果
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StartEntrustCheck(DatagridViewModel row)
        {
            // Raised on the calling thread before the work is queued. Every path clears it: the
            // missing-column exit clears it directly, and all other paths clear it in the
            // dispatcher callback.
            LoadingHelper.IsBusy = true;
            Task.Factory.StartNew(() =>
            {
                int firstCol = Adapter.IndexOf(StringTable.U9TnGCJNPw(8398), false);
                int secondCol = Adapter.IndexOf(StringTable.U9TnGCJNPw(8426), false);
                int thirdCol = Adapter.IndexOf(StringTable.U9TnGCJNPw(8434), false);
                if (firstCol < 0 || secondCol < 0 || thirdCol < 0)
                {
                    LoadingHelper.IsBusy = false;
                    return;
                }

                var names = new List<string>
                {
                    StringTable.U9TnGCJNPw(8482),
                    StringTable.U9TnGCJNPw(8510),
                    StringTable.U9TnGCJNPw(8550),
                    StringTable.U9TnGCJNPw(8580)
                };
                var values = new List<object>
                {
                    GlobalData.CurrentUser.RootUserAccount,
                    GlobalData.Account,
                    row.DatagridColFileds[firstCol].ToString(),
                    row.DatagridColFileds[secondCol].ToString()
                };

                T2Exception error = null;
                // Sends the same request as CheckEntrustRow.
                DataTable result = SendT2Msg.SyncSendT2(305624, names, values, StringTable.U9TnGCJNPw(8618), ref error, true, null, 10000);
                string msg = string.Empty;
                if (error == null)
                {
                    if (result != null && result.Rows.Count > 0 && result.Columns.Contains(StringTable.U9TnGCJNPw(8626)))
                    {
                        msg = StringTable.U9TnGCJNPw(8646);
                        // The list is re-queried from the worker thread, and only when the check
                        // succeeds.
                        Refresh();
                    }
                }
                else
                {
                    msg = error.ErrorInfo;
                }

                // BeginInvoke queues the dialog and the busy reset on the UI thread without
                // waiting, so the worker task ends at once.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UIElementHelper.ShowWarning(msg);
                    LoadingHelper.IsBusy = false;
                }));
            });
        }
    }
}
