/*
 * Drives the unlock window. The lock number is looked up through the view model, which fills the
 * purchase and sale grids, and every row gets a checkbox and a disabled numeric input for the
 * quantity to release. Ticking a row enables its input and sets the row's IsChecked field. Editing
 * the input caps it at the row's AvailWeight, stores it in the row's PurchaseUnLockWeight field
 * and recomputes that grid's total from all ticked rows. Confirm gathers the ticked rows with a
 * positive quantity, requires the two totals to be positive and equal, asks for confirmation, then
 * calls UnLockHold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using HSUCF.WPF.Controls;
using COM.Model;
using Privirio.MeldaLia.Common;
using EControl.Util;
using Privirio.MeldaLia.T2;
using COM.T2;
using COM.XmlOperate;
using Privirio.MeldaLia.VMBase;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// LockDetail.xaml
    /// </summary>
    public partial class LockDetail : HsWindow
    {

        /// <summary>
        /// Holds both grids' row lists and the adapter used to read and write row fields by name;
        /// every handler here goes through it.
        /// </summary>
        private LockDetailViewModel viewModel;

        //采购解冻总量
        private decimal iPurchaseLockAmount = 0M;
        //销售解冻总量
        private decimal iSaleLockAmount = 0M;

        /// <summary>
        /// Filled during Confirm_Click from the ProductKind field of the selected sale rows and
        /// passed to UnLockHold as its second argument.
        /// </summary>
        private string h_strMarketType = "";
        /// <summary>
        /// Filled during Confirm_Click from the SDImmeStore field of the selected sale rows and
        /// passed to UnLockHold as its third argument.
        /// </summary>
        private string h_strWHFlag = "";

        /// <summary>
        /// 采购冻结明细
        /// </summary>
        private List<LockedDetailModel> ldList_Purchase = new List<LockedDetailModel>();

        /// <summary>
        /// 销售冻结明细
        /// </summary>
        private List<LockedDetailModel> ldList_Sale = new List<LockedDetailModel>();

        /// <summary>
        /// Builds the grid columns in a fixed order, attaches the view model and loads the page for
        /// the given market and lock number.
        /// </summary>
        public LockDetail(string marketId, string lockedNo)
        {
            InitializeComponent();

            //显示采购冻结选中行
            dgPurchaseLocked.Columns.Add(this.Resources["chkPurchaseLocked"] as DataGridTemplateColumn);
            // Both grids get the same comma-joined field list, so any field added here must be
            // added to the sale call below too.
            FormatterHelper.DisplayDatagrid(dgPurchaseLocked.Columns, string.Join(",", new List<string> { "IsChecked", "HoldNo", "HoldNoDetailNo", "ProductCode", "ProductName", "OwnerCode", "OwnerName", "ComeFrom", "HoldWeight", "AvailWeight", "AvailableDate", "BranchCode", "BranchName", "PlaceCode", "PlaceName", "TransChoose", "PlantachyChoose", "GoDock", "Remark", "PackingNo" }), T2FunctionID.LockQuery);
            // The weight column is added after everything else, so it is the last column; the
            // check handlers reach its cell at index Columns.Count - 1, and any column added after
            // this line would make them find the wrong cell.
            dgPurchaseLocked.Columns.Add(this.Resources["colPurchaseUnLockWeight"] as DataGridTemplateColumn);
            //显示销售冻结选中行
            dgSaleLocked.Columns.Add(this.Resources["chkSaleLocked"] as DataGridTemplateColumn);
            FormatterHelper.DisplayDatagrid(dgSaleLocked.Columns, string.Join(",", new List<string> { "IsChecked", "HoldNo", "HoldNoDetailNo", "ProductCode", "ProductName", "OwnerCode", "OwnerName", "ComeFrom", "HoldWeight", "AvailWeight", "AvailableDate", "BranchCode", "BranchName", "PlaceCode", "PlaceName", "TransChoose", "PlantachyChoose", "GoDock", "Remark", "PackingNo" }), T2FunctionID.LockQuery);
            dgSaleLocked.Columns.Add(this.Resources["colSaleUnLockWeight"] as DataGridTemplateColumn);
            // The view model is obtained from Current() rather than created here, which is why
            // window_Closed resets its totals.
            viewModel = LockDetailViewModel.Current();
            this.DataContext = viewModel;
            // MarketId and LockedNo are set before LoadPage runs. The lock number is also copied
            // into the text box, and later queries and the submit read the text box, not the view
            // model.
            viewModel.MarketId = marketId;
            viewModel.LockedNo = lockedNo;
            this.tbLockedNo.Text = lockedNo;
            viewModel.LoadPage();
        }

        /// <summary>
        /// 查询按钮响应
        /// </summary>
        private void Query_Click(object sender, RoutedEventArgs e)
        {
            // The view model totals and the displayed totals are cleared before the lock number is
            // checked, so they are blank even when the query is refused.
            viewModel.PurchaseUnLockAmount = 0;
            this.viewModel.SaleUnLockAmount = 0;
            this.txbPurchaseUnLockAmount.Text = "";
            this.txbSaleUnLockAmount.Text = "";
            // An empty lock number only shows a warning; neither grid is queried or cleared.
            if (this.tbLockedNo.Text == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_FUNCTION_GROUP, DispCode.SYS_SETTING_TRADE_FUNCTION_ITEM_UNLOCKING, enumBizType.Sale));
                return;
            }

            // Both queries use whatever is currently typed in the text box, which may differ from
            // the number the window was opened with.
            viewModel.PurchaseLockedDetailQuery(this.tbLockedNo.Text);
            viewModel.SaleLockedDetailQuery(this.tbLockedNo.Text);
        }

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // These lists keep each contract number once, in the order first met, for the
            // confirmation message.
            List<string> lstPurchaseHolds = new List<string>();
            List<string> lstSaleHolds = new List<string>();
            // The detail lists are rebuilt on every confirm, so a submit never carries rows from
            // an earlier attempt.
            ldList_Purchase.Clear();
            foreach (DatagridViewModel purchaseModel in this.viewModel.ListPurchaseLocked)
            {
                // A row is sent only if it is ticked and its quantity is above zero; a ticked row
                // left at 0 is skipped silently.
                if (Convert.ToBoolean(viewModel.Adapter.GetField("IsChecked", purchaseModel)) && Convert.ToDecimal(viewModel.Adapter.GetField("PurchaseUnLockWeight", purchaseModel)) > 0)
                {
                    LockedDetailModel ldModel = new LockedDetailModel();
                    ldModel.HoldDetailNo = Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", purchaseModel));
                    ldModel.UnLockedAmount = Convert.ToDecimal(viewModel.Adapter.GetField("PurchaseUnLockWeight", purchaseModel));
                    ldList_Purchase.Add(ldModel);
                    //添加为关联合同
                    if (!lstPurchaseHolds.Contains(Convert.ToString(viewModel.Adapter.GetField("HoldNo", purchaseModel))))
                    {
                        lstPurchaseHolds.Add(Convert.ToString(viewModel.Adapter.GetField("HoldNo", purchaseModel)));
                    }
                }
            }

            ldList_Sale.Clear();
            foreach (DatagridViewModel saleModel in this.viewModel.ListSaleLocked)
            {
                // The sale grid stores its quantity under the same field name,
                // PurchaseUnLockWeight, that the purchase grid uses.
                if (Convert.ToBoolean(viewModel.Adapter.GetField("IsChecked", saleModel)) && Convert.ToDecimal(viewModel.Adapter.GetField("PurchaseUnLockWeight", saleModel)) > 0)
                {
                    LockedDetailModel ldModel = new LockedDetailModel();
                    ldModel.HoldDetailNo = Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", saleModel));
                    ldModel.UnLockedAmount = Convert.ToDecimal(viewModel.Adapter.GetField("PurchaseUnLockWeight", saleModel));
                    ldList_Sale.Add(ldModel);
                    if (!lstSaleHolds.Contains(Convert.ToString(viewModel.Adapter.GetField("HoldNo", saleModel))))
                    {
                        lstSaleHolds.Add(Convert.ToString(viewModel.Adapter.GetField("HoldNo", saleModel)));
                    }

                    // These two values are overwritten by each selected sale row, so the values of
                    // the last selected sale row are what UnLockHold receives.
                    h_strWHFlag = Convert.ToString(viewModel.Adapter.GetField("SDImmeStore", saleModel));
                    h_strMarketType = Convert.ToString(viewModel.Adapter.GetField("ProductKind", saleModel));
                }
            }

            // The checks run in this order and stop at the first failure: a purchase row, a sale
            // row, a positive purchase total, a positive sale total, then equal totals.
            if (ldList_Purchase.Count <= 0)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_ERRORMSG_GROUP, DispCode.SYS_SETTING_ERRORMSG_PURCHASE_UNLOCK, enumBizType.Sale));
                return;
            }
            if (ldList_Sale.Count <= 0)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_ERRORMSG_GROUP, DispCode.SYS_SETTING_ERRORMSG_SALE_UNLOCK, enumBizType.Sale));
                return;
            }
            // The totals checked here are the running fields kept by the value-changed and uncheck
            // handlers, not sums of the rows just collected.
            if (iPurchaseLockAmount <= 0)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_ERRORMSG_GROUP, DispCode.SYS_SETTING_ERRORMSG_PURCHASE_AMOUNT_EXIST, enumBizType.Sale));
                return;
            }
            if (iSaleLockAmount <= 0)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_ERRORMSG_GROUP, DispCode.SYS_SETTING_ERRORMSG_SALE_AMOUNT_EXIST, enumBizType.Sale));
                return;
            }
            // For example, purchase rows of 30 and 20 give 50. A sale total of 50 passes, but a
            // sale total of 45 stops here with the amounts-not-equal warning.
            if (iSaleLockAmount != iPurchaseLockAmount)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_ERRORMSG_GROUP, DispCode.SYS_SETTING_ERRORMSG_AMOUNT_NOT_EQUAL, enumBizType.Sale));
                return;
            }
            string sPurchaseContractNo = "";
            string sSaleContractNo = "";
            // Each contract number is followed by "、". The trailing one is trimmed in the message
            // below, so holds H1 and H2 give "H1、H2".
            foreach (string strPurchaseHold in lstPurchaseHolds)
            {
                sPurchaseContractNo += strPurchaseHold + "、";
            }
            foreach (string strSaleHold in lstSaleHolds)
            {
                sSaleContractNo += strSaleHold + "、";
            }

            // The confirmation lists the purchase contracts, the sale contracts and the sale
            // total. Cancel returns without calling UnLockHold and leaves all selections in place.
            if (UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_CONTENT_GROUP, DispCode.SYS_SETTING_TRADE_CONTENT_UNLOCKING, enumBizType.Sale) + "\r\n" +
                                              IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_CONTENT_GROUP, DispCode.SYS_SETTING_TRADE_CONTENT_TOTAL, enumBizType.Sale) + sPurchaseContractNo.TrimEnd('、') + "\r\n" +
                                              IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_CONTENT_GROUP, DispCode.SYS_SETTING_TRADE_CONTENT_SHIP_TO, enumBizType.Sale) + sSaleContractNo.TrimEnd('、') + "\r\n" +
                                              IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_CONTENT_GROUP, DispCode.SYS_SETTING_TRADE_CONTENT_CONTRACT_AMOUNT_ALIAS, enumBizType.Sale) + iSaleLockAmount.ToString(), MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                return;
            string strErrMsg = string.Empty;
            // Only the purchase total is passed as the amount, which holds for both sides because
            // the totals were required to be equal above.
            if (viewModel.UnLockHold(viewModel.MarketId, h_strMarketType, h_strWHFlag, iPurchaseLockAmount, this.tbLockedNo.Text, ldList_Purchase, ldList_Sale, out strErrMsg))
            {
                string successMsg = IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_FUNCTION_GROUP, DispCode.SYS_SETTING_TRADE_FUNCTION_ITEM_UNLOCKING_STR, enumBizType.Sale);
                // On success the message is built from the configured display text plus "成功", and the
                // window closes.
                UIElementHelper.ShowWarning(successMsg + "成功");
                this.Close();
            }
            else
            {
                string infoMsg = IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_FUNCTION_GROUP, DispCode.SYS_SETTING_TRADE_FUNCTION_ITEM_UNLOCKING, enumBizType.Sale) + "\r\n";
                infoMsg = IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_FUNCTION_GROUP, DispCode.SYS_SETTING_TRADE_FUNCTION_ITEM_UNLOCKING_STR, enumBizType.Sale) + "失败\n";
                // On failure the error text from UnLockHold is appended only when it is non-empty,
                // and the window stays open so the user can adjust and retry.
                if (strErrMsg != "")
                {
                    infoMsg += strErrMsg;
                }
                UIElementHelper.ShowWarning(infoMsg);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs when a purchase row's box is ticked. It finds that row through CurrentItem, enables
        /// its quantity input and sets the row's IsChecked field, since the checkbox has no binding
        /// of its own.
        /// </summary>
        private void chkPurchaseLocked_Checked(object sender, RoutedEventArgs e)
        {
            // The row index is found by matching HoldNoDetailNo. If CurrentItem is null the index
            // stays 0 (the first row); if no row matches, it ends equal to the row count.
            int iIndex = 0;//行号
            var v = this.dgPurchaseLocked.CurrentItem;
            if (v != null)
            {
                foreach (var model in viewModel.ListPurchaseLocked)
                {
                    if (Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", model))
                        .Equals(Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", (DatagridViewModel)v))))
                        break;
                    iIndex++;
                }
            }
            if (iIndex > -1)
            {
                // ContainerFromIndex returns null for a row with no generated container, and then
                // nothing is enabled or marked.
                DataGridRow row = this.dgPurchaseLocked.ItemContainerGenerator.ContainerFromIndex(iIndex) as DataGridRow;
                if (row != null)
                {
                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
                    int count = this.dgPurchaseLocked.Columns.Count - 1;
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(count);
                    if (cell != null)
                    {
                        UIElement cont = cell.Content as UIElement;
                        if (cont != null)
                        {
                            // The first HsNumericUpDown under the last cell is the quantity input
                            // from the colPurchaseUnLockWeight template.
                            HsNumericUpDown hnud = GetVisualChild<HsNumericUpDown>(cont);
                            hnud.IsEnabled = true;

                            int iIsChecked = viewModel.Adapter.IndexOf("IsChecked", false);
                            viewModel.ListPurchaseLocked[iIndex].DatagridColFileds[iIsChecked].Field = true;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Reverses a purchase tick. It disables the input, takes its value off the running total,
        /// clears the value and zeroes the row's IsChecked and quantity fields.
        /// </summary>
        private void chkPurchaseLocked_UnChecked(object sender, RoutedEventArgs e)
        {
            int iIndex = 0;//行号
            var v = this.dgPurchaseLocked.CurrentItem;
            if (v != null)
            {
                foreach (var model in viewModel.ListPurchaseLocked)
                {
                    if (Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", model))
                        .Equals(Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", (DatagridViewModel)v))))
                        break;
                    iIndex++;
                }
            }
            if (iIndex > -1)
            {
                DataGridRow row = this.dgPurchaseLocked.ItemContainerGenerator.ContainerFromIndex(iIndex) as DataGridRow;
                if (row != null)
                {
                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
                    int count = this.dgPurchaseLocked.Columns.Count - 1;
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(count);
                    if (cell != null)
                    {
                        UIElement cont = cell.Content as UIElement;
                        if (cont != null)
                        {
                            HsNumericUpDown hnud = GetVisualChild<HsNumericUpDown>(cont);
                            hnud.IsEnabled = false;
                            // The value is subtracted before it is cleared. For example, a total
                            // of 50 with this row at 20 becomes 30.
                            iPurchaseLockAmount = iPurchaseLockAmount - Convert.ToDecimal(hnud.Value);
                            hnud.Value = null;

                            int iIsChecked = viewModel.Adapter.IndexOf("IsChecked", false);
                            viewModel.ListPurchaseLocked[iIndex].DatagridColFileds[iIsChecked].Field = false;
                            int iPurchaseUnLockWeight = viewModel.Adapter.IndexOf("PurchaseUnLockWeight", false);
                            viewModel.ListPurchaseLocked[iIndex].DatagridColFileds[iPurchaseUnLockWeight].Field = 0;
                            // Only the view model total is updated here; the total text block is
                            // written by the value-changed handler.
                            viewModel.PurchaseUnLockAmount = iPurchaseLockAmount;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every change to a purchase quantity input. It validates the value against the
        /// current row, stores it and recomputes the purchase total.
        /// </summary>
        private void hnudPurchaseLockWeight_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            decimal iPurchaseInputAmount = 0;//填入数量 
            FrameworkElement fe = (FrameworkElement)sender;
            if (fe != null)
            {
                HsNumericUpDown hnud = fe as HsNumericUpDown;
                if (hnud.Value != null)
                {
                    // A null, zero or negative value counts as 0.
                    if (hnud.Value > 0)
                    {
                        iPurchaseInputAmount = Convert.ToDecimal(hnud.Value);
                    }
                }
            }
            decimal iHoldWeight = 0;//合同明细重量
            var v = this.dgPurchaseLocked.CurrentItem;
            if (v != null)
            {
                // The loop does not stop at the first match, so every row sharing the current
                // HoldNoDetailNo gets the same quantity written.
                foreach (var model in this.viewModel.ListPurchaseLocked)
                {
                    if (Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", model))
                        .Equals(Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", (DatagridViewModel)v))))
                    {
                        iHoldWeight = Convert.ToDecimal(viewModel.Adapter.GetField("AvailWeight", model));
                        // An entry above the row's AvailWeight is rejected: a warning is shown,
                        // and both the stored quantity and the control are set back to 0. For
                        // example, 12 against an available weight of 10 becomes 0.
                        if (iPurchaseInputAmount > iHoldWeight)
                        {
                            UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_ERRORMSG_GROUP, DispCode.SYS_SETTING_EFFECTIVE_WEIGHT_NUMBER_EXIST, enumBizType.Sale));
                            int iWeightIndex = this.viewModel.Adapter.IndexOf("PurchaseUnLockWeight", false);
                            iPurchaseInputAmount = 0;
                            model.DatagridColFileds[iWeightIndex].Field = iPurchaseInputAmount;
                            HsNumericUpDown hnudPurchase = fe as HsNumericUpDown;
                            hnudPurchase.Value = 0;
                        }
                        else
                        {

                            int iWeightIndex = this.viewModel.Adapter.IndexOf("PurchaseUnLockWeight", false);
                            model.DatagridColFileds[iWeightIndex].Field = iPurchaseInputAmount;
                        }
                    }
                }
            }
            //重新统计吨数
            iPurchaseLockAmount = 0;
            if (this.viewModel.ListPurchaseLocked != null)
            {
                foreach (var model1 in this.viewModel.ListPurchaseLocked)
                {
                    if (Convert.ToBoolean(viewModel.Adapter.GetField("IsChecked", model1)))
                    {
                        this.iPurchaseLockAmount += Convert.ToDecimal(viewModel.Adapter.GetField("PurchaseUnLockWeight", model1));
                    }
                }
            }
            // The window field, the view model and the text block all end up with the same total.
            viewModel.PurchaseUnLockAmount = iPurchaseLockAmount;
            this.txbPurchaseUnLockAmount.Text = viewModel.PurchaseUnLockAmount.ToString();
        }

        /// <summary>
        /// The sale counterpart of chkPurchaseLocked_Checked: it finds the current sale row,
        /// enables its quantity input and sets its IsChecked field.
        /// </summary>
        private void chkSaleLocked_Checked(object sender, RoutedEventArgs e)
        {
            // If CurrentItem is null the index stays 0; if nothing matches it ends equal to the
            // row count, and ContainerFromIndex then gives no row.
            int iIndex = 0;//行号
            var v = this.dgSaleLocked.CurrentItem;
            if (v != null)
            {
                foreach (var model in this.viewModel.ListSaleLocked)
                {
                    if (Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", model))
                        .Equals(Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", (DatagridViewModel)v))))
                        break;
                    iIndex++;
                }
            }
            if (iIndex > -1)
            {
                DataGridRow row = this.dgSaleLocked.ItemContainerGenerator.ContainerFromIndex(iIndex) as DataGridRow;
                if (row != null)
                {
                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
                    // As on the purchase side, this relies on colSaleUnLockWeight being the last
                    // column of the sale grid.
                    int count = this.dgSaleLocked.Columns.Count - 1;
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(count);
                    if (cell != null)
                    {
                        UIElement cont = cell.Content as UIElement;
                        if (cont != null)
                        {
                            HsNumericUpDown hnud = GetVisualChild<HsNumericUpDown>(cont);
                            hnud.IsEnabled = true;

                            int iIsChecked = viewModel.Adapter.IndexOf("IsChecked", false);
                            viewModel.ListSaleLocked[iIndex].DatagridColFileds[iIsChecked].Field = true;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// The sale counterpart of chkPurchaseLocked_UnChecked: it disables the input, takes its
        /// value off the sale total and zeroes the row's check and quantity fields.
        /// </summary>
        private void chkSaleLocked_UnChecked(object sender, RoutedEventArgs e)
        {
            int iIndex = 0;//行号
            var v = this.dgSaleLocked.CurrentItem;
            if (v != null)
            {
                foreach (var model in this.viewModel.ListSaleLocked)
                {
                    if (Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", model))
                        .Equals(Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", (DatagridViewModel)v))))
                        break;
                    iIndex++;
                }
            }
            if (iIndex > -1)
            {
                DataGridRow row = this.dgSaleLocked.ItemContainerGenerator.ContainerFromIndex(iIndex) as DataGridRow;
                if (row != null)
                {
                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
                    int count = this.dgSaleLocked.Columns.Count - 1;
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(count);
                    if (cell != null)
                    {
                        UIElement cont = cell.Content as UIElement;
                        if (cont != null)
                        {
                            HsNumericUpDown hnud = GetVisualChild<HsNumericUpDown>(cont);
                            hnud.IsEnabled = false;
                            iSaleLockAmount = iSaleLockAmount - Convert.ToDecimal(hnud.Value);
                            hnud.Value = null;

                            int iIsChecked = viewModel.Adapter.IndexOf("IsChecked", false);
                            viewModel.ListSaleLocked[iIndex].DatagridColFileds[iIsChecked].Field = false;
                            // Sale rows keep their quantity under the PurchaseUnLockWeight field,
                            // the same name Confirm_Click reads.
                            int iSaleUnLockWeight = viewModel.Adapter.IndexOf("PurchaseUnLockWeight", false);
                            viewModel.ListSaleLocked[iIndex].DatagridColFileds[iSaleUnLockWeight].Field = 0;
                            viewModel.SaleUnLockAmount = iSaleLockAmount;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The sale counterpart of hnudPurchaseLockWeight_ValueChanged: it caps the entry at the
        /// current row's AvailWeight, stores it and recomputes the sale total over ticked rows.
        /// </summary>
        private void hnudSaleLockWeight_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            decimal iSaleInputAmount = 0;//填入数量 
            FrameworkElement fe = (FrameworkElement)sender;
            if (fe != null)
            {
                HsNumericUpDown hnud = fe as HsNumericUpDown;
                if (hnud.Value != null)
                {
                    // A null, zero or negative value counts as 0.
                    if (hnud.Value > 0)
                    {
                        iSaleInputAmount = Convert.ToDecimal(hnud.Value);
                    }
                }
            }
            decimal iHoldWeight = 0;//合同明细重量
            var v = this.dgSaleLocked.CurrentItem;
            if (v != null)
            {
                foreach (var model in this.viewModel.ListSaleLocked)
                {
                    if (Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", model))
                        .Equals(Convert.ToString(viewModel.Adapter.GetField("HoldNoDetailNo", (DatagridViewModel)v))))
                    {
                        iHoldWeight = Convert.ToDecimal(viewModel.Adapter.GetField("AvailWeight", model));
                        // An entry above AvailWeight triggers a warning and is reset to 0 in both
                        // the row and the control.
                        if (iSaleInputAmount > iHoldWeight)
                        {
                            UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DispCode.SYS_SETTING_ERRORMSG_GROUP, DispCode.SYS_SETTING_EFFECTIVE_WEIGHT_NUMBER_EXIST, enumBizType.Sale));
                            int iWeightIndex = this.viewModel.Adapter.IndexOf("PurchaseUnLockWeight", false);
                            iSaleInputAmount = 0;
                            model.DatagridColFileds[iWeightIndex].Field = iSaleInputAmount;
                            HsNumericUpDown hnudPurchase = fe as HsNumericUpDown;
                            hnudPurchase.Value = 0;
                        }
                        else
                        {

                            int iWeightIndex = this.viewModel.Adapter.IndexOf("PurchaseUnLockWeight", false);
                            model.DatagridColFileds[iWeightIndex].Field = iSaleInputAmount;
                        }
                    }
                }
            }
            //重新统计吨数
            iSaleLockAmount = 0;
            if (this.viewModel.ListSaleLocked != null)
            {
                foreach (var model1 in viewModel.ListSaleLocked)
                {
                    if (Convert.ToBoolean(viewModel.Adapter.GetField("IsChecked", model1)))
                    {
                        this.iSaleLockAmount += Convert.ToDecimal(viewModel.Adapter.GetField("PurchaseUnLockWeight", model1));
                    }
                }
            }
            this.viewModel.SaleUnLockAmount = this.iSaleLockAmount;
            this.txbSaleUnLockAmount.Text = this.viewModel.SaleUnLockAmount.ToString();
        }

        /// <summary>
        /// Searches depth first and returns the first descendant of type T, checking each child
        /// before that child's own descendants and before its later siblings. It returns
        /// default(T), that is null, when none exists.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    // A child that is not a T is searched recursively before the loop moves on to
                    // the next sibling.
                    child = GetVisualChild<T>(v); //递归，继续查找
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// Clears the view model totals and the text blocks when the window closes, so the view
        /// model returned by Current() does not keep this window's amounts.
        /// </summary>
        private void window_Closed(object sender, EventArgs e)
        {
            this.viewModel.PurchaseUnLockAmount = 0;
            this.viewModel.SaleUnLockAmount = 0;
            this.txbPurchaseUnLockAmount.Text = "";
            this.txbSaleUnLockAmount.Text = "";
        }
    }
}
