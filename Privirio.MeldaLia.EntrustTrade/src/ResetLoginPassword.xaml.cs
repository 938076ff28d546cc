/*
 * Lets the user change a password by typing the old password, the new one and a confirmation. The
 * labels and button texts come from display settings. On confirm, the input is checked in a fixed
 * order, and the first failed check shows a warning and stops. After the user confirms a second
 * time, both passwords are decoded and sent through T2Operate.ChangePayPwd. A success or failure
 * message is then shown with any text the call returned. Cancel, Refresh and the end of every
 * submission clear all three boxes.
 */
using COM.T2;
using System.Windows;
using System.Windows.Controls;
using COM.XmlOperate;
namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// ResetLoginPassword.xaml 的交互逻辑
    /// </summary>
    public partial class ResetLoginPassword
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ResetLoginPassword()
        {
            this.InitializeComponent();
            // LoadFileSetting must run after InitializeComponent, which creates the named controls
            // it writes to.
            this.LoadFileSetting();
        }

        /// <summary>
        /// 装载界面显示配置
        /// </summary>
        private void LoadFileSetting()
        {
            // Every text is read from the "GArgument" section under a key named after its control,
            // using the 客户端 business type.
            this.stOldPassword.LabelContent = IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_OldPassword", COM.XmlOperate.enumBizType.客户端);
            this.stNewPassword.LabelContent = IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_NewPassword", COM.XmlOperate.enumBizType.客户端);
            this.stSurePassword.LabelContent = IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_SurePassword", COM.XmlOperate.enumBizType.客户端);
            this.btnConfirm.Content = IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_SetPassword", COM.XmlOperate.enumBizType.客户端);
            this.btnCancel.Content = IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_Cancel", COM.XmlOperate.enumBizType.客户端);
        }
        /// <summary>
        /// 取消设置
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel sends nothing; it only clears the three boxes, the same as Refresh.
            this.stOldPassword.Clear();
            this.stNewPassword.Clear();
            this.stSurePassword.Clear();
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public void Refresh()
        {
            // Refresh is public so the host can reset the screen, for example when it is shown
            // again.
            this.stOldPassword.Clear();
            this.stNewPassword.Clear();
            this.stSurePassword.Clear();
        }

        /// <summary>
        /// 设置登录密码
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // strMsg is filled by ChangePayPwd through ref and appended to the final message,
            // whether the call succeeds or fails.
            string strMsg = string.Empty;
            // The checks run in this order: old empty, new empty, new same as old, confirmation
            // empty, confirmation different. For example, old "a" and new "a" stop at the third
            // check.
            if (this.stOldPassword.Value == "")
            {
                EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_PasswordNotNull", COM.XmlOperate.enumBizType.客户端));
                return;
            }

            if (this.stNewPassword.Value == "")
            {
                EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_NewPasswordNotNull", COM.XmlOperate.enumBizType.客户端));
                return;
            }

            // This compares the Value strings as the control holds them, before Decode. On a match
            // only the new and confirmation boxes are cleared; the old password stays.
            if (this.stNewPassword.Value == this.stOldPassword.Value)
            {
                EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_PasswordNotSame", COM.XmlOperate.enumBizType.客户端));
                this.stNewPassword.Clear();
                this.stSurePassword.Clear();
                return;
            }

            if (this.stSurePassword.Value == "")
            {
                EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_SurePasswordNotNull", COM.XmlOperate.enumBizType.客户端));
                return;
            }
            // On a mismatch both the new and confirmation boxes are cleared, so the user must type
            // the pair again.
            if (this.stNewPassword.Value != this.stSurePassword.Value)
            {
                EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_DisagreementPassword", COM.XmlOperate.enumBizType.客户端));
                this.stNewPassword.Clear();
                this.stSurePassword.Clear();
                return;
            }


            MessageBoxResult result = EControl.Util.UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_AffirmSetPassword", COM.XmlOperate.enumBizType.客户端), MessageBoxButton.OKCancel);
            // None is treated like Cancel, so closing the dialog without choosing a button also
            // stops the change.
            if (result == MessageBoxResult.None || result == MessageBoxResult.Cancel)
            {
                return;
            }




            // Both Values are decoded before the call. Its bool result picks the success text, or
            // the failure text built from two settings joined by "。". strMsg is appended to either
            // one.
            EControl.Util.UIElementHelper.ShowWarning((T2Operate.ChangePayPwd(HSUCF.WPF.Controls.HsSecureTextBox.Decode(this.stOldPassword.Value), HSUCF.WPF.Controls.HsSecureTextBox.Decode(this.stNewPassword.Value), "1", ref strMsg) ?
        IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_PasswordSetSuccess", COM.XmlOperate.enumBizType.客户端) + "。" : IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_ChangePayPwd", COM.XmlOperate.enumBizType.客户端) + "。" + IniOperate.GetDisplaySetting("GArgument", "ResetLoginPassword_PasswordSetFailure", COM.XmlOperate.enumBizType.客户端)) + strMsg);


            // The boxes are cleared after the attempt whether it succeeded or failed, so a retry
            // starts from empty fields.
            this.stOldPassword.Clear();
            this.stNewPassword.Clear();
            this.stSurePassword.Clear();
        }
    }
}
