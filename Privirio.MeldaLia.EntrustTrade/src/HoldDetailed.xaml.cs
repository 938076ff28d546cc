/*
 * Shows position detail rows for one product and trade side, lets the trader tick rows and type a
 * quantity per row, and submits them as a delivery application through the view model. Each row is
 * a DatagridViewModel whose field slots carry meaning by position: 2 holding, 3 and 4 prices, 7
 * trade side, 8 market, 9 detail number (the row's identity), 10 the tick flag and 11 the entered
 * quantity. The checkbox handlers enable or disable the quantity box in the last column. The value
 * handler rebuilds the running total in shiftPositionAmount. The apply button reads the ticked
 * rows and that total, and closing the window clears the view model's query state and the
 * on-screen fields.
 */
using EControl.Util;
using PRIVIRIO.Controls.ContrlOperate;
using DB.Database;
using HSUCF.WPF.Controls;
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using Privirio.MeldaLia.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Privirio.MeldaLia.EntrustTrade;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// HoldDetailed.xaml 的交互逻辑
    /// </summary>
    public partial class HoldDetailed : HsWindow
    {
        /// <summary>
        /// Obtained from HoldDetailedViewModel.Current() and used as DataContext; Window_Closed
        /// clears its GoodsCode, HoldBs and HoldAmount when the window closes.
        /// </summary>
        private HoldDetailedViewModel viewModel;

        /// <summary>
        /// Sum of the slot 11 quantities of ticked rows; rebuilt in full by
        /// NumericUpDown_ValueChanged, reduced by CheckBox_Unchecked, and required to be above zero
        /// before an application is sent.
        /// </summary>
        private decimal shiftPositionAmount = 0;

        /// <summary>
        /// holdBs and marketId are overwritten from slots 7 and 8 of each collected row in
        /// BtnDeliver_Click, so they end up holding the values of the last ticked row.
        /// </summary>
        private string holdBs = "";
        private string marketId = "";
        /// <summary>
        /// Cleared and rebuilt from the ticked rows on every apply click.
        /// </summary>
        private List<ShiftPositionDetailModel> shiftPositionDetailModel = new List<ShiftPositionDetailModel>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public HoldDetailed(string marketId,string holdBs,string goodsCode)
        {
            InitializeComponent();

            // Column order matters: the tick column goes first, the configured columns next, and
            // the quantity column last, because the checkbox handlers find the quantity box at
            // Columns.Count - 1.
            dgHoldDetail.Columns.Add(this.Resources["selectedGrid"] as DataGridTemplateColumn);
            FormatterHelper.DisplayDatagrid(dgHoldDetail.Columns, IniOperate.Main.SystemCode, T2FunctionID.HoldDetailQuery);
            dgHoldDetail.Columns.Add(this.Resources["checkGrid"] as DataGridTemplateColumn);
            this.viewModel = HoldDetailedViewModel.Current();
            this.DataContext = this.viewModel;
            this.viewModel.MarketId = marketId;
            tbGoodsCode.Text = goodsCode;
            this.viewModel.GoodsCode = goodsCode;
            // Maps the incoming side key to its display text; the view model's HoldBs also
            // receives the display text, and the query and apply handlers turn the combo text back
            // into a key with GetDictionKey.
            cmbHoldBs.Text = TradeKeyValues.GetDictionValue(IniOperate.Main.HoldBs, holdBs);
            this.viewModel.HoldBs = TradeKeyValues.GetDictionValue(IniOperate.Main.HoldBs, holdBs);
            this.viewModel.LoadPage();
        }

        //查询
        private void BtnQuery_Click(object sender, RoutedEventArgs e)
        {
            // Both the product code and the side must be filled before querying; each empty field
            // shows its own warning and stops.
            if (tbGoodsCode.Text == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(XmlGrobal.sysName, "MesPositionForm_InputProductCode", enumBizType.Languages));
                return;
            }
            if (cmbHoldBs.Text == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(XmlGrobal.sysName, "HoldBs_NotEmpty", enumBizType.Languages));
                return;
            }
            // Resets the shown total and the view model's amount before new rows load; the query
            // receives the side key, not the display text.
            this.txbHoldAmount.Text = "0";
            this.viewModel.HoldAmount = 0;
            this.viewModel.HoldDetailQuery(TradeKeyValues.GetDictionKey(IniOperate.Main.HoldBs, cmbHoldBs.Text), tbGoodsCode.Text);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Refresh();
        }

        //关闭
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnDeliver_Click(object sender, RoutedEventArgs e)
        {
            shiftPositionDetailModel.Clear();
            // A row is sent only if its tick flag in slot 10 is true and its slot 11 quantity is
            // above zero, so a ticked row left at zero is skipped.
            foreach (DatagridViewModel item in this.viewModel.ListHoldDetail)
            {
                if (Convert.ToBoolean(item.DatagridColFileds[10].Field) && Convert.ToDecimal(item.DatagridColFileds[11].Field) > 0)
                {
                    ShiftPositionDetailModel model = new ShiftPositionDetailModel();
                    model.HoldDetailNo = item.DatagridColFileds[9].Field.ToString();
                    model.HoldAmount = Convert.ToDecimal(item.DatagridColFileds[2].Field);
                    model.DeliveryPrice= Convert.ToDecimal(item.DatagridColFileds[3].Field);
                    model.LastPrice = Convert.ToDecimal(item.DatagridColFileds[4].Field);
                    model.ShiftAmount = Convert.ToDecimal(item.DatagridColFileds[11].Field);
                    shiftPositionDetailModel.Add(model);
                    // Each collected row overwrites these, so with several rows the last one
                    // decides the market and side passed to DeliveryApply.
                    this.marketId = item.DatagridColFileds[8].Field.ToString();
                    this.holdBs = item.DatagridColFileds[7].Field.ToString();
                }
            }

            // Stops with a warning when no row qualified, then separately when the running total
            // is not above zero.
            if (shiftPositionDetailModel.Count <= 0)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(XmlGrobal.sysName, "ShiftPosition_HaveShiftDetail", enumBizType.Languages));
                return;
            }
            if (!(shiftPositionAmount > 0))
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(XmlGrobal.sysName, "ShiftPosition_ShiftNotZero", enumBizType.Languages));
                return;
            }
            // The confirmation lists product code, side text and total; Cancel returns without
            // sending anything.
            if (UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(XmlGrobal.sysName, "Query_Confirm", enumBizType.Languages) + "\n" +
                                            IniOperate.GetDisplaySetting(XmlGrobal.sysName, "ProductCode", enumBizType.Languages) + tbGoodsCode.Text + "\n" +
                                            IniOperate.GetDisplaySetting(XmlGrobal.sysName, "HoldBs", enumBizType.Languages) + cmbHoldBs.Text + "\n" +
                                            IniOperate.GetDisplaySetting(XmlGrobal.sysName, "ShiftQuantity", enumBizType.Languages) + this.shiftPositionAmount.ToString(), MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
            {
                return;
            }
            string message = string.Empty;
            // Passes the market given to the constructor and the market from the last collected
            // row, that row's side and the combo's side key, the running total and the detail
            // list; message receives any failure text.
            if (this.viewModel.DeliveryApply(this.viewModel.MarketId, marketId, this.holdBs, tbGoodsCode.Text, TradeKeyValues.GetDictionKey(IniOperate.Main.HoldBs, cmbHoldBs.Text), this.shiftPositionAmount, shiftPositionDetailModel, out message))
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(XmlGrobal.sysName, "ShiftPosition_Success", enumBizType.Languages));
                this.Close();
            }
            else
            {
                // The failure notice always carries the generic text and appends the returned
                // message only when it is not empty.
                string msg = IniOperate.GetDisplaySetting(XmlGrobal.sysName, "ShiftPosition_Failed", enumBizType.Languages) + "\n";
                if (message != "")
                {
                    msg += message;
                }
                UIElementHelper.ShowWarning(msg);
            }
        }

        //商品代码
        private void TbGoodsCode_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The keyboard wizard runs only when the input-method setting's Enable entry converts
            // to true; it is anchored below the middle of the text box.
            if (Convert.ToBoolean(XmlGrobal.OrdRansact[T2FunctionID.InputMethod]["Enable"]))
            {
                Point point = new Point(tbGoodsCode.Width / 2, tbGoodsCode.Height);
                TradeOperate.ShowKeyboardWizardT(this, tbGoodsCode, e.Key, OnGoodsCodeKeyboardResult, point, 1);
            }
        }

        /// <summary>
        /// Wizard callback; on confirmation the text box takes the product code from
        /// Database.QuoteStock.
        /// </summary>
        private void OnGoodsCodeKeyboardResult(bool confirmed)
        {
            if (confirmed)
            {
                this.tbGoodsCode.Text = Database.QuoteStock.ProdCode;
            }
        }

        private void PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Relies on the grid's CurrentItem being the row whose box was clicked.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Finds that row's index by matching the detail number in slot 9: for items A, B, C
            // with B current, the loop breaks at 1. With no current item the index stays 0; with
            // no match it ends at the list count, where no container exists and nothing happens.
            int currentRow = 0;
            object o = dgHoldDetail.CurrentItem;
            if (o != null)
            {
                foreach (DatagridViewModel item in this.viewModel.ListHoldDetail)
                {
                    if (item.DatagridColFileds[9].Field.Equals(((DatagridViewModel)o).DatagridColFileds[9].Field))
                    {
                        break;
                    }
                    currentRow += 1;
                }
            }
            if (currentRow > -1)
            {
                // ContainerFromIndex gives null for a row without a generated container, such as
                // one scrolled out of a virtualized grid, and then the slot 10 flag is not set.
                DataGridRow row = dgHoldDetail.ItemContainerGenerator.ContainerFromIndex(currentRow) as DataGridRow;
                if (row != null)
                {
                    int index = dgHoldDetail.Columns.Count - 1;
                    // The cell is reached through the row's DataGridCellsPresenter, and the
                    // quantity box is then searched for inside the cell content.
                    DataGridCell cell = (DataGridCell)GetVisualChild<DataGridCellsPresenter>(row).ItemContainerGenerator.ContainerFromIndex(index);
                    if (cell != null)
                    {
                        UIElement content = cell.Content as UIElement;
                        if (content != null)
                        {
                            HsNumericUpDown numericupdown = GetVisualChild<HsNumericUpDown>(content);
                            numericupdown.IsEnabled = true;
                            // Setting slot 10 makes the row count toward the total and the
                            // application.
                            this.viewModel.ListHoldDetail[currentRow].DatagridColFileds[10].Field = true;
                        }
                    }
                }               
            }
        }

        /// <summary>
        /// Locates the row the same way as CheckBox_Checked, then removes its contribution.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            int currentRow = 0;
            object o = dgHoldDetail.CurrentItem;
            if (o != null)
            {
                foreach (DatagridViewModel item in this.viewModel.ListHoldDetail)
                {
                    if (item.DatagridColFileds[9].Field.Equals(((DatagridViewModel)o).DatagridColFileds[9].Field))
                    {
                        break;
                    }
                    currentRow += 1;
                }
            }
            if (currentRow > -1)
            {
                DataGridRow row = dgHoldDetail.ItemContainerGenerator.ContainerFromIndex(currentRow) as DataGridRow;
                if (row != null)
                {
                    int index = dgHoldDetail.Columns.Count - 1;
                    DataGridCell cell = (DataGridCell)GetVisualChild<DataGridCellsPresenter>(row).ItemContainerGenerator.ContainerFromIndex(index);
                    if (cell != null)
                    {
                        UIElement content = cell.Content as UIElement;
                        if (content != null)
                        {
                            HsNumericUpDown nud = GetVisualChild<HsNumericUpDown>(content);
                            nud.IsEnabled = false;
                            // Convert.ToDecimal of a null Value gives 0, so an empty box subtracts
                            // nothing; with a total of 30 and this box at 10 the total becomes 20.
                            shiftPositionAmount -= Convert.ToDecimal(nud.Value);
                            nud.Value = null;
                            // Clearing the flag and the slot 11 quantity keeps the row out of
                            // later totals and the application.
                            this.viewModel.ListHoldDetail[currentRow].DatagridColFileds[10].Field = false;
                            this.viewModel.ListHoldDetail[currentRow].DatagridColFileds[11].Field = 0;
                            this.viewModel.HoldAmount = shiftPositionAmount;
                            this.txbHoldAmount.Text = this.shiftPositionAmount.ToString();
                        }
                    }
                }
            }
        }

        //多层对象树形结构查找方法
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Depth-first search below parent: each child is tested, then its own subtree, and the
            // first match is returned; parent itself is never tested, and null comes back when
            // nothing matches.
            T child = null;
            Int32 children = VisualTreeHelper.GetChildrenCount(parent);
            for (Int32 i = 0; i < children; i++)
            {
                Visual child2 = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = child2 as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(child2);
                }

                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// Checks one row's quantity, then rebuilds the whole total, so the total equals the sum
        /// over ticked rows whatever order edits arrive in.
        /// </summary>
        private void NumericUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            FrameworkElement fe = (FrameworkElement)sender;
            decimal shiftAmount = 0;
            if (fe != null)
            {
                HsNumericUpDown hsnumeric = (HsNumericUpDown)sender;
                // A null, zero or negative value counts as 0.
                if (hsnumeric.Value != null && hsnumeric.Value > 0)
                {
                    shiftAmount = Convert.ToDecimal(hsnumeric.Value);
                }
            }
            decimal amount = 0;
            object o = dgHoldDetail.CurrentItem;
            if (o != null)
            {
                // Every row whose slot 9 matches the current item receives the quantity; the loop
                // does not stop at the first match.
                foreach (DatagridViewModel item in this.viewModel.ListHoldDetail)
                {
                    if (item.DatagridColFileds[9].Field.Equals(((DatagridViewModel)o).DatagridColFileds[9].Field))
                    {
                        amount = Convert.ToDecimal(item.DatagridColFileds[2].Field);
                        item.DatagridColFileds[11].Field = shiftAmount;
                        // A quantity above the row's holding in slot 2 is rejected: with a holding
                        // of 100 and an entry of 150, the warning shows and both the slot and the
                        // box are reset to 0.
                        if (amount < shiftAmount)
                        {
                            UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(XmlGrobal.sysName, "ShiftPosition_ShiftAmountNotGreaterThanHoldAmount", enumBizType.Languages));
                            shiftAmount = 0;
                            item.DatagridColFileds[11].Field = shiftAmount;
                            (sender as HsNumericUpDown).Value = 0;
                        }
                        else
                        {
                            item.DatagridColFileds[11].Field = shiftAmount;
                        }

                    }
                }
            }
            // Recomputes from scratch: ticked rows with 5 and 7 and an unticked row with 9 give a
            // total of 12.
            this.shiftPositionAmount = 0;
            if (this.viewModel.ListHoldDetail != null)
            {
                foreach (DatagridViewModel item in this.viewModel.ListHoldDetail)
                {
                    if (Convert.ToBoolean(item.DatagridColFileds[10].Field))
                    {
                        this.shiftPositionAmount += Convert.ToDecimal(item.DatagridColFileds[11].Field);
                    }
                }
            }
            this.viewModel.HoldAmount = shiftPositionAmount;
            this.txbHoldAmount.Text = this.shiftPositionAmount.ToString();
        }

        /// <summary>
        /// Clears the view model's product, side and amount together with the matching controls and
        /// the shown total.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            this.viewModel.GoodsCode = "";
            this.viewModel.HoldBs = "";
            this.viewModel.HoldAmount = 0;
            tbGoodsCode.Text = "";
            cmbHoldBs.Text = "";
            this.txbHoldAmount.Text = "0";
        }
    }
}
