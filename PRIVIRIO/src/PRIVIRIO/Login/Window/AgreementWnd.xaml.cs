/*
 * Requests the user agreement from the server and shows it in the txt browser. The constructor
 * sets the localized title and starts the request with OnAgreementReceived as the reply handler,
 * showing a disconnect message if starting fails; Escape closes the window.
 */
using HSUCF.Communication;
using COM.Model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using COM.T2;
using COM.XmlOperate;

namespace PRIVIRIO.Login.Window
{
    /// <summary>
    /// AgreementWnd.xaml 的交互逻辑
    /// </summary>
    public partial class AgreementWnd : HSUCF.WPF.Controls.HsWindow
    {
        #region【构造函数】

        public AgreementWnd()
        {
            InitializeComponent();
            this.Title = XMLForTxtHelper.GetMainContent(Localization.StringTable.Get(2778), Localization.StringTable.Get(9326)); //显示用户协议名称
            if (MembershipBiz.GetAgreement(OnAgreementReceived) == false)
            {
                this.txt.Content = PrivirioConfig.T2Disconnect;
            }
        }
        #endregion
        #region 【私有方法】

        private void OnAgreementReceived(IT2ESBMessage message, System.Data.DataTable table)
        {
            // The agreement sits in a second table packed into the first row's cell; any missing
            // table, row or column leaves the browser unchanged.
            if (table != null && table.Rows.Count > 0 && table.Columns.Contains(Localization.StringTable.Get(9348)))
            {
                System.Data.DataTable result = T2Operate.GetDtFromByteArray(table.Rows[0][Localization.StringTable.Get(9348)]);
                // Only the inner table's first row is read; loading is queued through the
                // Dispatcher so the control is touched on the window's thread.
                if (result != null && result.Rows.Count > 0 && result.Columns.Contains(Localization.StringTable.Get(9374)))
                    this.Dispatcher.BeginInvoke(new Action(() => { this.txt.LoadString(result.Rows[0][Localization.StringTable.Get(9374)].ToString()); }));
            }
        }
        #endregion

        #region【全局事件】

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
            base.OnKeyDown(e);
        }
        #endregion
    }
}
