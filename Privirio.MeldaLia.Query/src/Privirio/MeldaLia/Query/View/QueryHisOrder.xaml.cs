/*
 * Shows the trader's historical orders in one grid, with its columns formatted under the same
 * numeric id as the arbitrage order history. A TradeQueryViewModel set as DataContext supplies the
 * rows through markup bindings.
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
    using App.Trade.Query;

    public partial class QueryHisOrder : UserControl
    {
        private TradeQueryViewModel viewModel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryHisOrder()
        {
            // Has to run first, because the column setup below reads dgBuy, which Connect assigns
            // during loading.
            this.InitializeComponent();
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, ResourceStrings.StringTable.GetString(0x1d3a), T2FuncConts.IDHisOrder);
            this.viewModel = new TradeQueryViewModel();
            base.DataContext = this.viewModel;
        }
    }
}
