/*
 * Lets the user change their payment password, with labels and button text loaded from display
 * settings. On Confirm, the old, new and confirmation entries are checked in a fixed order, and
 * the first failure shows a warning and stops. After the user accepts a prompt, the decoded old
 * and new values go to T2Operate.ChangePayPwd. Its result and error number are shown, and then the
 * fields are cleared.
 */
using COM.T2;
using COM.XmlOperate;
using EControl.Util;
using System.Windows;
using System.Windows.Controls;
using HSUCF.WPF.Controls;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    ///     ResetPassword.xaml 的交互逻辑
    /// </summary>
    public partial class ResetPassword : UserControl
    {

        #region 构造函数
        public ResetPassword()
        {
            // The named controls exist only after InitializeComponent, so InitializeLanguageRes
            // must run after it.
            InitializeComponent();
            InitializeLanguageRes();
        }

        #endregion

        #region 初始化多语言
        /// <summary>
        /// 初始化多语言资源
        /// </summary>
        private void InitializeLanguageRes()
        {
            // Each label is read from the display settings under this module's section, by key and
            // the MIX business type.
            this.stOldPassword.LabelContent = IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "ChangePasswordBox_OldPassWord", enumBizType.MIX);

            this.stNewPassword.LabelContent = IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "ChangePasswordBox_NewPassWord", enumBizType.MIX);

            this.stSurePassword.LabelContent = IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "ChangePasswordBox_SurePassWord", enumBizType.MIX);

            this.btnConfirm.Content = IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "ChangePasswordBtn_ConFirm", enumBizType.MIX);
            this.btnCancel.Content = IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "ChangePasswordBtn_Cancel", enumBizType.MIX);
        }
        #endregion 初始化多语言

        #region private void btnCancel_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// Cancel only empties the three boxes. Nothing is sent.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            stOldPassword.Clear();
            stNewPassword.Clear();
            stSurePassword.Clear();
        }
        #endregion

        #region 刷新UI
        /// <summary>
        /// 刷新UI
        /// </summary>
        public void Refresh()
        {
            // Does the same clearing as Cancel, but is public so code outside the control can
            // reset it.
            stOldPassword.Clear();
            stNewPassword.Clear();
            stSurePassword.Clear();
        }
        #endregion

        #region private void btnConfirm_Click(object sender, RoutedEventArgs e)
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // ChangePayPwd fills this through ref. It is appended to the result message whether
            // the call succeeds or fails.
            string error_no = string.Empty;

            #region 输入校验
            // The checks run in a fixed order: old filled, new filled, new differs from old,
            // confirmation filled, new equals confirmation. The comparisons use the Value strings
            // as the boxes return them, not decoded text.
            if (this.stOldPassword.Value == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "ChangePasswordError_Msg1", enumBizType.MIX)); //原密码框中输入不能为空！
                return;
            }

            if (this.stNewPassword.Value == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "ChangePasswordError_Msg2", enumBizType.MIX));
                return;
            }

            // If the new entry equals the old one, the new and confirmation boxes are cleared but
            // the old one is kept.
            if (this.stNewPassword.Value == this.stOldPassword.Value)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "ChangePasswordError_Msg3", enumBizType.MIX));
                this.stNewPassword.Clear();
                this.stSurePassword.Clear();
                return;
            }
            if (this.stSurePassword.Value == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "ChangePasswordError_Msg4", enumBizType.MIX)); //确认密码框中输入不能为空！
                return;
            }
            // A mismatch clears both new-password boxes, so the user must type them again
            // together.
            if (this.stNewPassword.Value != this.stSurePassword.Value)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "ChangePasswordError_Msg5", enumBizType.MIX)); //两次输入的新密码不一致，请重新输入！
                this.stNewPassword.Clear();
                this.stSurePassword.Clear();
                return;
            }
            #endregion

            MessageBoxResult result = UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "ChangePasswordMsg_Alert", enumBizType.MIX),
                 MessageBoxButton.OKCancel);
            // The change goes ahead only on OK. A closed dialog (None) or Cancel leaves the fields
            // as they are.
            if (result == MessageBoxResult.None || result == MessageBoxResult.Cancel)
                return;

            // Both passwords are decoded before sending. A true result picks the CMDSuccess text;
            // false joins the Success and CMDFaild texts. In both cases error_no is appended.
            UIElementHelper.ShowWarning((T2Operate.ChangePayPwd(HsSecureTextBox.Decode(this.stOldPassword.Value),
                HsSecureTextBox.Decode(this.stNewPassword.Value), "0", ref error_no) ?
                IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "OperateMsg_CMDSuccess", enumBizType.MIX) + "，"
                : IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "OperateMsg_Success", enumBizType.MIX) + "，" + IniOperate.GetDisplaySetting("Privirio.MeldaLia.EntrustTrade", "OperateMsg_CMDFaild", enumBizType.MIX)) + error_no);

            // The fields are cleared after the result is shown, whatever the outcome.
            this.stOldPassword.Clear();
            this.stNewPassword.Clear();
            this.stSurePassword.Clear();
        }
        #endregion
    }
}
