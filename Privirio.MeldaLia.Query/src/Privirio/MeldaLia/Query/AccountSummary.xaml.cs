/*
 * Shows the account's holdings summary in one grid, with columns laid out from the holdings
 * summary query, bound to the view model returned by AccountSummaryViewModel.Current(). When that
 * view model raises ActOpenSummary, the control asks the host, through showSummary, to open the
 * hold summary view.
 */
using Privirio.MeldaLia.Query.View;
using System;
using System.Windows;
using System.Windows.Controls;
using HSUCF.WPF.Controls;
using COM.XmlOperate;
using COM.T2;
using COM.Model;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// AccountSummary.xaml 的交互逻辑
    /// </summary>
    public partial class AccountSummary : UserControl
    {
        private AccountSummaryViewModel Vm;
        /// <summary>
        /// Set by the host; while it is null, open requests from the view model are ignored.
        /// </summary>
        public ShowSummary showSummary;
        public AccountSummary()
        {
            InitializeComponent();
            //展示那些列
            FormatterHelper.DisplayDatagrid(dgHoldSummary.Columns, "dgHoldSummary", T2FunctionID.HoldSummaryQuery);
            Vm = AccountSummaryViewModel.Current();
            this.DataContext = Vm;
            //切换到持仓试算表
            Vm.ActOpenSummary -= new Action<string>(Current_ActOpenSummary);
            // Removing the handler before adding it leaves at most one subscription of this
            // control's handler.
            Vm.ActOpenSummary += new Action<string>(Current_ActOpenSummary);
            this.Loaded += (s, e) =>
            {
                Vm.ActOpenSummary -= Current_ActOpenSummary;
                Vm.ActOpenSummary += Current_ActOpenSummary;
            };
            this.Unloaded += (s, e) => Vm.ActOpenSummary -= Current_ActOpenSummary;
        }

        /// <summary>
        /// 打开试算表
        /// </summary>
        /// <param name="obj"></param>
        void Current_ActOpenSummary(string obj)
        {
            // The host is called only when a callback has been set.
            if (showSummary != null)
            {
                showSummary(ShowSummaryType.Hold);
            }
        }
    }
}
