/*
 * Drives an order-entry panel whose key handling walks the cursor from customer through stock
 * code, open/close choice, price and amount to the entrust button, while two popups choose the
 * price type and the amount presets. All state lives in one HorizontalTradeViewModel set as
 * DataContext, so bindings, lock buttons, checks and submission read and write the same fields.
 * Enter in the price box runs ckDPrice and Enter in the amount box runs ckDecode;
 * btnDoEntrust_Click repeats every check in a fixed order before asking for confirmation and
 * calling DoEntrust. Lock flags and amount presets are written back to XmlGrobal when the panel
 * unloads.
 */
namespace Privirio.MeldaLia.EntrustTrade
{
    using COM.Interface;
    using COM.Layout;
    using COM.Model;
    using COM.XmlOperate;
    using DB.Database;
    using PRIVIRIO.Controls.ContrlOperate;
    using PRIVIRIO.Controls.Dialog.View;
    using Privirio.MeldaLia.AutoReq;
    using Privirio.MeldaLia.Common;
    using Privirio.MeldaLia.Query;
    using H5SDK.Connection;
    using HSUCF.WPF.Controls;
    using HSUCF.WPF.Core;
    using System;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    public partial class UcComEntrust : System.Windows.Controls.UserControl, IHandle<bool>
    {
        /// <summary>
        /// Resting colour of btnDoEntrust, captured in the constructor before any focus highlight;
        /// the focus handlers of both action buttons and both entrust outcomes put it back.
        /// </summary>
        public Brush backgroundBrush;
        /// <summary>
        /// The one view model behind the bindings; handlers read prices, limits, amounts and lock
        /// flags from it, and only ckEPrice and setDefaultFocus go through txtPrice or txtAmount
        /// directly.
        /// </summary>
        private HorizontalTradeViewModel horizontalTradeViewModel;
        private bool isFirst;
        private string amountNumberText;

        public UcComEntrust()
        {
            this.horizontalTradeViewModel = new HorizontalTradeViewModel();
            this.isFirst = true;
            // The named controls exist only after this call, so DataContext, backgroundBrush and
            // the focus calls below must come after it.
            this.InitializeComponent();
            base.DataContext = this.horizontalTradeViewModel;
            // Both view model set-up calls run before the defaults below, so the RivalPrice type,
            // EntrustTS "0" and the zeroed prices assigned afterwards override anything they set.
            this.horizontalTradeViewModel.F3EntrustIniSet();
            this.horizontalTradeViewModel.iniUserSet();
            // Read before any focus handler recolours the button, so this is the colour later
            // restored.
            this.backgroundBrush = this.btnDoEntrust.Background;
            // The parameterless overload only paints the four lock buttons from their IsLock
            // flags; it changes no amount.
            this.CheckAutoAmount();
            this.horizontalTradeViewModel.PriceType = EnumPriceType.RivalPrice;
            this.horizontalTradeViewModel.IsShowTip = false;
            this.horizontalTradeViewModel.EntrustTS = "0";
            this.horizontalTradeViewModel.BuyPrice = decimal.Zero;
            this.horizontalTradeViewModel.SellPrice = decimal.Zero;
            this.horizontalTradeViewModel.EntrustPrice = decimal.Zero;
            // Picks a first input now; UcComEntrust_Loaded picks again after LoadPage has run.
            this.FocusFristCanInput();
            this.SetButtonArea();
            // Lets the view model send the cursor back to the stock code through SetStockFocus.
            this.horizontalTradeViewModel.SetStockFocus = new SetStockFocusDelegate(this.SetStockFocus);
            // After subscribing, bool messages from the aggregator reach MsgHandle below.
            UcfContext.EventAggregator.Subscribe(this, null);
        }

        /// <summary>
        /// Only the source id is tested; the bool payload is ignored and any other id does nothing.
        /// </summary>
        void IHandle<bool>.MsgHandle(bool value, string srcHandleID)
        {
            if (srcHandleID == "SetTradeViewStock")
            {
                SetStockFocus();
            }
        }

        /// <summary>
        /// Resets the price type to RivalPrice and recomputes the current price for StockCode
        /// before moving the cursor, so every return to the stock code starts from the rival price.
        /// Focus goes to the stock code when it is enabled, otherwise straight to the price box,
        /// and both select their text so typing replaces it.
        /// </summary>
        public void SetStockFocus()
        {
            UcfContext.LogInfo("设置光标位置！", null);
            this.horizontalTradeViewModel.PriceType = EnumPriceType.RivalPrice;
            this.horizontalTradeViewModel.setCurPriceByType(this.horizontalTradeViewModel.StockCode);
            if (this.cmbStockCode.IsEnabled)
            {
                this.cmbStockCode.Focus();
                this.cmbStockCode.SelectAll();
            }
            else
            {
                this.txtPrice.Focus();
                this.txtPrice.SelectAll();
            }
        }

        /// <summary>
        /// PreviewKeyDown tunnels, so this grid handler sees each key before the focused control
        /// does and can take over Enter, Up and Down. Setting Handled to true keeps the key from
        /// the control's own key handlers; leaving it false passes the key on unchanged.
        /// </summary>
        private void GridTrade_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            UIElement itemFocused = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                // Enter is left alone for the price-type button, list items, the automatic-amount
                // box and the price-type list, so the popup and list key handlers receive it.
                if ((itemFocused is HsButton && ((HsButton)itemFocused).Name == "btnPriceType") ||
                    itemFocused is ListBoxItem ||
                    (itemFocused is TextBox && ((TextBox)itemFocused).Name == "txtAutoAmount"))
                {
                    e.Handled = false;
                    return;
                }
                if (itemFocused is ListBox && ((ListBox)itemFocused).Name == "lstPriceType")
                {
                    e.Handled = false;
                    return;
                }
                if (itemFocused is TextBox)
                {
                    string name = ((TextBox)itemFocused).Name;
                    // Enter in the four preset boxes must reach UcComEntrust_PreviewKeyDown on
                    // pnltxt, which closes the amount popup.
                    if (name == "txtNum1" || name == "txtNum2" || name == "txtNum3" || name == "txtNum4")
                    {
                        e.Handled = false;
                        return;
                    }
                }
                // Enter on the entrust button is passed on so BtnDoEntrust_KeyDown can submit.
                if (itemFocused is HsButton && ((HsButton)itemFocused).Name == "btnDoEntrust")
                {
                    e.Handled = false;
                    return;
                }
                // These branches test e.Source rather than the focused element, so they match the
                // named composite controls. Enter in the amount box runs ckDecode and moves on to
                // the entrust button only when every amount rule passes; on failure ckDecode has
                // already shown its message and refocused the amount.
                if (e.Source is HsNumericUpDown && ((HsNumericUpDown)e.Source).Name == "txtAmount")
                {
                    e.Handled = true;
                    if (this.ckDecode())
                    {
                        this.btnDoEntrust.Focus();
                    }
                }
                else if (e.Source is HsNumericUpDown && ((HsNumericUpDown)e.Source).Name == "txtPrice")
                {
                    // Enter in the price box runs ckDPrice, which returns false at once and shows
                    // its message later through the dispatcher, so the cursor stays in the price
                    // box on any failure.
                    e.Handled = true;
                    if (this.ckDPrice())
                    {
                        this.txtAmount.Focus();
                    }
                }
                else
                {
                    // The customer combo keeps Enter so CmbCustomer_PreviewKeyDown can move on
                    // once its drop-down is closed.
                    if (e.Source is HsComboBox && ((HsComboBox)e.Source).Name == "cmbCustomer")
                    {
                        e.Handled = false;
                        return;
                    }
                    // Enter in the super-price up and down boxes is passed to them unchanged.
                    if (itemFocused is TextBox &&
                        (((TextBox)itemFocused).Name == "txtA" || ((TextBox)itemFocused).Name == "txtB"))
                    {
                        e.Handled = false;
                        return;
                    }
                    // The stock code and the open/close combo jump by hand, so the order stays
                    // stock code, open/close, price regardless of what tab order MoveFocus would
                    // pick.
                    if (e.Source is HsTextBox && ((HsTextBox)e.Source).Name == "cmbStockCode")
                    {
                        e.Handled = true;
                        this.cmbMakeOrChange.Focus();
                        return;
                    }
                    if (e.Source is HsComboBox && ((HsComboBox)e.Source).Name == "cmbMakeOrChange")
                    {
                        e.Handled = true;
                        this.txtPrice.Focus();
                        this.txtPrice.SelectAll();
                        return;
                    }
                    // Every other element falls back to the next element in tab order.
                    e.Handled = true;
                    itemFocused.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            else if (e.Key == Key.Up)
            {
                // Up walks the entry order backwards: stock code to customer, open/close to stock
                // code through SetStockFocus, which also resets the price type, or to the customer
                // when the stock code is disabled, and the entrust button back to the amount with
                // its text selected.
                if (e.Source is HsTextBox)
                {
                    if (((HsTextBox)e.Source).Name == "cmbStockCode")
                    {
                        FocusCustomerCode();
                        e.Handled = true;
                    }
                }
                else if (e.Source is HsComboBox)
                {
                    if (((HsComboBox)e.Source).Name == "cmbMakeOrChange")
                    {
                        e.Handled = true;
                        if (this.cmbStockCode.IsEnabled)
                        {
                            SetStockFocus();
                        }
                        else if (this.cmbCustomer.IsEnabled)
                        {
                            this.cmbCustomer.Focus();
                        }
                    }
                }
                else if (e.Source is HsButton)
                {
                    if (((HsButton)e.Source).Name == "btnDoEntrust")
                    {
                        this.txtAmount.Focus();
                        this.txtAmount.SelectAll();
                        e.Handled = true;
                    }
                }
            }
            else if (e.Key == Key.Down)
            {
                // Down walks forwards: customer to stock code, or to open/close when the stock
                // code is disabled, then open/close to price. Up and Down inside the price and
                // amount boxes are left to their own preview handlers.
                if (e.Source is HsComboBox)
                {
                    HsComboBox comboBox = (HsComboBox)e.Source;
                    if (comboBox.Name == "cmbCustomer")
                    {
                        e.Handled = true;
                        if (this.cmbStockCode.IsEnabled)
                        {
                            SetStockFocus();
                        }
                        else
                        {
                            this.cmbMakeOrChange.Focus();
                        }
                    }
                    else if (comboBox.Name == "cmbMakeOrChange")
                    {
                        e.Handled = true;
                        this.txtPrice.Focus();
                        this.txtPrice.SelectAll();
                    }
                }
                else if (e.Source is HsTextBox)
                {
                    if (((HsTextBox)e.Source).Name == "cmbStockCode")
                    {
                        e.Handled = true;
                        this.cmbMakeOrChange.Focus();
                    }
                }
            }
        }

        private void btnAmountSet_Click(object sender, RoutedEventArgs e)
        {
            this.popAmountSet.IsOpen = true;
        }

        /// <summary>
        /// Flags only the chosen entry as selected. Index 0 is the automatic amount: choosing it
        /// unlocks AmountSetLock and copies the entry's AutoAmout into both EntrustAmount and
        /// AutoAmount. Focus then moves from the entry's txtAmount text block to the next focusable
        /// element of that row. A null selection, an ungenerated container or a missing presenter
        /// ends the method early without moving focus.
        /// </summary>
        private void LstAmountType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.lstAmountType.SelectedItem == null)
            {
                return;
            }
            foreach (AmountSetModel asm in this.horizontalTradeViewModel.AmountTypes)
            {
                asm.IsSelected = false;
            }
            ((AmountSetModel)this.lstAmountType.SelectedItem).IsSelected = true;

            //更新选择的委托数量
            if (this.lstAmountType.SelectedIndex == 0)
            {
                this.horizontalTradeViewModel.AmountSetLock.IsEnabled = true;
                this.horizontalTradeViewModel.AmountSetLock.IsLock = false;
                this.horizontalTradeViewModel.EntrustAmount =
                    ((AmountSetModel) this.lstAmountType.SelectedItem).AutoAmout;
                this.horizontalTradeViewModel.AutoAmount = this.horizontalTradeViewModel.EntrustAmount;
            }

            // The container is null while the list has not generated the item yet, for example
            // before the popup has rendered, so the focus move is skipped then.
            ListBoxItem item = this.lstAmountType.ItemContainerGenerator.ContainerFromIndex(this.lstAmountType.SelectedIndex) as ListBoxItem;
            if (item == null)
            {
                return;
            }
            ContentPresenter itemTextBlock = ComHelper.ChildOfType<ContentPresenter>(item);
            if (itemTextBlock == null)
            {
                return;
            }
            // The template's txtAmount is looked up by name inside this item's presenter; it is
            // not the panel's txtAmount box.
            TextBlock amount = itemTextBlock.ContentTemplate.FindName("txtAmount", itemTextBlock) as TextBlock;
            if (amount != null)
            {
                amount.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// 委托价格发生变化需要处理的动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LstPriceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.lstPriceType.SelectedItem == null)
            {
                return;
            }

            // Clearing every IsSelected first keeps exactly one price type flagged.
            foreach (PriceTypeModel t in this.horizontalTradeViewModel.PriceTypes)
            {
                t.IsSelected = false;
            }
            ((PriceTypeModel)this.lstPriceType.SelectedItem).IsSelected = true;
            // Setting PriceType and then calling setCurPriceByType recomputes the current price
            // for that type and StockCode, so each selection, including arrow-key browsing,
            // updates the price at once.
            this.horizontalTradeViewModel.PriceType = ((PriceTypeModel)this.lstPriceType.SelectedItem).TypeID;
            this.horizontalTradeViewModel.setCurPriceByType(this.horizontalTradeViewModel.StockCode);

            // For SuperPrice the item's UpPrice and DownPrice are copied into the view model, then
            // focus moves into the item's txtA box so the up value can be edited in place.
            if (this.horizontalTradeViewModel.PriceType == EnumPriceType.SuperPrice)
            {
                this.horizontalTradeViewModel.UpPrice =
                    ((PriceTypeModel)this.lstPriceType.SelectedItem).UpPrice;
                this.horizontalTradeViewModel.DownPrice =
                    ((PriceTypeModel)this.lstPriceType.SelectedItem).DownPrice;
                SuperPriceAction();
            }
        }

        /// <summary>
        /// 超价选中需要作的动作
        /// </summary>
        private void SuperPriceAction()
        {
            // Walks from the selected item's container to its ContentPresenter and finds txtA by
            // name in the item template; any missing link leaves focus where it is.
            ListBoxItem item =
                this.lstPriceType.ItemContainerGenerator.ContainerFromIndex(this.lstPriceType.SelectedIndex) as
                    ListBoxItem;
            if (item != null)
            {
                ContentPresenter itemTextBlock = ComHelper.ChildOfType<ContentPresenter>(item);
                if (itemTextBlock != null)
                {
                    TextBox txt = itemTextBlock.ContentTemplate.FindName("txtA", itemTextBlock) as TextBox;
                    if (txt != null)
                    {
                        txt.Focus();
                    }
                }
            }
        }

        private void btnPriceType_Click(object sender, RoutedEventArgs e)
        {
            // Focusing the list right after opening lets LstPriceType_PreviewKeyDown take Up, Down
            // and Enter at once.
            this.popPriceTypeSet.IsOpen = true;
            this.lstPriceType.Focus();
        }

        private void TxtAmount_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void TxtAmountNum_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void btnCustomerLock_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the customer lock: locked disables the customer box and shows
            // nLockImageButtonBackground, unlocked enables it and shows LockImageButtonBackground.
            // IsEnabled is always set opposite to IsLock, the same pairing CheckCustomerLock
            // reapplies.
            if (this.horizontalTradeViewModel.CustomerLock.IsLock)
            {
                this.horizontalTradeViewModel.CustomerLock.IsLock = false;
                this.horizontalTradeViewModel.CustomerLock.IsEnabled = true;
                this.btnCustomerLock.Background = (Brush)System.Windows.Application.Current.Resources["LockImageButtonBackground"];
            }
            else
            {
                this.horizontalTradeViewModel.CustomerLock.IsLock = true;
                this.horizontalTradeViewModel.CustomerLock.IsEnabled = false;
                this.btnCustomerLock.Background = (Brush)System.Windows.Application.Current.Resources["nLockImageButtonBackground"];
            }
        }

        private void CheckCustomerLock()
        {
            // Re-derives IsEnabled and the button brush from the current IsLock without toggling
            // it; btnAmountSetOk_Click calls this after the amount popup closes.
            if (this.horizontalTradeViewModel.CustomerLock.IsLock)
            {
                this.horizontalTradeViewModel.CustomerLock.IsEnabled = false;
                this.btnCustomerLock.Background = (Brush)System.Windows.Application.Current.Resources["nLockImageButtonBackground"];
            }
            else
            {
                this.horizontalTradeViewModel.CustomerLock.IsEnabled = true;
                this.btnCustomerLock.Background = (Brush)System.Windows.Application.Current.Resources["LockImageButtonBackground"];
            }
        }

        private void CheckStockCodeLock_OnClick(object sender, RoutedEventArgs e)
        {
            // Same toggle as the customer lock, applied to the stock code lock and its button.
            if (this.horizontalTradeViewModel.StockCodeLock.IsLock)
            {
                this.horizontalTradeViewModel.StockCodeLock.IsLock = false;
                this.horizontalTradeViewModel.StockCodeLock.IsEnabled = true;
                this.btnStockCodeLock.Background = (Brush)System.Windows.Application.Current.Resources["LockImageButtonBackground"];
            }
            else
            {
                this.horizontalTradeViewModel.StockCodeLock.IsLock = true;
                this.horizontalTradeViewModel.StockCodeLock.IsEnabled = false;
                this.btnStockCodeLock.Background = (Brush)System.Windows.Application.Current.Resources["nLockImageButtonBackground"];
            }
        }

        private void btnPriceTypeLock_Click(object sender, RoutedEventArgs e)
        {
            // The price-type lock toggles only while the price box is not visible; with txtPrice
            // shown a click does nothing.
            if (this.txtPrice.Visibility == Visibility.Visible)
            {
                return;
            }

            if (horizontalTradeViewModel.PriceTypeLock.IsLock)
            {
                horizontalTradeViewModel.PriceTypeLock.IsLock = false;
                horizontalTradeViewModel.PriceTypeLock.IsEnabled = true;
                btnPriceTypeLock.Background = (Brush) System.Windows.Application.Current.Resources["LockImageButtonBackground"];
            }
            else
            {
                horizontalTradeViewModel.PriceTypeLock.IsLock = true;
                horizontalTradeViewModel.PriceTypeLock.IsEnabled = false;
                btnPriceTypeLock.Background = (Brush) System.Windows.Application.Current.Resources["nLockImageButtonBackground"];
            }
        }

        /// <summary>
        /// 切换窗体显示状态时需处理的动作
        /// </summary>
        private void CheckAutoAmount()
        {
            // Paints each of the four lock buttons from its lock's IsLock flag,
            // nLockImageButtonBackground when locked and LockImageButtonBackground when not.
            // Unlike the click handlers it leaves every IsEnabled flag as it is.
            if (!horizontalTradeViewModel.CustomerLock.IsLock)
            {
                btnCustomerLock.Background = (Brush) System.Windows.Application.Current.Resources["LockImageButtonBackground"];
            }
            else
            {
                btnCustomerLock.Background = (Brush) System.Windows.Application.Current.Resources["nLockImageButtonBackground"];
            }
            if (!horizontalTradeViewModel.StockCodeLock.IsLock)
            {
                btnStockCodeLock.Background = (Brush) System.Windows.Application.Current.Resources["LockImageButtonBackground"];
            }
            else
            {
                btnStockCodeLock.Background = (Brush) System.Windows.Application.Current.Resources["nLockImageButtonBackground"];
            }
            if (!horizontalTradeViewModel.PriceTypeLock.IsLock)
            {
                btnPriceTypeLock.Background = (Brush) System.Windows.Application.Current.Resources["LockImageButtonBackground"];
            }
            else
            {
                btnPriceTypeLock.Background = (Brush) System.Windows.Application.Current.Resources["nLockImageButtonBackground"];
            }
            if (!horizontalTradeViewModel.AmountSetLock.IsLock)
            {
                btnAmountSet.Background = (Brush) System.Windows.Application.Current.Resources["LockImageButtonBackground"];
            }
            else
            {
                btnAmountSet.Background = (Brush) System.Windows.Application.Current.Resources["nLockImageButtonBackground"];
            }
        }

        /// <summary>
        /// 超价的最大值选择变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtMaxSuperPrice_LostFocus(object sender, RoutedEventArgs e)
        {
            // Starts from the current UpPrice so a failed conversion of the box text keeps it; the
            // finally block writes back whichever value survived, so UpPrice is reassigned on
            // every exit.
            decimal maxSP = this.horizontalTradeViewModel.UpPrice;
            try
            {
                maxSP = Convert.ToDecimal(((TextBox)sender).Text);
            }
            catch
            {
                maxSP = horizontalTradeViewModel.UpPrice;
            }
            finally
            {
                this.horizontalTradeViewModel.UpPrice = maxSP;
            }
        }

        /// <summary>
        /// 超当的最小值发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtMinSuperPrice_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same pattern for DownPrice: a failed conversion keeps the current value and the
            // finally block writes it back.
            decimal minSp = this.horizontalTradeViewModel.DownPrice;
            try
            {
                minSp = Convert.ToDecimal(((TextBox)sender).Text);
            }
            catch
            {
                minSp = horizontalTradeViewModel.DownPrice;
            }
            finally
            {
                this.horizontalTradeViewModel.DownPrice = minSp;
            }
        }

        private void LstPriceType_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter closes the popup and returns to the price box. Up and Down move the selection
            // one step and stop at the ends, so with five types Down at index 4 stays at 4. Each
            // move fires LstPriceType_SelectionChanged, which applies the new type immediately.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                popPriceTypeSet.IsOpen = false;
                txtPrice.Focus();
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                if (lstPriceType.SelectedIndex + 1 < lstPriceType.Items.Count)
                {
                    lstPriceType.SelectedIndex++;
                }
            }
            else if (e.Key == Key.Up)
            {
                e.Handled = true;
                if (lstPriceType.SelectedIndex - 1 >= 0)
                {
                    lstPriceType.SelectedIndex--;
                }
            }
        }

        private void TxtMaxSuperPrice_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void TxtMinSuperPrice_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// 获取委托数量对应的值
        /// </summary>
        /// <param name="a">委托数值列中的第a个值</param>
        private void SetAmountNumber(int a)
        {
            // Converts the text of the preset box that lost focus to a 16-bit integer and stores
            // it in preset slot a, 1 to 4;
            // any other slot is ignored. A value that cannot be converted or lies outside the
            // Int16 range throws, the exception is swallowed and the preset keeps its old value.
            try
            {
                int keycode = Convert.ToInt16(this.amountNumberText);
                switch (a)
                {
                    case 1:
                        this.horizontalTradeViewModel.Number1 = keycode;
                        break;
                    case 2:
                        this.horizontalTradeViewModel.Number2 = keycode;
                        break;
                    case 3:
                        this.horizontalTradeViewModel.Number3 = keycode;
                        break;
                    case 4:
                        this.horizontalTradeViewModel.Number4 = keycode;
                        break;
                    default:
                        break;
                }
            }
            catch { }
        }

        private void TxtNum1_LostFocus(object sender, RoutedEventArgs e)
        {
            this.amountNumberText = ((TextBox)sender).Text;
            this.SetAmountNumber(1);
        }

        private void TxtNum2_LostFocus(object sender, RoutedEventArgs e)
        {
            this.amountNumberText = ((TextBox)sender).Text;
            this.SetAmountNumber(2);
        }

        private void TxtNum3_LostFocus(object sender, RoutedEventArgs e)
        {
            this.amountNumberText = ((TextBox)sender).Text;
            this.SetAmountNumber(3);
        }

        private void TxtNum4_LostFocus(object sender, RoutedEventArgs e)
        {
            this.amountNumberText = ((TextBox)sender).Text;
            this.SetAmountNumber(4);
        }

        private void TxtPrice_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Right opens the price-type popup and focuses its list; a plain Right is not
            // handled and reaches the box.
            if (e.Key == Key.Right)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    popPriceTypeSet.IsOpen = true;
                    lstPriceType.Focus();
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Up)
            {
                // Up goes to the open/close combo, or to the customer box when the combo is
                // disabled; if both are disabled the key is still swallowed and focus stays put.
                e.Handled = true;
                if (this.cmbMakeOrChange.IsEnabled)
                {
                    this.cmbMakeOrChange.Focus();
                }
                else if (this.cmbCustomer.IsEnabled)
                {
                    this.cmbCustomer.Focus();
                }
            }
            else if (e.Key == Key.Down)
            {
                txtAmount.Focus();
                txtAmount.SelectAll();
                e.Handled = true;
            }
            else if (e.Key == Key.OemPeriod && this.horizontalTradeViewModel.DecimalCount == 0)
            {
                e.Handled = true;
            }
        }

        private void TxtPrice_GotFocus(object sender, RoutedEventArgs e)
        {
            this.txtPrice.SelectAll();
        }

        private void PriceType_LostFocus(object sender, MouseEventArgs e)
        {
            // The price-type popup closes as soon as the mouse leaves it.
            this.popPriceTypeSet.IsOpen = false;
        }

        private void btnAmountSetOk_Click(object sender, RoutedEventArgs e)
        {
            // The popup closes first, then the customer lock is reapplied and the chosen entry is
            // read, so the amount box takes focus after the popup is gone.
            this.popAmountSet.IsOpen = false;
            this.CheckCustomerLock();
            this.ConfirAmountSet();
        }

        /// <summary>
        /// 获取数量设置选项值
        /// </summary>
        private void ConfirAmountSet()
        {
            // Index 0 is the automatic entry and sets EntrustAmount from its AutoAmout. Any other
            // entry copies its four presets into Number1 to Number4, which the preset buttons bind
            // to, and leaves EntrustAmount unchanged. Both paths enable and focus the amount box
            // so the value can be edited or sent.
            if (lstAmountType.SelectedItem == null)
            {
                return;
            }
            if (lstAmountType.SelectedIndex < 0)
            {
                return;
            }
            if (lstAmountType.SelectedIndex == 0)
            {
                txtAmount.IsEnabled = true;
                this.txtAmount.Focus();
                this.txtAmount.SelectAll();
                this.horizontalTradeViewModel.EntrustAmount = ((AmountSetModel)this.lstAmountType.SelectedItem).AutoAmout;
            }
            else
            {
                txtAmount.IsEnabled = true;
                this.txtAmount.Focus();
                this.txtAmount.SelectAll();
                this.horizontalTradeViewModel.Number1 = ((AmountSetModel) this.lstAmountType.SelectedItem).Number1;
                this.horizontalTradeViewModel.Number2 = ((AmountSetModel) this.lstAmountType.SelectedItem).Number2;
                this.horizontalTradeViewModel.Number3 = ((AmountSetModel) this.lstAmountType.SelectedItem).Number3;
                this.horizontalTradeViewModel.Number4 = ((AmountSetModel) this.lstAmountType.SelectedItem).Number4;
            }
        }

        private void lstAmountType_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the chosen entry and closes the popup. Down and Up move one step but
            // bounce back at the ends: with three entries, Down at index 2 moves to 1 and Up at
            // index 0 moves to 1. With nothing selected (index -1) both keys pick entry 0.
            if (e.Key == Key.Return)//回车
            {
                e.Handled = true;
                this.ConfirAmountSet();
                this.popAmountSet.IsOpen = false;
            }
            else if (e.Key == Key.Down)//下
            {
                e.Handled = true;
                if (this.lstAmountType.SelectedIndex + 1 < this.lstAmountType.Items.Count)
                {
                    this.lstAmountType.SelectedIndex = this.lstAmountType.SelectedIndex + 1;
                }
                else
                {
                    this.lstAmountType.SelectedIndex = this.lstAmountType.SelectedIndex - 1;
                }
            }
            else if (e.Key == Key.Up)//上
            {
                e.Handled = true;
                if (this.lstAmountType.SelectedIndex - 1 >= 0)
                {
                    this.lstAmountType.SelectedIndex = this.lstAmountType.SelectedIndex - 1;
                }
                else
                {
                    this.lstAmountType.SelectedIndex = this.lstAmountType.SelectedIndex + 1;
                }
            }
        }

        private void btnNumer1_Click(object sender, RoutedEventArgs e)
        {
            this.setDefaultFocus(1);
        }

        private void setDefaultFocus(int a)
        {
            // Writes preset slot a, 1 to 4, into txtAmount.Value; the two-way binding carries it
            // on to EntrustAmount. Any other slot number does nothing.
            switch (a)
            {
                case 1:
                    this.txtAmount.Value = horizontalTradeViewModel.Number1;
                    break;
                case 2:
                    this.txtAmount.Value = horizontalTradeViewModel.Number2;
                    break;
                case 3:
                    this.txtAmount.Value = horizontalTradeViewModel.Number3;
                    break;
                case 4:
                    this.txtAmount.Value = horizontalTradeViewModel.Number4;
                    break;
                default:
                    break;
            }
        }

        private void btnNumer2_Click(object sender, RoutedEventArgs e)
        {
            this.setDefaultFocus(2);
        }

        private void btnNumer3_Click(object sender, RoutedEventArgs e)
        {
            this.setDefaultFocus(3);
        }

        private void btnNumer4_Click(object sender, RoutedEventArgs e)
        {
            this.setDefaultFocus(4);
        }

        /// <summary>
        /// 更新委托数量设置框的信息
        /// </summary>
        private void UpdateAmountTypeData()
        {
            // The last entry holds the four fixed presets and every earlier entry the automatic
            // amount: with three entries, entries 0 and 1 receive AutoAmount and entry 2 receives
            // Number1 to Number4. An empty list makes the loop do nothing.
            for (int i = 0; i <= horizontalTradeViewModel.AmountTypes.Count - 1; i++)
            {
                AmountSetModel amountSetModel = horizontalTradeViewModel.AmountTypes[i];
                if (i == horizontalTradeViewModel.AmountTypes.Count - 1)
                {
                    //固定的手数信息
                    amountSetModel.Number1 = horizontalTradeViewModel.Number1;
                    amountSetModel.Number2 = horizontalTradeViewModel.Number2;
                    amountSetModel.Number3 = horizontalTradeViewModel.Number3;
                    amountSetModel.Number4 = horizontalTradeViewModel.Number4;
                }
                else
                {
                    //自动计算的信息
                    amountSetModel.AutoAmout = horizontalTradeViewModel.AutoAmount;
                }
            }
        }

        private void Contract_AmountOpen(object sender, EventArgs e)
        {
            // Every opening of the amount popup starts on the automatic entry.
            SetAmountFirstFocus();
        }

        /// <summary>
        /// 设置委托数量焦点位置
        /// </summary>
        private void SetAmountFirstFocus()
        {
            //设置为默认选择，并将焦点该值在列表中
            this.lstAmountType.SelectedIndex = 0;
            // When the index actually changes, LstAmountType_SelectionChanged runs first and
            // applies the automatic amount; the lookup below then makes the same focus move from
            // the txtAmount text block, which also covers an index that was already 0.
            var item = this.lstAmountType.ItemContainerGenerator.ContainerFromIndex(this.lstAmountType.SelectedIndex) as ListBoxItem;
            if (item != null)
            {
                ContentPresenter c = ComHelper.ChildOfType<ContentPresenter>(item);
                if (c != null)
                {
                    TextBlock amount = c.ContentTemplate.FindName("txtAmount", c) as TextBlock;
                    if (amount != null)
                    {
                        amount.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                }
            }
        }

        private void Contract_PriceOpen(object sender, EventArgs e)
        {
            // Restores the saved PriceTypeIndex; when the index changes this fires
            // LstPriceType_SelectionChanged, which recomputes the price for that type.
            lstPriceType.SelectedIndex = horizontalTradeViewModel.PriceTypeIndex; //设置为上次选择
        }

        private void exchangeSTCodeCtrl()
        {
        }

        private void FocusOnButton()
        {
        }

        private void SetButtonArea()
        {
            this.exchangeSTCodeCtrl();
        }

        private void FocusFristCanInput()
        {
            // Picks the first enabled input in entry order: the customer box, then the stock
            // code, then the price, then the amount, then FocusOnButton.
            if (!this.cmbCustomer.IsEnabled)
            {
                if (!this.cmbStockCode.IsEnabled)
                {
                    if (!this.txtPrice.IsEnabled)
                    {
                        if (!this.txtAmount.IsEnabled)
                        {
                            this.FocusOnButton();
                        }
                        else
                        {
                            this.txtAmount.Focus();
                            this.txtAmount.SelectAll();
                        }
                    }
                    else
                    {
                        this.txtPrice.Focus();
                        this.txtPrice.SelectAll();
                    }
                }
                else
                {
                    this.FocusStockCode();
                }
            }
            else
            {
                this.FocusCustomerCode();
            }
        }

        #region Commands

        /// <summary>
        /// 高价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnLineUpPrice_OnClick(object sender, RoutedEventArgs e)
        {
            this.SetPriceType(EnumPriceType.LineUpPrice);
        }

        /// <summary>
        /// 对价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRivalPrice_OnClick(object sender, RoutedEventArgs e)
        {
            this.SetPriceType(EnumPriceType.RivalPrice);
        }

        /// <summary>
        /// 中价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMidPrice_OnClick(object sender, RoutedEventArgs e)
        {
            this.SetPriceType(EnumPriceType.MidPrice);
        }

        /// <summary>
        /// 最新价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnLasterPrice_OnClick(object sender, RoutedEventArgs e)
        {
            this.SetPriceType(EnumPriceType.LasterPrice);
        }

        private void BtnSuperPrice_OnClick(object sender, RoutedEventArgs e)
        {
            this.SetPriceType(EnumPriceType.SuperPrice);
        }

        /// <summary>
        /// 点击价格设置控件
        /// </summary>
        /// <param name="type"></param>
        private void SetPriceType(EnumPriceType type)
        {
            // Sets the type and returns the cursor to the price box with its text selected so a
            // new price can be typed at once.
            this.horizontalTradeViewModel.PriceType = type;
            this.txtPrice.Focus();
            this.txtPrice.SelectAll();
        }

        /// <summary>
        /// 获取当前价格类型
        /// </summary>
        /// <returns></returns>
        private string GetPriceType()
        {
            // Maps the current price type to its display label; a value outside the five cases
            // returns the empty string.
            string priceType = "";
            switch (this.horizontalTradeViewModel.PriceType)
            {
                case EnumPriceType.LineUpPrice:
                    return priceType = "高价";
                case EnumPriceType.RivalPrice:
                    return priceType = "对手价";
                case EnumPriceType.MidPrice:
                    return priceType = "中间价";
                case EnumPriceType.LasterPrice:
                    return priceType = "最新价";
                case EnumPriceType.SuperPrice:
                    return priceType = "超价";
            }
            return priceType;
        }

        #endregion Commands

        #region UI Event

        private void UcComEntrust_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadPage runs before the first input is chosen, so focus follows whatever enabled
            // states the loaded page leaves.
            horizontalTradeViewModel.LoadPage();

            FocusFristCanInput();
        }

        private void UcComEntrust_UnLoaded(object sender, EventArgs e)
        {
            // Saves the four lock flags into the OrdRansact layout settings so the next load can
            // restore them.
            XmlGrobal.OrdRansact[ordransactXmlOperate.Layout][ordransactXmlOperate.CustomerLock] =
                horizontalTradeViewModel.CustomerLock.IsLock;
            XmlGrobal.OrdRansact[ordransactXmlOperate.Layout][ordransactXmlOperate.StockCodeLock] =
                horizontalTradeViewModel.StockCodeLock.IsLock;
            XmlGrobal.OrdRansact[ordransactXmlOperate.Layout][ordransactXmlOperate.PriceTypeLock] =
                horizontalTradeViewModel.PriceTypeLock.IsLock;
            XmlGrobal.OrdRansact[ordransactXmlOperate.Layout][ordransactXmlOperate.AmountSetLock] =
                horizontalTradeViewModel.AmountSetLock.IsLock;

            XmlGrobal.OperateSystem[systemXmlOperate.AutoAmount] =
                horizontalTradeViewModel.AutoAmount.ToString();
            XmlGrobal.OperateSystem[systemXmlOperate.AutoLockAmount] =
                horizontalTradeViewModel.AutoLockAmount.ToString();
            // The presets are joined with a vertical bar in slot order, so presets 1, 5, 10 and 20
            // are stored as "1|5|10|20".
            string numberStr = horizontalTradeViewModel.Number1.ToString() + "|" +
                               horizontalTradeViewModel.Number2.ToString() + "|" +
                               horizontalTradeViewModel.Number3.ToString() + "|"
                               + horizontalTradeViewModel.Number4.ToString();
            XmlGrobal.OperateSystem[systemXmlOperate.AutoAmountNumber] = numberStr;

            // The view model is unloaded only after every setting above has been read from it.
            horizontalTradeViewModel.UnLoadPage();
        }

        #endregion UI Event

        private void cmbMaxSuperPrice_GotFocus(object sender, EventArgs e)
        {
            // Clears the price box to zero and selects it only when it is enabled.
            this.txtPrice.Value = default(decimal);
            if (this.txtPrice.IsEnabled)
            {
                this.txtPrice.SelectAll();
            }
        }

        private void TxtAmount_GotFocus(object sender, RoutedEventArgs e)
        {
            this.txtAmount.SelectAll();
        }

        private void TxtAmount_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void btnAmountType_Click(object sender, RoutedEventArgs e)
        {
            this.popAmountSet.IsOpen = true;
            this.lstAmountType.Focus();
        }

        private void TxtAmount_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Right opens the amount popup. Up returns to the price box with its text
            // selected. Down moves to the entrust button only while curFocusButton is 0 and is
            // swallowed otherwise.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                btnDoEntrust.Focus();
            }
            else if (e.Key == Key.Right)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    e.Handled = true;
                    popAmountSet.IsOpen = true;
                    return;
                }
            }
            else if (e.Key == Key.Up)
            {
                e.Handled = true;
                txtPrice.Focus();
                txtPrice.SelectAll();
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                if (this.horizontalTradeViewModel.curFocusButton == 0)
                {
                    btnDoEntrust.Focus();
                }
            }
        }

        private void UcComEntrust_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handles the four preset boxes inside the amount popup. Right and Left step between
            // txtNum1 and txtNum4 and stop at the ends instead of leaving the row; other elements
            // pass Right and Left through. Enter closes the popup and returns to the amount box
            // with its text selected.
            UIElement itemFocused = e.OriginalSource as UIElement;
            if (e.Key == Key.Right)
            {
                if (itemFocused is TextBox)
                {
                    if (((TextBox)itemFocused).Name == "txtNum4")
                    {
                        e.Handled = true;
                        return;
                    }
                    e.Handled = true;
                    itemFocused.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            else if (e.Key == Key.Left)
            {
                if (itemFocused is TextBox)
                {
                    if (((TextBox) itemFocused).Name == "txtNum1")
                    {
                        e.Handled = true;
                        return;
                    }
                    e.Handled = true;
                    itemFocused.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
            }
            else if (e.Key == Key.Return)
            {
                popAmountSet.IsOpen = false;
                txtAmount.Focus();
                txtAmount.SelectAll();
                e.Handled = true;
            }
        }

        private void CmbStockCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Up goes to the customer only while it is enabled and Down goes to the price. Neither
            // key is marked handled, so the box still sees them.
            if (e.Key == Key.Up)
            {
                if (this.cmbCustomer.IsEnabled)
                {
                    FocusCustomerCode();
                }
            }
            else if (e.Key == Key.Down)
            {
                txtPrice.Focus();
            }

            // With the isShowKeyboard layout setting on, every key also goes to
            // TradeOperate.ShowKeyboardWizard, anchored at the label width and one unit below the
            // box, with DoSetStockCodeValue as the callback.
            if (Convert.ToBoolean(XmlGrobal.OrdRansact[ordransactXmlOperate.Layout][
                          ordransactXmlOperate.isShowKeyboard]))
            {
                Point _KeyboardTriggerPoint;
                _KeyboardTriggerPoint = new Point(this.cmbStockCode.LabelContainerWidth,
                                                      this.cmbStockCode.Height + 1);
                TradeOperate.ShowKeyboardWizard(cmbStockCode, e.Key, new Action<bool>(DoSetStockCodeValue), _KeyboardTriggerPoint, 1);
            }
        }

        private void DoSetStockCodeValue(bool isSelected)
        {
            // When the wizard reports a selection, the stock code text is taken from the shared
            // QuoteStock.ProdCode.
            if (isSelected)
            {
                this.cmbStockCode.Text = DB.Database.Database.QuoteStock.ProdCode;
            }
        }

        private void CmbStockCode_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void FocusStockCode()
        {
            this.cmbStockCode.Focus();
            this.cmbStockCode.SelectAll();
        }

        private void FocusCustomerCode()
        {
            this.cmbCustomer.Focus();
        }

        private void BtnDoReset_OnGotFocus(object sender, RoutedEventArgs e)
        {
            ((Control)btnDoReset).Background = btnDoReset.BackgroundMouseOverBrush;
        }

        private void BtnDoReset_OnLostFocus(object sender, RoutedEventArgs e)
        {
            ((Control)btnDoReset).Background = backgroundBrush;
        }

        private void BtnDoEntrust_OnGotFocus(object sender, RoutedEventArgs e)
        {
            ((Control)btnDoEntrust).Background = btnDoEntrust.BackgroundMouseOverBrush;
        }

        private void BtnDoEntrust_OnLostFocus(object sender, RoutedEventArgs e)
        {
            ((Control)btnDoEntrust).Background = backgroundBrush;
        }

        private void btnDoEntrust_Click(object sender, RoutedEventArgs e)
        {
            // Runs the full order check in a fixed order; each failure shows its message, moves
            // focus to the field at fault and returns. Orders are refused unless the snapshot's
            // trade status equals element 3 of the connection's status table, and the current
            // status is shown in the message.
            if (SnapShotCaches.Instance.TradeStatue !=
                SdkConnection.Instance.d_TradeStatus[3])
            {
                HsMessageBox.Show("交易系统状态［" + SnapShotCaches.Instance.TradeStatue + "］不能委托。");
                return;
            }
            // An empty account stops the order; checkCustCodeInit then refuses customer text that
            // was never queried.
            if (horizontalTradeViewModel.UserTradeAccount == "")
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请选择委托客户号!", "委托消息", MessageBoxButton.OK,
                                  MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                FocusCustomerCode();
                return;
            }
            if (!this.checkCustCodeInit())
            {
                return;
            }

            // Both a null and an empty stock code are refused.
            if (horizontalTradeViewModel.StockCode == "" || horizontalTradeViewModel.StockCode == null)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请输入商品代码!", "委托消息", MessageBoxButton.OK,
                                  MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                FocusStockCode();
                return;
            }

            // Zero and negative prices are refused before any limit check.
            if (horizontalTradeViewModel.EntrustPrice <= 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托价格不能为空且大于0!", "委托消息", MessageBoxButton.OK,
                                  MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                txtPrice.Focus();
                txtPrice.SelectAll();
                return;
            }

            // Refuses an unusable limit range: both limits zero or below, or the upper limit not
            // above the lower. DownLimitPrice 3500 with UpperLimitPrice 3500 is refused even when
            // the price equals both.
            if ((horizontalTradeViewModel.UpperLimitPrice <= 0 && horizontalTradeViewModel.DownLimitPrice <= 0) ||
                horizontalTradeViewModel.UpperLimitPrice <= horizontalTradeViewModel.DownLimitPrice)
            {
                HsMessageBox.Show(Application.Current.MainWindow,
                                  "委托价格不在有效价格范围内!" + horizontalTradeViewModel.DownLimitPrice + "-" +
                                  horizontalTradeViewModel.UpperLimitPrice + "之间!", "委托消息", MessageBoxButton.OK,
                                  MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                txtPrice.Focus();
                txtPrice.SelectAll();
                return;
            }
            // The price-inside-limits check runs only when the LimitCheck layout flag is set. With
            // limits 3000 to 3500, a price of 3600 is refused only with the flag on; prices equal
            // to either limit pass.
            if (XmlGrobal.OrdRansact[ordransactXmlOperate.Layout][ordransactXmlOperate.LimitCheck])
            {
                if (horizontalTradeViewModel.EntrustPrice > horizontalTradeViewModel.UpperLimitPrice ||
                    horizontalTradeViewModel.EntrustPrice < horizontalTradeViewModel.DownLimitPrice)
                {
                    HsMessageBox.Show(Application.Current.MainWindow,
                                      "委托价格不在有效价格范围内!" + horizontalTradeViewModel.DownLimitPrice + "-" +
                                      horizontalTradeViewModel.UpperLimitPrice + "之间!", "委托消息", MessageBoxButton.OK,
                                      MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                    txtPrice.Focus();
                    txtPrice.SelectAll();
                    return;
                }
            }

            // Tick-size rule: the decimal remainder of price by PriceStep must be zero. With
            // PriceStep 0.2, 3452.4 leaves 0 and passes, while 3452.5 leaves 0.1 and is refused. A
            // PriceStep of zero skips the rule (a remainder by zero would throw).
            if (horizontalTradeViewModel.PriceStep != 0 && horizontalTradeViewModel.EntrustPrice%horizontalTradeViewModel.PriceStep != 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow,
                                  "委托价格不符合最小变动价位!最小变动价位" + horizontalTradeViewModel.PriceStep + "!",
                                  "委托消息",
                                  MessageBoxButton.OK,
                                  MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                txtPrice.Focus();
                txtPrice.SelectAll();
                return;
            }
            // The count ComHelper.getDecimalCount reports for the price's string form must not
            // exceed DecimalCount.
            if (ComHelper.getDecimalCount(horizontalTradeViewModel.EntrustPrice.ToString(System.Globalization.CultureInfo.InvariantCulture)) >
                horizontalTradeViewModel.DecimalCount)
            {
                HsMessageBox.Show(Application.Current.MainWindow,
                                  "委托价格小数部分位数超出系统设置!\n最小变动价位[ " + horizontalTradeViewModel.PriceStep +
                                  "］\n系统设置位数[ " + horizontalTradeViewModel.DecimalCount + "］", "委托消息",
                                  MessageBoxButton.OK,
                                  MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                txtPrice.Focus();
                txtPrice.SelectAll();
                return;
            }

            // No message is shown at this point; on failure focus just returns to the price box.
            if (!this.horizontalTradeViewModel.checkSupperPrice())
            {
                txtPrice.Focus();
                txtPrice.SelectAll();
                return;
            }

            // The amount must be nonzero and at least MinLimitAmount_h for every order; except
            // when closing, EnMarkerAmount must also be nonzero and not below the amount.
            if (horizontalTradeViewModel.EntrustTS != "1" && horizontalTradeViewModel.EnMarkerAmount == 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能为空且大于0!", "委托消息", MessageBoxButton.OK,
                                  MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                txtAmount.Focus();
                txtAmount.SelectAll();
                return;
            }

            if (horizontalTradeViewModel.EntrustAmount == 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能为空且大于0!", "委托消息", MessageBoxButton.OK,
                                  MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                txtAmount.Focus();
                txtAmount.SelectAll();
                return;
            }

            if (horizontalTradeViewModel.EntrustAmount < horizontalTradeViewModel.MinLimitAmount_h)
            {
                HsMessageBox.Show(Application.Current.MainWindow,
                                  "委托数量小于最小交易单位!下限:" + horizontalTradeViewModel.MinLimitAmount_h, "委托消息",
                                  MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                txtAmount.Focus();
                txtAmount.SelectAll();
                return;
            }

            if (horizontalTradeViewModel.EntrustTS != "1" && horizontalTradeViewModel.EntrustAmount > horizontalTradeViewModel.EnMarkerAmount)
            {
                HsMessageBox.Show(Application.Current.MainWindow,
                                  "委托数量大于开仓总数量" + horizontalTradeViewModel.EnMarkerAmount, "委托消息",
                                  MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                txtAmount.Focus();
                txtAmount.SelectAll();
                return;
            }
            // EntrustTS "0" repeats the EnMarkerAmount checks; "1" checks the closable amount,
            // EnTransfSellAmount when EntrustBS is "0" and EnTransfBuyAmount otherwise. Closing
            // with EntrustBS "0", EnTransfSellAmount 5 and an amount of 8 is refused with 5 in the
            // message. Failures in these branches also clear ContractInfo.
            if (horizontalTradeViewModel.EntrustTS == "0")
            {
                //开仓
                if (horizontalTradeViewModel.EnMarkerAmount == 0)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能为空且大于0!", "委托消息",
                                      MessageBoxButton.OK,
                                      MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                    txtAmount.Focus();
                    txtAmount.SelectAll();
                    horizontalTradeViewModel.ContractInfo = "";
                    return;
                }
                if (horizontalTradeViewModel.EntrustAmount > horizontalTradeViewModel.EnMarkerAmount)
                {
                    HsMessageBox.Show(Application.Current.MainWindow,
                                      "委托数量大于开仓总数量" + horizontalTradeViewModel.EnMarkerAmount, "委托消息",
                                      MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                    txtAmount.Focus();
                    txtAmount.SelectAll();
                    horizontalTradeViewModel.ContractInfo = "";
                    return;
                }
            }
            else if (horizontalTradeViewModel.EntrustTS == "1")
            {
                if (horizontalTradeViewModel.EntrustBS == "0")
                {
                    if (horizontalTradeViewModel.EnTransfSellAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能为空且大于0!", "委托消息",
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        horizontalTradeViewModel.ContractInfo = "";
                        return;
                    }
                    if (horizontalTradeViewModel.EntrustAmount > horizontalTradeViewModel.EnTransfSellAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow,
                                          "委托数量大于平仓总数量" + horizontalTradeViewModel.EnTransfSellAmount, "委托消息",
                                          MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        horizontalTradeViewModel.ContractInfo = "";
                        return;
                    }
                }
                else
                {
                    if (horizontalTradeViewModel.EnTransfBuyAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能为空且大于0!", "委托消息",
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        horizontalTradeViewModel.ContractInfo = "";
                        return;
                    }
                    if (horizontalTradeViewModel.EntrustAmount > horizontalTradeViewModel.EnTransfBuyAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow,
                                          "委托数量大于平仓总数量" + horizontalTradeViewModel.EnTransfBuyAmount, "委托消息",
                                          MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        horizontalTradeViewModel.ContractInfo = "";
                        return;
                    }
                }
            }
            // The button is marked with a red border before the confirmation; cancelling returns
            // with the border still red, while both DoEntrust outcomes clear it.
            horizontalTradeViewModel.curFocusButton = ButtonType.buy;
            this.exchangeSTCodeCtrl();
            this.btnDoEntrust.BorderBrush = Brushes.Red;
            //确认框
            if (!horizontalTradeViewModel.ShowConfirmInfo("确认以下委托"))
            {
                return;
            }

            string errCode = "";
            string errText = "";
            // Success and failure both restore the button colours and send the cursor back to the
            // stock code for the next order; only failure shows the error code returned by
            // DoEntrust.
            if (horizontalTradeViewModel.DoEntrust(out errCode, out errText))
            {
                this.btnDoEntrust.Background = this.backgroundBrush;
                this.btnDoEntrust.BorderBrush = Brushes.Transparent;
                FocusStockCode();
            }
            else
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托失败!错误代码:" + errCode, "委托消息",
                                  MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                this.btnDoEntrust.BorderBrush = Brushes.Transparent;
                this.btnDoEntrust.Background = this.backgroundBrush;
                FocusStockCode();
            }
        }

        private void BtnDoEntrust_KeyDown(object sender, KeyEventArgs e)
        {
            // The grid handler leaves Enter unhandled on this button so it arrives here and runs
            // the same path as a click.
            if (e.Key == Key.Return)
            {
                this.btnDoEntrust_Click(sender, e);
            }
        }

        /// <summary>
        /// 点击键盘弹窗处理逻辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyDown_Sb(object sender, KeyEventArgs e)
        {
            // Only letter or digit keys open the keyboard wizard.
            if (ComHelper.IsLetterOrNum(e.Key))
            {
                Window mainWindow = Application.Current.MainWindow;
                double left = mainWindow.Left;
                double top = mainWindow.Top;
                // A maximized window's Left and Top are replaced by 0, so the placement is
                // measured from the screen origin in that state.
                if (mainWindow.WindowState == WindowState.Maximized)
                {
                    left = 0;
                    top = 0;
                }
                KeyboardWizard keyboard = new KeyboardWizard(1, null) //键盘向导
                {
                    TitlebarHeight = 0,
                    Width = 250,
                    Height = 200,
                    WindowStartupLocation = WindowStartupLocation.Manual
                };
                // The stock code box's top-left corner, relative to the main window, plus the
                // window origin places the wizard level with the box and 85 units to the right of
                // that corner.
                Point point = cmbStockCode.TransformToAncestor(mainWindow).Transform(new Point(0, 0));
                keyboard.Left = point.X + left + (85);
                keyboard.Top = point.Y + top;
                keyboard.Show();
            }
        }

        private void CheckAutoAmount(object sender, RoutedEventArgs e)
        {
            // Reset button: resetAmountAndPrice runs first, then GetEnableAmount, the same refresh
            // the open/close change triggers.
            this.horizontalTradeViewModel.resetAmountAndPrice();
            this.horizontalTradeViewModel.GetEnableAmount();
        }

        private void SupperPriceUpdata(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
        }

        private void TxtPrice_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void TxtPrice_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void TxtNum1_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void TxtNum2_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void TxtNum3_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void TxtNum4_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void CmbCustomer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves on only when the drop-down is closed, so Enter inside an open list still
            // picks an item; the key is never marked handled.
            if (e.Key == Key.Return && !this.cmbCustomer.IsDropDownOpen)
            {
                if (this.cmbStockCode.IsEnabled)
                {
                    FocusStockCode();
                }
                else
                {
                    this.cmbMakeOrChange.Focus();
                }
            }
        }

        private void cmbMakeOrChange_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Digit keys 0, 1 and 2, on the main row or the keypad, pick the open/close entry
            // directly; other keys keep the combo's default handling.
            if (e.Key == Key.D0 || e.Key == Key.NumPad0)
            {
                this.cmbMakeOrChange.SelectedIndex = 0;
            }
            else if (e.Key == Key.D1 || e.Key == Key.NumPad1)
            {
                this.cmbMakeOrChange.SelectedIndex = 1;
            }
            else if (e.Key == Key.D2 || e.Key == Key.NumPad2)
            {
                this.cmbMakeOrChange.SelectedIndex = 2;
            }
        }

        private void cmbMakeOrChange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.cmbMakeOrChange.SelectedItem == null)
            {
                return;
            }
            // Index 0 sets EntrustTS "0", the opening path in the checks; indexes 1 and 2 set
            // EntrustTS "1", the closing path, and differ only in the CloseOrder text.
            // GetEnableAmount runs after every change.
            if (this.cmbMakeOrChange.SelectedIndex == 0)
            {
                this.horizontalTradeViewModel.EntrustTS = "0";
                this.horizontalTradeViewModel.CloseOrder = "今买";
            }
            else if (this.cmbMakeOrChange.SelectedIndex == 1)
            {
                this.horizontalTradeViewModel.EntrustTS = "1";
                this.horizontalTradeViewModel.CloseOrder = "今买";
            }
            else if (this.cmbMakeOrChange.SelectedIndex == 2)
            {
                this.horizontalTradeViewModel.EntrustTS = "1";
                this.horizontalTradeViewModel.CloseOrder = "今卖";
            }

            horizontalTradeViewModel.GetEnableAmount();
        }

        private bool ckDecode()
        {
            // The amount part of btnDoEntrust_Click, used on Enter in the amount box: nonzero, at
            // least MinLimitAmount_h, then the open or close availability chosen by EntrustTS and
            // EntrustBS. Each failure shows its message and refocuses the amount before returning
            // false. It leaves ContractInfo alone and, when closing, does not compare against
            // EnMarkerAmount.
            if (this.horizontalTradeViewModel.EntrustAmount == 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能为空且大于0!", "委托消息", MessageBoxButton.OK,
                                  MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                txtAmount.Focus();
                txtAmount.SelectAll();
                return false;
            }

            if (this.horizontalTradeViewModel.EntrustAmount < this.horizontalTradeViewModel.MinLimitAmount_h)
            {
                HsMessageBox.Show(Application.Current.MainWindow,
                                  "委托数量小于最小交易单位!下限:" + this.horizontalTradeViewModel.MinLimitAmount_h, "委托消息",
                                  MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                txtAmount.Focus();
                txtAmount.SelectAll();
                return false;
            }

            if (this.horizontalTradeViewModel.EntrustTS == "0")
            {
                //开仓
                if (this.horizontalTradeViewModel.EnMarkerAmount == 0)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能为空且大于0!", "委托消息",
                                      MessageBoxButton.OK,
                                      MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                    txtAmount.Focus();
                    txtAmount.SelectAll();
                    return false;
                }
                if (this.horizontalTradeViewModel.EntrustAmount > this.horizontalTradeViewModel.EnMarkerAmount)
                {
                    HsMessageBox.Show(Application.Current.MainWindow,
                                      "委托数量大于开仓总数量" + this.horizontalTradeViewModel.EnMarkerAmount, "委托消息",
                                      MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                    txtAmount.Focus();
                    txtAmount.SelectAll();
                    return false;
                }
            }
            else if (this.horizontalTradeViewModel.EntrustTS == "1")
            {
                if (this.horizontalTradeViewModel.EntrustBS == "0")
                {
                    if (this.horizontalTradeViewModel.EnTransfSellAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能为空且大于0!", "委托消息", MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                    if (this.horizontalTradeViewModel.EntrustAmount > this.horizontalTradeViewModel.EnTransfSellAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow,
                                          "委托数量大于平仓总数量" + this.horizontalTradeViewModel.EnTransfSellAmount, "委托消息",
                                          MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                }
                else
                {
                    if (this.horizontalTradeViewModel.EnTransfBuyAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能为空且大于0!", "委托消息",
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                    if (this.horizontalTradeViewModel.EntrustAmount > this.horizontalTradeViewModel.EnTransfBuyAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow,
                                          "委托数量大于平仓总数量" + this.horizontalTradeViewModel.EnTransfBuyAmount, "委托消息",
                                          MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                }
            }
            return true;
        }

        private bool ckDPrice()
        {
            // The price part of the entrust checks, used on Enter in the price box. Every message
            // and refocus is queued on the dispatcher at Render priority, so the method returns
            // false at once and the message appears after the key handler finishes.
            if (this.horizontalTradeViewModel.EntrustPrice <= 0)
            {
                this.Dispatcher.BeginInvoke(
                    DispatcherPriority.Render, new Action(delegate
                                                              {
                                                                  HsMessageBox.Show(Application.Current.MainWindow,
                                                                                  "委托价格不能为空且大于0!", "委托消息",
                                                                                  MessageBoxButton.OK);
                                                                  txtPrice.Focus();
                                                              }));

                return false;
            }

            // Only a lower limit above the upper is refused here; equal limits pass this check but
            // are refused by btnDoEntrust_Click. Decimal places are not checked in this path.
            if (this.horizontalTradeViewModel.DownLimitPrice > this.horizontalTradeViewModel.UpperLimitPrice)
            {
                this.Dispatcher.BeginInvoke(
                    DispatcherPriority.Render, new Action(delegate
                                                              {
                                                                  HsMessageBox.Show(Application.Current.MainWindow, "委托价格不在有效价格范围内!", "委托消息",
                                                                                  MessageBoxButton.OK);
                                                                  txtPrice.Focus();
                                                              }));
                return false;
            }
            if (XmlGrobal.OrdRansact[ordransactXmlOperate.Layout][ordransactXmlOperate.LimitCheck])
            {
                if (this.horizontalTradeViewModel.EntrustPrice >
                    this.horizontalTradeViewModel.UpperLimitPrice ||
                    this.horizontalTradeViewModel.EntrustPrice <
                    this.horizontalTradeViewModel.DownLimitPrice)
                {
                    this.Dispatcher.BeginInvoke(
                        DispatcherPriority.Render, new Action(delegate
                                                                  {
                                                                      HsMessageBox.Show(Application.Current.MainWindow,
                                                                                      "委托价格不在有效价格范围内!" +
                                                                                      this.horizontalTradeViewModel.
                                                                                          DownLimitPrice + "-" +
                                                                                      this.horizontalTradeViewModel.
                                                                                          UpperLimitPrice + "之间!",
                                                                                      "委托消息",
                                                                                      MessageBoxButton.OK);
                                                                      txtPrice.Focus();
                                                                  }));
                    return false;
                }
            }

            if (this.horizontalTradeViewModel.PriceStep != 0 && this.horizontalTradeViewModel.EntrustPrice%this.horizontalTradeViewModel.PriceStep != 0)
            {
                this.Dispatcher.BeginInvoke(
                    DispatcherPriority.Render, new Action(delegate
                                                              {
                                                                  HsMessageBox.Show(Application.Current.MainWindow,
                                                                                  "委托价格不符合最小变动价位!最小变动价位" +
                                                                                  this.horizontalTradeViewModel.PriceStep + "!",
                                                                                  "委托消息",
                                                                                  MessageBoxButton.OK);
                                                                  txtPrice.Focus();
                                                              }));
                return false;
            }

            // No message is queued for a failed super-price check, only the refocus.
            if (!this.horizontalTradeViewModel.checkSupperPrice())
            {
                this.Dispatcher.BeginInvoke(
                    DispatcherPriority.Render, new Action(delegate
                                                              {
                                                                  txtPrice.Focus();
                                                              }));
                return false;
            }
            return true;
        }

        private bool ckEPrice()
        {
            try
            {
                // A null price box converts to 0, which the next check refuses.
                this.horizontalTradeViewModel.EntrustPrice = Convert.ToDecimal((decimal?)this.txtPrice.Value);
            }
            catch (Exception)
            {
                this.horizontalTradeViewModel.EntrustPrice = 0;
            }

            if (this.horizontalTradeViewModel.EntrustPrice <= 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托价格不能为空且大于0!", "委托消息", MessageBoxButton.OK);
                return false;
            }

            // Limits are refused when the lower is equal to or above the upper; messages here show
            // at once and focus is not moved.
            if (this.horizontalTradeViewModel.DownLimitPrice >= this.horizontalTradeViewModel.UpperLimitPrice)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托价格不在有效价格范围内!", "委托消息", MessageBoxButton.OK);
                return false;
            }
            if (XmlGrobal.OrdRansact[ordransactXmlOperate.Layout][ordransactXmlOperate.LimitCheck])
            {
                if (this.horizontalTradeViewModel.EntrustPrice >
                    this.horizontalTradeViewModel.UpperLimitPrice ||
                    this.horizontalTradeViewModel.EntrustPrice <
                    this.horizontalTradeViewModel.DownLimitPrice)
                {
                    HsMessageBox.Show(Application.Current.MainWindow,
                                      "委托价格不在有效价格范围内!" + this.horizontalTradeViewModel.DownLimitPrice + "-" +
                                      this.horizontalTradeViewModel.UpperLimitPrice + "之间!", "委托消息", MessageBoxButton.OK);
                    return false;
                }
            }

            if (this.horizontalTradeViewModel.PriceStep != 0 && this.horizontalTradeViewModel.EntrustPrice%this.horizontalTradeViewModel.PriceStep != 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow,
                                  "委托价格不符合最小变动价位!最小变动价位" + this.horizontalTradeViewModel.PriceStep + "!",
                                  "委托消息",
                                  MessageBoxButton.OK);
                return false;
            }

            if (!this.horizontalTradeViewModel.checkSupperPrice())
            {
                return false;
            }
            return true;
        }

        private void CheckCustCode_l(object sender, RoutedEventArgs e)
        {
            // Accepts 0 or digits without a leading zero: "123" matches, while "0123", "12a" and
            // the empty string do not.
            Regex regex2 = new Regex("^(0|([1-9]\\d*))$");
            // Runs only while keyboard focus is still inside this panel, and only when the
            // customer box has no items and its text is not such a number. The message and refocus
            // are queued on the dispatcher so they run after the focus change completes.
            if (this.IsKeyboardFocusWithin && !this.cmbCustomer.HasItems && !regex2.IsMatch(this.cmbCustomer.InnerText))
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(delegate
                {
                    HsMessageBox.Show("请先查询出你输入的客户代码!");
                    this.cmbCustomer.Focus();
                }));
            }
        }

        /// <summary>
        /// 检查当客户代码输入框中输入了未查询出来的客户代码弹窗提示
        /// </summary>
        /// <returns></returns>
        private bool checkCustCodeInit()
        {
            Regex regex2 = new Regex("^(0|([1-9]\\d*))$");
            // Same rule as CheckCustCode_l, run synchronously during submission: with no items,
            // text such as "abc" stops the order and refocuses the customer box, while any text is
            // accepted once the box has items.
            if (!this.cmbCustomer.HasItems && !regex2.IsMatch(this.cmbCustomer.InnerText))
            {
                HsMessageBox.Show("请先查询出你输入的客户代码!");
                cmbCustomer.Focus();
                return false;
            }
            return true;
        }
    }
}
