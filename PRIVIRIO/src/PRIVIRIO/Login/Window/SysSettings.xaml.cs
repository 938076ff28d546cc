/*
 * Edits system settings kept as strings in XmlGrobal.OperateSystem. The Loaded handler converts
 * each stored string into the numeric spinners and check boxes. The OK handler writes them back as
 * strings, with check boxes stored as "1" or "0", then calls XMLOperate.Instance.SaveTemParam. It
 * then pushes the auto-lock timeout and the trend shortcut flag into LockWindowService and
 * GlobalData so they take effect at once. Exceptions in either handler are logged and swallowed.
 * SetLength is a WPF validation rule for an 18-character ID number.
 */
using System;
using System.Windows;
using HSUCF.Tools;
using HSUCF.WPF.Controls;
using System.Windows.Controls;
using COM.XmlOperate;
using COM.Model;
using HSUCF.WPF.Core;
using System.Windows.Forms;
using System.Windows.Interop;

namespace PRIVIRIO.Login.Window
{
    /// <summary>
    /// Accepts only text of exactly 18 characters: 17 digits followed by a digit or an uppercase X,
    /// so a final lowercase x fails.
    /// </summary>
    public class SetLength : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string text = (string)value;
            if (text.Length != 18)
            {
                return new ValidationResult(false, "身份证号错误");
            }
            // Other lengths were already rejected above, so this pattern only decides which
            // characters are allowed.
            if (!System.Text.RegularExpressions.Regex.IsMatch
                   (text, @"(^\d{17}([0-9]|X)$)"))
            {
                return new ValidationResult(false, "身份证号错误");
            }
            return new ValidationResult(true, null);
        }
    }
    /// <summary>
    /// SysSettings.xaml 的交互逻辑
    /// </summary>
    public partial class SysSettings : HsWindow
    {
        public SysSettings()
        {
            InitializeComponent();
        }

        private void SysSettings_Loaded(object sender, RoutedEventArgs e)
        {
            // Keys are read in order, and one try covers them all. If a conversion throws, for
            // example on non-numeric text, the controls after it keep their defaults.
            try
            {
                this.txtAnnounceInterval.Value = Convert.ToDecimal(XmlGrobal.OperateSystem["AnnounceInterval"]);
                this.txtTopN.Value = Convert.ToDecimal(XmlGrobal.OperateSystem["TopN"]);
                this.txtAutoLockTime.Value = Convert.ToDecimal(XmlGrobal.OperateSystem["AutoLockTime"]);
                this.marqueSpeed.Value = Convert.ToDecimal(XmlGrobal.OperateSystem["WelComeInfoRollSpeed"]);
                // Only the exact string "1" checks a box; any other value, including null, leaves
                // it unchecked.
                this.chkDisplay.IsChecked = (XmlGrobal.OperateSystem["WelcomeInfoOutsideDisplay"] == "1" ? true : false);
                this.cb_ShortCutKey.IsChecked = (XmlGrobal.OperateSystem["SetTrendShortCutkey"] == "1" ? true : false);
                this.chkIsRemind.IsChecked = (XmlGrobal.OperateSystem["IsRemind"] == "1" ? true : false);
                this.nmRemindMins.Value = Convert.ToDecimal(XmlGrobal.OperateSystem["RemindMins"]);
            }
            catch (Exception er)
            {
                UcfContext.LogException(er);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // If any step throws, the keys after it are not written and the window stays open.
            try
            {
                XmlGrobal.OperateSystem["AnnounceInterval"] = this.txtAnnounceInterval.Value.ToString();
                XmlGrobal.OperateSystem["TopN"] = this.txtTopN.Value.ToString();
                XmlGrobal.OperateSystem["AutoLockTime"] = this.txtAutoLockTime.Value.ToString();
                XmlGrobal.OperateSystem["WelComeInfoRollSpeed"] = this.marqueSpeed.Value.ToString();
                XmlGrobal.OperateSystem["WelcomeInfoOutsideDisplay"] = (this.chkDisplay.IsChecked == true) ? "1" : "0";
                XmlGrobal.OperateSystem["SetTrendShortCutkey"] = (this.cb_ShortCutKey.IsChecked == true) ? "1" : "0";

                XmlGrobal.OperateSystem["IsRemind"] = (this.chkIsRemind.IsChecked == true) ? "1" : "0";
                XmlGrobal.OperateSystem["RemindMins"] = this.nmRemindMins.Value.ToString();
                XMLOperate.Instance.SaveTemParam();
                // The decimal is rounded to an integer here. A negative value throws, and by then
                // SaveTemParam has already run.
                LockWindowService.AutoLockTimeout = Convert.ToUInt32(this.txtAutoLockTime.Value);
                // A null IsChecked converts to false.
                GlobalData.IsTrendKeyGlobal = Convert.ToBoolean(this.cb_ShortCutKey.IsChecked);
                this.Close();
            }
            catch (Exception er)
            {
                UcfContext.LogException(er);
            }



        }

        /// <summary>
        /// The balance manager opens modeless and owned by this window, so it stays above it and
        /// closes with it.
        /// </summary>
        private void ClosingIndex_OnClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            HSUCF.WPF.Controls.HsWindow balanceManager = new BalanceManager();
            balanceManager.Owner = this;
            balanceManager.Show();
        }


    }
}
