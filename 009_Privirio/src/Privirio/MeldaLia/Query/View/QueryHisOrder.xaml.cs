/*
 * Shows the trader's historical orders in one grid, with its columns formatted under the same
 * numeric id as the arbitrage order history. A TradeQueryViewModel set as DataContext supplies the
 * rows through markup bindings.
 */
namespace Privirio.MeldaLia.Query.View
{
    using COM.XmlOperate;
    using HSUCF.WPF.Controls;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using App.Trade.Query;

    public class QueryHisOrder : UserControl, IComponentConnector
    {
        internal HsDataGrid dgBuy;
        private TradeQueryViewModel viewModel;
        private bool _contentLoaded;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryHisOrder()
        {
            // Has to run first, because the column setup below reads dgBuy, which Connect assigns
            // during loading.
            this.InitializeComponent();
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, ResourceStrings.StringTable.GetString(0x1d3a), 0x49a44);
            this.viewModel = new TradeQueryViewModel();
            base.DataContext = this.viewModel;
        }

        [MethodImpl(MethodImplOptions.NoInlining), DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri(ResourceStrings.StringTable.GetString(0x1d52), UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [MethodImpl(MethodImplOptions.NoInlining), GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // Only id 1, the grid, is wired; other ids set _contentLoaded.
            if (connectionId == 1)
            {
                this.dgBuy = (HsDataGrid) target;
            }
            else
            {
                this._contentLoaded = true;
            }
        }
    }
}
