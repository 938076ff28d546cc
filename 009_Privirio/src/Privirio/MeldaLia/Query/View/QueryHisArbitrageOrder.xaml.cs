/*
 * Shows the trader's historical arbitrage orders in a single grid. Its columns are formatted from
 * a string-table entry and a numeric id, and an EntrustQueryPage view model, set as DataContext,
 * supplies the rows.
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
    using zx1PbRgSuerX2btQPd;

    public class QueryHisArbitrageOrder : UserControl, IComponentConnector
    {
        internal HsDataGrid dgBuy;
        private EntrustQueryPage viewModel;
        private bool _contentLoaded;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryHisArbitrageOrder()
        {
            // Loading the markup first is what assigns dgBuy, which the column setup on the next
            // line reads.
            this.InitializeComponent();
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, ResourceStrings.StringTable.GetString(0x1bfe), 0x49a44);
            this.viewModel = new EntrustQueryPage();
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
            Uri resourceLocator = new Uri(ResourceStrings.StringTable.GetString(0x1c1c), UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [MethodImpl(MethodImplOptions.NoInlining), GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // The grid is the only element Connect receives; any other id sets _contentLoaded.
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
