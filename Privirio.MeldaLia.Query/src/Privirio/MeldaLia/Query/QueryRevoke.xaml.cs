/*
 * Shows revoked orders in a grid formatted from the revoke formatter, bound to the view model that
 * QueryRevokeViewModel.Current() returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.Query.Base;
using COM.XmlOperate;
using COM.T2;

namespace Privirio.MeldaLia.Query
{
    public partial class QueryRevoke : UserControl
    {
        private QueryRevokeViewModel viewModel;

        public QueryRevoke()
        {
            InitializeComponent();

            FormatterHelper.DisplayDatagrid(dgRevoked.Columns, QueryModuleFormatterFile.RevokeQueryFormatter, T2FunctionID.QueryRevoke);

            viewModel = QueryRevokeViewModel.Current();
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Return moves focus to the next focusable element, the way Tab would. Setting Handled
        /// stops the key event from routing any further.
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
