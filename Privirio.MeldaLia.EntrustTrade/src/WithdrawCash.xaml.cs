/*
 * Drives a cash withdrawal form and a list of bank transfer records, with a WithdrawCashViewModel
 * as the data context behind both. The constructor creates the view model, subscribes to its
 * request to clear passwords, and pairs each on-screen keyboard with one password box. Changing
 * the market either asks the view model for the sub-account or clears the account fields and hides
 * the bank password row. Submit checks the inputs in order, then passes the decoded passwords to
 * Withdrawcash. Query turns the two date pickers into calendar days, checks their order and asks
 * the view model for the records.
 */
using EControl;
using EControl.Util;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using PRIVIRIO.Controls.View;
using HSUCF.WPF.Controls;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 出金提交
    /// </summary>
    public partial class WithdrawCash : UserControl
    {
        public WithdrawCash()
        {
            // InitializeComponent has to run first, because every line below uses named controls
            // that it creates (dgBankFlow, board, keyboard and the password boxes).
            InitializeComponent();       
            InitLabelConetnet();
            // The grid's columns are set up for the bank flow query function before any rows are
            // loaded.
            FormatterHelper.DisplayDatagrid(dgBankFlow.Columns, vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1408), T2FunctionID.BankFlowQuery);      
            _viewModel = new WithdrawCashViewModel();
            // Setting the view model as DataContext makes the XAML bindings (MarketId, BankName,
            // SubsidiaryAccount, IsShow) read from it.
            this.DataContext = _viewModel;
            // Each handler is removed before it is added, so it is attached only once; removing a
            // handler that was never attached does nothing.
            _viewModel.EveClearPwd -= new System.Action(clearPwd);
            _viewModel.EveClearPwd += new System.Action(clearPwd);
            // The view model outlives the page: the page holds the handler only while loaded, and
            // clears on Loaded the clear that the refresh raised before it.
            this.Loaded += (s, e) => { _viewModel.EveClearPwd -= clearPwd; _viewModel.EveClearPwd += clearPwd; clearPwd(); };
            this.Unloaded += (s, e) => { _viewModel.EveClearPwd -= clearPwd; };
            board.EveInputCharClick -= new System.Action(Board_EveInputCharClick);
            board.EveInputCharClick += new System.Action(Board_EveInputCharClick);
            // board sits in the keyBoard popup next to tbPayPwd, and keyboard sits in the keyPad
            // popup next to tbBankPwd, so each keyboard is paired with the box it serves.
            board.SetUser(tbPayPwd);
            keyboard.EveInputCharClick -= new System.Action(Keyboard_EveInputCharClick);
            keyboard.EveInputCharClick += new System.Action(Keyboard_EveInputCharClick);
            keyboard.SetUser(tbBankPwd);
        }
        WithdrawCashViewModel _viewModel;
        /// <summary>
        /// 初始化界面label
        /// </summary>
        private void InitLabelConetnet()
        {

            // Every caption comes from the display settings under the same section key and the ZF
            // business type; only the item key changes from control to control.
            cmbMarketId.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1504), COM.XmlOperate.enumBizType.ZF);
            tbSubsidiaryAccount.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1280), COM.XmlOperate.enumBizType.ZF);
            tbBankName.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1488), COM.XmlOperate.enumBizType.ZF);
            numAmount.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(3160), COM.XmlOperate.enumBizType.ZF);
            tbYuan.Text = COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1536), COM.XmlOperate.enumBizType.ZF);
            tbPayPwd.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1584), COM.XmlOperate.enumBizType.ZF);
            tbBankPwd.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1632), COM.XmlOperate.enumBizType.ZF);
            btnSubmit.Content = COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1664), COM.XmlOperate.enumBizType.ZF);
            btnCancel.Content = COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1736), COM.XmlOperate.enumBizType.ZF);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void clearPwd()
        {
            // Runs when the view model raises EveClearPwd, and empties both password boxes.
            tbPayPwd.Clear();
            tbBankPwd.Clear();
        }
        /// <summary>
        /// 重置按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The passwords are not bound to the view model, so Cancel clears them here before
            // Refresh resets the bound fields.
            tbPayPwd.Clear();
            tbBankPwd.Clear();
            _viewModel.Refresh();
            
        }

        private void btnSoftKeyboard_Click(object sender, RoutedEventArgs e)
        {
            // The popup has StaysOpen set to false, so a click anywhere outside it closes it
            // again.
            keyBoard.IsOpen = true;

        }

        private void Board_EveInputCharClick()
        {
            // Runs each time the keyboard raises EveInputCharClick, and closes the popup.
            keyBoard.IsOpen = false;
        }

        private void keyBoard_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape or Return closes the popup, and marking the key Handled keeps later handlers
            // from acting on the same key press.
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                keyBoard.IsOpen = false;
                e.Handled = true;
            }
        }

        private void btnVirtualKeyboard_Click(object sender, RoutedEventArgs e)
        {
            keyPad.IsOpen = true;
        }

        private void Keyboard_EveInputCharClick()
        {
            keyPad.IsOpen = false;
        }

        private void keyPad_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                keyPad.IsOpen = false;
                e.Handled = true;
            }
        }

        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in a fixed order and stop at the first failure with a warning. For
            // example, an Amount of "0" passes the empty check, but decimal.Parse gives 0, which
            // is not above zero, so the zero-amount warning is shown.
            if (_viewModel.SubsidiaryAccount == "")
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1856), COM.XmlOperate.enumBizType.ZF));
                return;
            }
            if (_viewModel.Amount == "")
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1920), COM.XmlOperate.enumBizType.ZF));
                return;
            }
            if(decimal.Parse(_viewModel.Amount) <= 0)
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1976), COM.XmlOperate.enumBizType.ZF));
                return;
            }
            if (tbPayPwd.Value == "")
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(2016), COM.XmlOperate.enumBizType.ZF));
                return;
            }

            string bankpwd = "";
            // The bank password is required and decoded only while its row is visible; otherwise
            // an empty string is sent.
            if (_viewModel.IsShow==Visibility.Visible)
            {
                if (tbBankPwd.Value == "")
                {
                    UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(2056), COM.XmlOperate.enumBizType.ZF));
                    return;
                }
                bankpwd = HsSecureTextBox.Decode(tbBankPwd.Value);
            }
            else
            {
                bankpwd = "";
            }
            
            try
            {

                // The button stays disabled while Withdrawcash runs. The finally block turns it
                // back on and clears the payment password whatever the outcome.
                btnSubmit.IsEnabled = false;
                _viewModel.Withdrawcash(cmbMarketId.Text, _viewModel.BankCode, HsSecureTextBox.Decode(tbPayPwd.Value), bankpwd);
                // After a failed submit, the view model is refreshed so the form shows its reset
                // values.
                if (_viewModel.SubmitFailed)
                {
                    _viewModel.Refresh();
                    tbPayPwd.Clear();
                } 
            }
            catch (Exception ex)
            {
                UIElementHelper.ShowWarning(ex.Message);
                btnSubmit.IsEnabled = true;
                tbPayPwd.Clear();
                return;
            }
            finally
            {
                btnSubmit.IsEnabled = true;
                tbPayPwd.Clear();
            }
            
        }

        private void cmbMarketId_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A non-empty market starts the sub-account query. An empty market clears both the
            // text boxes and the view model properties, and hides the bank password row.
            if (cmbMarketId.Text != "")
            {

                _viewModel.SubsidiaryAccountQuery(cmbMarketId.Text);
            }
            else
            {
                tbSubsidiaryAccount.Text = "";
                _viewModel.SubsidiaryAccount = "";
                tbBankName.Text = "";
                _viewModel.BankName = "";
                _viewModel.IsShow = Visibility.Hidden;
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.Refresh();
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // Formatting each date as yyyyMMdd and parsing it back drops the time of day, so only
            // calendar days are compared. For example, a start of 5 March 14:00 and an end of 5
            // March 09:00 both become 20250305, compare equal, and pass.
            string dtstart = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(dtpStart.Value));
            string dtend = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(dtpEnd.Value));
            DateTime dttsteart = DateTime.ParseExact(dtstart, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
            DateTime dttend = DateTime.ParseExact(dtend, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
            if (dttsteart > dttend)
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1176), vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(2600), COM.XmlOperate.enumBizType.ZF));
                return;
            }
            string type = "";
            // A chosen status is mapped to its dictionary key; with no status chosen, the type is
            // sent as an empty string. The market comes from the view model's MarketId.
            if (cmbTransStatus.Text != "")
            {
                type = TradeKeyValues.GetDictionKey(vi7tUwudKHvprERZgl.HGfITyUN0cMA3MgWN5(1640), cmbTransStatus.Text);
            }

            _viewModel.FundRecord(_viewModel.MarketId, type);

        }


        void Control_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            UIElement element = e.OriginalSource as UIElement;
            // Enter moves focus to the next control in tab order. Marking it Handled stops the
            // control from also handling Enter as its own key press.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)); // 向下移动焦点 
            }
        }
    }
}
