/*
 * Lists locked holdings, fills the unlock panel from the chosen grid row and sends an unlock
 * request for the entered amount. Selecting a row in dgLock is the only place that sets
 * tbLockedNo, maxAmount, pzbs, zrzh and lockType, which the detail and submit handlers then read,
 * so a row must be selected before either button does anything. Submitting checks the amount, asks
 * for confirmation and calls UnLockHold. On success it resets the panel and reruns the query with
 * the current filters so the grid shows the new lock state.
 */
using COM.XmlOperate;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privirio.MeldaLia.VMBase;
using COM.Model;
using EControl.Util;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// LockRecord.xaml 的交互逻辑
    /// </summary>
    public partial class LockRecord : UserControl
    {
        /// <summary>
        /// Shared view model obtained from LockRecordViewModel.Current(); it runs the queries,
        /// holds the grid rows through its Adapter and sends the unlock.
        /// </summary>
        private LockRecordViewModel Current = null;
        private string pzbs = "";
        private string zrzh = "";
        private string lockType = "";
        /// <summary>
        /// Unlockable limit of the selected row; it stays 0 until a row is chosen and keeps the
        /// last row's value when the selection is lost.
        /// </summary>
        private decimal maxAmount = 0;

        public LockRecord()
        {
            InitializeComponent();
            // Sets up the grid columns for the lock query before the data context is bound.
            FormatterHelper.DisplayDatagrid(this.dgLock.Columns, COM.T2.T2ID.T22316, COM.T2.T2FunctionID.LockQuery);
            Current = LockRecordViewModel.Current();
            this.DataContext = Current;    //设置数据背景
        }

        #region 事件 

        /// <summary>
        /// 可解锁明细
        /// </summary>
        private void btnRelation_Click(object sender, RoutedEventArgs e)
        {
            if (this.tbLockedNo.Text == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EntrustTrade", "m01_order_tips_select_1"));
                return;
            }

            var win = new LockDetail(lockType, this.tbLockedNo.Text);
            win.Owner = Application.Current.MainWindow;
            win.ShowDialog();
        }

        /// <summary>
        /// 提交解锁
        /// </summary>
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            if (this.tbLockedNo.Text == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EntrustTrade", "m01_order_tips_select_1"));
                return;
            }

            // Together with the next check, only amounts from 0 up to maxAmount pass; with a limit
            // of 500, 500 is sent and 500.01 is refused.
            if (this.numAmount.Value == null || this.numAmount.Value < 0)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EntrustTrade", "m01_AmountInvalid"));
                return;
            }

            if (this.numAmount.Value > maxAmount)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EntrustTrade", "m01_AmountExceeds"));
                return;
            }

            var message = IniOperate.GetDisplaySetting("EntrustTrade", "m01_a4_askOrder") + "\r\n"
               + IniOperate.GetDisplaySetting("EntrustTrade", "s01_dhl") + this.tbLockedNo.Text + "\r\n" + IniOperate.GetDisplaySetting("EntrustTrade", "m01_a5")
               + this.numAmount.Value;

            // Cancel in the confirmation dialog stops before anything is sent.
            if (UIElementHelper.ShowWarning(message, MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                return;

            var result_message = string.Empty;
            if (Current.UnLockHold(lockType, pzbs, zrzh, Convert.ToDecimal(this.numAmount.Value), this.tbLockedNo.Text, out result_message))
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EntrustTrade", "m01_a3_TheReverseSuccess")); //解锁申请已发起，请关注解锁状态
                Current.RefreshPanel();
                this.txbCanUnLockAmount.Text = "--";
                this.numAmount.Value = null;
                // Reruns the query with the same code and lock-type filter as btnQuery_Click, so
                // the list reflects the submitted unlock.
                if (this.cmbLockedStatus.Text != "")
                    Current.LockPositionQuery(this.tbLockedCode.Text, TradeKeyValues.GetDictionKey("H755_JYLX", this.cmbLockedStatus.Text));
                else
                    Current.LockPositionQuery(this.tbLockedCode.Text, "");
            }
            else
            {
                string message_prompt = IniOperate.GetDisplaySetting("EntrustTrade", "m01_a3_TheReverseFailure") + "\r\n";
                // Server text from UnLockHold is appended only when it returned some.
                if (result_message != "")
                    message_prompt += result_message;

                UIElementHelper.ShowWarning(message_prompt);
            }


        }

        /// <summary>
        /// 清除
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Clears the panel without clearing pzbs, zrzh, lockType or maxAmount; they are
            // replaced on the next row selection.
            Current.RefreshPanel();
            this.txbCanUnLockAmount.Text = "--";
            this.numAmount.Value = null;
        }


        /// <summary>
        /// 查询
        /// </summary>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // The combo shows a display text, which GetDictionKey turns into the lock-type code;
            // an empty combo means no type filter.
            if (this.cmbLockedStatus.Text != "")
                Current.LockPositionQuery(this.tbLockedCode.Text, TradeKeyValues.GetDictionKey("H755_JYLX", this.cmbLockedStatus.Text));
            else
                Current.LockPositionQuery(this.tbLockedCode.Text, "");
        }

        /// <summary>
        /// 刷新/清除
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            Current.RefreshData();
        }



        /// <summary>
        /// 选择行触发
        /// </summary>
        private void dgLock_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.dgLock.SelectedItem != null)
            {
                // Each value is read from the selected row by its field key; H03404 gives the
                // limit that btnSubmit_Click checks against.
                this.tbLockedNo.Text = Convert.ToString(Current.Adapter.GetField("H75508", (DatagridViewModel)this.dgLock.SelectedItem));
                maxAmount = Convert.ToDecimal(Current.Adapter.GetField("H03404", (DatagridViewModel)this.dgLock.SelectedItem));
                this.txbCanUnLockAmount.Text = maxAmount.ToString();

                pzbs = Convert.ToString(Current.Adapter.GetField("USER_CODE", (DatagridViewModel)this.dgLock.SelectedItem));
                zrzh = Convert.ToString(Current.Adapter.GetField("H01325", (DatagridViewModel)this.dgLock.SelectedItem));
                lockType = Convert.ToString(Current.Adapter.GetField("H75506", (DatagridViewModel)this.dgLock.SelectedItem));
            }
        }

        /// <summary>
        /// 回车跳转
        /// </summary>
        private void txtbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            UIElement uie = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                // Marking the key handled keeps Enter from reaching the control itself, so it only
                // moves focus to the next control in tab order.
                e.Handled = true;
                uie.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }


        private void tbLockedNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the limit display from showing a stale number once no record number is shown.
            if (tbLockedNo.Text == "")
                this.txbCanUnLockAmount.Text = "--";
        }


        #endregion
    }
}
