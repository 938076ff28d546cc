/*
 * Runs the fund transfer-out page. The constructor sets up labels and grid columns, shares one
 * view model as the data context, and pairs each on-screen keypad with its password box. Changing
 * the market text loads that market's balance and linked account through the view model. Submit
 * checks the inputs in a fixed order and stops at the first failure with a localized warning. Only
 * then does it hand the market, the decoded payment password and, when the bank row is visible,
 * the decoded bank password to the view model, after which the passwords are always cleared.
 */
namespace Privirio.MeldaLia.EntrustTrade
{
    using EControl.Util;
    using HSUCF.WPF;
    using HSUCF.WPF.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// FundOut.xaml 的交互逻辑
    /// </summary>
    public partial class FundOut : UserControl
    {
        #region 私有变量

        /// <summary>
        /// 资金转出视图模型
        /// </summary>
        private FundOutViewModel viewModel;

        #endregion 私有变量

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public FundOut()
        {
            InitializeComponent();
            InitTrans();
            // Configures the record grid's columns from the layout under this page's key and the
            // fund record query function ID, so this must run after InitializeComponent has
            // created dgFundRecord.
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgFundRecord.Columns, "EntrustTrade.FundOut.dgInstructionRecord", COM.T2.T2FunctionID.FundRecordQuery);
            // The view model comes from Current() rather than a new instance, and it becomes the
            // DataContext that the XAML bindings for balance, bank name, account and bank password
            // visibility read from.
            viewModel = FundOutViewModel.Current();
            this.DataContext = viewModel;
            // Removing the handler before adding it leaves this method attached at most once, even
            // if the same view model object already carries it.
            this.viewModel.EveClearPwd -= Sec_EveClearPwd;
            this.viewModel.EveClearPwd += Sec_EveClearPwd;
            // A page shown again missed the clear that the view model's refresh raised before its
            // Loaded, so it clears on Loaded.
            this.Loaded += (s, e) => { this.viewModel.EveClearPwd -= Sec_EveClearPwd; this.viewModel.EveClearPwd += Sec_EveClearPwd; Sec_EveClearPwd(); };
            this.Unloaded += (s, e) => { this.viewModel.EveClearPwd -= Sec_EveClearPwd; };
            this.board.EveInputCharClick -= board_EveInputCharClick;
            this.board.EveInputCharClick += board_EveInputCharClick;
            // The keypad in the keyBoard popup is paired with the payment password box, and the
            // one in the keyPad popup with the bank password box.
            this.board.SetUser(tbPayPwd);
            this.keyboard.EveInputCharClick -= keyBoard_EveInputCharClick;
            this.keyboard.EveInputCharClick += keyBoard_EveInputCharClick;
            this.keyboard.SetUser(tbBankPwd);
        }

        #endregion 构造函数

        #region 私有方法

        /// <summary>
        /// Fills every label and button caption from the display settings under the section
        /// "EntrustTrade.FundOut", so visible text comes from configuration rather than the XAML.
        /// </summary>
        private void InitTrans()
        {
            this.cmbMarketId.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "MarketId", COM.XmlOperate.enumBizType.Base);
            this.tlBalance.Text = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "Balance", COM.XmlOperate.enumBizType.Base);
            this.tlYuan.Text = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "Yuan", COM.XmlOperate.enumBizType.Base);
            this.tbBankName.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "BankName", COM.XmlOperate.enumBizType.Base);
            this.tbSubsidiaryAccount.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "SubsidiaryAccount", COM.XmlOperate.enumBizType.Base);
            this.numAmount.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "Amount", COM.XmlOperate.enumBizType.Base);
            this.tbYuan.Text = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "Yuan", COM.XmlOperate.enumBizType.Base);
            this.tbPayPwd.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "PayPwd", COM.XmlOperate.enumBizType.Base);
            this.tbBankPwd.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "BankPwd", COM.XmlOperate.enumBizType.Base);
            this.btnSubmit.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "Submit", COM.XmlOperate.enumBizType.Base);
            this.btnCancel.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "Cancel", COM.XmlOperate.enumBizType.Base);
        }

        /// <summary>
        /// Sec_EveClearPwd
        /// </summary>
        private void Sec_EveClearPwd()
        {
            // Raised by the view model through EveClearPwd so it can wipe both password boxes
            // without holding references to the controls.
            this.tbPayPwd.Clear();
            this.tbBankPwd.Clear();
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Puts the form back to its starting state: the first market, an amount of 0.00, empty
            // passwords, and an enabled submit button, then asks the view model to reload.
            this.cmbMarketId.SelectedIndex = 0;
            this.viewModel.Amount = "0.00";
            this.tbPayPwd.Clear();
            this.tbBankPwd.Clear();
            this.btnSubmit.IsEnabled = true;
            this.viewModel.Refresh();
        }

        #region 软键盘

        /// <summary>
        /// 打开资金密码软键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenSoftKeyBoard(object sender, RoutedEventArgs e)
        {
            // Opens the popup that hosts the payment password keypad.
            this.keyBoard.IsOpen = true;
        }

        /// <summary>
        /// Board_EveInputCharClick
        /// </summary>
        private void board_EveInputCharClick()
        {
            // Any character typed on the payment keypad closes its popup, so each popup opening
            // accepts a single input.
            this.keyBoard.IsOpen = false;
        }

        #endregion 软键盘

        #region 虚拟键盘

        /// <summary>
        /// SoftKey_PreviewKeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SoftKey_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape or Enter closes the payment keypad popup. Marking the key handled keeps it
            // from reaching other handlers.
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                this.keyBoard.IsOpen = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// 打开银行密码软键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenKeyPad(object sender, RoutedEventArgs e)
        {
            // Opens the popup that hosts the bank password keypad.
            this.keyPad.IsOpen = true;
        }

        /// <summary>
        /// keyBoard_EveInputCharClick
        /// </summary>
        private void keyBoard_EveInputCharClick()
        {
            // Any character typed on the bank keypad closes the keyPad popup.
            this.keyPad.IsOpen = false;
        }

        /// <summary>
        /// keyPad_PreviewKeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void keyPad_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape or Enter closes the bank keypad popup and stops the key there.
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                this.keyPad.IsOpen = false;
                e.Handled = true;
            }
        }

        #endregion 虚拟键盘

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // 验证数据是否为空
            if (this.viewModel.Balance == "")
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "balanceIsEmpty", COM.XmlOperate.enumBizType.Base));
                return;
            }

            // Checks run in this order: balance present and positive, market chosen, linked
            // account present, amount present and positive, amount within the balance, then
            // payment password.
            if (decimal.Parse(this.viewModel.Balance) <= 0)
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "balanceIsZero", COM.XmlOperate.enumBizType.Base));
                return;
            }

            if (this.cmbMarketId.Text == "")
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "marketIdIsEmpty", COM.XmlOperate.enumBizType.Base));
                return;
            }

            if (this.viewModel.SubsidiaryAccount == "")
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "subsidiaryAccountIsEmpty", COM.XmlOperate.enumBizType.Base));
                return;
            }

            if (this.viewModel.Amount == "")
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "amountIsEmpty", COM.XmlOperate.enumBizType.Base));
                return;
            }

            if (decimal.Parse(this.viewModel.Amount) <= 0)
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "amountIsZero", COM.XmlOperate.enumBizType.Base));
                return;
            }

            // The test is strict, so an amount equal to the balance passes. For example, a balance
            // of 100.00 with an amount of 150.00 is warned as an overflow, while 100.00 against
            // 100.00 goes on.
            if (decimal.Parse(this.viewModel.Balance) < decimal.Parse(this.viewModel.Amount))
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "amountIsOverflow", COM.XmlOperate.enumBizType.Base));
                return;
            }
            else if (this.tbPayPwd.Value == "")
            {
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "payPwdIsEmpty", COM.XmlOperate.enumBizType.Base));
                return;
            }

            string bankPwd = string.Empty;
            // The bank password is required and decoded only when the bank password row is shown.
            // When it is hidden, an empty string is sent.
            if (this.viewModel.IsShow == Visibility.Visible)
            {
                if (this.tbBankPwd.Value == "")
                {
                    UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "bankPwdIsEmpty", COM.XmlOperate.enumBizType.Base));
                    return;
                }
                else
                {
                    bankPwd = HsSecureTextBox.Decode(this.tbBankPwd.Value);
                }
            }
            else
            {
                bankPwd = string.Empty;
            }

            try
            {
                // The button stays disabled for the whole FundOut call. The finally block turns it
                // back on.
                this.btnSubmit.IsEnabled = false;
                // The view model receives the market as the combo box's text and the payment
                // password decoded from the secure box, so neither password leaves this method in
                // its encoded form.
                this.viewModel.FundOut(this.cmbMarketId.Text, HsSecureTextBox.Decode(this.tbPayPwd.Value), bankPwd);
                // On a reported failure the page reloads its data as well as clearing the
                // passwords.
                if (this.viewModel.SubmitFailed)
                {
                    // 刷新页面
                    this.viewModel.Refresh();

                    // 清空密码
                    this.tbPayPwd.Clear();
                    this.tbBankPwd.Clear();
                }
            }
            catch (Exception ex)
            {
                // An exception from the submit is caught here and goes no further than this
                // handler, and the page stays usable.
                UIElementHelper.ShowWarning(ex.Message);
                this.btnSubmit.IsEnabled = true;
                this.tbPayPwd.Clear();
                this.tbBankPwd.Clear();
            }
            finally
            {
                // Runs on success, on failure and on exception, so both password boxes are always
                // emptied and the button re-enabled after an attempt.
                this.btnSubmit.IsEnabled = true;
                this.tbPayPwd.Clear();
                this.tbBankPwd.Clear();
            }
        }

        /// <summary>
        /// 当证券市场下拉框内容发生变化时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbMarketId_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Attached to the market combo box. A non-empty
            // market triggers the balance query and the linked account query for that market's
            // text.
            if (this.cmbMarketId.Text != "")
            {
                // 查询余额
                this.viewModel.BalanceQuery(this.cmbMarketId.Text);

                // 查询银行账号
                this.viewModel.SubsidiaryAccountQuery(this.cmbMarketId.Text);
            }
            else
            {
                // With no market chosen, the balance shows 0.00, bank name and account are blanked
                // in both the controls and the view model, and the bank password row is hidden.
                this.tbBalance.Text = "0.00";
                this.viewModel.Balance = "0.00";
                this.tbSubsidiaryAccount.Text = "";
                this.viewModel.SubsidiaryAccount = "";
                this.tbBankName.Text = "";
                this.viewModel.BankName = "";
                this.viewModel.IsShow = Visibility.Hidden;
            }
        }

        #endregion 私有方法
    }
}
