/*
 * Shows arbitrage orders in a grid bound to ArbCancelOrderVM and cancels the order under the mouse
 * when a row is double-clicked. The handler checks that the click landed inside a data row and
 * that the selected item is a DatagridViewModel. It then wraps that item with the view model's
 * page code and sends the cancel through T2Service, asking for confirmation first when the
 * configuration flag is set. The grid is refreshed afterwards whatever the outcome.
 */
using Privirio.MeldaLia.T2;
using EControl.Util;
using HSUCF.WPF.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using COM.Interface;
using COM.Model;
using COM.XmlOperate;
using COM.T2;
using Privirio.MeldaLia.VMBase.Query;

namespace Privirio.MeldaLia.EntrustTrade.Trade
{
    /// <summary>
    /// ArbCancelOrder.xaml 的交互逻辑
    /// </summary>
    public partial class ArbCancelOrder : UserControl
    {
        ArbCancelOrderVM VM;
        public ArbCancelOrder()
        {
            InitializeComponent();
                dgData.Columns.DisplayDatagrid("datagrid_common", T2FuncConts.IDArbitrageOrder);
            
            VM = new ArbCancelOrderVM();
            this.DataContext = VM;
        }
        /// <summary>
        /// 撤单
        /// </summary>
        private void Cancel_Click(object sender, MouseButtonEventArgs e)
        {
            // Walking up the visual tree from the hit element means a double-click on the header
            // or the empty space below the rows does nothing.
            System.Windows.Point hitPoint = e.GetPosition(dgData);
            DependencyObject rowObj = dgData.InputHitTest(hitPoint) as DependencyObject;

            bool isLineRow = false;
            while (rowObj != null)
            {
                if (rowObj is System.Windows.Controls.DataGridRow)
                {
                    isLineRow = true;
                    break;
                }
                rowObj = VisualTreeHelper.GetParent(rowObj);
            }

            if (!isLineRow)
                return;

            if (dgData.SelectedItem == null)
            {
                return;
            }
            if (!(dgData.SelectedItem is DatagridViewModel))
            {
                return;
            }

            GetFieldAdapter model = null;
            string errorInfo = "";
            bool cancelled = true;
            model = new GetFieldAdapter((DatagridViewModel)dgData.SelectedItem, VM.GetPageCode());

            if (XmlGrobal.OrdRansact["arb_order_order_n"]["rather_first_withdraw_n"] == true)
            {
                if (UIElementHelper.ShowWarning("是否确认撤单", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    cancelled = T2Service.CancelArbEntrust(model, ref errorInfo);
            }
            else
                cancelled = T2Service.CancelArbEntrust(model, ref errorInfo);

            // Refresh runs even when the user answers No or the cancel fails; a failed cancel
            // shows errorInfo (a successful one also fills it, with the success text).
            if (!cancelled)
                UIElementHelper.ShowWarning(errorInfo, MessageBoxButton.OK);
            VM.Refresh();
        }
    }
}
