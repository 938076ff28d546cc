/*
 * Sends orders through a common sequence. It validates the input, may ask for Yes/No confirmation,
 * sets busy, then on a Task sends, shows the result, may clear and refresh, and clears busy. When
 * validation fails, the check's message is shown and nothing is sent. The overloads differ in
 * which checks run: the account path, no checks, an IEntrust path gated by CanSend, and a batch
 * split into a check step and a separate send Task.
 */
using System.Threading.Tasks;
using System.Windows;
using COM.Interface;
using COM.Model;

namespace COM.T2.TradeCore
{
    /// <summary>
    /// 单笔交易核心类
    /// </summary>
    public class SingleTradeCore
    {
        public static void SendSingleEntrust(IXHTYCheckInput checker, IXHTYSetFocus focusSetter, ISendEntrust sender)
        {
            var str = string.Empty;
            if (CheckInputCore.CheckELRETORInput(checker, focusSetter, ref str)) {//检验数据
                                                                               //同步设置呢？还是异步设置？同步设置不利于其它操作，所以一定要异步设置
                if (sender.IsShowMsg() && MsgHelper.ShowMsg(sender.GetMsg(), null) != MessageBoxResult.Yes) {
                    return;
                }

                // Confirmation has already run on the calling thread, and any answer other than
                // Yes returned before this point.
                sender.SetBusy(true);
                Task.Factory.StartNew(() =>
                {
                    // The lambda captures str, the same variable that carried the validation
                    // message, so the send's reply overwrites it before it is shown.
                    sender.SendEntrust(out str);

                    if (sender.IsShowResult()) {
                        var resultStr = sender.GetResultStr();
                        // ShowMsg marshals to the UI thread itself, so it can be called from the
                        // task, which then waits until the box is closed.
                        MsgHelper.ShowMsg("委托编号：" + resultStr + "\r\n回报信息：" + str);
                    }

                    if (sender.IsClearData()) {
                        sender.ClearData();
                    }

                    if (sender.IsRefresh()) {
                        sender.RefreshCurrent();
                    }

                    sender.SetBusy(false);
                });


            } else {
                MsgHelper.ShowMsg(str);
            }
        }

        public static void SendSingleEntrust(ISendEntrust sender)
        {

            if (sender.IsShowMsg() && MsgHelper.ShowMsg(sender.GetMsg(), null) != MessageBoxResult.Yes) {
                return;
            }

            sender.SetBusy(true);
            Task.Factory.StartNew(() =>
            {
                var str = string.Empty;
                sender.SendEntrust(out str);

                if (sender.IsShowResult()) {
                    var resultStr = sender.GetResultStr();
                    // When the reply is empty, only the result string is shown. For example,
                    // resultStr "123" with str "" shows just "123"; otherwise both are labelled
                    // and joined.
                    if (str == string.Empty) {
                        MsgHelper.ShowMsg(resultStr);
                    } else {
                        MsgHelper.ShowMsg("委托编号：" + resultStr + "\r\n回报信息：" + str);
                    }
                }

                if (sender.IsClearData()) {
                    sender.ClearData();
                }

                if (sender.IsRefresh()) {
                    sender.RefreshCurrent();
                }

                sender.SetBusy(false);
            });
        }

        public static void SendSingleEntrust(AsyncELRETOREntrustViewModel vm)
        {
            SendSingleEntrust(vm, vm, vm);
        }

        public static void SendSingleEntrust(ICheckInput checker, ISetFocus focusSetter, IEntrust sender)
        {
            var str = string.Empty;
            if (CheckInputCore.CheckInput(checker, focusSetter, ref str)) {
                // When CanSend returns false, nothing is sent and no message is shown.
                if (sender.CanSend()) {
                    sender.SetBusy(true);
                    Task.Factory.StartNew(() =>
                    {
                        bool flag = sender.SendEntrust();
                        // AfterSend receives the send's success flag and runs on the task's thread
                        // before busy is cleared.
                        sender.AfterSend(flag);
                        sender.SetBusy(false);
                    });
                }
            } else {
                MsgHelper.ShowMsg(str);
            }
        }

        /// <summary>
        /// 检验批量委托
        /// </summary>
        /// <param name="checker">数据检验器</param>
        /// <param name="focusSetter">聚焦设置器</param>
        /// <param name="sender">批量委托发送器</param>
        public static bool CheckMultyEntrust(IXHTYCheckInput checker, IXHTYSetFocus focusSetter, ISendEntrust sender)
        {
            var str = string.Empty;
            // The casts select the ISetTradeFocus overload of CheckInput, so the batch check
            // doesn't test the trading account. Both arguments must implement the cast interfaces,
            // or the cast throws InvalidCastException.
            if (CheckInputCore.CheckInput((ICheckInput)checker, (ISetTradeFocus)focusSetter, ref str)) {//检验数据
                if (sender.IsShowMsg()) {
                    if (MsgHelper.ShowMsg(sender.GetMsg(), null) == MessageBoxResult.Yes) {
                        return true;
                    }

                    return false;
                }

                return true;
            }
            MsgHelper.ShowMsg(str);
            return false;
        }

        public static Task SendMultyEntrust(ISendEntrust sender)
        {
            // This only sends: busy state, result display, clearing and refresh are not handled
            // here. The returned Task lets the caller wait on the send or continue from it.
            return Task.Factory.StartNew(() =>
            {
                var str = string.Empty;
                sender.SendEntrust(out str);
            });
        }
    }
}
