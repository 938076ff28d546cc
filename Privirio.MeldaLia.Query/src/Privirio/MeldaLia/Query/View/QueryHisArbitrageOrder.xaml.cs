/*
 * Shows the trader's historical arbitrage orders in a single grid. Its columns are formatted from
 * a string-table entry and a numeric id, and an EntrustQueryPage view model, set as DataContext,
 * supplies the rows.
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

    public partial class QueryHisArbitrageOrder : UserControl
    {
        private EntrustQueryPage viewModel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryHisArbitrageOrder()
        {
            // Loading the markup first is what assigns dgBuy, which the column setup on the next
            // line reads.
            this.InitializeComponent();
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, ResourceStrings.StringTable.GetString(0x1bfe), T2FuncConts.IDHisOrder);
            this.viewModel = new EntrustQueryPage();
            base.DataContext = this.viewModel;
        }
    }
}
