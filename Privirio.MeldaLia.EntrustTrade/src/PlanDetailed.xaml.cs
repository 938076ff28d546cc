/*
 * Pairs hold details from a purchase plan with hold details from a sale plan, then asks the view
 * model to lock them as one deal. The constructor builds each grid's columns and passes the market
 * and plan codes to the view model before loading the page. Ticking a row enables that row's
 * quantity spinner and sets its Selected field. A quantity change is checked against the row's
 * LongPrice, stores the quantity and a computed deposit, and rebuilds that side's totals from
 * every selected row. Totals are kept twice: in private fields, which the confirm handler checks,
 * and in view model properties, which the bindings display, so each handler writes both.
 */
namespace Privirio.MeldaLia.EntrustTrade
{
    using COM.Model;
    using COM.T2;
    using COM.XmlOperate;
    using DB.Database;
    using EControl.Util;
    using Privirio.MeldaLia.Common;
    using PRIVIRIO.Controls.ContrlOperate;
    using HSUCF.WPF.Controls;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    public partial class PlanDetailed : HsWindow
    {
        /// <summary>
        /// Comes from the static PlanDetailedViewModel.Current() and is the DataContext, so its
        /// ListPurchasePlan, ListSalePlan and balance properties feed the grids and the total text
        /// blocks.
        /// </summary>
        private PlanDetailedViewModel viewModel;
        /// <summary>
        /// Sum of LockedAmount over the selected purchase rows. PurchaseLockAmount_ValueChanged
        /// rebuilds it in full, and PurchaseSelect_Unchecked lowers it. BtnConfirm_Click requires
        /// it to be positive and equal to saleLockAmount, then sends it as the lock quantity.
        /// </summary>
        private decimal purchaseLockAmount;
        /// <summary>
        /// Sum of SellValue over the selected purchase rows; added to saleBailBalance, it gives the
        /// overall BailBalance shown at the bottom.
        /// </summary>
        private decimal purchaseBailBalance;
        /// <summary>
        /// Sale counterpart of purchaseLockAmount; this is the number shown as the lock quantity in
        /// the confirmation prompt.
        /// </summary>
        private decimal saleLockAmount;
        /// <summary>
        /// Sale counterpart of purchaseBailBalance, built the same way from the sale grid.
        /// </summary>
        private decimal saleBailBalance;
        /// <summary>
        /// Filled by BtnConfirm_Click from the qualifying sale rows and passed to LockHold; both
        /// stay empty until a confirm finds at least one such row.
        /// </summary>
        private string sellDllName;
        private string sellValue;
        /// <summary>
        /// Rebuilt on each confirm from purchase rows that are ticked and have a LockedAmount above
        /// zero; each entry carries only the hold detail number and the quantity.
        /// </summary>
        private List<HoldDetailedModel> purchaseHoldDetails;
        /// <summary>
        /// Sale counterpart of purchaseHoldDetails, rebuilt the same way on each confirm.
        /// </summary>
        private List<HoldDetailedModel> saleHoldDetails;

        /// <summary>
        /// Column order matters. The check box column goes first, the configured columns go in the
        /// middle, and the spinner column is added last. The check handlers find the spinner at
        /// Columns.Count - 1, so a column added after it would break them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlanDetailed(string marketId, string purchasePlan, string salePlan)
        {
            this.sellDllName = "";
            this.sellValue = "";
            this.purchaseHoldDetails = new List<HoldDetailedModel>();
            this.saleHoldDetails = new List<HoldDetailedModel>();
            this.InitializeComponent();
            ((DataGrid) this.dgPurchasePlan).Columns.Add((DataGridColumn) (base.Resources["TemplateColumnSelectAll"] as DataGridTemplateColumn));
            // DisplayDatagrid adds the configured columns for the HoldDetailQuery function, looked
            // up under this grid's own display key; the sale grid uses a different key.
            FormatterHelper.DisplayDatagrid(((DataGrid) this.dgPurchasePlan).Columns, "PurchasePlanGridDisplayID", T2FunctionID.HoldDetailQuery);
            ((DataGrid) this.dgPurchasePlan).Columns.Add((DataGridColumn) (base.Resources["TemplateColumnPlanSelect"] as DataGridTemplateColumn));
            ((DataGrid) this.dgSalePlan).Columns.Add((DataGridColumn) (base.Resources["TemplateColumnSelectAll1"] as DataGridTemplateColumn));
            // Same setup for the sale grid, with its own display key and its own check box and
            // spinner templates.
            FormatterHelper.DisplayDatagrid(((DataGrid) this.dgSalePlan).Columns, "SalePlanGridDisplayID", T2FunctionID.HoldDetailQuery);
            ((DataGrid) this.dgSalePlan).Columns.Add((DataGridColumn) (base.Resources["TemplateColumnPlanSelect1"] as DataGridTemplateColumn));
            // The view model becomes the DataContext before the plan codes are set, so the
            // bindings show whatever LoadPage fills in.
            this.viewModel = PlanDetailedViewModel.Current();
            base.DataContext = this.viewModel;
            this.viewModel.MarketId = marketId;
            // The plan codes go both to the text boxes and to the view model. Later queries, swaps
            // and the lock request read the text boxes, not these view model properties.
            this.tbPurchasePlan.Text = purchasePlan;
            this.tbSalePlan.Text = salePlan;
            this.viewModel.PurchasePlan = purchasePlan;
            this.viewModel.SalePlan = salePlan;
            // Runs only after MarketId and both plan codes are set on the view model.
            this.viewModel.LoadPage();
        }

        /// <summary>
        /// Takes the purchase side's totals out of the displayed figures before requerying, because
        /// the rows that produced them are about to be replaced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnPurchaseQuery_Click(object sender, RoutedEventArgs e)
        {
            this.ClearPurchaseBalance();
            this.viewModel.PurchasePlanQuery(this.tbPurchasePlan.Text);
        }

        /// <summary>
        /// Subtracts the purchase deposit from BailBalance before zeroing it, so the sale side's
        /// share stays. Example: purchase 120.00, sale 80.00, overall 200.00 gives an overall of
        /// 80.00 with purchase deposit and lock at 0. Only view model properties change; the
        /// private fields keep their values until PurchaseLockAmount_ValueChanged rebuilds them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearPurchaseBalance()
        {
            this.viewModel.BailBalance -= this.viewModel.PurchaseBailBalance;
            this.viewModel.PurchaseBailBalance = 0M;
            this.viewModel.PurchaseLockAmount = 0M;
        }

        /// <summary>
        /// Sale counterpart of ClearPurchaseBalance: it removes only the sale deposit from the
        /// overall figure and zeroes the sale totals.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearSaleBalance()
        {
            this.viewModel.BailBalance -= this.viewModel.SaleBailBalance;
            this.viewModel.SaleBailBalance = 0M;
            this.viewModel.SaleLockAmount = 0M;
        }

        /// <summary>
        /// Works like the purchase query, but first empties the plan box and queries with an empty
        /// code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnPurchaseClear_Click(object sender, RoutedEventArgs e)
        {
            this.ClearPurchaseBalance();
            this.tbPurchasePlan.Text = "";
            this.viewModel.PurchasePlanQuery("");
        }

        /// <summary>
        /// Drops the sale totals, then requeries the sale grid with the code currently typed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnSaleQuery_Click(object sender, RoutedEventArgs e)
        {
            this.ClearSaleBalance();
            this.viewModel.SalePlanQuery(this.tbSalePlan.Text);
        }

        /// <summary>
        /// Empties the sale plan box and queries with an empty code after dropping the sale totals.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnSaleClear_Click(object sender, RoutedEventArgs e)
        {
            this.ClearSaleBalance();
            this.tbSalePlan.Text = "";
            this.viewModel.SalePlanQuery("");
        }

        /// <summary>
        /// Swaps the two plan codes and requeries both grids with the swapped codes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnExchange_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing unless both boxes hold a code and the codes differ.
            if ((this.tbPurchasePlan.Text != "") && ((this.tbSalePlan.Text != "") && (this.tbPurchasePlan.Text != this.tbSalePlan.Text)))
            {
                string purchasePlanText = this.tbPurchasePlan.Text;
                string salePlanText = this.tbSalePlan.Text;
                this.tbPurchasePlan.Text = salePlanText;
                this.tbSalePlan.Text = purchasePlanText;
                this.viewModel.PurchasePlanQuery(this.tbPurchasePlan.Text);
                this.viewModel.SalePlanQuery(this.tbSalePlan.Text);
            }
        }

        /// <summary>
        /// Collects the qualifying rows from both grids, then runs its checks in a fixed order, and
        /// the first failure shows its message and stops. If all pass, it asks for OK or Cancel,
        /// listing the commodities and the lock quantity, and calls LockHold. Success closes the
        /// window; failure shows the failure text followed by any server message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            List<string> purchaseCommodities = new List<string>();
            List<string> saleCommodities = new List<string>();
            this.purchaseHoldDetails.Clear();
            // A row counts only when Selected is true and LockedAmount is above zero, so a ticked
            // row with no quantity is left out. Commodity names are collected once each, in grid
            // order.
            foreach (DatagridViewModel model in this.viewModel.ListPurchasePlan)
            {
                if (Convert.ToBoolean(this.viewModel.Adapter.GetField("Selected", model)) && (Convert.ToDecimal(this.viewModel.Adapter.GetField("LockedAmount", model)) > 0M))
                {
                    this.purchaseHoldDetails.Add(new HoldDetailedModel { HoldDetailNo = Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", model)), LockedAmount = Convert.ToDecimal(this.viewModel.Adapter.GetField("LockedAmount", model)) });
                    if (!purchaseCommodities.Contains(Convert.ToString(this.viewModel.Adapter.GetField("Commodity", model))))
                    {
                        purchaseCommodities.Add(Convert.ToString(this.viewModel.Adapter.GetField("Commodity", model)));
                    }
                }
            }
            this.saleHoldDetails.Clear();
            // Same collection for the sale grid; it also takes SellDllName and SellValue from the
            // qualifying rows.
            foreach (DatagridViewModel saleModel in this.viewModel.ListSalePlan)
            {
                if (Convert.ToBoolean(this.viewModel.Adapter.GetField("Selected", saleModel)) && (Convert.ToDecimal(this.viewModel.Adapter.GetField("LockedAmount", saleModel)) > 0M))
                {
                    this.saleHoldDetails.Add(new HoldDetailedModel { HoldDetailNo = Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", saleModel)), LockedAmount = Convert.ToDecimal(this.viewModel.Adapter.GetField("LockedAmount", saleModel)) });
                    if (!saleCommodities.Contains(Convert.ToString(this.viewModel.Adapter.GetField("Commodity", saleModel))))
                    {
                        saleCommodities.Add(Convert.ToString(this.viewModel.Adapter.GetField("Commodity", saleModel)));
                    }
                    // Overwritten for every qualifying sale row, so the last one in grid order
                    // wins. Example: if rows A and B both qualify, B's SellDllName and SellValue
                    // are sent.
                    this.sellDllName = Convert.ToString(this.viewModel.Adapter.GetField("SellDllName", saleModel));
                    this.sellValue = Convert.ToString(this.viewModel.Adapter.GetField("SellValue", saleModel));
                }
            }
            // The first two checks use the freshly built lists. The rest use the private totals
            // that the ValueChanged handlers keep.
            if (this.purchaseHoldDetails.Count <= 0)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("HOLDDETAIL", "holdDetailNullMessage", enumBizType.T2));
            }
            else if (this.saleHoldDetails.Count <= 0)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("HOLDDETAIL", "holdDetailNullMessage1", enumBizType.T2));
            }
            else if (this.purchaseLockAmount <= 0M)
            {
                // A side total can be zero or below even when a row qualifies; the total's own
                // value decides the result here.
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("HOLDDETAIL", "PreCommodityMessage", enumBizType.T2));
            }
            else if (this.saleLockAmount <= 0M)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("HOLDDETAIL", "SaleCommodityMessage", enumBizType.T2));
            }
            else if (this.saleLockAmount != this.purchaseLockAmount)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("HOLDDETAIL", "CommodityMessage", enumBizType.T2));
            }
            else
            {
                // Joins the commodity names with the "、" separator and trims the trailing one in
                // the prompt. Example: X and Y become "X、Y、", which is shown as "X、Y".
                string purchaseCommodityText = "";
                string saleCommodityText = "";
                foreach (string commodity in purchaseCommodities)
                {
                    purchaseCommodityText = purchaseCommodityText + commodity + "、";
                }
                foreach (string commodity in saleCommodities)
                {
                    saleCommodityText = saleCommodityText + commodity + "、";
                }
                // The prompt is built from display settings, with line breaks between the parts.
                // Any answer except Cancel goes ahead. saleLockAmount is shown because it equals
                // purchaseLockAmount at this point.
                if (UIElementHelper.ShowWarning(((((((((IniOperate.GetDisplaySetting("HOLDDETAIL", "confirmLockMessage", enumBizType.T2) + "\r\n") + IniOperate.GetDisplaySetting("HOLDDETAIL", "purchaesCommodity", enumBizType.T2)) + purchaseCommodityText.TrimEnd(new char[] { '、' })) + "\r\n") + IniOperate.GetDisplaySetting("HOLDDETAIL", "saleCommodity", enumBizType.T2)) + saleCommodityText.TrimEnd(new char[] { '、' })) + "\r\n") + IniOperate.GetDisplaySetting("HOLDDETAIL", "lockNumber", enumBizType.T2)) + this.saleLockAmount.ToString(), MessageBoxButton.OKCancel) != MessageBoxResult.Cancel)
                {
                    string msgInfo = string.Empty;
                    // The plan codes are read from the text boxes as they stand now, which may
                    // differ from the codes last queried. One quantity stands for both sides
                    // because the checks above made them equal.
                    if (this.viewModel.LockHold(this.viewModel.MarketId, this.sellDllName, this.sellValue, this.tbPurchasePlan.Text, this.tbSalePlan.Text, this.purchaseLockAmount, this.purchaseHoldDetails, this.saleHoldDetails, out msgInfo))
                    {
                        UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("HOLDDETAIL", "lockSuccessfully", enumBizType.T2));
                        // The window closes only on success; Window_Closed then zeroes the
                        // displayed totals.
                        base.Close();
                    }
                    else
                    {
                        // The failure text always ends in a line break; the server message is
                        // appended only when it is not empty.
                        string failureMessage = IniOperate.GetDisplaySetting("HOLDDETAIL", "lockFailed", enumBizType.T2) + "\r\n";
                        if (msgInfo != "")
                        {
                            failureMessage = failureMessage + msgInfo;
                        }
                        UIElementHelper.ShowWarning(failureMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Closes without locking; Window_Closed still runs and zeroes the displayed totals.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Enables the spinner of the row whose box was ticked and sets that row's Selected field.
        /// It relies on the grid's CurrentItem being the clicked row. Totals do not change here;
        /// they change only when the spinner's value changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PurchaseSelect_Checked(object sender, RoutedEventArgs e)
        {
            // The row is found by matching HoldDetailNo, and the first match wins. If CurrentItem
            // is null, index stays 0 and the first row is used.
            int index = 0;
            object currentItem = ((DataGrid) this.dgPurchasePlan).CurrentItem;
            if (currentItem != null)
            {
                foreach (DatagridViewModel model in this.viewModel.ListPurchasePlan)
                {
                    if (Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", model)).Equals(Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", ((DatagridViewModel) currentItem)))))
                    {
                        break;
                    }
                    index++;
                }
            }
            if (index > -1)
            {
                // ContainerFromIndex returns null for a row with no generated container, for
                // example one scrolled out of a virtualized grid. Nothing changes in that case.
                DataGridRow row = ((ItemsControl) this.dgPurchasePlan).ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
                if (row != null)
                {
                    // The spinner sits in the last column because the constructor adds it last.
                    int lastColumnIndex = ((DataGrid) this.dgPurchasePlan).Columns.Count - 1;
                    // GetVisualChild searches the row's visual tree for the cells presenter, whose
                    // generator returns the cell at that column index.
                    DataGridCell cell = (DataGridCell) GetVisualChild<DataGridCellsPresenter>(row).ItemContainerGenerator.ContainerFromIndex(lastColumnIndex);
                    if (cell != null)
                    {
                        UIElement uiElement = cell.Content as UIElement;
                        if (uiElement != null)
                        {
                            ((UIElement) GetVisualChild<HsNumericUpDown>(uiElement)).IsEnabled = true;
                            // IndexOf gives the Selected field's position in DatagridColFileds,
                            // and the flag is written into that slot. This is the flag the total
                            // loops and BtnConfirm_Click read as "Selected".
                            int selectedFieldIndex = this.viewModel.Adapter.IndexOf("Selected", false);
                            this.viewModel.ListPurchasePlan[index].DatagridColFileds[selectedFieldIndex].Field = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverses a selection. It disables the row's spinner, takes the row's quantity and
        /// deposit out of the purchase totals and the overall figure, empties the spinner, and
        /// resets the row's Selected, LockedAmount and SellValue fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PurchaseSelect_Unchecked(object sender, RoutedEventArgs e)
        {
            // Locates the row the same way as PurchaseSelect_Checked: first HoldDetailNo match, or
            // the first row if CurrentItem is null.
            int index = 0;
            object currentItem = ((DataGrid) this.dgPurchasePlan).CurrentItem;
            if (currentItem != null)
            {
                foreach (DatagridViewModel model in this.viewModel.ListPurchasePlan)
                {
                    if (Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", model)).Equals(Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", ((DatagridViewModel) currentItem)))))
                    {
                        break;
                    }
                    index++;
                }
            }
            if (index > -1)
            {
                DataGridRow row = ((ItemsControl) this.dgPurchasePlan).ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
                if (row != null)
                {
                    int lastColumnIndex = ((DataGrid) this.dgPurchasePlan).Columns.Count - 1;
                    DataGridCell cell = (DataGridCell) GetVisualChild<DataGridCellsPresenter>(row).ItemContainerGenerator.ContainerFromIndex(lastColumnIndex);
                    if (cell != null)
                    {
                        UIElement uiElement = cell.Content as UIElement;
                        if (uiElement != null)
                        {
                            HsNumericUpDown child = GetVisualChild<HsNumericUpDown>(uiElement);
                            ((UIElement) child).IsEnabled = false;
                            // The subtraction must come before the spinner and the row fields are
                            // cleared, because it reads their current values. Convert.ToDecimal
                            // turns a null spinner value into 0. Example: lock 10 and deposit
                            // 120.00, with totals 25 and 300.00 and overall 500.00, leaves 15,
                            // 180.00 and 380.00.
                            this.purchaseLockAmount -= Convert.ToDecimal(child.Value);
                            this.purchaseBailBalance -= Convert.ToDecimal(this.viewModel.Adapter.GetField("SellValue", this.viewModel.ListPurchasePlan[index]));
                            this.viewModel.BailBalance -= Convert.ToDecimal(this.viewModel.Adapter.GetField("SellValue", this.viewModel.ListPurchasePlan[index]));
                            child.Value = null;
                            int selectedFieldIndex = this.viewModel.Adapter.IndexOf("Selected", false);
                            int lockedAmountIndex = this.viewModel.Adapter.IndexOf("LockedAmount", false);
                            int sellValueIndex = this.viewModel.Adapter.IndexOf("SellValue", false);
                            // LockedAmount and SellValue are reset to integer 0. SellValue
                            // otherwise holds a formatted string; Convert.ToDecimal accepts both.
                            this.viewModel.ListPurchasePlan[index].DatagridColFileds[selectedFieldIndex].Field = false;
                            this.viewModel.ListPurchasePlan[index].DatagridColFileds[lockedAmountIndex].Field = 0;
                            this.viewModel.ListPurchasePlan[index].DatagridColFileds[sellValueIndex].Field = 0;
                            // Only the private fields were updated above, so they are copied to
                            // the bound properties here. BailBalance was already lowered directly.
                            this.viewModel.PurchaseBailBalance = this.purchaseBailBalance;
                            this.viewModel.PurchaseLockAmount = this.purchaseLockAmount;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the new quantity from the spinner that raised the event. It finds the current row
        /// by HoldDetailNo and either rejects the quantity or stores it with its deposit. It then
        /// rebuilds both purchase totals from every selected row and sets the overall figure to the
        /// sum of both sides.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PurchaseLockAmount_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            FrameworkElement element = (FrameworkElement) sender;
            decimal inputAmount = 0M;
            if (element != null)
            {
                HsNumericUpDown spinner = element as HsNumericUpDown;
                // A null, zero or negative value counts as 0.
                if ((spinner.Value != null) && (spinner.Value > 0M))
                {
                    inputAmount = Convert.ToDecimal(spinner.Value);
                }
            }
            decimal longPrice = 0M;
            decimal depositPerUnit = 0M;
            // The row is found from the grid's CurrentItem. Unlike the check handlers, this loop
            // does not stop at the first match, so every row with that HoldDetailNo is updated.
            object currentItem = ((DataGrid) this.dgPurchasePlan).CurrentItem;
            if (currentItem != null)
            {
                foreach (DatagridViewModel model in this.viewModel.ListPurchasePlan)
                {
                    if (Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", model)).Equals(Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", ((DatagridViewModel) currentItem)))))
                    {
                        // The deposit per unit is SellLockAmount / HoldBail, worked out only when
                        // HoldBail is positive and 0 otherwise. Example: 600 / 50 gives 12, so a
                        // quantity of 10 stores SellValue "120.00".
                        decimal holdBail = Convert.ToDecimal(this.viewModel.Adapter.GetField("HoldBail", model));
                        if (holdBail > 0M)
                        {
                            depositPerUnit = Convert.ToDecimal(this.viewModel.Adapter.GetField("SellLockAmount", model)) / holdBail;
                        }
                        // The row's LongPrice is the upper limit for the quantity. Anything above
                        // it shows a warning and sets both the stored quantity and the spinner to
                        // 0.
                        longPrice = Convert.ToDecimal(this.viewModel.Adapter.GetField("LongPrice", model));
                        if (inputAmount > longPrice)
                        {
                            UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("HOLDDETAIL", "insufficientLongStandingQuantity", enumBizType.T2));
                            int index = this.viewModel.Adapter.IndexOf("LockedAmount", false);
                            model.DatagridColFileds[index].Field = inputAmount = 0M;
                            (element as HsNumericUpDown).Value = 0M;
                        }
                        else
                        {
                            int lockedAmountIndex = this.viewModel.Adapter.IndexOf("LockedAmount", false);
                            int sellValueIndex = this.viewModel.Adapter.IndexOf("SellValue", false);
                            model.DatagridColFileds[lockedAmountIndex].Field = inputAmount;
                            // The deposit is stored as a string with two decimals. Example: a
                            // ratio of 3.333 times 12 is 39.996, stored as "40.00".
                            model.DatagridColFileds[sellValueIndex].Field = (depositPerUnit * inputAmount).ToString("#######0.00");
                        }
                    }
                }
            }
            // Both totals are rebuilt from scratch over all selected rows, so earlier additions or
            // subtractions cannot build up. A ticked row with no quantity adds 0.
            this.purchaseLockAmount = 0M;
            this.purchaseBailBalance = 0M;
            if (this.viewModel.ListPurchasePlan != null)
            {
                foreach (DatagridViewModel model2 in this.viewModel.ListPurchasePlan)
                {
                    if (Convert.ToBoolean(this.viewModel.Adapter.GetField("Selected", model2)))
                    {
                        this.purchaseLockAmount += Convert.ToDecimal(this.viewModel.Adapter.GetField("LockedAmount", model2));
                        this.purchaseBailBalance += Convert.ToDecimal(this.viewModel.Adapter.GetField("SellValue", model2));
                    }
                }
            }
            this.viewModel.PurchaseBailBalance = this.purchaseBailBalance;
            this.viewModel.PurchaseLockAmount = this.purchaseLockAmount;
            // The overall figure always equals the two side deposits together. The sale part is
            // whatever the sale handlers last computed.
            this.viewModel.BailBalance = this.purchaseBailBalance + this.saleBailBalance;
        }

        /// <summary>
        /// Same as PurchaseSelect_Checked, applied to dgSalePlan and ListSalePlan: it enables the
        /// spinner in the last column and sets Selected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaleSelect_Checked(object sender, RoutedEventArgs e)
        {
            // If CurrentItem is null, index stays 0 and the first sale row is used; otherwise the
            // first HoldDetailNo match is used.
            int index = 0;
            object currentItem = ((DataGrid) this.dgSalePlan).CurrentItem;
            if (currentItem != null)
            {
                foreach (DatagridViewModel model in this.viewModel.ListSalePlan)
                {
                    if (Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", model)).Equals(Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", ((DatagridViewModel) currentItem)))))
                    {
                        break;
                    }
                    index++;
                }
            }
            if (index > -1)
            {
                // A null container (a row not generated) leaves the selection unchanged.
                DataGridRow row = ((ItemsControl) this.dgSalePlan).ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
                if (row != null)
                {
                    int lastColumnIndex = ((DataGrid) this.dgSalePlan).Columns.Count - 1;
                    DataGridCell cell = (DataGridCell) GetVisualChild<DataGridCellsPresenter>(row).ItemContainerGenerator.ContainerFromIndex(lastColumnIndex);
                    if (cell != null)
                    {
                        UIElement uiElement = cell.Content as UIElement;
                        if (uiElement != null)
                        {
                            ((UIElement) GetVisualChild<HsNumericUpDown>(uiElement)).IsEnabled = true;
                            int selectedFieldIndex = this.viewModel.Adapter.IndexOf("Selected", false);
                            this.viewModel.ListSalePlan[index].DatagridColFileds[selectedFieldIndex].Field = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as PurchaseSelect_Unchecked for the sale grid: it subtracts the row's quantity and
        /// deposit, then clears the spinner and the row's fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaleSelect_Unchecked(object sender, RoutedEventArgs e)
        {
            int index = 0;
            object currentItem = ((DataGrid) this.dgSalePlan).CurrentItem;
            if (currentItem != null)
            {
                foreach (DatagridViewModel model in this.viewModel.ListSalePlan)
                {
                    if (Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", model)).Equals(Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", ((DatagridViewModel) currentItem)))))
                    {
                        break;
                    }
                    index++;
                }
            }
            if (index > -1)
            {
                DataGridRow row = ((ItemsControl) this.dgSalePlan).ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
                if (row != null)
                {
                    int lastColumnIndex = ((DataGrid) this.dgSalePlan).Columns.Count - 1;
                    DataGridCell cell = (DataGridCell) GetVisualChild<DataGridCellsPresenter>(row).ItemContainerGenerator.ContainerFromIndex(lastColumnIndex);
                    if (cell != null)
                    {
                        UIElement uiElement = cell.Content as UIElement;
                        if (uiElement != null)
                        {
                            HsNumericUpDown child = GetVisualChild<HsNumericUpDown>(uiElement);
                            ((UIElement) child).IsEnabled = false;
                            // Reads the spinner and the row's SellValue before they are reset
                            // below; a null spinner value counts as 0.
                            this.saleLockAmount -= Convert.ToDecimal(child.Value);
                            this.saleBailBalance -= Convert.ToDecimal(this.viewModel.Adapter.GetField("SellValue", this.viewModel.ListSalePlan[index]));
                            this.viewModel.BailBalance -= Convert.ToDecimal(this.viewModel.Adapter.GetField("SellValue", this.viewModel.ListSalePlan[index]));
                            child.Value = null;
                            int selectedFieldIndex = this.viewModel.Adapter.IndexOf("Selected", false);
                            int lockedAmountIndex = this.viewModel.Adapter.IndexOf("LockedAmount", false);
                            int sellValueIndex = this.viewModel.Adapter.IndexOf("SellValue", false);
                            // Same resets as the purchase side: Selected false, and LockedAmount
                            // and SellValue set to integer 0.
                            this.viewModel.ListSalePlan[index].DatagridColFileds[selectedFieldIndex].Field = false;
                            this.viewModel.ListSalePlan[index].DatagridColFileds[lockedAmountIndex].Field = 0;
                            this.viewModel.ListSalePlan[index].DatagridColFileds[sellValueIndex].Field = 0;
                            this.viewModel.SaleBailBalance = this.saleBailBalance;
                            this.viewModel.SaleLockAmount = this.saleLockAmount;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same checks and arithmetic as PurchaseLockAmount_ValueChanged, using the same LongPrice
        /// limit and the same SellLockAmount / HoldBail ratio, and rebuilding the sale totals
        /// instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaleLockAmount_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            FrameworkElement element = (FrameworkElement) sender;
            decimal inputAmount = 0M;
            if (element != null)
            {
                HsNumericUpDown spinner = element as HsNumericUpDown;
                if ((spinner.Value != null) && (spinner.Value > 0M))
                {
                    inputAmount = Convert.ToDecimal(spinner.Value);
                }
            }
            decimal longPrice = 0M;
            decimal depositPerUnit = 0M;
            object currentItem = ((DataGrid) this.dgSalePlan).CurrentItem;
            if (currentItem != null)
            {
                foreach (DatagridViewModel model in this.viewModel.ListSalePlan)
                {
                    if (Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", model)).Equals(Convert.ToString(this.viewModel.Adapter.GetField("HoldDetailNo", ((DatagridViewModel) currentItem)))))
                    {
                        // With HoldBail at zero or below, the ratio stays 0 and the stored deposit
                        // becomes "0.00".
                        decimal holdBail = Convert.ToDecimal(this.viewModel.Adapter.GetField("HoldBail", model));
                        if (holdBail > 0M)
                        {
                            depositPerUnit = Convert.ToDecimal(this.viewModel.Adapter.GetField("SellLockAmount", model)) / holdBail;
                        }
                        longPrice = Convert.ToDecimal(this.viewModel.Adapter.GetField("LongPrice", model));
                        // A quantity above LongPrice is replaced by 0, so this row adds nothing to
                        // the totals rebuilt below.
                        if (inputAmount > longPrice)
                        {
                            UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("HOLDDETAIL", "insufficientLongStandingQuantity", enumBizType.T2));
                            int index = this.viewModel.Adapter.IndexOf("LockedAmount", false);
                            model.DatagridColFileds[index].Field = inputAmount = 0M;
                            (element as HsNumericUpDown).Value = 0M;
                        }
                        else
                        {
                            int lockedAmountIndex = this.viewModel.Adapter.IndexOf("LockedAmount", false);
                            int sellValueIndex = this.viewModel.Adapter.IndexOf("SellValue", false);
                            model.DatagridColFileds[lockedAmountIndex].Field = inputAmount;
                            model.DatagridColFileds[sellValueIndex].Field = (depositPerUnit * inputAmount).ToString("#######0.00");
                        }
                    }
                }
            }
            // Rebuilt from every selected sale row, so the result does not depend on the order of
            // earlier edits.
            this.saleLockAmount = 0M;
            this.saleBailBalance = 0M;
            if (this.viewModel.ListSalePlan != null)
            {
                foreach (DatagridViewModel model2 in this.viewModel.ListSalePlan)
                {
                    if (Convert.ToBoolean(this.viewModel.Adapter.GetField("Selected", model2)))
                    {
                        this.saleLockAmount += Convert.ToDecimal(this.viewModel.Adapter.GetField("LockedAmount", model2));
                        this.saleBailBalance += Convert.ToDecimal(this.viewModel.Adapter.GetField("SellValue", model2));
                    }
                }
            }
            this.viewModel.SaleBailBalance = this.saleBailBalance;
            this.viewModel.SaleLockAmount = this.saleLockAmount;
            // Uses the purchase deposit last computed by the purchase handlers, so both sides show
            // in the overall figure.
            this.viewModel.BailBalance = this.purchaseBailBalance + this.saleBailBalance;
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of type T. It checks each child and
        /// then that child's subtree before moving to the next sibling. It returns null when none
        /// is found. The handlers use it to reach a row's cells presenter and a cell's spinner.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetVisualChild<T>(Visual parent) where T: Visual
        {
            T found;
            found = default(T);
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                Visual child = (Visual) VisualTreeHelper.GetChild(parent, i);
                found = child as T;
                // The child's subtree is searched only when the child itself is not a T.
                if (found == null)
                {
                    found = GetVisualChild<T>(child);
                }
                if (found != null)
                {
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// When the KeyboardWizard setting is true, each key pressed in the box opens the keyboard
        /// wizard. The wizard appears just below the box: it is offset by the label width and by
        /// the box height plus one. When the setting is false, keys reach the box unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TbPurchasePlan_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Convert.ToBoolean(XmlGrobal.OrdRansact["Setting"]["KeyboardWizard"]))
            {
                Point wizardOffset = new Point(this.tbPurchasePlan.LabelContainerWidth, this.tbPurchasePlan.Height + 1.0);
                TradeOperate.ShowKeyboardWizardT(this, this.tbPurchasePlan, e.Key, new Action<bool>(this.OnPurchasePlanWizardClosed), wizardOffset, 1);
            }
        }

        /// <summary>
        /// Called when the wizard closes. The box is filled only if a choice was made, and no query
        /// runs; the user still has to press the query button.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPurchasePlanWizardClosed(bool selected)
        {
            if (selected)
            {
                this.tbPurchasePlan.Text = Database.QuoteStock.ProdCode;
            }
        }

        /// <summary>
        /// Sale counterpart of TbPurchasePlan_PreviewKeyDown, with the same setting check and
        /// offset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TbSalePlan_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Convert.ToBoolean(XmlGrobal.OrdRansact["Setting"]["KeyboardWizard"]))
            {
                Point wizardOffset = new Point(this.tbSalePlan.LabelContainerWidth, this.tbSalePlan.Height + 1.0);
                TradeOperate.ShowKeyboardWizardT(this, this.tbSalePlan, e.Key, new Action<bool>(this.OnSalePlanWizardClosed), wizardOffset, 1);
            }
        }

        /// <summary>
        /// Puts the chosen product code into the sale box only when a choice was made; no query
        /// runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSalePlanWizardClosed(bool selected)
        {
            if (selected)
            {
                this.tbSalePlan.Text = Database.QuoteStock.ProdCode;
            }
        }

        /// <summary>
        /// Zeroes all totals on the view model and empties the total text blocks. Setting a local
        /// Text value replaces each block's binding, so these blocks stop following the view model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Window_Closed(object sender, EventArgs e)
        {
            this.viewModel.PurchaseBailBalance = 0M;
            this.viewModel.PurchaseLockAmount = 0M;
            this.viewModel.SaleBailBalance = 0M;
            this.viewModel.SaleLockAmount = 0M;
            this.viewModel.BailBalance = 0M;
            this.txbPurchaseBailBalance.Text = "";
            this.txbPurchaseLockAmount.Text = "";
            this.txbSaleBailBalance.Text = "";
            this.txbSaleLockAmount.Text = "";
            this.txbBailBalance.Text = "";
        }
    }
}
