/*
 * Shows the trader's historical arbitrage deals in one grid. Its columns are set up from a
 * string-table entry and a numeric id, and its rows come from the TransactionQueryPage view model
 * set as DataContext.
 */
namespace Privirio.MeldaLia.Query.View
{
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

    public partial class QueryHisArbitrageDeal : UserControl
    {
        private TransactionQueryPage viewModel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryHisArbitrageDeal()
        {
            // This has to run before the column setup, because dgBuy is only assigned when the
            // markup loads and Connect runs.
            this.InitializeComponent();
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, ResourceStrings.StringTable.GetString(0x1b56), T2FuncConts.IDHisDeal);
            this.viewModel = new TransactionQueryPage();
            base.DataContext = this.viewModel;
        }
    }
}
