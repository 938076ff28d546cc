/*
 * Shows the trader's historical arbitrage deals in one grid. Its columns are set up from a
 * string-table entry and a numeric id, and its rows come from the TransactionQueryPage view model
 * set as DataContext.
 */
namespace Privirio.MeldaLia.Query.View
{
    using COM.XmlOperate;
    using HSUCF.WPF.Controls;
    using MM0fBc1qudXgEntITk;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    public class QueryHisArbitrageDeal : UserControl, IComponentConnector
    {
        internal HsDataGrid dgBuy;
        private TransactionQueryPage viewModel;
        private bool _contentLoaded;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryHisArbitrageDeal()
        {
            // This has to run before the column setup, because dgBuy is only assigned when the
            // markup loads and Connect runs.
            this.InitializeComponent();
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, ResourceStrings.StringTable.GetString(0x1b56), 0x49a43);
            this.viewModel = new TransactionQueryPage();
            base.DataContext = this.viewModel;
        }

        [MethodImpl(MethodImplOptions.NoInlining), GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri(ResourceStrings.StringTable.GetString(0x1b72), UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Never), GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // Id 1 is the only named element, the grid; any other id just marks the content as
            // loaded.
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
