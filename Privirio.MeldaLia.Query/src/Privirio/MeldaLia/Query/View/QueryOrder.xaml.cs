/*
 * Lists the trader's current arbitrage orders in buy and sell grids bound to an
 * ArbEntrustCancelQuery view model, and cancels an order when its row is double-clicked. A
 * double-click counts only if it lands on a row holding a DatagridViewModel. That row and the view
 * model's Adapter are wrapped in a GetFieldAdapter and passed to T2Service.CancelArbEntrust, after
 * a Yes/No warning when a user setting asks for one, and the list is then reloaded. The width of
 * the buy column is kept in GlobalData.OrderBuyWidth, written on resize and read at construction.
 * A matching event-aggregator message also triggers a reload.
 */
namespace Privirio.MeldaLia.Query.View
{
    using COM.Model;
    using COM.T2;
    using COM.XmlOperate;
    using EControl.Util;
    using Privirio.MeldaLia.T2;
    using HSUCF.WPF.Controls;
    using HSUCF.WPF.Core;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using ArbitrageCancel;

    /// <summary>
    /// IHandle&lt;bool&gt; lets the event aggregator deliver messages to MsgHandle once the
    /// constructor has subscribed.
    /// </summary>
    public partial class QueryOrder : UserControl, IHandle<bool>
    {
        /// <summary>
        /// The grid column holding the buy grid; its width is shared through GlobalData.
        /// </summary>
        private ArbEntrustCancelQuery viewModel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryOrder()
        {
            this.InitializeComponent();
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, ResourceStrings.StringTable.GetString(0xd6e), T2FuncConts.IDQueryOrder);
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgSell.Columns, ResourceStrings.StringTable.GetString(0xd6e), T2FuncConts.IDQueryOrder);
            this.viewModel = new ArbEntrustCancelQuery();
            base.DataContext = this.viewModel;
            // Restores the width saved by Border_SizeChanged, so a newly built instance opens with
            // the last width the user left; the value is applied as pixels.
            this.colBuyWidth.Width = new GridLength(GlobalData.OrderBuyWidth);
            // Subscribes under a string-table key; after this, published bool messages reach
            // MsgHandle.
            UcfContext.EventAggregator.Subscribe(this, ResourceStrings.StringTable.GetString(0x1dce));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MsgHandle(bool value, string srcHandleID = null)
        {
            // Only a message whose source id matches this string-table key causes a reload; the
            // bool value is ignored, and other sources do nothing.
            if (srcHandleID == ResourceStrings.StringTable.GetString(0x1de0))
            {
                this.viewModel.Refresh();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DgBuy_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests at the click point and walks up the visual tree. Only a click inside a
            // DataGridRow counts, so a double-click on a header, scroll bar or empty space cancels
            // nothing, even while a row is still selected.
            Point position = e.GetPosition(this.dgBuy);
            DependencyObject parent = this.dgBuy.InputHitTest(position) as DependencyObject;
            bool isOnRow = false;
            while (parent != null)
            {
                if (parent is DataGridRow)
                {
                    isOnRow = true;
                    break;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            if (!isOnRow)
            {
                return;
            }
            // An item that is not a DatagridViewModel, such as a placeholder row, is ignored.
            if (this.dgBuy.SelectedItem == null)
            {
                return;
            }
            if (!(this.dgBuy.SelectedItem is DatagridViewModel))
            {
                return;
            }
            GetFieldAdapter getFieldInterface = null;
            string errorMessage = "";
            // The adapter pairs the selected row with the view model's Adapter so the cancel call
            // can read the order's fields.
            getFieldInterface = new GetFieldAdapter(this.dgBuy.SelectedItem as DatagridViewModel, this.viewModel.Adapter);
            // A two-level setting lookup decides whether to ask first. When it is true, only Yes
            // sends the cancel; otherwise the cancel is sent at once.
            if (XmlGrobal.OrdRansact[ResourceStrings.StringTable.GetString(0xd9c)][ResourceStrings.StringTable.GetString(0xdc6)])
            {
                if (UIElementHelper.ShowWarning(ResourceStrings.StringTable.GetString(0x1898), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    if (!Privirio.MeldaLia.T2.T2Service.CancelArbEntrust(getFieldInterface, ref errorMessage))
                    {
                        UIElementHelper.ShowWarning(errorMessage, MessageBoxButton.OK);
                    }
                }
            }
            else
            {
                if (!Privirio.MeldaLia.T2.T2Service.CancelArbEntrust(getFieldInterface, ref errorMessage))
                {
                    UIElementHelper.ShowWarning(errorMessage, MessageBoxButton.OK);
                }
            }
            // Reloads in every case that reaches this point, including No and a failed cancel (whose
            // reason is shown), so the grid is queried again whatever the outcome.
            this.viewModel.Refresh();
        }

        /// <summary>
        /// Same flow as DgBuy_MouseDoubleClick but against the sell grid; any change to the cancel
        /// rules has to be made in both handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DgSell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Point position = e.GetPosition(this.dgSell);
            DependencyObject parent = this.dgSell.InputHitTest(position) as DependencyObject;
            bool isOnRow = false;
            while (parent != null)
            {
                if (parent is DataGridRow)
                {
                    isOnRow = true;
                    break;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            if (!isOnRow)
            {
                return;
            }
            if (this.dgSell.SelectedItem == null)
            {
                return;
            }
            if (!(this.dgSell.SelectedItem is DatagridViewModel))
            {
                return;
            }
            GetFieldAdapter getFieldInterface = null;
            string errorMessage = "";
            getFieldInterface = new GetFieldAdapter(this.dgSell.SelectedItem as DatagridViewModel, this.viewModel.Adapter);
            if (XmlGrobal.OrdRansact[ResourceStrings.StringTable.GetString(0xd9c)][ResourceStrings.StringTable.GetString(0xdc6)])
            {
                if (UIElementHelper.ShowWarning(ResourceStrings.StringTable.GetString(0x1898), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    if (!Privirio.MeldaLia.T2.T2Service.CancelArbEntrust(getFieldInterface, ref errorMessage))
                    {
                        UIElementHelper.ShowWarning(errorMessage, MessageBoxButton.OK);
                    }
                }
            }
            else
            {
                if (!Privirio.MeldaLia.T2.T2Service.CancelArbEntrust(getFieldInterface, ref errorMessage))
                {
                    UIElementHelper.ShowWarning(errorMessage, MessageBoxButton.OK);
                }
            }
            this.viewModel.Refresh();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Border_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Saves the column's Width.Value on every size change of the border; the next
            // QueryOrder constructor reads it back into colBuyWidth.
            GlobalData.OrderBuyWidth = this.colBuyWidth.Width.Value;
        }
    }
}
