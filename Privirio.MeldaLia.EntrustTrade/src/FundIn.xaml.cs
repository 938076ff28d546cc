/*
 * Runs the fund-in screen. On construction it sets control captions from display settings, sets up
 * the record grid and binds to the shared view model. It also wires two pop-up soft keyboards to
 * the pay and bank password boxes. Choosing a market asks the view model for the sub-account;
 * clearing the market blanks the bank data and hides the bank password row. Submit checks its
 * inputs in order, then passes the decoded passwords to the view model's FundIn. Both password
 * boxes are cleared after every submit attempt, on cancel, and when the view model raises
 * EveClearPwd.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using COM.T2;
using COM.XmlOperate;
using HSUCF.WPF.Controls;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// FundIn.xaml 的交互逻辑
    /// </summary>
    public partial class FundIn : UserControl
    {
        #region 内部变量
        /// <summary>
        /// View model from FundInViewModel.Current(). It is also the DataContext, so the BankName,
        /// SubsidiaryAccount and IsShow bindings read from it.
        /// </summary>
        private FundInViewModel m_viewModel;
        #endregion

        public FundIn()
        {
            InitializeComponent();

            this.LoadLanguage();
            //数据集分隔对象
            FormatterHelper.DisplayDatagrid(this.dgFundRecord.Columns, "EntrustTrade", T2FunctionID.FundRecordQuery);

            m_viewModel = FundInViewModel.Current();
            this.DataContext = m_viewModel;

            // Removing before adding keeps this control's handler from being attached twice to the
            // same event.
            m_viewModel.EveClearPwd -= OnClearPassWord;
            m_viewModel.EveClearPwd += OnClearPassWord;
            // The view model outlives the page: the page holds the handler only while loaded, and
            // clears on Loaded the clear that the refresh raised before it.
            this.Loaded += (s, e) => { m_viewModel.EveClearPwd -= OnClearPassWord; m_viewModel.EveClearPwd += OnClearPassWord; OnClearPassWord(); };
            this.Unloaded += (s, e) => { m_viewModel.EveClearPwd -= OnClearPassWord; };

            // board serves the pay password box and keyboard serves the bank password box. Each
            // one closes its own popup when it raises EveInputCharClick.
            this.board.EveInputCharClick -= OnInputCharHidden;
            this.board.EveInputCharClick += OnInputCharHidden;
            this.board.SetUser(this.tbPayPwd);

            this.keyboard.EveInputCharClick -= OnInputPadHidden;
            this.keyboard.EveInputCharClick += OnInputPadHidden;
            this.keyboard.SetUser(this.tbBankPwd);
        }

        /// <summary>
        /// Every caption is read by key from the EntrustTrade section of the display settings.
        /// </summary>
        private void LoadLanguage()
        {
            cmbMarketId.LabelContent = IniOperate.GetDisplaySetting("EntrustTrade", "lblMarket", enumBizType.Front);
            tbBankName.LabelContent = IniOperate.GetDisplaySetting("EntrustTrade", "lblBankName", enumBizType.Front);
            tbSubsidiaryAccount.LabelContent = IniOperate.GetDisplaySetting("EntrustTrade", "lblCellAccount", enumBizType.Front);
            numAmount.LabelContent = IniOperate.GetDisplaySetting("EntrustTrade", "lblAmount", enumBizType.Front);
            tbYuan.Text = IniOperate.GetDisplaySetting("EntrustTrade", "lblYuan", enumBizType.Front);
            tbPayPwd.LabelContent = IniOperate.GetDisplaySetting("EntrustTrade", "lblPayPwd", enumBizType.Front);
            tbBankPwd.LabelContent = IniOperate.GetDisplaySetting("EntrustTrade", "lblBankPwd", enumBizType.Front);
            btnSubmit.Content = IniOperate.GetDisplaySetting("EntrustTrade", "btnSubmit", enumBizType.Front);
            btnCancel.Content = IniOperate.GetDisplaySetting("EntrustTrade", "btnCancel", enumBizType.Front);

        }
        /// <summary>
        /// Handler for the view model's EveClearPwd; it empties both secure boxes.
        /// </summary>
        private void OnClearPassWord()
        {
            this.tbPayPwd.Clear();
            this.tbBankPwd.Clear();
        }

        private void btnSoftKeyboard_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            keyBoard.IsOpen = true;
        }

        private void OnInputCharHidden()
        {
            keyBoard.IsOpen = false;
        }

        /// <summary>
        /// Escape or Return closes the pay password keyboard, and marking the key handled stops it
        /// from reaching other handlers. Other keys pass through. StaysOpen=False also closes the
        /// popup on an outside click.
        /// </summary>
        private void keyBoard_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                keyBoard.IsOpen = false;
                e.Handled = true;
            }
        }

        private void btnVirtualKeyboard_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            keyPad.IsOpen = true;
        }

        private void OnInputPadHidden()
        {
            keyPad.IsOpen = false;
        }

        /// <summary>
        /// Works like keyBoard_PreviewKeyDown, but for the bank password keypad.
        /// </summary>
        private void keyPad_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                keyPad.IsOpen = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Resets the form: the amount is emptied, both passwords are cleared, submit is enabled
        /// again, and then the view model's Refresh runs.
        /// </summary>
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.m_viewModel.Amount = "";
            this.tbPayPwd.Clear();
            this.tbBankPwd.Clear();
            this.btnSubmit.IsEnabled = true;
            m_viewModel.Refresh();
        }

        private void btnSubmit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The checks run in a fixed order, and the first one that fails shows its warning and
            // stops. For example, an empty market together with an amount of 0 reports only
            // Account.Null.
            if (!(this.cmbMarketId.Text != ""))
            {
                EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EntrustTrade", "Account.Null", enumBizType.Front));
                return;
            }
            if (!(m_viewModel.SubsidiaryAccount != ""))
            {
                EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EntrustTrade", "SubAccount.Null", enumBizType.Front));
                return;
            }
            if (!(m_viewModel.Amount != ""))
            {
                EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EntrustTrade", "Amount.Null", enumBizType.Front));
                return;
            }
            // The amount is parsed as a decimal. Values such as "0" or "-5" fail this check and
            // show Amount.Small.
            if (!(decimal.Parse(m_viewModel.Amount) > 0))
            {
                EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EntrustTrade", "Amount.Small", enumBizType.Front));
                return;
            }
            if (!(tbPayPwd.Value != ""))
            {
                EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EntrustTrade", "PaPassWord.Null", enumBizType.Front));
                return;
            }
            // The bank password is required and decoded only when its row is visible. Otherwise an
            // empty string is sent.
            string bankPwd = "";
            if (m_viewModel.IsShow == Visibility.Visible)
            {
                if (!(tbBankPwd.Value != ""))
                {
                    EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EntrustTrade", "BankPassWord.Null", enumBizType.Front));
                    return;
                }
                bankPwd = HsSecureTextBox.Decode(this.tbBankPwd.Value);
            }
            else
            {
                bankPwd = "";
            }
            try
            {
                // Submit stays disabled while FundIn runs and is enabled again in finally.
                this.btnSubmit.IsEnabled = false;
                m_viewModel.FundIn(this.cmbMarketId.Text, HsSecureTextBox.Decode(this.tbPayPwd.Value), bankPwd);
                // When the view model reports a failure, it is refreshed. The password boxes are
                // cleared in every case by finally.
                if (m_viewModel.SubmitFailed)
                {
                    m_viewModel.Refresh();
                    this.tbPayPwd.Clear();
                    this.tbBankPwd.Clear();
                }
            }
            catch (Exception ex)
            {
                this.btnSubmit.IsEnabled = true;
                this.tbPayPwd.Clear();
                this.tbBankPwd.Clear();
                EControl.Util.UIElementHelper.ShowWarning(ex.Message);
                m_viewModel.Refresh();
            }
            finally
            {
                // finally runs after success, failure or exception, so the button always ends
                // enabled and both password boxes end empty.
                this.btnSubmit.IsEnabled = true;
                this.tbPayPwd.Clear();
                this.tbBankPwd.Clear();
            }
        }

        /// <summary>
        /// Any non-empty market text starts a sub-account query for that market. Empty text blanks
        /// both the control text and the view model values, and hides the bank password row.
        /// </summary>
        private void cmbMarketId_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.cmbMarketId.Text != "")
            {
                m_viewModel.SubsidiaryAccountQuery(this.cmbMarketId.Text);

            }
            else
            {
                this.tbSubsidiaryAccount.Text = "";
                m_viewModel.SubsidiaryAccount = "";
                this.tbBankName.Text = "";
                m_viewModel.BankName = "";
                m_viewModel.IsShow = Visibility.Hidden;

            }
        }
    }
}
