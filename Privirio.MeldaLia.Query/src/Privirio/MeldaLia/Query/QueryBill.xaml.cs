/*
 * Shows bill query results in a grid whose columns come from the bill formatter for the bill query
 * function. The grid is bound to the view model that QueryBillViewModel.Current() returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privirio.MeldaLia.Common;
using COM.XmlOperate;
using COM.T2;

namespace Privirio.MeldaLia.Query
{
    public partial class QueryBill : UserControl
    {
        private QueryBillViewModel viewModel;

        public QueryBill()
        {
            InitializeComponent();

            FormatterHelper.DisplayDatagrid(this.dgBill.Columns, QueryModuleFormatterFile.QueryBillFormatter, T2FunctionID.BillQuery);

            viewModel = QueryBillViewModel.Current();
            this.DataContext = viewModel;
        }
        /// <summary>
        /// Pressing Return moves keyboard focus to the next focusable element, the way Tab would.
        /// Marking the event handled stops it from routing any further.
        /// </summary>
        private void tbAmount_KeyUp(object sender, KeyEventArgs e)
        {
            UIElement keyDownElement = e.OriginalSource as UIElement;

            if (e.Key == Key.Return)
            {
                e.Handled = true;
                keyDownElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

    }
}
