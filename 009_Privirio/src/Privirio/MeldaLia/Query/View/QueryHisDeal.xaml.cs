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
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    public class QueryHisDeal : UserControl, IComponentConnector
    {
        internal HsDataGrid dgBuy;
        private QueryPageViewModel viewModel;
        private bool _contentLoaded;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryHisDeal()
        {
            // Must precede the column setup, because dgBuy stays null until the markup loads and
            // Connect assigns it.
            this.InitializeComponent();
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, ResourceStrings.StringTable.GetString(0x1caa), 0x49a43);
            this.viewModel = new QueryPageViewModel();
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
            Uri resourceLocator = new Uri(ResourceStrings.StringTable.GetString(0x1cc0), UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), MethodImpl(MethodImplOptions.NoInlining)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // Id 1 delivers the grid; every other id only marks the content as loaded.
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
