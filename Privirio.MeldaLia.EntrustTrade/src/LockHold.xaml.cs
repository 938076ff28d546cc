/*
 * Runs the hold-locking panel: picking a grid row or typing a plan code fills the buy
 * (purchaseHoldAmount) or sell (saleHoldAmount) holding and that plan's variety ID. When both plans share a variety, the
 * smaller holding becomes MinimumDecimal and is shown as the lockable amount. Submitting checks
 * the plan codes, the variety match and the amount against MinimumDecimal, asks for confirmation,
 * then calls viewModel.LockHold with the member code and trade date taken from the last selected
 * row. On success it resets the panel and re-runs the grid query with the current filters. All
 * shown text comes from IniOperate display settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using COM.T2;
using COM.XmlOperate;
using COM.Model;
using DB.Database;
using EControl.Util;
using PRIVIRIO.Controls;
using PRIVIRIO.Controls.ContrlOperate;
using HSUCF.WPF.Controls;
using COM;
using Privirio.MeldaLia.Query;

namespace Privirio.MeldaLia.EntrustTrade
{
    public partial class LockHold : UserControl
    {
        #region   字段

        /// <summary>
        /// 持有量ViewModel
        /// </summary>
        private LockHoldViewModel viewModel;

        /// <summary>
        /// 锁定计划会员代码
        /// </summary>
        private string lockMemberCode;

        /// <summary>
        /// 锁定计划交易日期
        /// </summary>
        private string lockTradeDate;

        /// <summary>
        /// 锁定买方计划交易品种ID的值
        /// </summary>
        private string strPurchaseVarietyID;

        /// <summary>
        /// 锁定卖方计划交易品种ID的值
        /// </summary>
        private string strSaleVarietyID;

        /// <summary>
        /// 买方持有量
        /// </summary>
        private decimal purchaseHoldAmount;
        /// <summary>
        /// 卖方持有量
        /// </summary>
        private decimal saleHoldAmount;
        /// <summary>
        /// 最小存储量
        /// </summary>
        private decimal MinimumDecimal;

        #endregion

#region 主方法区

        /// <summary>
        /// 构造函数
        /// </summary>
        public LockHold()
        {
            // The IDs start as empty strings rather than null because later code calls Equals on
            // them. Before any plan is chosen both are empty, so they compare equal.
            lockMemberCode = "";
            lockTradeDate = "";
            strPurchaseVarietyID = "";
            strSaleVarietyID = "";

            // dgHold exists only after InitializeComponent, so the column setup must follow it.
            this.InitializeComponent();
            // Builds dgHold's columns from LockHoldModel's field list, keyed by the HoldQuery
            // function ID.
            FormatterHelper.DisplayDatagrid(dgHold.Columns, LockHoldModel.GetFieldColumn(), T2FunctionID.HoldQuery);
            viewModel = LockHoldViewModel.Current();
            // The grid's ItemsSource binds to ListHold on this view model.
            DataContext = viewModel;
        }
#endregion

        #region 界面区

        /// <summary>
        /// 可锁定按钮点击方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRelation_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in a fixed order: buy plan present, sell plan present, same variety. Only
            // the first failing check is reported.
            if (tbPurchasePlan.Text == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.lockPurchasePlanNO, enumBizType.Trade));
            }
            else
                if (tbSalePlan.Text == "")
                {
                    UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.lockSalePlanNO, enumBizType.Trade));
                }
                else
                    if (strPurchaseVarietyID != strSaleVarietyID)
                    {
                        UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.LockHoldInputNoEqual, enumBizType.Trade));
                    }
                    else
                    {
                        // The detail window gets the shared variety ID and both plan codes. It is
                        // modal and owned by the main window, so this panel waits until it closes.
                        Window wn = new PlanDetailed(strPurchaseVarietyID, tbPurchasePlan.Text, tbSalePlan.Text);
                        wn.Owner = Application.Current.MainWindow; wn.ShowDialog();
                    }
        }

        /// <summary> 清空按钮点击方法 </summary>
        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            // Resets the panel through the view model and zeroes the lockable display. The cached
            // holdings and MinimumDecimal are not touched here.
            viewModel.RefreshPanel();
            txbCanLockAmount.Text = DisplayConst.ZERO;
            numAmount.Value = null;
        }

        /// <summary>
        /// 提交按钮点击方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // The validation chain extends btnRelation_Click's checks with two amount checks. Each
            // failure shows a configured warning and nothing is submitted.
            if (tbPurchasePlan.Text == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.lockPurchasePlanNO, enumBizType.Trade));

            }
            else
                if (tbSalePlan.Text == "")
                {
                    UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.lockSalePlanNO, enumBizType.Trade));

                }
                else
                    if (!strPurchaseVarietyID.Equals(strSaleVarietyID))
                    {
                        UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.LockHoldInputNoEqual, enumBizType.Trade));
                    }
                    else if ((!numAmount.Value.HasValue) ||
                    (numAmount.Value.Value <= (decimal)0))
                    {
                        // Reached when the amount box is empty or holds a value of zero or below.
                        UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.lockAmountZero, enumBizType.Trade));
                    }
                    else
                    if (numAmount.Value.Value > MinimumDecimal)
                    {
                        // MinimumDecimal is the smaller holding from the last lookup. Example: buy
                        // 300 and sell 200 give 200, so entering 250 stops here and 200 goes on.
                        UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.lockAmountEqual, enumBizType.Trade));
                    } 
                else
                    {
                        // The confirmation text puts four parts on separate lines: the lock title,
                        // the buy plan code, the sell plan code and the amount.
                        string warning = IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.LockHold, enumBizType.Trade) + "\n"
                            + IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.BuyPlanNO, enumBizType.Trade)
                            + tbPurchasePlan.Text + "\n"
                            + IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.SellPlanNO, enumBizType.Trade)
                            + tbSalePlan.Text + "\n"
                            + IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.TranNum, enumBizType.Trade)
                            + numAmount.Value;
                        // Choosing Cancel returns before anything is submitted.
                        if (MessageBoxResult.Cancel == UIElementHelper.ShowWarning(warning, MessageBoxButton.OKCancel))
                        {
                            return;
                        }
                        string mes = string.Empty;
                        // The member code and trade date come from the last row picked in dgHold,
                        // whichever side it was. On failure, mes carries the view model's reason.
                        if (viewModel.LockHold(strPurchaseVarietyID, lockMemberCode, lockTradeDate, tbPurchasePlan.Text, tbSalePlan.Text, Convert.ToDecimal(this.numAmount.Value), out mes))
                        {
                            UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.LockHoldCofirm, enumBizType.Trade));
                            // After a successful lock the panel and amount are reset, and the grid
                            // is re-queried with the same filters btnQuery_Click uses, so it shows
                            // the updated holdings.
                            viewModel.RefreshPanel();
                            txbCanLockAmount.Text = DisplayConst.ZERO;
                            numAmount.Value = null;
                            if (cmbHoldBs.Text != "")
                            {
                                // The side combo's display text is mapped to its dictionary key
                                // through the TO_B_S dictionary before querying.
                                viewModel.HoldQuery(TradeKeyValues.GetDictionKey(DictionType.TO_B_S, cmbHoldBs.Text), tbGoodsCode.Text);
                            }
                            else
                            {
                                viewModel.HoldQuery("", tbGoodsCode.Text);
                            }
                        }
                        else
                        {
                            // The failure text is the configured LockHoldOver message plus a line
                            // break. The reason from mes is added only when it is not empty.
                            string strMsg = IniOperate.GetDisplaySetting(DisplaySettingType.LockHoldFlag, InputControl.LockHoldOver, enumBizType.Trade) + DisplayConst.ENTER;
                            if (mes != "")
                            {
                                strMsg = strMsg + mes;
                            }
                            UIElementHelper.ShowWarning(strMsg);
                        }
                    }
        }

        /// <summary>
        /// 查询按钮点击方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // An empty side combo means no side filter, so an empty key is passed along with the
            // code filter.
            if (cmbHoldBs.Text != "")
            {
                viewModel.HoldQuery(TradeKeyValues.GetDictionKey(DictionType.TO_B_S, cmbHoldBs.Text), tbGoodsCode.Text);
            }
            else
            {
                viewModel.HoldQuery("", tbGoodsCode.Text);
            }
        }

        /// <summary>
        /// 清空按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Unlike ClearButton_Click, this calls the view model's RefreshData rather than
            // RefreshPanel.
            viewModel.RefreshData();
        }

        /// <summary>
        /// datagrid列表点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgHold_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem can be null when the selection is cleared or the list reloads, and then
            // nothing changes. Otherwise the member code and trade date are always read from the
            // chosen row, whatever its side.
            if (dgHold.SelectedItem != null)
            {
                // Each new pick resets the entered amount to zero.
                numAmount.Value = Convert.ToDecimal(0.00000);
                // A row whose side field is B fills the buy plan. Setting tbPurchasePlan.Text also
                // raises tbPurchasePlan_TextChanged, which looks the plan up again in ListHold.
                if (Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_BUYORSALE, (DatagridViewModel)this.dgHold.SelectedItem)) == DisplayConst.LETTER_B)
                {
                    //买方持有量
                    tbPurchasePlan.Text = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_BGDEFORMAT, (DatagridViewModel)this.dgHold.SelectedItem));//计划代码
                    // The row's MASTER_PIVOTLINE value is taken as the buy-side holding.
                    purchaseHoldAmount = Convert.ToDecimal(viewModel.Adapter.GetField(BusinessField.MASTER_PIVOTLINE, (DatagridViewModel)this.dgHold.SelectedItem));//持有量余额
                    strPurchaseVarietyID = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_CONDECLARENO, (DatagridViewModel)this.dgHold.SelectedItem));//交易品种ID

                    // A lockable amount is computed only when a sell plan is already entered and
                    // its variety matches. Example: buy 500 and sell 120 give 120.
                    if (tbSalePlan.Text != "" && strPurchaseVarietyID.Equals(strSaleVarietyID))
                    {
                        //持有量余额
                        if (purchaseHoldAmount < saleHoldAmount)
                        {
                            MinimumDecimal = purchaseHoldAmount;
                            txbCanLockAmount.Text = MinimumDecimal.ToString();
                        }
                        else
                        {
                            MinimumDecimal = saleHoldAmount; txbCanLockAmount.Text = MinimumDecimal.ToString();
                        }
                    }
                    else
                    {
                        // Without a matching sell plan, the sell holding and the lockable amount
                        // drop to zero. A sell row must then be picked again to restore them.
                        saleHoldAmount = Convert.ToDecimal(0.00000);
                        MinimumDecimal = Convert.ToDecimal(0.00000);
                        txbCanLockAmount.Text = DisplayConst.ZERO;
                    }
                }
                // This is the mirror of the buy branch for rows whose side field is S. The two
                // branches exclude each other, since the side field cannot equal both letters.
                if (Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_BUYORSALE, (DatagridViewModel)this.dgHold.SelectedItem)) == DisplayConst.LETTER_S)
                {
                    //卖方 持有量
                    tbSalePlan.Text = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_BGDEFORMAT, (DatagridViewModel)this.dgHold.SelectedItem));//计划代码
                    // The sell row's MASTER_PIVOTLINE value becomes saleHoldAmount.
                    saleHoldAmount = Convert.ToDecimal(viewModel.Adapter.GetField(BusinessField.MASTER_PIVOTLINE, (DatagridViewModel)this.dgHold.SelectedItem));//持有量余额
                    strSaleVarietyID = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_CONDECLARENO, (DatagridViewModel)this.dgHold.SelectedItem));//交易品种ID

                    // This needs a buy plan code and a matching variety. Ties go to purchaseHoldAmount,
                    // which equals saleHoldAmount anyway.
                    if (tbPurchasePlan.Text != "" && strPurchaseVarietyID.Equals(strSaleVarietyID))
                    {
                        //持有量余额
                        if (saleHoldAmount < purchaseHoldAmount)
                        {
                            MinimumDecimal = saleHoldAmount;
                            txbCanLockAmount.Text = MinimumDecimal.ToString();
                        }
                        else
                        {
                            MinimumDecimal = purchaseHoldAmount;
                            txbCanLockAmount.Text = MinimumDecimal.ToString();
                        }
                    }
                    else
                    {
                        // With no matching buy plan, the buy holding is zeroed so a stale value
                        // cannot cap a later lock.
                        purchaseHoldAmount = Convert.ToDecimal(0.00000);
                        MinimumDecimal = Convert.ToDecimal(0.00000);
                        txbCanLockAmount.Text = DisplayConst.ZERO;
                    }
                }
                //会员代码
                lockMemberCode = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_BUSINESSCHARACTER, (DatagridViewModel)this.dgHold.SelectedItem));
                //锁定交易日期
                lockTradeDate = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_CATEGORYCODE, (DatagridViewModel)this.dgHold.SelectedItem));
            }
        }

        /// <summary>
        /// 筛选项回车切换响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_EnterKeyDown(object sender, KeyEventArgs e)
        {
            var element = e.OriginalSource as UIElement;

            // Enter is marked handled so the control does not act on it, and focus moves to the
            // next control in tab order.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// 计划代码回车切换响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbPurchasePlan_EnterKeyDown(object sender, KeyEventArgs e)
        {
            var element = e.OriginalSource as UIElement;

            if (e.Key == Key.Return)
            {
                e.Handled = true;
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            // The keyboard wizard runs on every key, not just Enter, when the configured
            // TradeKeyboardKP flag is true. The popup is placed just below the text area, offset
            // by the label's width.
            if (Convert.ToBoolean(XmlGrobal.OrdRansact[OrdStatusInt.TradeKeyboardKP][DisplayConst.OrdernArr]))
            {
                Point p = new Point(tbPurchasePlan.LabelContainerWidth, tbPurchasePlan.Height + 1);
                // KeyBoardPurchaseFunc is called back with the wizard's result.
                TradeOperate.ShowKeyboardWizard(tbPurchasePlan, e.Key, KeyBoardPurchaseFunc, p);
            }
        }

        /// <summary>
        /// 筛选项合同代码回车切换响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbGoodsCode_EnterKeyDown(object sender, KeyEventArgs e)
        {
            var element = e.OriginalSource as UIElement;

            if (e.Key == Key.Return)
            {
                e.Handled = true;
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            if (Convert.ToBoolean(XmlGrobal.OrdRansact[OrdStatusInt.TradeKeyboardKP][DisplayConst.OrdernArr]))
            {
                Point p = new Point(tbGoodsCode.LabelContainerWidth, tbGoodsCode.Height + 1);
                TradeOperate.ShowKeyboardWizard(tbGoodsCode, e.Key, KeyBoardGoodsCodeFunc, p);
            }
        }
  
        /// <summary>
        /// 买额键盘查询回调方法
        /// </summary>
        private void KeyBoardPurchaseFunc(bool val)
        {
            // On a confirmed choice, the current product code in Database.QuoteStock becomes the
            // buy plan code. That change then raises tbPurchasePlan_TextChanged.
            if (val)
            {
                //买方计划代码
                tbPurchasePlan.Text = Database.QuoteStock.ProdCode;
            }
        }

        /// <summary>
        /// 合同键盘查询回调方法
        /// </summary>
        private void KeyBoardGoodsCodeFunc(bool val)
        {
            // On confirmation this fills only the code filter; no query runs until btnQuery is
            // pressed.
            if (val)
            {
                //合同代码
                tbGoodsCode.Text = Database.QuoteStock.ProdCode;
            }
        }

        /// <summary>
        /// 计划代码回车切换响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbSalePlan_EnterKeyDown(object sender, KeyEventArgs e)
        {
            var element = e.OriginalSource as UIElement;

            if (e.Key == Key.Return)
            {
                e.Handled = true;
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            // Same wizard behavior as the buy plan box, with KeyBoardSaleFunc as the callback.
            if (Convert.ToBoolean(XmlGrobal.OrdRansact[OrdStatusInt.TradeKeyboardKP][DisplayConst.OrdernArr]))
            {
                Point p = new Point(tbSalePlan.LabelContainerWidth, tbSalePlan.Height + 1);
                TradeOperate.ShowKeyboardWizard(tbSalePlan, e.Key, KeyBoardSaleFunc, p);
            }
         }

        /// <summary>
        /// 卖方买额键盘查询回调方法
        /// </summary>
        private void KeyBoardSaleFunc(bool val)
        {
            // Filling tbSalePlan here raises tbSalePlan_TextChanged, which looks the code up in
            // ListHold.
            if (val)
            {
                //卖方计划代码
                tbSalePlan.Text = Database.QuoteStock.ProdCode;
            }
        }

        /// <summary>
        /// 计划改变方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbPurchasePlan_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any change to the buy plan code, whether typed, picked in the grid or set by the
            // wizard, resets the amount and searches the loaded holdings for a B row with this
            // plan code.
            if (tbPurchasePlan.Text != "")
            {
                //买方申请锁定量
                numAmount.Value = Convert.ToDecimal(0.00000);
                // ListHold stays null until data has been loaded. With no data, the cached values
                // and the display keep their state.
                if (viewModel.ListHold!=null)
                {
                    foreach (DatagridViewModel dataGridViewModel in viewModel.ListHold)
                    {
                        // Rows of the other side are skipped entirely.
                        if (Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_BUYORSALE, dataGridViewModel)) == DisplayConst.LETTER_B)
                        {
                            if (tbPurchasePlan.Text.Equals(Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_BGDEFORMAT, dataGridViewModel))))
                            {
                                //买方持有量
                                this.purchaseHoldAmount = Convert.ToDecimal(viewModel.Adapter.GetField(BusinessField.MASTER_PIVOTLINE, dataGridViewModel));
                                // The variety ID is read from the MASTER_CONDECLARENO field, the
                                // same field the grid selection uses.
                                this.strPurchaseVarietyID = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_CONDECLARENO, dataGridViewModel));
                                // The lockable minimum is recalculated only when the varieties
                                // match. Otherwise purchaseHoldAmount is updated but the display keeps its
                                // previous value.
                                if (tbPurchasePlan.Text != "" && this.strPurchaseVarietyID.Equals(this.strSaleVarietyID))
                                {
                                    if (purchaseHoldAmount < saleHoldAmount)
                                    {
                                        MinimumDecimal = purchaseHoldAmount;
                                        txbCanLockAmount.Text = MinimumDecimal.ToString();
                                    }
                                    else
                                    {
                                        MinimumDecimal = saleHoldAmount;
                                        txbCanLockAmount.Text = MinimumDecimal.ToString();
                                    }
                                }
                                // A typed plan code takes its row's member code and trade
                                // date, as a grid pick does.
                                lockMemberCode = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_BUSINESSCHARACTER, dataGridViewModel));
                                lockTradeDate = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_CATEGORYCODE, dataGridViewModel));
                                // The scan stops at the first B row whose plan code matches.
                                break;
                            }
                            else
                            {
                                // Every non-matching B row seen before a match zeroes the buy
                                // holding and the display. A later match overwrites them, so zeros
                                // remain only when no row matches.
                                purchaseHoldAmount = Convert.ToDecimal(0.00000);
                                MinimumDecimal = Convert.ToDecimal(0.00000);
                                txbCanLockAmount.Text = DisplayConst.ZERO;
                            }
                        }
                    }
                }
            }
            else
            {
                // Clearing the buy plan shows zero, but purchaseHoldAmount and MinimumDecimal keep their
                // values until the next lookup.
                txbCanLockAmount.Text = DisplayConst.ZERO;
            }
        }

        /// <summary>
        /// 卖方计划改变方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbSalePlan_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This mirrors tbPurchasePlan_TextChanged for the sell side: it resets the amount and
            // searches for an S row with this plan code.
            if (tbSalePlan.Text != "")
            {
                numAmount.Value = Convert.ToDecimal(0.00000);

                if (viewModel.ListHold!=null)
                {
                    foreach (DatagridViewModel dataGridViewModel in viewModel.ListHold)
                    {
                        // Only rows whose side field is S take part in the search.
                        if (Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_BUYORSALE, dataGridViewModel)) == DisplayConst.LETTER_S)
                        {
                            if (tbSalePlan.Text.Equals(Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_BGDEFORMAT, dataGridViewModel))))
                            {
                                //卖方持有量
                                this.saleHoldAmount = Convert.ToDecimal(viewModel.Adapter.GetField(BusinessField.MASTER_PIVOTLINE, dataGridViewModel));
                                this.strSaleVarietyID = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_CONDECLARENO, dataGridViewModel));
                                // Example: sell 80 and buy 80 give 80 via the else branch, since
                                // 80 is not less than 80.
                                if (tbSalePlan.Text != "" && this.strPurchaseVarietyID.Equals(this.strSaleVarietyID))
                                {
                                    if (saleHoldAmount < purchaseHoldAmount)
                                    {
                                        MinimumDecimal = saleHoldAmount;
                                        txbCanLockAmount.Text = MinimumDecimal.ToString();
                                    }
                                    else
                                    {
                                        MinimumDecimal = purchaseHoldAmount;
                                        txbCanLockAmount.Text = MinimumDecimal.ToString();
                                    }
                                }
                                // A typed plan code takes its row's member code and trade
                                // date, as a grid pick does.
                                lockMemberCode = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_BUSINESSCHARACTER, dataGridViewModel));
                                lockTradeDate = Convert.ToString(viewModel.Adapter.GetField(BusinessField.MASTER_CATEGORYCODE, dataGridViewModel));
                                // The first matching S row wins and the rest of the list is not
                                // checked.
                                break;
                            }
                            else
                            {
                                // Like the buy side, non-matching S rows reset the values until a
                                // match is found.
                                saleHoldAmount = Convert.ToDecimal(0.00000);
                                MinimumDecimal = Convert.ToDecimal(0.00000);
                                txbCanLockAmount.Text = DisplayConst.ZERO;
                            }
                        }
                    }
                }
            }
            else
            {
                // An empty sell code shows zero, leaving saleHoldAmount and MinimumDecimal as they were.
                txbCanLockAmount.Text = DisplayConst.ZERO;
            }
        }

#endregion

    }
}
