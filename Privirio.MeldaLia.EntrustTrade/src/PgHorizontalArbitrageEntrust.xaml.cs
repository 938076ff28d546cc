/*
 * Runs a keyboard-driven order-entry window around one HorizontalTradeViewModel, which is both the
 * binding DataContext and the target of every handler. Loading sets the default quantity, calls
 * LoadPage and starts a two-second timer that calls GetEnableAmount, so the available-amount
 * labels stay current. Key handlers on the input panel, the delivery panel and the order button
 * move focus from account to contract, direction, price and quantity. A popup list switches
 * between a typed quantity and an auto quantity. The order button checks the account, price,
 * quantity and limits before confirmation and DoEntrust; Unloaded stops the timer and Closed saves
 * the auto quantity and window position.
 */
using COM.Interface;
using COM.T2.Enumerate;
using DB.Database;
using PRIVIRIO.Controls;
using PRIVIRIO.Controls.ContrlOperate;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.EntrustTrade.Trade;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.VMBase;
using H5SDK.Connection;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Timers;
using COM.XmlOperate;
using System.Text.RegularExpressions;
using COM.Model;
using System.Media;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 横向页面
    /// </summary>
    public partial class PgHorizontalArbitrageEntrust : HsWindow, IHandle<bool>
    {
        /// <summary>
        /// Assigned by the owner. popF3Entrust_Click invokes it directly, so it must be set before
        /// the F3 button can be clicked.
        /// </summary>
        public ShowF3EntrustDelegat showF3Entrust;
        public OpenOrCloseHorizontalEntrustDelegate OpenOrCloseHorizontalEntrust;
        public OpenOrCloseCurEntrustDelegate OpenOrCloseCurEntrust;
        /// <summary>
        /// Created in the constructor before InitializeComponent, so a handler that fires while the
        /// markup loads finds a view model rather than null.
        /// </summary>
        public HorizontalTradeViewModel tradeVM;
        /// <summary>
        /// Holds the order button's normal background. btnEntrust_GotFocus swaps in the mouse-over
        /// brush, and btnEntrust_LostFocus restores this value.
        /// </summary>
        private System.Windows.Media.Brush oldBtnBrush;

        //直接关闭窗口标志 会判断关闭时 关闭弹出页面
        private bool isClose = false;
        /// <summary>
        /// Holds the most recent help window. lblHelp_MouseDown replaces it with a new instance on
        /// every click.
        /// </summary>
        tradeHelp helpPg;
        //绑定价格行情定时器
        Timer timerBindPriceData;

        #region 构造函数
        /// <summary>
        /// The view model is created before the markup is built, and DataContext is set right after
        /// it. Control state, focus callback, combo sources and the message subscription follow,
        /// and each of them needs the named controls to exist.
        /// </summary>
        public PgHorizontalArbitrageEntrust()
        {
            tradeVM = new HorizontalTradeViewModel();
            this.InitializeComponent();
            this.DataContext = tradeVM;

            // Sets AmountSetLock.IsEnabled, which the quantity box's IsEnabled binding reads, from
            // the current IsLock flag before the window is shown.
            setControlLock();

            // Read after InitializeComponent so that it captures the button's styled background
            // and not a default value.
            oldBtnBrush = btnEntrust.Background;

            // Lets the view model return focus to the contract box through SetStockFocus, without
            // holding a reference to the control.
            tradeVM.SetStockFocus = new SetStockFocusDelegate(SetStockFocus);

            //价格批量
            txtPrice.Value = null;

            //set 合约
            setBrandsLevels();
            // Subscribed last, once every control exists, because MsgHandle may move focus as soon
            // as a message arrives.
            UcfContext.EventAggregator.Subscribe(this, null);
        }

        /// <summary>
        /// Reacts only to messages whose source ID is SetStockFocus; the bool payload is not read,
        /// and every other source is ignored.
        /// </summary>
        void IHandle<bool>.MsgHandle(bool value, string srcHandleID)
        {
            if (srcHandleID == "SetStockFocus")
            {
                this.SetStockFocus();
            }
        }
        #endregion

        void setBrandsLevels()
        {
            // If any list access throws, the boxes after it stay unbound and the exception is
            // swallowed, so the window still opens without delivery choices.
            try
            {
                cmbBrand.ItemsSource = SnapShotCaches.Instance.T2BasicDataList.BrandList;
                cmbLevel.ItemsSource = SnapShotCaches.Instance.T2BasicDataList.GradeList;

                cmbDeliveryPlace.ItemsSource = SnapShotCaches.Instance.T2BasicDataList.DeliveryPlaceList;
                cmbWarehouse.ItemsSource = SnapShotCaches.Instance.T2BasicDataList.WarehouseList;
            }
            catch (Exception)
            {
            }
        }

        #region 快捷键命令
        /// <summary>
        /// 委托单查询
        /// </summary>
        public void SetStockFocus()
        {
            // Selecting all the text after focusing means the next keystroke replaces the previous
            // contract code instead of appending to it.
            cmbStockCode.Focus();
            cmbStockCode.SelectAll();
        }

        /// <summary>
        /// 显示F3滚动查询页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void popF3Entrust_Click(object sender, RoutedEventArgs e)
        {
            // Calls whatever the owner assigned. No check for null is made here.
            showF3Entrust();
        }

        /// <summary>
        /// 鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void showF3Entrust_MouseEnter(object sender, MouseEventArgs e)
        {
            // The brushes come from application resources by key. MouseLeave puts back the
            // matching resting pair.
            plyF3Entrust.Fill = (System.Windows.Media.Brush)Application.Current.Resources["3BC3FF-Brush"];
            lblEntrust.Foreground = System.Windows.Media.Brushes.White;
        }
        /// <summary>
        /// 鼠标移出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void showF3Entrust_MouseLeave(object sender, MouseEventArgs e)
        {
            plyF3Entrust.Fill = (System.Windows.Media.Brush)Application.Current.Resources["EBF7FF-Brush"];
            lblEntrust.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["003399-Brush"];
        }
        #endregion

        #region 价格类型和买卖方向选项切换
        //判断投机套利下拉，给买卖方向赋值
        private void cmbPriceType_KeyDown(object sender, KeyEventArgs e)
        {
            //投机
            if (e.Key == Key.D0 || e.Key == Key.NumPad0)
            {
                // The markup attaches this as PreviewKeyDown. Digit 0 on either keyboard selects
                // index 0 and digit 1 selects index 1, and the resulting SelectionChanged sets
                // EntrustBS. The key is not marked handled, so the combo box still receives it.
                cmbPriceType.SelectedIndex = 0;
            }
            //套利
            else if (e.Key == Key.D1 || e.Key == Key.NumPad1)
            {
                cmbPriceType.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// 改变开平属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbCloseType_KeyDown(object sender, KeyEventArgs e)
        {
            //开仓
            if (e.Key == Key.D0 || e.Key == Key.NumPad0)
            {
                // Digits 0, 1 and 2 pick the three open, close and delivery items.
                // cmbCloseType_SelectionChanged then sets EntrustTS, and CloseOrder as well for
                // delivery.
                cmbMakeOrChange.SelectedIndex = 0;
            }
            //平仓
            else if (e.Key == Key.D1 || e.Key == Key.NumPad1)
            {
                cmbMakeOrChange.SelectedIndex = 1;
            }
            //交割
            else if (e.Key == Key.D2 || e.Key == Key.NumPad2)
            {
                cmbMakeOrChange.SelectedIndex = 2;
            }

        }
        #endregion

        #region 事件实现

        /// <summary>
        /// 设置控件操作状态
        /// </summary>
        void setControlLock()
        {
            //权限不允许修改委托数量
            if (tradeVM.AmountSetLock.IsLock)
            {
                // Both branches leave IsLock as it was and set IsEnabled to its opposite. For
                // example, IsLock true gives a disabled quantity box, so only the popup can set
                // the amount.
                tradeVM.AmountSetLock.IsLock = true;
                tradeVM.AmountSetLock.IsEnabled = false;
            }
            else
            {
                tradeVM.AmountSetLock.IsLock = false;
                tradeVM.AmountSetLock.IsEnabled = true;
            }
        }

        /// <summary>
        /// 显示委托数量选择弹出框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnamount_Click(object sender, RoutedEventArgs e)
        {
            // Opening the popup also runs nunTransAmount_ValueChanged, which the markup attaches
            // to the popup's Opened event, so focus moves into the selected row.
            popAmountSet.IsOpen = true;
        }

        /// <summary>
        /// 委托数量选择下拉列表改变后触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstAmountType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also fires when the selection is cleared, and there is then no row
            // to mark.
            if (lstAmountType.SelectedItem == null)
            {
                return;
            }

            // Clears every row first, so that after the code below only the newly selected row is
            // marked and shows its text box through the IsVisble binding.
            foreach (var item in tradeVM.AmountTypes)
            {
                item.IsSelected = false;
                item.IsVisble = System.Windows.Visibility.Collapsed;
            }

            //自由输入才能修改数值
            if (lstAmountType.SelectedIndex == 1)
            {
                // Row 1 locks the quantity box and copies that row's AutoAmout into both
                // AutoAmount and EntrustAmount. For example, a row showing 10 makes the order
                // quantity 10. Row 0 unlocks the quantity box and leaves the amount as it was.
                tradeVM.AmountSetLock.IsLock = true;
                tradeVM.AmountSetLock.IsEnabled = false;
                tradeVM.AutoAmount = (lstAmountType.SelectedItem as AmountSetModel).AutoAmout;
                this.tradeVM.EntrustAmount = tradeVM.AutoAmount;
            }
            else if (lstAmountType.SelectedIndex == 0)
            {
                tradeVM.AmountSetLock.IsLock = false;
                tradeVM.AmountSetLock.IsEnabled = true;
            }

            (lstAmountType.SelectedItem as AmountSetModel).IsSelected = true;
            (lstAmountType.SelectedItem as AmountSetModel).IsVisble = Visibility.Visible;

            // Moves keyboard focus into the editor of the chosen row, either the text box of row 0
            // or the text block of the other rows.
            AmountType_Focus();
        }

        #region 自动数量和按SpotFlush成交量更新
        /// <summary>
        /// 手控取消成交量变化驱动数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void popAmountSet_Closed(object sender, EventArgs e)
        {
            // Closing by any route applies the chosen amount type and then recomputes IsEnabled
            // from IsLock. The selection handler may have changed IsLock while the popup was open.
            setAmount();
            setControlLock();
        }

        private void popAmountSet_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// 回车选择数量类型后取消跳出自动数量显示区域，设置委托数量值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstAmountType_KeyDown(object sender, KeyEventArgs e)
        {
            // Return closes the popup, which runs popAmountSet_Closed to apply the amount, and
            // puts focus back on the quantity box.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                popAmountSet.IsOpen = false;
                nmbAmount.Focus();
            }
            else if (e.Key == Key.Up)
            {
                // With two rows, Up and Down both toggle between index 0 and 1 and wrap around.
                // For example, Up on row 1 selects row 0, and setAmount then resets EntrustAmount
                // to 0. The list is refocused afterwards because setAmount always moves focus to
                // the quantity box.
                if (lstAmountType.SelectedIndex == 1)
                {
                    lstAmountType.SelectedIndex = 0;
                }
                else if (lstAmountType.SelectedIndex == 0)
                {
                    lstAmountType.SelectedIndex = 1;
                }
                setAmount();
                lstAmountType.Focus();
            }
            else if (e.Key == Key.Down)
            {
                if (lstAmountType.SelectedIndex == 0)
                {
                    lstAmountType.SelectedIndex = 1;
                }
                else if (lstAmountType.SelectedIndex == 1)
                {
                    lstAmountType.SelectedIndex = 0;
                }
                setAmount();
                lstAmountType.Focus();
            }
        }

        /// <summary>
        /// 成交量输入框获得焦点时全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nunTransAmount_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// 修改数量类型后重置委托数量值
        /// </summary>
        private void setAmount()
        {
            // Only row 1 takes its row's AutoAmout; with AutoAmout 5 selected, EntrustAmount
            // becomes 5. Any other index, including -1 when nothing is selected, resets it to 0
            // for manual entry.
            if (lstAmountType.SelectedIndex == 1)
            {
                tradeVM.AutoAmount = (lstAmountType.SelectedItem as AmountSetModel).AutoAmout;
                this.tradeVM.EntrustAmount = tradeVM.AutoAmount;
            }
            else
            {
                tradeVM.EntrustAmount = 0;
            }
            // Always ends here, so a caller that wants focus elsewhere must refocus after calling.
            nmbAmount.Focus();
        }
        #endregion

        /// <summary>
        /// 修改成交量值后更新数量类型里的数量值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nunTransAmount_ValueChanged(object sender, EventArgs e)
        {
            // The markup attaches this to the popup's Opened event. It focuses the selected row,
            // then writes the view model's AutoAmount into every row so that each row shows the
            // same current auto quantity.
            AmountType_Focus();
            foreach (var item in tradeVM.AmountTypes)
            {
                item.AutoAmout = tradeVM.AutoAmount;
            }
        }

        /// <summary>
        /// 设置选项的聚焦
        /// </summary>
        private void AmountType_Focus()
        {
            // Focuses the list first, so focus still lands in the popup when no row container
            // exists yet. ContainerFromIndex returns null for index -1 or before the containers
            // are generated, and the method then stops.
            lstAmountType.Focus();
            var item = lstAmountType.ItemContainerGenerator.ContainerFromIndex(lstAmountType.SelectedIndex) as ListBoxItem;
            if (item == null)
            {
                return;
            }

            // Row 0 gets its editable text box focused and fully selected. Any other row focuses
            // its chkAutoAmount text block, which the template marks Focusable.
            if (lstAmountType.SelectedIndex == 0)
            {
                ContentPresenter myContentPresenter = ComHelper.ChildOfType<ContentPresenter>(item);
                if (myContentPresenter == null)
                {
                    return;
                }
                var myDataTemplate = myContentPresenter.ContentTemplate;
                // FindName resolves the name inside the data template's own namescope for this
                // presenter instance, so each row finds its own text box rather than another
                // row's.
                var numberText = myDataTemplate.FindName("nunTransAmount", myContentPresenter) as TextBox;
                if (numberText != null)
                {
                    lstAmountType.Focus();
                    numberText.Focus();
                    numberText.SelectAll();
                }
            }
            else
            {
                ContentPresenter myContentPresenter = ComHelper.ChildOfType<ContentPresenter>(item);
                if (myContentPresenter == null)
                {
                    return;
                }
                var myDataTemplate = myContentPresenter.ContentTemplate;
                var numberText = myDataTemplate.FindName("chkAutoAmount", myContentPresenter) as TextBlock;
                if (numberText != null)
                {
                    numberText.Focus();
                }
            }

        }

        /// <summary>
        /// 数量类型选择数值界面弹出框点击Close时关闭弹出框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises Closed, so popAmountSet_Closed applies the amount type just as
            // pressing Return does.
            popAmountSet.IsOpen = false;
        }

        private void popAmountSet_KeyUp(object sender, KeyEventArgs e)
        {

        }
        #endregion

        #region 焦点跳转
        /// <summary>
        /// 通过回车键选择自动数量改变数量选择后将焦点转到成交量输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstAmountType_GotFocus(object sender, RoutedEventArgs e)
        {
            // The markup also attaches this to the row text box's LostFocus. Leaving the typed
            // amount therefore runs setAmount, which copies the auto amount when row 1 is selected
            // and otherwise resets EntrustAmount to 0, then moves focus to the quantity box.
            setAmount();
        }
        /// <summary>
        /// 按键跳转 回车、上下键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wrppnl_kyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Runs as PreviewKeyDown on the input panel, so it sees keys before the focused
            // control does. Named controls are tested through e.Source, which WPF reports as the
            // templated control, such as the HsNumericUpDown, even when the key came from the text
            // box inside it. OriginalSource is that innermost element.
            IInputElement ie = e.OriginalSource as IInputElement;
            var currentElement = e.OriginalSource as UIElement;
            //回车
            if (e.Key == Key.Return)
            {
                //若列表为展开状态则不跳转
                if ((ie is System.Windows.Controls.ListBoxItem))
                {
                    // Leaving Enter on a list row unhandled lets it tunnel on to
                    // lstAmountType_KeyDown, which closes the popup and applies the amount.
                    e.Handled = false;
                    return;
                }
                //可用数量列表-->委托价格
                if (ie is System.Windows.Controls.ListBox && (ie as System.Windows.Controls.ListBox).Name == "lstAmountType")
                {
                    // Enter on the list itself skips the quantity box and goes straight to the
                    // price, with the price text selected for overwriting.
                    e.Handled = true;
                    this.txtPrice.Focus();
                    this.txtPrice.SelectAll();
                }
                //商品切换焦点
                else if ((e.Source is System.Windows.Controls.ListBox) && ((e.Source as System.Windows.Controls.ListBox).Name == "lstAmountSet"))
                {
                    e.Handled = true;
                    this.popAmountSet.IsOpen = false;//关闭弹出框
                    this.nmbAmount.Focus();//设置焦点
                    this.nmbAmount.SelectAll();//全选
                    return;
                }
                //商品切换焦点
                else if ((e.Source is HSUCF.WPF.Controls.HsNumericUpDown) && ((e.Source as HSUCF.WPF.Controls.HsNumericUpDown).Name == "txtPrice"))
                {
                    e.Handled = true;
                    this.nmbAmount.Focus();//设置焦点
                    this.nmbAmount.SelectAll();//全选
                    return;
                }
                //商品切换焦点
                else if ((e.Source is HSUCF.WPF.Controls.HsNumericUpDown) && ((e.Source as HSUCF.WPF.Controls.HsNumericUpDown).Name == "nmbAmount"))
                {
                    // Moves to the order button only when setAutoAmountInfo accepts the quantity.
                    // If it rejects it, a message has already been shown and focus stays on the
                    // quantity box.
                    e.Handled = true;
                    //判断 nmbAmount 获取不得为空 为0
                    if (this.setAutoAmountInfo())
                    {
                        this.btnEntrust.Focus();
                    }
                }
                //本方导航切换焦点
                else if ((e.Source is HSUCF.WPF.Controls.HsComboBox) && ((e.Source as HSUCF.WPF.Controls.HsComboBox).Name == "cmbCustomer"))
                {
                    // Left unhandled so that cmbCustomer_PreviewKeyDown, which runs after this
                    // ancestor handler, can choose between committing the drop-down choice and
                    // jumping to the contract box.
                    e.Handled = false;
                    return;
                }
                else if ((e.Source is HSUCF.WPF.Controls.HsComboBox) && ((e.Source as HSUCF.WPF.Controls.HsComboBox).Name == "cmbStockCodeFar") && cmbStockCodeFar.IsDropDownOpen)
                {
                    // While the far-contract list is open, Enter is left to the combo box to
                    // commit the highlighted entry.
                    e.Handled = false;
                    return;
                }
                else
                {
                    e.Handled = true;
                    // Every other control treats Enter like Tab and moves to the next element in
                    // tab order.
                    currentElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));//移动焦点到下一个控件
                }
            }
            else if (e.Key == Key.Right)
            {
                //商品切换焦点
                if ((e.Source is HSUCF.WPF.Controls.HsNumericUpDown) && ((e.Source as HSUCF.WPF.Controls.HsNumericUpDown).Name == "txtPrice"))
                {
                    // Right follows the same price-to-quantity-to-button path as Enter. On any
                    // other control it moves to the next element instead of moving the caret.
                    e.Handled = true;
                    this.nmbAmount.Focus();//设置焦点
                    this.nmbAmount.SelectAll();//全选
                    return;
                }
                //商品切换焦点
                else if ((e.Source is HSUCF.WPF.Controls.HsNumericUpDown) && ((e.Source as HSUCF.WPF.Controls.HsNumericUpDown).Name == "nmbAmount"))
                {
                    e.Handled = true;
                    //判断 nmbAmount 获取不得为空 为0
                    if (this.setAutoAmountInfo())
                    {
                        this.btnEntrust.Focus();
                    }
                }
                else
                {
                    e.Handled = true;
                    currentElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));//移动焦点到下一个控件
                }
            }
            else if (e.Key == Key.Down)
            {
                if ((e.Source is HSUCF.WPF.Controls.HsNumericUpDown) && ((e.Source as HSUCF.WPF.Controls.HsNumericUpDown).Name == "nmbAmount"))
                {
                    // Down on the quantity box opens the amount-type popup. The event is marked
                    // handled, so the numeric box does not step its value.
                    e.Handled = true;
                    this.popAmountSet.IsOpen = true;//打开成交量数据信息
                    return;
                }
            }
            else if (e.Key == Key.Left)
            {
                //成交量输入框 回车直接切换到委托价格输入框
                if ((e.Source is HSUCF.WPF.Controls.HsNumericUpDown) && ((e.Source as HSUCF.WPF.Controls.HsNumericUpDown).Name == "nmbAmount"))
                {
                    // Left walks the chain backwards: quantity to price, price to direction, and
                    // contract back to the account box.
                    this.txtPrice.Focus();
                    this.txtPrice.SelectAll();
                    e.Handled = true;
                    return;
                }

                if ((e.Source is HSUCF.WPF.Controls.HsNumericUpDown) && ((e.Source as HSUCF.WPF.Controls.HsNumericUpDown).Name == "txtPrice"))
                {
                    this.cmbPriceType.Focus();
                    e.Handled = true;
                    return;
                }
                //本方所属去切换焦点到客户账号输入框
                else if ((e.Source is HSUCF.WPF.Controls.HsTextBox) && ((e.Source as HSUCF.WPF.Controls.HsTextBox).Name == "cmbStockCode"))
                {
                    this.cmbCustomer.Focus();
                    e.Handled = true;
                    return;
                }
                //客户账号不跳转
                else if ((e.Source is HSUCF.WPF.Controls.HsComboBox) && ((e.Source as HSUCF.WPF.Controls.HsComboBox).Name == "cmbCustomer"))
                {
                    // Left in the account box stays with the combo box for caret movement.
                    e.Handled = false;
                    return;
                }
                else if (!(e.Source is HSUCF.WPF.Controls.HsNumericUpDown))
                {
                    // Numeric boxes not named above fall outside this branch, so they keep Left
                    // for their own caret handling.
                    e.Handled = true;
                    currentElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));//移动焦点到上一个控件
                }
            }
        }

        /// <summary>
        /// 交割 ：按键跳转 回车、上下键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wrpExpd_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Navigation for the delivery panel: Enter and Right move to the next control and Left
            // moves to the previous one. Left from the date picker jumps back to the price box and
            // returns without marking the key handled.
            var currentElement = e.OriginalSource as UIElement;
            //回车
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                currentElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));//移动焦点到下一个控件
            }
            else if (e.Key == Key.Left)
            {
                //交割日期-->委托价格
                if ((e.Source is HSUCF.WPF.Controls.HsDatePicker))
                {
                    this.txtPrice.Focus();
                    this.txtPrice.SelectAll();
                    return;
                }

                e.Handled = true;
                currentElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));//移动焦点到上一个控件
            }
            else if (e.Key == Key.Right)
            {
                e.Handled = true;
                currentElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));//移动焦点到下一个控件
            }
        }
        #endregion

        //私有方法

        #region 委托
        private void btnEntrust_Click(object sender, RoutedEventArgs e)
        {
            //客户账号验证
            if (!checkCustomerCode())
            {
                // Checks run in a fixed order and each failure stops the click: account, contract
                // code, price, quantity, available amount for the open or close type, limit
                // prices, then the confirmation dialog.
                return;
            }

            // Both null and empty count as no contract. Focus goes to the contract box so the code
            // can be typed at once.
            if (tradeVM.StockCode == "" || tradeVM.StockCode == null)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请输入商品代码。", "提示信息",
                                                  MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                                  MessageBoxResult.OK, false);
                this.cmbStockCode.Focus();
                return;
            }
            // checkEntrustPrice shows its own messages. It also copies the box value into
            // EntrustPrice, which the range check further down reads.
            if (!checkEntrustPrice())
            {
                return;
            }

            // EntrustAmount here comes from the two-way binding and from nmbAmount_LostFocus,
            // which runs when the button click takes focus away from the quantity box.
            if (tradeVM.EntrustAmount == 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请输入委托数量。", "提示信息",
                                                  MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                                  MessageBoxResult.OK, false);
                this.nmbAmount.Focus();
                this.nmbAmount.SelectAll();
                return;
            }

            // Example: with a minimum of 5, an amount of 3 stops here, shows the minimum in the
            // message and clears ContractInfo.
            if (tradeVM.EntrustAmount < tradeVM.MinLimitAmount_h)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能小于最小委托量" + tradeVM.MinLimitAmount_h.ToString() + "。", "提示信息",
                                                 MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                                 MessageBoxResult.OK, false);

                this.nmbAmount.Focus();
                this.nmbAmount.SelectAll();
                this.tradeVM.ContractInfo = "";
                return;
            }

            // Open orders (ManualMortise) are capped by EnMarkerAmount. Close and delivery (T0)
            // are capped by the sell-side amount when buying and the buy-side amount when selling.
            // For example, buying 8 to close with EnTransfSellAmount 5 is rejected with 5 in the
            // message.
            if (tradeVM.EntrustTS == ProdMortiseFlag.ManualMortise)
            {
                if (tradeVM.EnMarkerAmount == 0)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "没有有效可用开仓量。", "提示信息",
                                                   MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                                   MessageBoxResult.OK, false);
                    this.nmbAmount.Focus();
                    this.nmbAmount.SelectAll();
                    return;
                }
                if (tradeVM.EntrustAmount > tradeVM.EnMarkerAmount)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "输入量超过最大可用开仓量" + tradeVM.EnMarkerAmount + "，请调整。", "提示信息",
                                                   MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                                   MessageBoxResult.OK, false);
                    this.nmbAmount.Focus();
                    this.nmbAmount.SelectAll();
                    return;
                }

            }
            else if (tradeVM.EntrustTS == ProdMortiseFlag.T0)
            {
                if (tradeVM.EntrustBS == ProdAddSubtractFlag.Add)
                {
                    if (tradeVM.EnTransfSellAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "没有有效可用平仓量。                                             ", "提示信息",
                                                       MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                                       MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();
                        return;
                    }

                    if (tradeVM.EntrustAmount > tradeVM.EnTransfSellAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "输入量超过最大可用平仓量" + tradeVM.EnTransfSellAmount + "，请调整。", "提示信息",
                                                      MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                                      MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();
                        return;
                    }
                }
                else
                {
                    if (tradeVM.EnTransfBuyAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "没有有效可用平仓量。", "提示信息",
                                                       MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                                       MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();
                        return;
                    }

                    if (tradeVM.EntrustAmount > tradeVM.EnTransfBuyAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "输入量超过最大可用平仓量" + tradeVM.EnTransfBuyAmount + "，请调整。", "提示信息",
                                                      MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                                      MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();
                        return;
                    }
                }
            }

            // Equal or inverted limits are reported as an unknown limit price; a pair of zero
            // limits stops here.
            if (tradeVM.DownLimitPrice >= tradeVM.UpperLimitPrice)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "涨停价未知。", "提示信息",
                                                      MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                                      MessageBoxResult.OK, false);
                this.txtPrice.Focus();
                this.tradeVM.ContractInfo = "";
                return;
            }

            //校验批量设置的价格精度是否合法
            if (XmlGrobal.OrdRansact[XmlConst.Node_institution]["DgOff"] == true)
            {
                // The range is inclusive and is checked only when the DgOff setting is true. For
                // example, limits of 100 and 110 accept 100 and 110 but reject 110.5.
                if (tradeVM.EntrustPrice > tradeVM.UpperLimitPrice || tradeVM.EntrustPrice < tradeVM.DownLimitPrice)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "委托价格超出合理价格区域，合理价格为" + tradeVM.DownLimitPrice + "至" + tradeVM.UpperLimitPrice + "！",
                                                     "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                                     MessageBoxResult.OK, false);
                    this.txtPrice.Focus();
                    this.tradeVM.ContractInfo = "";
                    return;
                }
            }

            // A false result ends the click without submitting, and every field keeps its value.
            if (!tradeVM.ShowConfirmInfo("委托"))
            {
                return;
            }

            string errInfo = "";
            string itemNo = "";
            // On success the new item number is sent under SelectEntrust so the order query can
            // show it. On failure the error text from DoEntrust is shown.
            if (tradeVM.DoEntrust(out errInfo, out itemNo))
            {
                nmbAmount.Focus();
                nmbAmount.SelectAll();
                TradeContext.Current.ToID("SelectEntrust", itemNo); //通知委托查询
            }
            else
            {
                HsMessageBox.Show(Application.Current.MainWindow, "提交委托失败，错误原因：" + errInfo, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                nmbAmount.Focus();
                nmbAmount.SelectAll();
            }

            // Runs after both success and failure, so focus finally lands on the contract box even
            // though each branch above focused the quantity box.
            setTradeCon();
            tradeVM.ContractInfo = "";
        }
        /// <summary>
        /// 提交委托或发送消息后重置委托数据
        /// </summary>
        void setTradeCon()
        {
            // The EntrustStatus setting decides whether the price is cleared for the next order.
            // Quantity and contract are kept either way.
            if (XmlGrobal.OrdRansact[XmlConst.Node_institution][XmlConst.Key_EntrustStatus] == true)
            {
                this.txtPrice.Value = null;
            }
            cmbStockCode.Focus();
        }
        #endregion

        private void btnEntrust_GotFocus(object sender, RoutedEventArgs e)
        {
            // The focused button borrows its own mouse-over brush plus a red border, so keyboard
            // users can see that Enter will submit.
            btnEntrust.Background = btnEntrust.BackgroundMouseOverBrush;
            btnEntrust.BorderBrush = Brushes.Red;
            btnEntrust.Foreground =Brushes.White;
        }

        private void btnEntrust_LostFocus(object sender, RoutedEventArgs e)
        {
            btnEntrust.Background = oldBtnBrush;
            btnEntrust.BorderBrush =Brushes.Transparent;
            btnEntrust.Foreground = Brushes.Black;
        }

        /// <summary>
        /// 委托按钮方向键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEntrust_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Right and Down are swallowed so focus cannot leave the button forward. Up and Left
            // go back to the quantity box with its value selected. Other keys, including Enter,
            // reach the button normally.
            if (e.Key == Key.Right || e.Key == Key.Down)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Up || e.Key == Key.Left)
            {
                nmbAmount.Focus();
                nmbAmount.SelectAll();
                e.Handled = true;
            }
        }

        #region 加载委托参数
        /// <summary>
        /// 加载委托参数
        /// </summary>
        void loadNoamlEntrustPara()
        {
            // Starts from the saved AutoAmount setting. Any value that fails conversion to Int16,
            // such as text or 40000, becomes 0. The order quantity starts from the same number.
            int autoAmount = 0;
            try
            {
                autoAmount = Convert.ToInt16(XmlGrobal.OperateSystem["AutoAmount"]);
            }
            catch
            {
                autoAmount = 0;
            }
            tradeVM.AutoAmount = autoAmount;
            tradeVM.EntrustAmount = autoAmount;
        }
        #endregion

        #region 切换页面退出
        /// <summary>
        /// 切换页面退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PgEntrust_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops the refresh timer, so GetEnableAmount is no longer called after the page goes
            // away, and clears the global flag for this window.
            tradeVM.UnLoadPage();
            tradeVM.Focusabled = false;
            if (timerBindPriceData != null)
            {
                timerBindPriceData.Stop();
            }
            GlobalData.IsShowHorizontalArbitageEntrust = false;
        }

        /// <summary>
        /// 关闭窗口时保存自动数量和窗口位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void W_Hor_Entrust_Closed(object sender, EventArgs e)
        {
            // AutoAmount is written back only when the key already exists in the settings. The
            // window's Left and Top are stored in GlobalData.
            if (XmlGrobal.OperateSystem.ContainsKey("AutoAmount"))
            {
                XmlGrobal.OperateSystem["AutoAmount"] = tradeVM.AutoAmount.ToString();
            }
            GlobalData.lastPageType = ProdMortiseFlag.ManualMortise;
            GlobalData.WinLeft = this.Left;
            GlobalData.WinTop = this.Top;
        }
        #endregion

        #region 对象拖动

        /// <summary>
        /// 拖动页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void W_Hor_Entrust_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, which is why the state is checked
            // first.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void titlebar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        #endregion

        #region 页面加载时给日期等赋值
        private void PgEntrust_Loaded(object sender, RoutedEventArgs e)
        {
            // The default quantity is set before LoadPage, and the timer starts only afterwards,
            // so the first GetEnableAmount tick finds a loaded view model.
            LocalData.curHoriPage = HPage.Rejected;

            loadNoamlEntrustPara();
            tradeVM.LoadPage();

            //绑定行情 2S 定时更新
            timerBindPriceSet();
        }
        #endregion

        #region 按键实现
        private void W_Hor_Entrust_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //Esc：关闭窗口
            if (e.Key == Key.Escape)
            {
                // isClose is true only for the duration of the Close call. The owner is activated
                // afterwards so that focus returns to the window that opened this one.
                e.Handled = true;
                isClose = true;
                this.Close();
                isClose = false;

                if (this.Owner != null)
                {
                    this.Owner.Activate();//切换之前窗口
                }
            }
        }

        private void cmbStockCode_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void cmbStockCodeFar_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void cmbExpStockCodes_GotFocus(object sender, RoutedEventArgs e)
        {
            // Finds the inner text box of the far-contract box by its template name. If the
            // template has none, nothing is selected.
            HsTextBox tbx = TreeHelper.FindChild<HsTextBox>(this.cmbStockCodeFar, "tbxContentSymbol");
            if (tbx == null) return;
            tbx.SelectAll();
        }

        private void nmbAmount_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 数量输入框按下键时关闭数量弹出框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nmbAmount_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                popAmountSet.IsOpen = false;
            }
        }
        #endregion

        #region 快捷键设置和开关
        /// <summary>
        /// 下单界面输入合约搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbStockCode_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+E passes through untouched instead of opening the keyboard wizard.
            if ((e.Key == Key.E) && (Keyboard.Modifiers == ModifierKeys.Control))
            {
                return;
            }

            // With the simulated-keyboard setting on, every other key opens the wizard under the
            // box: across by the label width and one pixel below its height. On confirmation the
            // box takes the product code from QuoteStock.
            if (Convert.ToBoolean(XmlGrobal.OrdRansact[XmlConst.Node_institution][XmlConst.Key_IsOpenSimulayionKB]))
            {
                Point pot = new Point(cmbStockCode.LabelContainerWidth, cmbStockCode.Height + 1);
                TradeOperate.ShowKeyboardWizardT(this, cmbStockCode, e.Key, (ok) =>
                {
                    if (ok)
                    {
                        cmbStockCode.Text = DB.Database.Database.QuoteStock.ProdCode;
                    }
                }, pot, 1);
            }
        }
        #endregion

        private void txtprice_DependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #region 刷新行情
        /// <summary>
        /// 刷新合约数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblFresh_MouseEnter(object sender, MouseEventArgs e)
        {
            lblFresh.Foreground = Brushes.Blue;
        }

        private void lblFresh_MouseLeave(object sender, MouseEventArgs e)
        {
            lblFresh.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF52A2D6"));
        }

        /// <summary>
        /// 刷新期转现合约
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblFresh_GotFocus(object sender, RoutedEventArgs e)
        {
            // The markup runs this when the refresh button gets focus or the mouse enters it, so
            // the amounts refresh at once instead of waiting up to two seconds for the timer.
            tradeVM.GetEnableAmount();
        }

        private void btnFresh_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region 帮助
        private void lblHelp_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Each click builds a new help window, and ShowDialog blocks this window until it
            // closes.
            helpPg = new tradeHelp();
            helpPg.ShowDialog();
        }

        private void lblHelp_MouseLeave(object sender, MouseEventArgs e)
        {
            lblHelp.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF52A2D6"));
        }

        private void lblHelp_MouseEnter(object sender, MouseEventArgs e)
        {
            lblHelp.Foreground = Brushes.Blue;
        }
        #endregion

        private void btnHelp_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void btnHelp_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {

        }

        private void W_Hor_Entrust_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        #region 客户账户
        private void cmbCustomer_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 客户账号回车跳转到合约，Esc关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbCustomer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter with the drop-down closed jumps to the contract box. With it open, Enter is
            // left to the combo box to commit the choice.
            if (e.Key == Key.Return)
            {
                if (!cmbCustomer.IsDropDownOpen)
                {
                    SetStockFocus();
                }
            }
            else if (e.Key == Key.Escape)
            {
                // The LostFocus check is detached first so that closing cannot post an
                // invalid-account message while the window goes away.
                cmbCustomer.LostFocus -= cmbCustomer_LostFocus;
                this.Close();
                if (this.Owner != null)
                {
                    this.Owner.Activate();//切换之前窗口
                }
            }
        }

        void cmbCustomer_LostFocus(object sender, RoutedEventArgs e)
        {
            // Empty text is accepted. Validation runs only while focus stays inside this window
            // and only for operator users; other users pass any text here.
            if (cmbCustomer.InnerText == null || cmbCustomer.InnerText.Trim() == "")
            {
                return;
            }
            if (IsKeyboardFocusWithin)
            {
                // A typed account that matches one in ListTradeAccount passes. Otherwise the text
                // must contain nine consecutive digits: 123456789 passes and 12345678 fails.
                Regex reg = new Regex(@"\d{9}");
                if (GlobalData.CurrentUser.IsOperate())
                {
                    bool isFoundAccount = false;
                    foreach (TradeAccountModel item in tradeVM.ListTradeAccount)
                    {
                        if (cmbCustomer.InnerText == item.Account)
                        {
                            isFoundAccount = true;
                            break;
                        }
                    }
                    if (!isFoundAccount)
                    {
                        if (!reg.IsMatch(cmbCustomer.InnerText))
                        {
                            // The message and the refocus are posted at Render priority, so they
                            // run after the current focus change has finished instead of inside
                            // it.
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                                                                                {
                                                                                    HsMessageBox.Show("账号输入无效，请重新输入。");
                                                                                    cmbCustomer.Focus();
                                                                                }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 客户账户验证
        /// </summary>
        /// <returns></returns>
        private bool checkCustomerCode()
        {
            //未输入账号
            if (cmbCustomer.InnerText == null || cmbCustomer.InnerText.Trim() == "")
            {
                // An empty account passes, so the order goes out without one.
                return true;
            }

            //已输入账号二不在下拉框可选项，验证合法性
            Regex reg = new Regex(@"\d{9}");
            // The nine-digit test applies only when the combo box has no items. Once accounts are
            // listed, the text is not checked here.
            if (!cmbCustomer.HasItems)
            {
                if (!reg.IsMatch(cmbCustomer.InnerText))
                {
                    HsMessageBox.Show("账号输入无效，请重新输入。");
                    cmbCustomer.Focus();
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 手输入委托价格、成交量验证

        private void txtPrice_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 数量输入框失去焦点时更新委托数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nmbAmount_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null Value converts to 0, and a conversion that throws is logged and also
                // leaves the amount at 0, which the order button then rejects.
                tradeVM.EntrustAmount = Convert.ToInt32(nmbAmount.Value);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex);
                tradeVM.EntrustAmount = 0;
            }
        }

        /// <summary>
        /// 委托价格输入框失去焦点时，触发自动判断修改委托数量.光标去了数量框
        /// </summary>
        private bool setAutoAmountInfo()
        {
            //对成交量输入验证
            try
            {
                // Applies the same quantity rules as btnEntrust_Click, but only shows a message
                // and returns false, leaving focus in place. True lets Enter or Right move on to
                // the order button. Conversion uses Int32, as nmbAmount_LostFocus does.
                tradeVM.EntrustAmount = Convert.ToInt32(nmbAmount.Value);
            }
            catch
            {
                tradeVM.EntrustAmount = 0;
            }

            if (tradeVM.EntrustAmount == 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请输入委托数量。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                return false;
            }

            if (tradeVM.EntrustAmount < tradeVM.MinLimitAmount_h)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能小于最小委托量" + tradeVM.MinLimitAmount_h.ToString() + "。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                return false;
            }

            // Open orders are limited by EnMarkerAmount. Close and delivery use the sell-side
            // amount when buying and the buy-side amount when selling, matching the check in the
            // click handler.
            if (tradeVM.EntrustTS == ProdMortiseFlag.ManualMortise)
            {
                if (tradeVM.EnMarkerAmount == 0)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "没有有效可用开仓量。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                    return false;
                }
                if (tradeVM.EntrustAmount > tradeVM.EnMarkerAmount)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "输入量超过最大可用开仓量" + tradeVM.EnMarkerAmount + "，请调整。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                    return false;
                }

            }
            else if (tradeVM.EntrustTS == ProdMortiseFlag.T0)
            {
                if (tradeVM.EntrustBS == ProdAddSubtractFlag.Add)
                {
                    if (tradeVM.EnTransfSellAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "没有有效可用平仓量。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        return false;
                    }

                    if (tradeVM.EntrustAmount > tradeVM.EnTransfSellAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "输入量超过最大可用平仓量" + tradeVM.EnTransfSellAmount + "，请调整。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        return false;
                    }
                }
                else
                {
                    if (tradeVM.EnTransfBuyAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "没有有效可用平仓量。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        return false;
                    }

                    if (tradeVM.EntrustAmount > tradeVM.EnTransfBuyAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "输入量超过最大可用平仓量" + tradeVM.EnTransfBuyAmount + "，请调整。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 判断手输入的委托价格是否合法
        /// </summary>
        /// <returns></returns>
        private bool checkEntrustPrice()
        {
            //非空验证
            try
            {
                // An empty box, or a value equal to the control's Minimum, counts as no price. In
                // the Minimum case the box is also cleared, so the next read finds no value.
                if (!txtPrice.Value.HasValue)
                {
                    HsMessageBox.Show(this, "请输入价格。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                    return false;
                }

                if (txtPrice.Value == this.txtPrice.Minimum)
                {
                    txtPrice.Value = null;
                    HsMessageBox.Show(this, "请输入价格。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                    return false;
                }

                // EntrustPrice is updated only when the read succeeds. If anything above throws,
                // the exception is logged and the checks below use the previous EntrustPrice.
                tradeVM.EntrustPrice = Convert.ToDecimal(txtPrice.Value);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex);
            }

            // Only strictly inverted limits fail here. Equal limits pass, and btnEntrust_Click
            // rejects them afterwards with its >= check.
            if (tradeVM.DownLimitPrice > tradeVM.UpperLimitPrice)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "涨停价未知。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                return false;
            }

            //校验委托价是否合法
            if (XmlGrobal.OrdRansact[XmlConst.Node_institution]["DgOff"] == true)//若设置关注价格精度则验证，
            {
                // Inclusive range, checked only when the DgOff setting is true. The message shows
                // both limits so the user can correct the price.
                if (tradeVM.EntrustPrice > tradeVM.UpperLimitPrice || tradeVM.EntrustPrice < tradeVM.DownLimitPrice)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "委托价格超出合理价格区域，合理价格为" + tradeVM.DownLimitPrice + "至" + tradeVM.UpperLimitPrice + "！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 标题中的属性

        #region 将标题类型和显示状态和颜色相关联
        /// <summary>
        /// 价格类型改变时标题显示区域里相应属性也会改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbPriceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 sets EntrustBS to Add and index 1 to Subtract. All amount labels are turned
            // black first, then the pair that limits the next order turns red. For example,
            // selling to close highlights the buy-side labels.
            if (cmbPriceType.SelectedItem == null)
            {
                return;
            }
            setEnQtyLabelState();

            if (cmbPriceType.SelectedIndex == 0)
            {
                tradeVM.EntrustBS = ProdAddSubtractFlag.Add;//委托买卖类型,默认为增仓  
                // Before the window is loaded only the direction is stored and no label is
                // coloured.
                if (this.IsLoaded)
                {
                    if (tradeVM.EntrustTS == ProdMortiseFlag.ManualMortise)
                    {
                        this.lblEnMarkerAmount.Foreground = Brushes.Red;
                        this.lblValueEnMarkerAmount.Foreground = Brushes.Red;
                    }
                    else if (tradeVM.EntrustTS == ProdMortiseFlag.T0)
                    {
                        this.lblEnTransfSellAmount.Foreground = Brushes.Red;
                        this.lblValueEnTransfSellAmount.Foreground = Brushes.Red;
                        this.lblTodayEnTransfSellAmount.Foreground = Brushes.Red;
                        this.lblValueTodayEnTransfSellAmount.Foreground = Brushes.Red;
                    }
                }


            }
            else if (cmbPriceType.SelectedIndex == 1)
            {
                tradeVM.EntrustBS = ProdAddSubtractFlag.Subtract;//委托买卖类型,默认为增仓  

                if (this.IsLoaded)
                {
                    if (tradeVM.EntrustTS == ProdMortiseFlag.ManualMortise)
                    {
                        this.lblEnMarkerAmount.Foreground = Brushes.Red;
                        this.lblValueEnMarkerAmount.Foreground = Brushes.Red;
                    }
                    else if (tradeVM.EntrustTS == ProdMortiseFlag.T0)
                    {
                        this.lblEnTransfBuyAmount.Foreground = Brushes.Red;
                        this.lblValueEnTransfBuyAmount.Foreground = Brushes.Red;
                        this.lblTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                        this.lblValueTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                    }
                }
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// 开平类型改变时标题显示区域里相应属性也会改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbCloseType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //买卖类型
            if (cmbMakeOrChange.SelectedItem == null)
            {
                return;
            }
            // Index 0 means open (ManualMortise); indexes 1 and 2 both mean T0. The labels turned
            // red follow the same rules as the quantity checks in the click handler.
            setEnQtyLabelState();

            //开仓
            if (cmbMakeOrChange.SelectedIndex == 0)
            {
                tradeVM.EntrustTS = ProdMortiseFlag.ManualMortise;
                if (this.IsLoaded)
                {
                    this.lblEnMarkerAmount.Foreground = Brushes.Red;
                    this.lblValueEnMarkerAmount.Foreground = Brushes.Red;
                }
            }
            //平仓
            else if (cmbMakeOrChange.SelectedIndex == 1)
            {
                tradeVM.EntrustTS = ProdMortiseFlag.T0;//开平类型

                if (this.IsLoaded)
                {
                    if (tradeVM.EntrustBS == ProdAddSubtractFlag.Add)
                    {
                        this.lblEnTransfSellAmount.Foreground = Brushes.Red;
                        this.lblValueEnTransfSellAmount.Foreground = Brushes.Red;
                        this.lblTodayEnTransfSellAmount.Foreground = Brushes.Red;
                        this.lblValueTodayEnTransfSellAmount.Foreground = Brushes.Red;
                    }
                    else if (tradeVM.EntrustBS == ProdAddSubtractFlag.Subtract)
                    {
                        this.lblEnTransfBuyAmount.Foreground = Brushes.Red;
                        this.lblValueEnTransfBuyAmount.Foreground = Brushes.Red;
                        this.lblTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                        this.lblValueTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                    }
                }
            }
            //交割
            else if (cmbMakeOrChange.SelectedIndex == 2)
            {
                // Delivery also sets CloseOrder to CloseProd. Because it shares T0 with close, it
                // uses the same quantity limits and label highlighting.
                tradeVM.CloseOrder = CloseOrderFlag.CloseProd;//将交割的标志自动置换
                tradeVM.EntrustTS = ProdMortiseFlag.T0;//开平类型交割T+0

                if (this.IsLoaded)
                {
                    if (tradeVM.EntrustBS == ProdAddSubtractFlag.Add)
                    {
                        this.lblEnTransfSellAmount.Foreground = Brushes.Red;
                        this.lblValueEnTransfSellAmount.Foreground = Brushes.Red;
                        this.lblTodayEnTransfSellAmount.Foreground = Brushes.Red;
                        this.lblValueTodayEnTransfSellAmount.Foreground = Brushes.Red;
                    }
                    else if (tradeVM.EntrustBS == ProdAddSubtractFlag.Subtract)
                    {
                        this.lblEnTransfBuyAmount.Foreground = Brushes.Red;
                        this.lblValueEnTransfBuyAmount.Foreground = Brushes.Red;
                        this.lblTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                        this.lblValueTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                    }
                }
            }
            else
            {
                return;
            }
        }
        #endregion

        #region 保留亮红色失去焦点 重置红色属性
        /// <summary>
        /// 跳转焦点时重置标题显示区域可用属性和颜色
        /// </summary>
        private void setEnQtyLabelState()
        {
            // Turns all ten amount labels black so that only the pair the caller paints afterwards
            // stays red. Before load it does nothing.
            if (!this.IsLoaded)
                return;

            this.lblEnMarkerAmount.Foreground = System.Windows.Media.Brushes.Black;
            this.lblValueEnMarkerAmount.Foreground = System.Windows.Media.Brushes.Black;
            this.lblEnTransfBuyAmount.Foreground = System.Windows.Media.Brushes.Black;
            this.lblValueEnTransfBuyAmount.Foreground = System.Windows.Media.Brushes.Black;
            this.lblEnTransfSellAmount.Foreground = System.Windows.Media.Brushes.Black;
            this.lblValueEnTransfSellAmount.Foreground = System.Windows.Media.Brushes.Black;
            this.lblTodayEnTransfBuyAmount.Foreground = System.Windows.Media.Brushes.Black;
            this.lblValueTodayEnTransfBuyAmount.Foreground = System.Windows.Media.Brushes.Black;
            this.lblTodayEnTransfSellAmount.Foreground = System.Windows.Media.Brushes.Black;
            this.lblValueTodayEnTransfSellAmount.Foreground = System.Windows.Media.Brushes.Black;
        }
        #endregion

        #endregion

        #region 定时绑定行情价格

        /// <summary>
        /// 定时取行情价格回显实时价格
        /// </summary>
        void timerBindPriceSet()
        {
            // The timer is created once and reused on later loads. System.Timers.Timer raises
            // Elapsed on a thread-pool thread, not the UI thread.
            if (timerBindPriceData == null)
            {
                timerBindPriceData = new Timer();
            }
            //2秒
            timerBindPriceData.Interval = 2000;
            // The interval is in milliseconds, so 2000 gives one tick every two seconds until
            // PgEntrust_Unloaded stops it.
            timerBindPriceData.Elapsed += new ElapsedEventHandler(timer_Tick);
            timerBindPriceData.Start();
        }

        /// <summary>
        /// 定时取行情数据回显，并处理可下单数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timer_Tick(object sender, ElapsedEventArgs e)
        {
            // Asks the view model to refresh the available amounts on every tick. The elapsed
            // arguments are not used.
            tradeVM.GetEnableAmount();
        }

        #endregion

        #region 价格批量增减 Up Down  1 4 3 5 
        private void txtprice_valueChange(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
        }

        #endregion
   }
}
