/*
 * Shows the trader's historical deals in one grid, with its columns formatted under the same
 * numeric id as the arbitrage deal history. A QueryPageViewModel set as DataContext provides the
 * rows through markup bindings.
 */
namespace Privirio.MeldaLia.Query.View
{
    using QueryPage;
    using COM.XmlOperate;
    using HSUCF.WPF.Controls;
    using Privirio.MeldaLia.T2;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    public partial class QueryHisDeal : UserControl
    {
        private QueryPageViewModel viewModel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryHisDeal()
        {
            // Must precede the column setup, because dgBuy stays null until the markup loads and
            // Connect assigns it.
            this.InitializeComponent();
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, ResourceStrings.StringTable.GetString(0x1caa), T2FuncConts.IDHisDeal);
            this.viewModel = new QueryPageViewModel();
            base.DataContext = this.viewModel;
        }
    }
}
