/*
 * Builds the fund-balance lookup screen by setting every label from display settings and then
 * making a view model the data context, so the bank-name and sub-account boxes bind to it. Editing
 * the market ID either asks the view model to look up the linked sub-account or clears the linked
 * fields when the text is empty. The query button warns and stops on an empty market ID; otherwise
 * it asks the view model for the balance and copies the result into the balance text. Cancel
 * resets the balance text and asks the view model to refresh.
 */
using EControl.Util;
using System.Windows.Controls;
using COM.XmlOperate;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// BalanceQuery.xaml 的交互逻辑
    /// </summary>
    public partial class BalanceQuery : UserControl
    {
        BalanceQueryViewModel _vm;
        public BalanceQuery()
        {
            InitializeComponent();
            // SetAppName must run after InitializeComponent, because it writes to the named
            // controls that InitializeComponent creates.
            SetAppName();
            _vm = new BalanceQueryViewModel();
            // Setting the data context lets the XAML bindings on BankName and SubsidiaryAccount
            // read from this view model.
            this.DataContext = _vm;
        }

        /// <summary>
        /// 配置文件名称转换
        /// </summary>
        private void SetAppName()
        {
            string configName = "资金余额查询";
            // Every label uses the same section name and business type; only the resource key
            // changes from line to line.
            this.cmbMarketId.LabelContent = IniOperate.GetDisplaySetting(configName, Common.ResourceConfig.Common.MarketId, enumBizType.AA_BALANCE);
            this.tbBankName.LabelContent = IniOperate.GetDisplaySetting(configName, Common.ResourceConfig.Common.BankName, enumBizType.AA_BALANCE);
            this.tbSubsidiaryAccount.LabelContent = IniOperate.GetDisplaySetting(configName, Common.AA_BalanceConfig.SubsidiaryAccount, enumBizType.AA_BALANCE);
            this.tlBalance.Text = IniOperate.GetDisplaySetting(configName, Common.ResourceConfig.Common.Balance, enumBizType.AA_BALANCE);
            this.txbYuan.Text = IniOperate.GetDisplaySetting(configName, Common.ResourceConfig.Common.Yuan, enumBizType.AA_BALANCE);
            this.btnQuery.Content = IniOperate.GetDisplaySetting(configName, Common.ResourceConfig.Common.Query, enumBizType.AA_BALANCE);
            this.btnCancel.Content = IniOperate.GetDisplaySetting(configName, Common.ResourceConfig.Common.Cancel, enumBizType.AA_BALANCE);
        }

        private void cmbMarketId_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only an exactly empty string counts as no market, so whitespace still starts a
            // lookup.
            if (cmbMarketId.Text != "")
            {
                tbBalance.Text = "正在查询";
                _vm.SubsidiaryAccountQuery(cmbMarketId.Text);
            }
            else
            {
                tbBalance.Text = "正在查询";
                // Both the text boxes and the bound view-model properties are cleared, so neither
                // keeps the previous market's values.
                tbSubsidiaryAccount.Text = "";
                _vm.SubsidiaryAccount = "";
                tbBankName.Text = "";
                _vm.BankName = "";
            }
        }

        private void btnQuery_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (cmbMarketId.Text == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("资金余额查询", Common.ResourceConfig.Common.PleaseEnterMarketId, enumBizType.AA_BALANCE));
                return;
            }
            _vm.BalanceQuery(cmbMarketId.Text);
            // Balance is read right after BalanceQuery returns, so the text shows whatever value
            // the view model holds at that moment.
            tbBalance.Text = _vm.Balance;
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            tbBalance.Text = "正在查询";
            // Cancel leaves the market ID as it is; it resets only the balance text before the
            // refresh.
            _vm.Refresh();
        }
    }
}
