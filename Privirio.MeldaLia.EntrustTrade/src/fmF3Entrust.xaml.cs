/*
 * Drives the quick order-entry window, whose DataContext is a HorizontalTradeViewModel shared by
 * every handler. Key and mouse handlers walk the trader through account, product, price and
 * amount. On the way they write the side, order type and EntrustPrice into the view model. An
 * order is sent through DoEntrust only after ValidatePirce and ShowConfirmInfo both pass. The
 * IsUserChangePrice flag decides whether txtPrice holds a typed price or is cleared so
 * GetStockPriceInfo can fill prices from the quote. curFocusButton decides which of BuyPrice,
 * SellPrice or TransPrice becomes EntrustPrice. Quote refreshes arrive as aggregator messages plus
 * a timer, the holdings grid is refilled through resetHoldIndex, and window placement and input
 * settings are saved to XmlGrobal when the window closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using COM.Model;
using COM.XmlOperate;
using COM.Layout;
using PRIVIRIO.Controls.Converter;
using PRIVIRIO.Controls.ContrlOperate;
using H5SDK.Connection;
using Hundsun.Framework.H5Common;
using Hundsun.Framework.H5Service;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;

using Privirio.MeldaLia.VMBase;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.T2;
using Privirio.MeldaLia.EntrustTrade.Trade;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// fmF3Entrust.xaml 的交互逻辑
    /// </summary>
	public partial class fmF3Entrust : Window, IHandle<decimal>
    {
        #region 字段属性定义

        /// <summary>
        /// Set as DataContext in the constructor, so the XAML bindings and this code-behind read
        /// and write the same prices, amounts, locks and lists.
        /// </summary>
        public HorizontalTradeViewModel tradeVM = new HorizontalTradeViewModel();

        /// <summary>
        /// Called with false by the header button, by F1 in the trade grid and by F1 at window
        /// level. It is assigned from outside and called without a check, so it must be set before
        /// those keys or the button can be used.
        /// </summary>
        public ShowHorizontalEntrustDelegat showHorizontalEntrust;

        /// <summary>
        /// Taken from dgHold's selected-row brush in the constructor.
        /// </summary>
        private SolidColorBrush dgBarColor; //选中行的背景色
        /// <summary>
        /// Holds dgHold.SelectedIndex after each user-driven holding selection; -1 means no holding
        /// has been picked yet.
        /// </summary>
        private int OldIndex = -1;//选中委托的SELECTEDINDEX

        /// <summary>
        /// Becomes true when the trader types a digit, Delete, Back or Tab into txtPrice, except
        /// under LasterPrice. While true, the TimerForQuote refresh skips the quote price and the
        /// typed InputPrice is what feeds EntrustPrice. It is reset when the price type changes,
        /// the stock is refocused, or an order has been sent.
        /// </summary>
        private bool IsUserChangePrice = false;

        /// <summary>
        /// Gates dgHold_SelectionChanged. Mouse presses on the grid and a unique product match in
        /// cmbStockCode_TextChanged set it; resetHoldIndex clears it. Selection changes caused by
        /// refilling the holdings list therefore do not overwrite the order inputs.
        /// </summary>
        private bool IsHaveChanged = false;

        /// <summary>
        /// Help dialog created anew on each click of the help label.
        /// </summary>
        private K3Help k3help;

        /// <summary>
        /// Created lazily by QuoteTimingRequrstPrice on load and disabled in EntrustClose. A
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not on the dispatcher.
        /// </summary>
        private System.Timers.Timer avePriceTimer = null;
        #endregion

        #region 构造及绑定

        /// <summary>
        /// Initializes a new instance of the <see cref="fmF3Entrust"/> class.
        /// </summary>
        public fmF3Entrust()
        {
            // The Top, Left, Width and Height taken from GlobalData come from the last session;
            // EntrustClose writes them back, and Window_Loaded applies them once more.
            InitializeComponent();
            this.DataContext = tradeVM;
            this.Top = GlobalData.WinQuKTop;
            this.Left = GlobalData.WinQuKLeft;
            this.Width = GlobalData.WinQuKWidth;
            this.Height = GlobalData.WinQuKHeight;
            //初始化
            tradeVM.F3EntrustIniSet();
            // Loads the view-model defaults, including the lock states, before SetButtonBrush
            // reads those states to paint the lock buttons.
            tradeVM.iniUserSet();
            // Must follow iniUserSet, because it paints each lock button from the IsLock value
            // that call has just loaded.
            SetButtonBrush();
            IsUserChangePrice = false;
            // Starts with the holdings panel hidden; the bdQuery border in the markup is shown
            // only when IsShowTip is true.
            tradeVM.IsShowTip = false;

            dgBarColor = dgHold.DataGridRowBackgroundSelectedBrush;

            // Zeroes the quote-derived prices so nothing stale is shown before the first
            // GetStockPriceInfo call fills them.
            tradeVM.BuyPrice = 0;
            tradeVM.SellPrice = 0;
            tradeVM.EntrustPrice = 0;
            // Places the initial focus on the first enabled input, before the order-button
            // highlight is drawn.
            EntrustFoucs();

            SetButtonFoucs();
            // Gives the view model a way to send focus back to the price box and reload the quote
            // after it changes the stock.
            tradeVM.SetStockFocus = new SetStockFocusDelegate(SetStockFocus);

            // Sets up the columns of dgOrder and dgHold through FormatterHelper.
            DisplayControl();

            // Default caption of the transfer button until a holding or order row picks the
            // transfer direction.
            tradeVM.TransfContent = "仓转金";
            // The holdings query view model hands each new result list to resetHoldIndex, which
            // refills the bound grid.
            tradeVM.HoldQueryViewMode.ResetHoldIndex = resetHoldIndex;
            // Subscribes to decimal messages; MsgHandle acts only on the ChangeStockAfter and
            // TimerForQuote ids.
            UcfContext.EventAggregator.Subscribe(this);
        }

        //清空持仓对象并重新加载
        public void resetHoldIndex(ObservableCollection<DatagridViewModel> lData)
        {
            // Cleared first so that the SelectionChanged events raised while the grid is refilled
            // are ignored by dgHold_SelectionChanged.
            IsHaveChanged = false;
            // Runs the rebuild on the dispatcher, because LstData is bound to dgHold and must be
            // changed on the thread that owns the grid.
            Dispatcher.BeginInvoke((Action)delegate()
            {
                if (this.tradeVM.HoldQueryViewMode.LstData == null)
                    this.tradeVM.HoldQueryViewMode.LstData = new ObservableCollection<DatagridViewModel>();
                // Refills the same collection instance rather than assigning a new one, so the
                // grid's ItemsSource binding keeps pointing at it.
                if (this.tradeVM.HoldQueryViewMode.LstData.Count > 0)
                {
                    this.tradeVM.HoldQueryViewMode.LstData.Clear();
                }
                // A null result is treated as an empty list, which leaves the holdings grid empty.
                if (lData == null)
                {
                    lData = new ObservableCollection<DatagridViewModel>();
                }
                foreach (DatagridViewModel datagrid in lData)
                {
                    this.tradeVM.HoldQueryViewMode.LstData.Add(datagrid);
                }
                // Keeps the selection on the same position across a refresh. The fields are read
                // from the old selItem, and selItem is then pointed at the new row with equal
                // ProdCode and BS. It becomes null if that position is gone, for example after it
                // has been closed out.
                if (dgHold.HasItems && tradeVM.selItem != null)
                {
                    string _stockcode = Convert.ToString(this.tradeVM.HoldQueryViewMode.Adapter.GetField("ProdCode", tradeVM.selItem));
                    string _bs = Convert.ToString(this.tradeVM.HoldQueryViewMode.Adapter.GetField("BS", tradeVM.selItem));
                    this.tradeVM.selItem = lData.FirstOrDefault(q => Convert.ToString(this.tradeVM.HoldQueryViewMode.Adapter.GetField("ProdCode", q)) == _stockcode && Convert.ToString(this.tradeVM.HoldQueryViewMode.Adapter.GetField("BS", q)) == _bs);
                }
            });
        }

        #endregion

        #region 处理框架及广播事件
        /// <summary>
        /// The decimal value is ignored; only srcHandleID selects what to do.
        /// </summary>
        void IHandle<decimal>.MsgHandle(decimal value, string srcHandleID)
        {
            if (srcHandleID == "ChangeStockAfter")
            {
                // After another window changes the stock, focus returns to the price box and the
                // quote is reloaded under the current price type.
                SetStockFocus();
            }
            else if (srcHandleID == "TimerForQuote" && this.IsVisible)
            {
                // The periodic refresh does nothing while the window is hidden. Amounts and the
                // arbitrage price always refresh. The quote price refreshes only when a price type
                // is chosen and no price has been typed, so a typed price is never overwritten by
                // the timer.
                tradeVM.GetEnableAmount();
                tradeVM.GetArbitragePrice();
                if (tradeVM.PriceType != EnumPriceType.None && !IsUserChangePrice)
                {
                    GetStockPriceInfo(tradeVM.StockCode);
                }
            }
        }
        #endregion

        #region 页面初始化
        /// <summary>
        /// 显示列初始化
        /// </summary>
        private void DisplayControl()
        {
            //增加委托显示列
            FormatterHelper.DisplayDatagrid(this.dgOrder.Columns, "HoriEntrustOrder", T2FuncConts.IDQueryOrder);
            //增加持仓显示列
            FormatterHelper.DisplayDatagrid(this.dgHold.Columns, "HorizontalHold", 305635);
        }

        /// <summary>
        /// 焦点定位到委托价格并刷新价格
        /// </summary>
        public void SetStockFocus()
        {
            // Order matters: the flag is cleared before focusing, so txtPrice_GotFocus clears the
            // box instead of selecting an old typed value. Then the price-type label is reset and
            // prices are reloaded for the current product.
            IsUserChangePrice = false;
            txtPrice.Focus();
            txtPrice.SelectAll();
            // Sets PriceType to its current value again; the effect is to clear the input and
            // restore the label text.
            setPriceTypeIndex(tradeVM.PriceType);
            GetStockPriceInfo(tradeVM.StockCode);
        }

        #endregion

        #region 窗体控件事件

        /// <summary>
        /// Handles the Click event of the btnHoriEntrusst control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnCloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Passes false to the callback supplied by the owner; this handler itself does not
            // call Close.
            this.showHorizontalEntrust(false);
        }

        /// <summary>
        /// Handles the PreviewKeyDown event of the gridTrade control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void gridTrade_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Logs entry and exit through LogError, so every key pressed anywhere in the grid
            // writes two log lines.
            UcfContext.LogError("来自控件名称为【gridTrade】");
       
            // OriginalSource is the innermost element, such as the TextBox inside a templated
            // control. e.Source is the named control as seen at the grid. The branches below test
            // one or the other for that reason.
            UIElement _elementObj = e.OriginalSource as UIElement;
            // On Enter, the first five branches leave the key to the focused element's own
            // handlers: buttons, list items, popup text boxes and the account combo. Price and
            // amount validate before moving on, and any other element simply tabs to the next
            // stop.
            if (e.Key == Key.Return)
            {

                // && binds tighter than ||, so this matches the btnSetOK button, any ListBox or
                // ListBoxItem, or a TextBox named txtPrice.
                if (_elementObj is HsButton && ((HsButton)_elementObj).Name == "btnSetOK" ||
                     _elementObj is ListBox || _elementObj is ListBoxItem
                     || _elementObj is TextBox && ((TextBox)_elementObj).Name == "txtPrice")
                {
                    e.Handled = false;
                }
                else if (_elementObj is ListBox && ((ListBox)_elementObj).Name == "lstAmountType")
                {
                    e.Handled = false;
                }
                else if (_elementObj is HsButton && (((HsButton)_elementObj).Name == "btnTransf" || ((HsButton)_elementObj).Name == "btnBuy"
                     || ((HsButton)_elementObj).Name == "btnSell"))
                {
                    e.Handled = false;
                }
                else if (_elementObj is TextBox && (((TextBox)_elementObj).Name == "txtNumber1" || ((TextBox)_elementObj).Name == "txtNumber2"
                     || ((TextBox)_elementObj).Name == "txtNumber3" || ((TextBox)_elementObj).Name == "txtNumber4"))
                {
                    e.Handled = false;
                }
                else if (_elementObj is TextBox && ((TextBox)_elementObj).Name == "txtUpPrice"
                     || _elementObj is TextBox && ((TextBox)_elementObj).Name == "txtDownPrice")
                {
                    e.Handled = false;
                }
                else if (e.Source is HsNumericUpDown && ((HsNumericUpDown)e.Source).Name == "txtPrice")
                {
                    // Enter in the price box is consumed here. ValidateInputPrice shows its
                    // messages asynchronously, and focus moves to the amount only when the price
                    // passes.
                    e.Handled = true;
                    if (ValidateInputPrice())
                    {
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                    }
                }
                else if (e.Source is HsNumericUpDown && ((HsNumericUpDown)e.Source).Name == "txtAmount")
                {
                    // Enter in the amount box checks the quantity against the minimum and the cap
                    // for the current order type. It then focuses whichever of buy, sell or
                    // transfer is curFocusButton, and that button's GotFocus handler commits its
                    // side and price.
                    e.Handled = true;
                    if (ValidateInputAmount())
                    {
                        btnFoucsSet();
                    }
                }
                else if (e.Source is HsTextBox && ((HsTextBox)e.Source).Name == "cmbStockCode")
                {
                    // Enter in the product code jumps to the price box, which is cleared unless
                    // the trader typed a price. The key is not marked handled.
                    SetPriceFocus();
                }
                else if (e.Source is HsComboBox && ((HsComboBox)e.Source).Name == "cmbCustomer")
                {
                    e.Handled = false;
                }
                else
                {
                    // Any other element consumes Enter and moves focus to the next element in tab
                    // order.
                    e.Handled = true;
                    _elementObj.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            else if (e.Key == Key.Left)
            {
                //横竖切换方向键
                if (_elementObj is HsButton && ((HsButton)_elementObj).Name == "btnTransf")
                {
                    // Left on the transfer button moves back to the amount box and selects its
                    // text.
                    txtAmount.Focus();
                    txtAmount.SelectAll();
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Right)
            {
                //横竖切换方向键
                if (_elementObj is HsButton && ((HsButton)_elementObj).Name == "btnSell")
                {
                    // Right on the sell button is swallowed, so focus does not leave the button
                    // row that way.
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Up)
            {
                if (e.Source is HsTextBox)
                {

                    // Up in the product code goes to the account only when the account is not
                    // locked. Up is swallowed for every HsTextBox, so it never moves the caret
                    // there.
                    if (((HsTextBox)e.Source).Name == "cmbStockCode" && cmbCustomer.IsEnabled)
                    {
                        CustomerSetFocus();
                    }
                    e.Handled = true;
                }
            } 
            else if (e.Key == Key.Down)
            {
                if (e.Source is HsTextBox)
                {
                    if (((HsTextBox)e.Source).Name == "cmbStockCode")
                    {
                        // Down in the product code moves to the price box and consumes the key.
                        SetPriceFocus();
                        e.Handled = true;
                    }
                }
                else if(e.Source is  HsNumericUpDown && ((HsNumericUpDown)e.Source).Name == "txtPrice")
                {
                    e.Handled = true;
                    // Down in the price box behaves like Enter: it validates first and only then
                    // moves to the amount.
                    if (ValidateInputPrice())
                    {
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                    }
                }
                else if ((_elementObj is HsButton && (((HsButton)_elementObj).Name == "btnTransf" || ((HsButton)_elementObj).Name == "btnBuy"
                    || ((HsButton)_elementObj).Name == "btnSell")) )
                {
                    // Down from any of the three order buttons moves focus to the header entrust
                    // button.
                    btnHoriEntrusst.Focus();
                }
            }
            else if (e.Key == Key.F1)
            {
                // F1 hides the window through the owner's callback. The window-level KeyDown also
                // handles F1 for keys that reach it.
                this.showHorizontalEntrust(false);
            }
            UcfContext.LogError("结束来自控件名称为【gridTrade】");
        }

        private void AmountSetButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the amount-type popup; its Opened handler moves focus into the list.
            popAmountSet.IsOpen = true;
        }

        private void lstAmountType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps exactly one AmountSetModel flagged IsSelected, matching the list's selection,
            // because the item template's highlight converters read that flag.
            if (lstAmountType.SelectedItem == null)
                return;
            foreach (AmountSetModel _item in tradeVM.AmountTypes)
            {
                _item.IsSelected = false;
            }
            ((AmountSetModel)lstAmountType.SelectedItem).IsSelected = true;

            // SetAmountByType reads AmountTypeIndex, which is two-way bound to the list's
            // SelectedIndex, then focus moves into the selected item's editor.
            SetAmountByType();
            SetAmountTextBoxFocus();
   
        }

        private void SetAmountByType()
        {
            // Index 0 (manual) empties the amount box and sets EntrustAmount to 0. Index 1 (auto)
            // copies the item's AutoAmout into AutoAmount, EntrustAmount and the box; with
            // AutoAmout 5 the box shows 5. Higher indexes leave the amount untouched.
            if (tradeVM.AmountTypeIndex == 0)//手动
            {
                txtAmount.ClearValue(HsNumericUpDown.ValueProperty);
                tradeVM.EntrustAmount = 0;
            }
            else if (tradeVM.AmountTypeIndex == 1)//自动 
            {
                tradeVM.AutoAmount = ((AmountSetModel)lstAmountType.SelectedItem).AutoAmout;
                tradeVM.EntrustAmount = ((AmountSetModel)lstAmountType.SelectedItem).AutoAmout;
                this.txtAmount.Value = tradeVM.EntrustAmount;
            }
        }

        private void SetPriceTextBoxFocus()
        {
            // Gets the container of the selected price type. It is null when the popup list has
            // not generated containers yet, and then nothing is focused.
            ListBoxItem _listBoxItem = lstPriceType.ItemContainerGenerator.ContainerFromIndex(lstPriceType.SelectedIndex) as ListBoxItem;
            if (_listBoxItem == null)
                return;
            // Named elements inside a DataTemplate are reached through FindName on the item's
            // ContentPresenter, not on the window.
            ContentPresenter _contentPresenter = ComHelper.ChildOfType<ContentPresenter>(_listBoxItem);
            if (_contentPresenter == null)
                return;
            // txtUpPrice exists in every item, but its panel is visible only for the SuperPrice
            // item, which is the only case that calls this.
            var _txtPrice = _contentPresenter.ContentTemplate.FindName("txtUpPrice", _contentPresenter) as TextBox;
            if (_txtPrice != null)
            {
                _txtPrice.Focus();
            }
        }

        private void lstPriceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirrors the list selection into the models' IsSelected flags, which drive the item
            // highlight.
            if (lstPriceType.SelectedItem == null)
                return;
            foreach (PriceTypeModel _item in tradeVM.PriceTypes)
            {
                _item.IsSelected = false;
            }
            ((PriceTypeModel)lstPriceType.SelectedItem).IsSelected = true;

            // Choosing a type discards any typed price. The price the order uses then comes from
            // GetStockPriceInfo under the new type.
            IsUserChangePrice = false;
            ClearInputPrice();
            // PriceType must be set before GetStockPriceInfo, which branches on it to pick the
            // quote fields and set PriceTypeIndex.
            tradeVM.PriceType = ((PriceTypeModel)lstPriceType.SelectedItem).TypeID;
            GetStockPriceInfo(tradeVM.StockCode);
            // SuperPrice shows the up and down offsets in the label and puts focus in the
            // up-offset box; other types show only their name.
            if (tradeVM.PriceType == EnumPriceType.SuperPrice)
            {
                SetPriceTypeShow();
                SetPriceTextBoxFocus();
            }
            else
            {
                txtPriceType.Content = ((PriceTypeModel)lstPriceType.SelectedItem).TypeName;
            }
        }
        #endregion

        #region 自选价格弹出选择
        private void PriceTypeSetButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the price-type popup and gives the list keyboard focus so arrows and Enter go
            // to lstPriceType_PreviewKeyDown.
            popPriceTypeSet.IsOpen = true;
            lstPriceType.Focus();
        }



        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
          
        }
        /// <summary>
        /// Selects all text of the manual-amount box in the amount popup when it gets focus.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void btnCustomerLock_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the account lock. Locked means CustomerLock.IsEnabled is false, which
            // disables cmbCustomer through its binding. The image pairing is InputSetLock while
            // unlocked and InputSetNoLock while locked; SetButtonBrush and SetCustomerIsLock use
            // the same pairing and must stay consistent with it.
            if (tradeVM.CustomerLock.IsLock == true)
            {
                tradeVM.CustomerLock.IsLock = false;
                tradeVM.CustomerLock.IsEnabled = true;
                this.btnCustomerLock.Background = (ImageBrush)Application.Current.Resources["InputSetLock"];
            }
            else
            {
                tradeVM.CustomerLock.IsLock = true;
                tradeVM.CustomerLock.IsEnabled = false;
                this.btnCustomerLock.Background = (ImageBrush)Application.Current.Resources["InputSetNoLock"];
            }
        }

        /// <summary>
        /// 设置账户锁
        /// </summary>
        private void SetCustomerIsLock()
        {
            // Re-applies the enabled state and image from the current IsLock without toggling it;
            // it is called after the amount popup's OK button.
            if (tradeVM.CustomerLock.IsLock == true)
            {
                tradeVM.CustomerLock.IsEnabled = false;
                this.btnCustomerLock.Background = (ImageBrush)Application.Current.Resources["InputSetNoLock"];
            }
            else
            {
                tradeVM.CustomerLock.IsEnabled = true;
                this.btnCustomerLock.Background = (ImageBrush)Application.Current.Resources["InputSetLock"];
            }
        }

        private void btnStockCodeLock_Click(object sender, RoutedEventArgs e)
        {
            // Same toggle for the product code lock, which enables or disables cmbStockCode
            // through StockCodeLock.IsEnabled.
            if (tradeVM.StockCodeLock.IsLock == true)
            {
                tradeVM.StockCodeLock.IsLock = false;
                tradeVM.StockCodeLock.IsEnabled = true;
                this.btnStockCodeLock.Background = (ImageBrush)Application.Current.Resources["InputSetLock"];
            }
            else
            {
                tradeVM.StockCodeLock.IsLock = true;
                tradeVM.StockCodeLock.IsEnabled = false;
                this.btnStockCodeLock.Background = (ImageBrush)Application.Current.Resources["InputSetNoLock"];
            }
        }

        private void btnPriceTypeLock_Click(object sender, RoutedEventArgs e)
        {
            // The price-type lock can be toggled only while txtPrice is not visible; a click while
            // the price box is shown is ignored.
            if (txtPrice.Visibility == System.Windows.Visibility.Visible)
            {
                return;
            }
            // Toggles PriceTypeLock, whose IsEnabled drives the drop-down button that opens the
            // price-type popup.
            if (tradeVM.PriceTypeLock.IsLock == true)
            {
                tradeVM.PriceTypeLock.IsLock = false;
                tradeVM.PriceTypeLock.IsEnabled = true;
                this.btnPriceTypeLock.Background = (ImageBrush)Application.Current.Resources["InputSetLock"];
            }
            else
            {
                tradeVM.PriceTypeLock.IsLock = true;
                tradeVM.PriceTypeLock.IsEnabled = false;
                this.btnPriceTypeLock.Background = (ImageBrush)Application.Current.Resources["InputSetNoLock"];
            }
        }

        /// <summary>
        /// Handles the MouseEnter事件.绑定当前图片名称至样式控件内
        /// </summary>
        /// <param name="sender">事件源.</param>
        /// <param name="e">鼠标位置信息</param>
        private void btnEntrust_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover highlight for the header entrust button; MouseLeave restores the theme
            // brushes.
            plyEntrust.Fill = (Brush)Application.Current.Resources["WPFTradeButtonFocusFillBrush"];
            lblEntrust.Foreground = Brushes.White;
        }

        /// <summary>
        /// Handles the MouseLeave事件.绑定当前图片名称至样式控件内
        /// </summary>
        /// <param name="sender">事件源.</param>
        /// <param name="e">鼠标位置信息</param>
        private void btnEntrust_MouseLeave(object sender, MouseEventArgs e)
        {
            plyEntrust.Fill = (Brush)Application.Current.Resources["WPFTradeButtonFillBrush"];
            lblEntrust.Foreground = (Brush)Application.Current.Resources["WPFTradeBarColorBrush"];
        }
        #endregion

        #region 设置控件显示及默认值
        /// <summary>
        /// 设置锁定按钮初始显示
        /// </summary>
        private void SetButtonBrush()
        {
            // Paints the four lock buttons from the lock states loaded by the view model. For the
            // amount lock only the image is set here; btnAmountType follows
            // AmountSetLock.IsEnabled through its binding.
            if (tradeVM.CustomerLock.IsLock == false)
            {
                this.btnCustomerLock.Background = (ImageBrush)Application.Current.Resources["InputSetLock"];
            }
            else
            {
                this.btnCustomerLock.Background = (ImageBrush)Application.Current.Resources["InputSetNoLock"];
            }

            if (tradeVM.StockCodeLock.IsLock == false)
            {
                this.btnStockCodeLock.Background = (ImageBrush)Application.Current.Resources["InputSetLock"]; 
            }
            else
            {
                this.btnStockCodeLock.Background = (ImageBrush)Application.Current.Resources["InputSetNoLock"]; 
            }

            if (tradeVM.PriceTypeLock.IsLock == false)
            {
                this.btnPriceTypeLock.Background = (ImageBrush)Application.Current.Resources["InputSetLock"];
            }
            else
            {
                this.btnPriceTypeLock.Background = (ImageBrush)Application.Current.Resources["InputSetNoLock"];
            }

            if (tradeVM.AmountSetLock.IsLock == false)
            {
                this.btnAmountSet.Background = (ImageBrush)Application.Current.Resources["InputSetLock"];
            }
            else
            {
                this.btnAmountSet.Background = (ImageBrush)Application.Current.Resources["InputSetNoLock"];
            }
        }

        private void txtUpPrice_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving an offset box refreshes the label and pushes the edited offsets into the
            // view model, which GetStockPriceInfo adds to or subtracts from the quote under
            // SuperPrice.
            SetPriceTypeShow();
        }

        private void txtDownPrice_LostFocus(object sender, RoutedEventArgs e)
        {
            SetPriceTypeShow();
        }

        /// <summary>
        /// 设置价格类型显示
        /// </summary>
        private void SetPriceTypeShow()
        {
            // Nothing happens without a selected price type; both offset boxes' LostFocus and the
            // SuperPrice selection route through here.
            if (this.lstPriceType.SelectedItem == null)
                return;

            PriceTypeModel _priceTypeModel = (PriceTypeModel)lstPriceType.SelectedItem;
            if (_priceTypeModel == null)
                return;

            if (_priceTypeModel.TypeID == EnumPriceType.SuperPrice)
            {
                // For SuperPrice the label shows the type name followed by both offsets; with
                // UpPrice 0.5 and DownPrice 0.3, both numbers appear after the name.
                txtPriceType.Content = _priceTypeModel.TypeName + "(涨" +
                                        _priceTypeModel.UpPrice + "-跌" + _priceTypeModel.DownPrice;
            }
            else
            {
                txtPriceType.Content = _priceTypeModel.TypeName;
            }

            // The selected item's offsets are copied whatever its type, so the view model always
            // carries the offsets of the current item.
            tradeVM.UpPrice = _priceTypeModel.UpPrice;
            tradeVM.DownPrice = _priceTypeModel.DownPrice;
        }

        private void lstPriceType_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            UIElement _elementObj = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                // Enter closes the price-type popup and returns to the price box; SetPriceFocus
                // clears it unless a price was typed.
                e.Handled = true;
                popPriceTypeSet.IsOpen = false;
                SetPriceFocus();
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                // Up and Down move the selection one step within bounds, with no wrap, and are
                // consumed so the ListBox does not move it a second time. With 5 items, Down at
                // index 4 stays at 4.
                if (lstPriceType.SelectedIndex + 1 < lstPriceType.Items.Count)
                {
                    lstPriceType.SelectedIndex = lstPriceType.SelectedIndex + 1;
                }
            }
            else if (e.Key == Key.Up)
            {
                e.Handled = true;
                if (lstPriceType.SelectedIndex - 1 >= 0)
                {
                    lstPriceType.SelectedIndex = lstPriceType.SelectedIndex - 1;
                }
            }
        }

        private void txtUpPrice_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void txtDownPrice_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Maps p from 1 to 4 onto Number1 to Number4; any other p changes nothing, and a failed
        /// conversion is swallowed, leaving the numbers as they were.
        /// </summary>
        private void setNumberValue(int p)
        {
            try
            {
                int _value = Convert.ToInt16(this.Content);
                switch (p)
                {
                    case 1:
                        tradeVM.Number1 = _value;
                        break;
                    case 2:
                        tradeVM.Number2 = _value;
                        break;
                    case 3:
                        tradeVM.Number3 = _value;
                        break;
                    case 4:
                        tradeVM.Number4 = _value;
                        break;
                }
            }
            catch
            {
            }
        }

        private void txtNumber1_LostFocus(object sender, RoutedEventArgs e)
        {
            // The four preset boxes are also two-way bound to Number1 to Number4, so this runs in
            // addition to the binding on LostFocus.
            setNumberValue(1);
        }

        private void txtNumber2_LostFocus(object sender, RoutedEventArgs e)
        {
            setNumberValue(2);
        }

        private void txtNumber3_LostFocus(object sender, RoutedEventArgs e)
        {
            setNumberValue(3);
        }

        private void txtNumber4_LostFocus(object sender, RoutedEventArgs e)
        {
            setNumberValue(4);
        }

        private void TextBox_Number1_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void TextBox_Number2_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void TextBox_Number3_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void TextBox_Number4_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void AmountSetButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Closing the popup raises popAmountSet_Closed, which re-applies the amount type. Then
            // the account lock state is re-applied and ShowAmountTextBox pushes the chosen type's
            // values.
            popAmountSet.IsOpen = false;
            SetCustomerIsLock();
            ShowAmountTextBox();
        }

        private void ShowAmountTextBox()
        {
            // Manual (index 0) does nothing here. Auto (index 1) sets EntrustAmount from
            // AutoAmout. Preset types (index 2 and up) copy the item's four numbers into the view
            // model, so the quick-amount buttons under the amount box show them.
            if (lstAmountType.SelectedItem == null)
                return;
            if (lstAmountType.SelectedIndex < 0) return;
            if (lstAmountType.SelectedIndex == 1)
            {
                txtAmount.IsEnabled = true;
                txtAmount.Focus();
                txtAmount.SelectAll();
                tradeVM.EntrustAmount = ((AmountSetModel)lstAmountType.SelectedItem).AutoAmout;
            }
            else if (lstAmountType.SelectedIndex > 1)
            {
                txtAmount.IsEnabled = true;
                txtAmount.Focus();
                txtAmount.SelectAll();
                tradeVM.Number1 = ((AmountSetModel)lstAmountType.SelectedItem).Number1;
                tradeVM.Number2 = ((AmountSetModel)lstAmountType.SelectedItem).Number2;
                tradeVM.Number3 = ((AmountSetModel)lstAmountType.SelectedItem).Number3;
                tradeVM.Number4 = ((AmountSetModel)lstAmountType.SelectedItem).Number4;
            }
        }

        private void SetAmountTypeShow()
        {
            // Hides every item's extra inputs and shows them only on the selected item. It expects
            // SelectedItem to be set when the popup opens.
            foreach (AmountSetModel item in tradeVM.AmountTypes)
            {
                item.IsSelected = false;
                item.IsVisble = Visibility.Collapsed;
            }
            ((AmountSetModel)lstAmountType.SelectedItem).IsSelected = true;
            ((AmountSetModel)lstAmountType.SelectedItem).IsVisble = Visibility.Visible;
        }

        private void lstAmountType_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            UIElement _elementObj = e.OriginalSource as UIElement;
            // Enter closes the amount popup and returns to the amount box, which then gets its
            // Closed handler's SetAmountByType as well.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                popAmountSet.IsOpen = false;
                txtAmount.Focus();
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                // Up and Down step through the amount types within bounds, without wrapping.
                if (lstAmountType.SelectedIndex + 1 < lstAmountType.Items.Count)
                {
                    lstAmountType.SelectedIndex = lstAmountType.SelectedIndex + 1;
                }
            }
            else if (e.Key == Key.Up)
            {
                e.Handled = true;
                if (lstAmountType.SelectedIndex - 1 >= 0)
                {
                    lstAmountType.SelectedIndex = lstAmountType.SelectedIndex - 1;
                }
            }
            // Runs for every key, including keys typed into the item's boxes. With the manual type
            // selected, each keystroke therefore resets EntrustAmount to 0 and clears the amount
            // box.
            SetAmountByType();
        }

        /// <summary>
        /// 设置数量TEXTBOX显示
        /// </summary>
        private void btnAmountSetLock_Click()
        {
            // Called only from SetInputToNull after an order. It re-applies the amount type: auto
            // refills the amount with AutoAmout, manual clears it, and presets leave it as is.
            if (lstAmountType.SelectedItem == null)
                return;

            if (tradeVM.AmountTypeIndex == 1)
            {
                tradeVM.AutoAmount = ((AmountSetModel)lstAmountType.SelectedItem).AutoAmout;
                tradeVM.EntrustAmount = tradeVM.AutoAmount;

                this.txtAmount.Value = tradeVM.EntrustAmount;
            }
            else if (tradeVM.AmountTypeIndex == 0)
            {
                tradeVM.EntrustAmount = 0;
                txtAmount.ClearValue(HsNumericUpDown.ValueProperty);
            }
        }
        #endregion

        private void btnTradeNumber1_Click(object sender, RoutedEventArgs e)
        {
            setAmountValue(1);
        }

        private void setAmountValue(int p)
        {
            // Puts a preset into the amount box; txtAmount_ValueChanged then copies it into
            // EntrustAmount. With Number2 = 300, the second button sets the amount to 300.
            switch (p)
            {
                case 1:
                    txtAmount.Value = tradeVM.Number1;
                    break;
                case 2:
                    txtAmount.Value = tradeVM.Number2;
                    break;
                case 3:
                    txtAmount.Value = tradeVM.Number3;
                    break;
                case 4:
                    txtAmount.Value = tradeVM.Number4;
                    break;
            }
        }

        private void btnTradeNumber2_Click(object sender, RoutedEventArgs e)
        {
            setAmountValue(2);
        }

        private void btnTradeNumber3_Click(object sender, RoutedEventArgs e)
        {
            setAmountValue(3);
        }

        private void btnTradeNumber4_Click(object sender, RoutedEventArgs e)
        {
            setAmountValue(4);
        }

        private void popAmountSet_Opened(object sender, EventArgs e)
        {
            // Focus goes into the list first, then the selected item's extra inputs are shown and
            // focused.
            lstAmountType.Focus();
            SetAmountTypeShow();
            SetAmountTextBoxFocus();
        }

        private void SetAmountTextBoxFocus()
        {
            // Finds the selected item's container; it is null before containers are generated, in
            // which case nothing is focused.
            ListBoxItem _listBoxItem = lstAmountType.ItemContainerGenerator.ContainerFromIndex(lstAmountType.SelectedIndex) as ListBoxItem;//下拉框

            if (_listBoxItem == null)
                return;

            if (lstAmountType.SelectedIndex == 0)//手动
            {
                ContentPresenter _contentPresenter = ComHelper.ChildOfType<ContentPresenter>(_listBoxItem);
                if (_contentPresenter == null)
                    return;
                // Manual type focuses the item's own number box and selects its text.
                TextBox _txtAmount = _contentPresenter.ContentTemplate.FindName("txtOrderNum", _contentPresenter) as TextBox;
                if (_txtAmount != null)
                {
                    this.lstAmountType.Focus();
                    _txtAmount.Focus();
                    _txtAmount.SelectAll();
                }
            }
            else
            {
                ContentPresenter _contentPresenter = ComHelper.ChildOfType<ContentPresenter>(_listBoxItem);
                if (_contentPresenter == null)
                    return;
                // This is the template's TextBlock named txtAmount, not the window's txtAmount
                // field; it is focusable in the markup so the auto amount can take focus.
                TextBlock _txt = _contentPresenter.ContentTemplate.FindName("txtAmount", _contentPresenter) as TextBlock;
                if (_txt != null)
                {
                    _txt.Focus();
                } 
            }
        }

        private void popPriceTypeSet_Opened(object sender, EventArgs e)
        {
            // Syncs the list with PriceTypeIndex, which GetStockPriceInfo sets to 0 for None, 1
            // LineUp, 2 Rival, 3 Mid, 4 Super and 5 Laster. A changed index raises
            // lstPriceType_SelectionChanged, which clears the price and reloads the quote.
            lstPriceType.SelectedIndex = tradeVM.PriceTypeIndex;
            IsUserChangePrice = false;
        }

        private void popPriceTypeSet_MouseLeave(object sender, MouseEventArgs e)
        {
            // The price-type popup closes as soon as the mouse leaves it.
            popPriceTypeSet.IsOpen = false;
        }

        /// <summary>
        /// Handles the Click event of the btnTransf control.
        /// 配转下单
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnTransf_Click(object sender, RoutedEventArgs e)
        {
            // A transfer needs a holding row selected, since that row sets the transfer direction
            // and amount.
            if (dgHold.SelectedItem == null)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请选择持仓！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            //配转此
            this.tradeVM.EntrustTS = EnumOrderType.Transf;
            this.tradeVM.curFocusButton = ButtonType.transf;
            // Tab order puts the active button first: transfer 7, buy 8, sell 9.
            this.btnSell.TabIndex = 9;
            this.btnBuy.TabIndex = 8;
            this.btnTransf.TabIndex = 7;
            ButtonFoucs();
            this.btnTransf.BorderBrush = Brushes.Blue;

            if (!ValidatePirce())
                return;
            //校验形式委托必填参数
            if (tradeVM.EntrustBS == "" || tradeVM.EntrustBS == null)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请选择买卖方向！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            //弹出交易提示
            if (!tradeVM.ShowConfirmInfo("3"))
                return;
            //下单
            string errmsg = "";
            string errno = "";
            if (tradeVM.DoEntrust(out errmsg, out errno))
            {
                // Both outcomes show rctBorder and clear btnBuy's border, whichever button sent
                // the order.
                this.rctBorder.Visibility = Visibility.Visible;
                this.btnBuy.BorderBrush = Brushes.Transparent;
            }
            else
            {
                HsMessageBox.Show(Application.Current.MainWindow, "交易失败,原因：" + errmsg, "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                this.rctBorder.Visibility = Visibility.Visible;
                this.btnBuy.BorderBrush = Brushes.Transparent;
            }
            // Runs after success and after failure, so the inputs are reset and the quote reloaded
            // either way.
            SetInputToNull();
        }

        private void btnSell_Click(object sender, RoutedEventArgs e)
        {
            // Copies the sell price into EntrustPrice before validating. The side and the Limit
            // type come from uiButtonSellOrder_GotFocus, which runs when the button takes focus.
            tradeVM.EntrustPrice = tradeVM.SellPrice;
            tradeVM.curFocusButton = ButtonType.sell;
            this.btnSell.TabIndex = 7;
            this.btnBuy.TabIndex = 8;
            this.btnTransf.TabIndex = 9;
            ButtonFoucs();
            this.btnSell.BorderBrush = Brushes.Green;

            if (!ValidatePirce())
                return;
            // Same flow as buy: validate, confirm, send, then reset through SetInputToNull.
            if (!tradeVM.ShowConfirmInfo("3"))
                return;
            string errmsg = "";
            string errno = "";
            if (tradeVM.DoEntrust(out errmsg, out errno))
            {
                this.rctBorder.Visibility = Visibility.Visible;
                this.btnBuy.BorderBrush = Brushes.Transparent;
            }
            else
            {
                // The failure message uses the shorter HsMessageBox overload, unlike the transfer
                // path.
                HsMessageBox.Show("下单失败,原因：" + errmsg, "交易提示", false);
                this.rctBorder.Visibility = Visibility.Visible;
                this.btnBuy.BorderBrush = Brushes.Transparent;
            }
            SetInputToNull();
        }

        private void btnBuy_Click(object sender, RoutedEventArgs e)
        {
            // EntrustPrice, the side and the Limit type are not set here; they come from
            // uiButtonBuyOrder_GotFocus or from the last GetStockPriceInfo call.
            tradeVM.curFocusButton = ButtonType.buy;
            this.btnSell.TabIndex = 8;
            this.btnBuy.TabIndex = 7;
            this.btnTransf.TabIndex = 9;
            ButtonFoucs();
            this.btnBuy.BorderBrush = Brushes.Red;

            if (!ValidatePirce())
                return;
            if (!tradeVM.ShowConfirmInfo("3"))
                return;
            string errmsg = "";
            string errno = "";
            if (tradeVM.DoEntrust(out errmsg, out errno))
            {
                this.rctBorder.Visibility = Visibility.Visible;
                this.btnBuy.BorderBrush = Brushes.Transparent;
            }
            else
            {
                HsMessageBox.Show("下单失败,原因：" + errmsg, "交易提示", false);
                this.rctBorder.Visibility = Visibility.Visible;
                this.btnBuy.BorderBrush = Brushes.Transparent;
            }
            SetInputToNull();
        }

        private void SetInputToNull()
        {
            // Each setting is read independently: LockPrice clears the price, LockAmount clears
            // the amount, and ResetInputNum clears both.
            if (XmlGrobal.OrdRansact["Setting"]["LockPrice"])
            {
                txtPrice.ClearValue(HsNumericUpDown.ValueProperty);
            }
            if (XmlGrobal.OrdRansact["Setting"]["LockAmount"])
            {
                txtAmount.ClearValue(HsNumericUpDown.ValueProperty);
            }
            if (XmlGrobal.OrdRansact["Setting"]["ResetInputNum"])
            {
                txtPrice.ClearValue(HsNumericUpDown.ValueProperty);
                txtAmount.ClearValue(HsNumericUpDown.ValueProperty);
            }
            // SetPriceFocus clears the price unless it was typed. The flag is then reset, so the
            // following GetStockPriceInfo refills BuyPrice, SellPrice and EntrustPrice from the
            // quote.
            SetPriceFocus();
            IsUserChangePrice = false;
            GetStockPriceInfo(tradeVM.StockCode);
            // Re-applies the amount type: auto refills AutoAmout, manual empties the box.
            btnAmountSetLock_Click();
        }

        /// <summary>
        /// Full pre-send check, in this order: product, price above 0, price within the limits, a
        /// nonzero step, a whole multiple of the step, the super-price check, amount, minimum
        /// amount, then the cap for the order type. The first failure shows a modal message,
        /// focuses the field concerned and returns false.
        /// </summary>
        private bool ValidatePirce()
        {
            if (tradeVM.StockCode == "" || tradeVM.StockCode == null)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请选择商品代码！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                cmbStockCodeSetFocus();
                return false;
            }
            if (tradeVM.EntrustPrice <= 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请输入交易价格！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                SetPriceFocus();
                return false;
            }
            if (tradeVM.EntrustPrice > tradeVM.UpperLimitPrice || tradeVM.EntrustPrice < tradeVM.DownLimitPrice)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请输入区间（" + tradeVM.DownLimitPrice + "---" + tradeVM.UpperLimitPrice + "）内的交易价格！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                SetPriceFocus();
                return false;
            }
            // The zero step is rejected before the modulo below, because decimal % 0 throws
            // DivideByZeroException.
            if (tradeVM.PriceStep == 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "商品最小变动单位为0，不合法！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                SetPriceFocus();
                return false;
            }
            // Decimal modulo is exact. With PriceStep 0.05, 10.25 passes and 10.27 is rejected.
            if (tradeVM.EntrustPrice % tradeVM.PriceStep != 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "输入的价格应为最小变动单位" + tradeVM.PriceStep + "的整数倍！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                SetPriceFocus();
                return false;
            }
            // checkSupperPrice reports its own failure; only the focus is handled here.
            if (!tradeVM.checkSupperPrice())
            {
                SetPriceFocus();
                return false;
            }

            if (tradeVM.EntrustAmount == 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请输入交易数量！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                txtAmount.Focus();
                txtAmount.SelectAll();
                return false;
            }
            // Unlike ValidateInputAmount, this also zeroes EntrustAmount when the amount is below
            // the minimum.
            if (tradeVM.EntrustAmount < tradeVM.MinLimitAmount_h)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "下单数量不能小于" + tradeVM.MinLimitAmount_h + "！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                tradeVM.EntrustAmount = 0;
                txtAmount.Focus();
                txtAmount.SelectAll();
                return false;
            }
            // Limit orders are capped by EnMarkerAmount. With 100 available, an amount of 150 is
            // rejected, and nothing is accepted when the cap is 0.
            if (tradeVM.EntrustTS == EnumOrderType.Limit)
            {
                if (tradeVM.EnMarkerAmount == 0)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "可用做市量为0，报价失败！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                    txtAmount.Focus();
                    txtAmount.SelectAll();
                    return false;
                }
                else if (tradeVM.EntrustAmount > tradeVM.EnMarkerAmount)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "下单数量不能大于做市量" + tradeVM.EnMarkerAmount + "！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                    txtAmount.Focus();
                    txtAmount.SelectAll();
                    return false;
                }
            }
            else if (tradeVM.EntrustTS == EnumOrderType.Transf)
            {
                // A buy-side transfer is capped by EnTransfSellAmount; any other side is capped by
                // EnTransfBuyAmount.
                if (tradeVM.EntrustBS == EnumTradeDirection.buy)//配转此
                {
                    if (tradeVM.EnTransfSellAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "持仓金数量为0，配转此失败！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                    else if (tradeVM.EntrustAmount > tradeVM.EnTransfSellAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "下单数量不能大于配转此数量" + tradeVM.EnTransfSellAmount + "！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                }
                else//配转彼
                {
                    if (tradeVM.EnTransfBuyAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "可配数量为0，配转彼失败！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                    else if (tradeVM.EntrustAmount > tradeVM.EnTransfBuyAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "下单数量不能大于可配数量" + tradeVM.EnTransfBuyAmount + "！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                }
            }
            // Reached only when every check for the current order type has passed.
            return true;
        }
        #region 按钮点击事件
        /// <summary>
        /// Clears all three border brushes and all three highlight rectangles; callers then show
        /// the one they want.
        /// </summary>
        private void ButtonFoucs()
        {
            this.btnBuy.BorderBrush = Brushes.Transparent;
            this.btnSell.BorderBrush = Brushes.Transparent;
            this.btnTransf.BorderBrush = Brushes.Transparent;
            this.rctBorder.Visibility = Visibility.Collapsed;
            this.rctSellBorder.Visibility = Visibility.Collapsed;
            this.rctTransfBorder.Visibility = Visibility.Collapsed;
        }
        private void btnSell_LostFocus(object sender, RoutedEventArgs e)
        {
            // After the sell button loses focus its rectangle is shown again, so the last chosen
            // side stays marked.
            ButtonFoucs();
            this.rctSellBorder.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Handles the GotFocus event of the uiButtonBuyOrder control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void uiButtonBuyOrder_GotFocus(object sender, RoutedEventArgs e)
        {
            UcfContext.LogError("来自买入控件名称【btnBuy】");
   
            // Taking focus on buy is what commits side buy, type Limit and BuyPrice as
            // EntrustPrice. A later Enter or click submits whatever the last focused button set.
            this.pnlAmount.Visibility = Visibility.Hidden;
            tradeVM.curFocusButton = ButtonType.buy;
            this.btnSell.TabIndex = 8;
            this.btnBuy.TabIndex = 7;
            this.btnTransf.TabIndex = 9;
            tradeVM.EntrustBS = EnumTradeDirection.buy;
            tradeVM.EntrustTS = EnumOrderType.Limit;
            tradeVM.EntrustPrice = tradeVM.BuyPrice;
            ButtonFoucs();
            this.rctBorder.Visibility = Visibility.Visible;
            this.btnBuy.BorderBrush = Brushes.Red;

            UcfContext.LogError("结束买入控件名称【btnBuy】");
        }
        /// <summary>
        /// Handles the GotFocus event of the uiButtonSellOrder control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void uiButtonSellOrder_GotFocus(object sender, RoutedEventArgs e)
        {
            // Sell mirrors buy with SellPrice; tab order here is sell 7, transfer 8, buy 9.
            tradeVM.curFocusButton = ButtonType.sell;
            this.btnSell.TabIndex = 7;
            this.btnBuy.TabIndex = 9;
            this.btnTransf.TabIndex = 8;
            tradeVM.EntrustBS = EnumTradeDirection.Sell;
            tradeVM.EntrustTS = EnumOrderType.Limit;
            tradeVM.EntrustPrice = tradeVM.SellPrice;
            ButtonFoucs();
            this.rctSellBorder.Visibility = Visibility.Visible;
            this.btnSell.BorderBrush = Brushes.Green;
        }
        private void btnTransf_GotFocus(object sender, RoutedEventArgs e)
        {
            tradeVM.curFocusButton = ButtonType.transf;
            this.btnSell.TabIndex = 8;
            this.btnBuy.TabIndex = 9;
            this.btnTransf.TabIndex = 7;
            // The side comes from TransfDirection, which a holding or order row sets opposite to
            // the position's own side, and the price is TransPrice.
            tradeVM.EntrustBS = tradeVM.TransfDirection;
            tradeVM.EntrustTS = EnumOrderType.Transf;
            tradeVM.EntrustPrice = tradeVM.TransPrice;
            ButtonFoucs();
            this.rctTransfBorder.Visibility = Visibility.Visible;
            this.btnTransf.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFF01FE"));
        }

        /// <summary>
        /// 用于各个按钮之间的切换
        /// </summary>
        private void btnFoucsSet()
        {
            // Focus calls trigger the button's GotFocus handler, which sets the same side and type
            // and also the price. For transfer the side is left to btnTransf_GotFocus.
            if (tradeVM.curFocusButton == ButtonType.buy)
            {
                btnBuy.Focus();
                tradeVM.EntrustBS = EnumTradeDirection.buy;
                tradeVM.EntrustTS = EnumOrderType.Limit;
            }
            else if (tradeVM.curFocusButton == ButtonType.sell)
            {
                btnSell.Focus();
                tradeVM.EntrustBS = EnumTradeDirection.Sell;
                tradeVM.EntrustTS = EnumOrderType.Limit;

            }
            else if (tradeVM.curFocusButton == ButtonType.transf)
            {
                btnTransf.Focus();
                tradeVM.EntrustTS = EnumOrderType.Transf;
            }
        }
        /// <summary>
        /// 按位交易三个按钮处理
        /// </summary>
        private void SetButtonFoucs()
        {
            // Shows only the highlight rectangle of curFocusButton; it is used at start-up.
            ButtonFoucs();
            if (tradeVM.curFocusButton == ButtonType.buy)
            {
                this.rctBorder.Visibility = Visibility.Visible;
            }
            else if (tradeVM.curFocusButton == ButtonType.sell)
            {
                this.rctSellBorder.Visibility = Visibility.Visible;
            }
            else if (tradeVM.curFocusButton == ButtonType.transf)
            {
                this.rctTransfBorder.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 初始焦点定位
        /// </summary>
        private void EntrustFoucs()
        {
            // Focuses the first enabled input among product, price and amount, falling back to the
            // current order button. An enabled account box also leads to the product code.
            if (cmbCustomer.IsEnabled)
            {
                cmbStockCodeSetFocus();
            }
            else if (cmbStockCode.IsEnabled)
            {
                cmbStockCodeSetFocus();
            }
            else if (txtPrice.IsEnabled)
            {
                SetPriceFocus();
            }
            else if (txtAmount.IsEnabled)
            {
                txtAmount.Focus();
                txtAmount.SelectAll();
            }
            else
            {
                btnFoucsSet();
            }
        }

        private void btnslzxPrice_Click(object sender, RoutedEventArgs e)
        {
            // The four quick price buttons change only the type and the label; prices follow on
            // the next refresh or refocus.
            setPriceTypeIndex(EnumPriceType.LineUpPrice);
        }

        private void btnRivalPrice_Click(object sender, RoutedEventArgs e)
        {
            setPriceTypeIndex(EnumPriceType.RivalPrice);
        }

        private void btnMidldePrice_Click(object sender, RoutedEventArgs e)
        {
            setPriceTypeIndex(EnumPriceType.MidPrice);
        }

        private void btnLastPrice_Click(object sender, RoutedEventArgs e)
        {
            setPriceTypeIndex(EnumPriceType.LasterPrice);
        }

        private void setPriceTypeIndex(EnumPriceType p)
        {
            // Also clears the input, so the label shows the type name instead of a typed price.
            tradeVM.PriceType = p;
            ClearInputPrice();
            txtPriceType.Content = getPriceStepName();
        }

        private string getPriceStepName()
        {
            // A type not listed, including None, leaves the label blank.
            string _type = "";
            switch (tradeVM.PriceType)
            {
                case EnumPriceType.LineUpPrice:
                    return _type = "申买/申卖";
                case EnumPriceType.RivalPrice:
                    return _type = "对手价";
                case EnumPriceType.MidPrice:
                    return _type = "中间价";
                case EnumPriceType.LasterPrice:
                    return _type = "涨停/跌停";
                case EnumPriceType.SuperPrice:
                    return _type = "涨跌价";
            }
            return _type;
        }

        private void lblHelp_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens a new help dialog modally on each click.
            k3help = new K3Help();
            k3help.ShowDialog();
        }

        /// <summary>
        /// Handles the KeyDown event of the txtPrice control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void txtPrice_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Right opens the price-type popup; plain Right is left to the text box.
            if (e.Key == Key.Right)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    popPriceTypeSet.IsOpen = true;
                    this.lstPriceType.Focus();
                    e.Handled = true;
                }
                return;
            }
            else if (e.Key == Key.Return)
            {
                // The grid's PreviewKeyDown tunnels first and may already have handled Enter with
                // validation, in which case this branch does not run.
                e.Handled = true;
                txtAmount.Focus();
                txtAmount.SelectAll();
                return;
            }
            else if (e.Key == Key.Up)
            {
                e.Handled = true;
                // Up goes to the product code if enabled, otherwise to the account, and is always
                // consumed.
                if (cmbStockCode.IsEnabled)
                {
                    cmbStockCodeSetFocus();
                }
                else if (cmbCustomer.IsEnabled)
                {
                    cmbCustomer.Focus();
                }
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.Down)
            {
                txtAmount.Focus();
                txtAmount.SelectAll();
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.Left)
            {
                return;
            }
            else if (e.Key == Key.OemPeriod)//小数点
            {
                // A decimal point is refused when the product's DecimalCount is 0.
                if (tradeVM.DecimalCount == 0)
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                  || (e.Key >= Key.D0 && e.Key <= Key.D9) || e.Key == Key.Delete
                  || e.Key == Key.Back || e.Key == Key.Tab)
                {
                    // Under the limit-price type, editing is blocked with a message and the key is
                    // swallowed.
                    if (tradeVM.PriceType == EnumPriceType.LasterPrice)
                    {
                        HsMessageBox.Show(this, "涨停不能修改价格！！", true);
                        e.Handled = true;
                        return;
                    }
                    // From here the box holds a typed price: the type label is blanked and the up
                    // button hidden, and txtPrice_ValueChanged starts copying the value into all
                    // three prices.
                    IsUserChangePrice = true;
                    txtPriceType.Content = "";
                    txtPrice.HideUpDownButtons = HideUpDownButtons.Up;
                }
            }
            return;
        }
        #endregion

        /// <summary>
        /// 涨跌价输入框的按键处理
        /// </summary>
        /// <param name="sender">事件源.</param>
        /// <param name="e">KeyEventArgs.</param>
        private void HsNumericUpDown_KeyDown(object sender, KeyEventArgs e)
        {
            // Handles the two SuperPrice offset boxes inside the price-type template.
            UIElement _elementObj = e.OriginalSource as UIElement;
            if (e.Key == Key.Right)
            {
                // Right moves from the up box to the down box and stops at the down box; Left does
                // the reverse and stops at the up box.
                if ((_elementObj is TextBox))
                {
                    if (((TextBox)_elementObj).Name == "txtDownPrice")
                    {
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        e.Handled = true;
                        _elementObj.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                }
            }
            else if (e.Key == Key.Left)
            {
                if ((_elementObj is TextBox))
                {
                    if (((TextBox)_elementObj).Name == "txtUpPrice")
                    {
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        e.Handled = true;
                        _elementObj.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                }
            }
            else if (e.Key == Key.Return)
            {
                // Enter closes popAmountSet, resets the price box and focuses it.
                popAmountSet.IsOpen = false;
                ClearInputPrice();
                txtPrice.Focus();
            }
        }

        private void popAmountSet_Closed(object sender, EventArgs e)
        {
            // Every close of the amount popup re-applies the amount type and returns focus to the
            // amount box.
            SetAmountByType();
            txtAmount.Focus();
        }

        private void dgHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 点击持仓时标记为用户选择
        /// </summary>
        private void dgHold_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the next selection change as user-driven.
            IsHaveChanged = true;
        }

        private void dgHold_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Preview tunnels before the grid's own handlers, so the flag is set even when the
            // bubbling MouseDown is marked handled.
            IsHaveChanged = true;
        }

        private void dgHold_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void dgHold_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 选中持仓并同步交易信息
        /// </summary>
        private void dgHold_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Programmatic changes, such as a refill, are ignored unless IsHaveChanged was set by
            // a click or by a unique product match.
            if (!IsHaveChanged)
                return;
            if (dgHold.SelectedItem == null)
                return;

            OldIndex = dgHold.SelectedIndex;
            try
            {
                DatagridViewModel m_DatagridViewModel = dgHold.SelectedItem as DatagridViewModel;
                if (m_DatagridViewModel == null)
                    return;

                string _sProductCode = "";
                string _sBuySell = "";
                string _tradeAccount = "";
                int _eanMarkerAmount = 0;

                // Fields are read by column name through the query adapter, so renaming a column
                // breaks the lookup.
                _sProductCode = Convert.ToString(tradeVM.HoldQueryViewMode.Adapter.GetField("ProdCode", m_DatagridViewModel));
                _sBuySell = Convert.ToString(tradeVM.HoldQueryViewMode.Adapter.GetField("BS", m_DatagridViewModel));
                // An empty product code keeps the current StockCode.
                if (_sProductCode != "")
                {
                    tradeVM.StockCode = _sProductCode;
                }

                // Looks up cmbStockCode.Text, which follows StockCode through its two-way binding,
                // in the global stock list and makes that stock the quote stock. The StockChanged
                // broadcast goes out only when CurPluginId equals 1000.
                for (int i = 0; i < DB.Database.Database.AllStockList.Count; i++)
                {
                    if (DB.Database.Database.AllStockList[i].ProdCode == cmbStockCode.Text)
                    {
                        DB.Database.Database.QuoteStock = DB.Database.Database.AllStockList[i];
                        if (LayoutOperation.CurLayout.CurPluginId == 1000)
                        {
                            UcfContext.EventAggregator.Publish(true, true, "StockChanged");
                        }
                        break;

                    }
                }

                _tradeAccount = "";
                _tradeAccount = Convert.ToString(tradeVM.HoldQueryViewMode.Adapter.GetField("CombinNo", m_DatagridViewModel));
                // Root account means the box is left empty. A known sub-account is used as is.
                // Otherwise the root prefix is cut off: root ABC with row ABC01 not in the list
                // gives 01. A shorter value throws and is caught below.
                if (_tradeAccount == GlobalData.CurrentUser.RootUserAccount)
                {
                    tradeVM.UserTradeAccount = "";
                }
                else
                {
                    bool _IsExists = false;
                    foreach (TradeAccountModel _item in tradeVM.ListTradeAccount)
                    {
                        if (_tradeAccount == _item.Account)
                        {
                            _IsExists = true;
                            break;
                        }
                    }
 
                    if(_IsExists)
                    {
                         tradeVM.UserTradeAccount = _tradeAccount;
                    }
                    else
                    {
                        tradeVM.UserTradeAccount = _tradeAccount.Substring(GlobalData.CurrentUser.RootUserAccount.Length);
                    }
                    
                }

                // The amount offered is available minus in transit. With EnableAmount 500 and
                // EntrustBuy 120, txtAmount gets 380 and txtAmount_ValueChanged sets EntrustAmount
                // to 380.
                _eanMarkerAmount = Convert.ToInt32(tradeVM.HoldQueryViewMode.Adapter.GetField("EnableAmount", m_DatagridViewModel));

                _eanMarkerAmount = _eanMarkerAmount - Convert.ToInt32(tradeVM.HoldQueryViewMode.Adapter.GetField("EntrustBuy", m_DatagridViewModel));

                this.txtAmount.Value = _eanMarkerAmount;

                GetStockPriceInfo(_sProductCode);
                // A buy position gets a sell-direction transfer and buy as the current button; a
                // sell position gets the reverse.
                if (_sBuySell == EnumTradeDirection.buy)
                {
                    tradeVM.TransfContent = "仓转金";
                    tradeVM.TransfDirection = EnumTradeDirection.Sell;
                    tradeVM.curFocusButton = ButtonType.buy;
                }
                else if (_sBuySell == EnumTradeDirection.Sell)
                {
                    tradeVM.TransfContent = "金转仓";
                    tradeVM.TransfDirection = EnumTradeDirection.buy;
                    tradeVM.curFocusButton = ButtonType.sell;
                }

                // Shows the available-amount panel matching the position's side.
                if (_sBuySell == EnumTradeDirection.Sell)
                {
                    pnlEnSell.Visibility = Visibility.Visible;
                    pnlEnBuy.Visibility = Visibility.Collapsed;
                }
                else if (_sBuySell == EnumTradeDirection.buy)
                {
                    pnlEnBuy.Visibility = Visibility.Visible;
                    pnlEnSell.Visibility = Visibility.Collapsed;
                }

                // Focusing btnTransf first runs btnTransf_GotFocus, which commits type Transf and
                // the transfer side. SetStockFocus then moves focus to the price box and reloads
                // the quote.
                btnTransf.Focus();
                SetStockFocus();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing field or the Substring above, is logged and
                // reported to the trader; the inputs may be left partly updated.
                UcfContext.LogError("双击持仓对象获取交易账号出错，" + ex.ToString());
                HsMessageBox.Show(Application.Current.MainWindow, "选择持仓出错，请检查交易信息！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// 委托价格文本框
        /// </summary>
        private void SetPriceFocus()
        {
            try
            {
                // Clears the box unless the trader typed a price; focus and selection follow in
                // both cases.
                if (!IsUserChangePrice)
                    ClearInputPrice();
                txtPrice.Focus();
                txtPrice.SelectAll();
            }
            catch (Exception)
            {
            }
        }

        private void lstPriceType_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            UcfContext.LogError("来自价格类型按键");
            UIElement _elementObj = e.OriginalSource as UIElement;
            if (e.Key == Key.Right)
            {
                popPriceTypeSet.IsOpen = true;
                this.lstPriceType.Focus();
                return;
            }
            if (e.Key == Key.Up)
            {
                e.Handled = true;
                cmbStockCodeSetFocus();
                return;
            }
            if (e.Key == Key.Down)
            {
                e.Handled = true;
                _elementObj.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                return;
            }
            if (e.Key == Key.Left)
            {
                e.Handled = true;
                popPriceTypeSet.IsOpen = false;
                txtPriceType.Content = tradeVM.PriceStepStr;
                return;
            }
            if (!(e.Key >= Key.D0 && e.Key <= Key.D9) && !(e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                && e.Key != Key.Delete && e.Key != Key.Back && e.Key != Key.Tab && e.Key != Key.Return)
            {
                txtPriceType.Visibility = Visibility.Hidden;
                e.Handled = true;
            }
        }

        private void txtPrice_GotFocus(object sender, RoutedEventArgs e)
        {
            // An untyped box is cleared so the type label shows; a typed price is selected for
            // overwriting.
            if (!IsUserChangePrice)
            {
                ClearInputPrice();
                return;
            }
            txtPrice.SelectAll();
        }

        private void PriceInput_GotFocus(object sender, RoutedEventArgs e)
        {
            pnlAmount.Visibility = Visibility.Hidden;
            txtPriceType.Visibility = Visibility.Visible;
            ClearInputPrice();
        }

        private void HsNumericUpDown_KeyDown_1(object sender, KeyEventArgs e)
        {
            // Moves between the four preset boxes in the amount popup with Left and Right,
            // stopping at txtNumber1 and txtNumber4.
            UIElement _elementObj = e.OriginalSource as UIElement;
            if (e.Key == Key.Right)
            {
                if ((_elementObj is TextBox))
                {
                    if (((TextBox)_elementObj).Name == "txtNumber4")
                    {
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        e.Handled = true;
                        _elementObj.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                }
            }
            else if (e.Key == Key.Left)
            {
                if ((_elementObj is TextBox))
                {
                    if (((TextBox)_elementObj).Name == "txtNumber1")
                    {
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        e.Handled = true;
                        _elementObj.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                }
            }
            else if (e.Key == Key.Return)//回车
            {
                // Enter closes the amount popup and returns to the amount box.
                popAmountSet.IsOpen = false;
                txtAmount.Focus();
                txtAmount.SelectAll();
            }
        }

        private void fmEntrust_KeyDown(object sender, KeyEventArgs e)
        {
                // Escape closes the window, which raises Closed and saves the settings, then
                // reactivates the owner.
                if (e.Key == Key.Escape)//取消交易窗口
                {
                    e.Handled = true;

                    this.Close();

                    if (Owner != null)
                    {
                        Owner.Activate();
                    }
                }
                else if (e.Key == Key.F1)
                {
                    // F1 hides the window through the owner's callback instead of closing it here.
                    this.showHorizontalEntrust(false);
                    e.Handled = true;
                }
            
        }
        #region 交易账号代码初始化
        private void cmbCustomer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter with the drop-down closed moves to the product code if enabled, otherwise
                // to the price box.
                if (!cmbCustomer.IsDropDownOpen)
                {
                    if (cmbStockCode.IsEnabled)
                    {
                        cmbStockCode.Focus();
                        cmbStockCode.SelectAll();
                        return;
                    }
                    txtPrice.Focus();
                    txtPrice.SelectAll();
                }
            }
            else if (e.Key == Key.Escape)
            {
                // The LostFocus handler is detached before Close, so leaving the combo while the
                // window closes does not run the account check or queue its message.
                cmbCustomer.LostFocus -= cmbCustomer_LostFocus;
                this.Close();
                if (Owner != null)
                {
                    Owner.Activate();
                }
            }
        }

        private void cmbStockCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Up moves to the account only when it is enabled; Down moves to the price box and
            // consumes the key.
            if (e.Key == Key.Up)
            {
                if (cmbCustomer.IsEnabled)
                {
                    CustomerSetFocus();
                }
            }
            else if (e.Key == Key.Down)
            {
                SetPriceFocus();
                e.Handled = true;
            }
            // Ctrl+K does not open the keyboard wizard.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.K)
            {
                return;
            }
            if (Convert.ToBoolean(XmlGrobal.OrdRansact["Setting"]["KeyboardWizard"]))
            {
                // Places the wizard below the box: with LabelContainerWidth 61 and Height 28 the
                // point is (63, 59).
                Point _point = new Point(cmbStockCode.LabelContainerWidth + 2, cmbStockCode.Height + cmbStockCode.Height + 3);
                TradeOperate.ShowKeyboardWizardT(this, cmbStockCode, e.Key, new Action<bool>(KeyboardWizardSelected), _point, 1);
            }
        }

        private void KeyboardWizardSelected(bool isSelected)
        {
            if (isSelected)
            {
                // On a selection, the code is taken from DB.Database.Database.QuoteStock.
                cmbStockCode.Text = DB.Database.Database.QuoteStock.ProdCode;
            }
        }

        private void cmbStockCode_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void cmbStockCode_GotFocus(object sender, RoutedEventArgs e)
        {
            // Redraws the highlight of the current order button whenever the product box gets
            // focus.
            SetCurButtonBorder();
        }

        private void cmbStockCode_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void cmbStockCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Converts the account text to the trade account used in the holdings rows.
            string _tradeAccount = T2Service.getTradeUserAccount(cmbCustomer.Text);
            // Only when exactly one holding row matches the product (field 1) and the account
            // (field 0) is that row selected; zero or several matches leave the selection alone.
            if (tradeVM.HoldQueryViewMode.LstData.Count(q => q.DatagridColFileds[1].ToString() == cmbStockCode.Text && q.DatagridColFileds[0].ToString() == _tradeAccount) != 1)
                return;
            // Marks the coming selection as user-driven, so dgHold_SelectionChanged syncs the
            // inputs from that row.
            IsHaveChanged = true;
            tradeVM.selItem = tradeVM.HoldQueryViewMode.LstData.FirstOrDefault(q => q.DatagridColFileds[1].ToString() == cmbStockCode.Text && q.DatagridColFileds[0].ToString() == _tradeAccount);
            if (tradeVM.selItem != null)
            {
                dgHold.ScrollIntoView(tradeVM.selItem);
            }
        }

        public void cmbStockCodeSetFocus()
        {
            // Focuses the product code box and selects its text for overwriting.
            cmbStockCode.Focus();
            cmbStockCode.SelectAll();
        }

        private void CustomerSetFocus()
        {
            // Focuses the account only when the list has entries.
            if (cmbCustomer.Items.Count > 0)
            {
                cmbCustomer.Focus();
            }
        }

        private void cmbCustomer_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty or blank account is not checked.
            if (cmbCustomer.InnerText == null || cmbCustomer.InnerText.Trim() == "")
            {
                return;
            }
            //是以2开头的7位数字
            Regex regex = new Regex("^[2][0-9]{6}");

            // The check runs only while keyboard focus stays inside this window.
            if (this.IsKeyboardFocusWithin)
            {
                bool _IsExists = false;
                foreach (TradeAccountModel _item in tradeVM.ListTradeAccount)
                {
                    if (cmbCustomer.InnerText == _item.Account)
                    {
                        _IsExists = true;
                        break;
                    }
                }
                if (!_IsExists && !regex.IsMatch(cmbCustomer.InnerText.Trim()))
                {
                    // The message is deferred at Render priority and shown only if the window is
                    // still active, after which focus returns to the account box.
                    Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)delegate
                    {
                        if (this.IsActive)
                        {
                            HsMessageBox.Show("没有可用资金账户！");
                            cmbCustomer.Focus();
                        }
                    });
                }
            }
        }

        private bool CheckCustomerAccount()
        {
            if (cmbCustomer.InnerText == null)
            {
                return true;
            }

            Regex regex = new Regex("^[2][0-9]{6}");
            if (cmbCustomer.HasItems == false && !regex.IsMatch(cmbCustomer.InnerText))
            {
                HsMessageBox.Show("没有可用资金账户！");
                cmbCustomer.Focus();
                return false;
            }

            return true;
        }
        #endregion
        #region 联动字段
        private void txtAmount_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Nullable<decimal>> e)
        {
            // A cleared box raises a null value, and EntrustAmount then keeps its previous value.
            if ((txtAmount.Value == null))
            {
                return;
            }
            try
            {
                // The conversion goes through Int32; a value that cannot be converted makes the
                // amount 0.
                tradeVM.EntrustAmount = Convert.ToInt32(txtAmount.Value);
            }
            catch
            {
                tradeVM.EntrustAmount = 0;
            }
        }

        private void txtAmount_GotFocus(object sender, RoutedEventArgs e)
        {
            // Shows the quick-amount buttons; a zero amount is cleared so the watermark shows.
            pnlAmount.Visibility = Visibility.Visible;
            if (txtAmount.Value == 0)
            {
                txtAmount.ClearValue(HsNumericUpDown.ValueProperty);
                return;
            }
            txtAmount.SelectAll();
        }

        private void txtAmount_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void txtAmount_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            UcfContext.LogError("来自委托数量按键");
            // Ctrl+Right opens the amount popup, Up returns to the price box, and Down moves to
            // the current order button.
            if (e.Key == Key.Right)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    e.Handled = true;
                    popAmountSet.IsOpen = true;
                }
            }
            else if (e.Key == Key.Up)
            {
                e.Handled = true;
                SetPriceFocus();
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                btnFoucsSet();
            }
            UcfContext.LogError("结束委托数量按键");
        }

        private void btnAmountType_Click(object sender, RoutedEventArgs e)
        {
            // Opens the amount popup and focuses its list.
            popAmountSet.IsOpen = true;
            lstAmountType.Focus();
        }

        private void txtPrice_LostFocus(object sender, RoutedEventArgs e)
        {
            // An untyped price is cleared on leaving. A typed price is committed to EntrustPrice.
            if (!IsUserChangePrice)
            {
                ClearInputPrice();
                return;
            }
            tradeVM.EntrustPrice = tradeVM.InputPrice;
        }

        private void txtPrice_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Nullable<decimal>> e)
        {
            // Only typed values propagate; values set by code while the flag is false are ignored.
            if (IsUserChangePrice)
            {
                try
                {
                    // Convert.ToDecimal of a null value gives 0.
                    tradeVM.InputPrice = Convert.ToDecimal(txtPrice.Value);
                }
                catch (Exception ex)
                {
                    UcfContext.LogException(ex);
                    tradeVM.InputPrice = 0;
                }
                // All three prices take the typed value, so the typed price is used whichever
                // button sends the order.
                tradeVM.BuyPrice = tradeVM.InputPrice;
                tradeVM.SellPrice = tradeVM.InputPrice;
                tradeVM.TransPrice = tradeVM.InputPrice;
                // A zero price blanks the three price labels instead of showing 0.
                if (tradeVM.InputPrice == 0)
                {
                    lblSellPrice.Content = "";
                    lblBuyPrice.Content = "";
                    lblTransf.Content = "";
                }
                else
                {
                    lblSellPrice.Content = tradeVM.BuyPrice;
                    lblBuyPrice.Content = tradeVM.SellPrice;
                    lblTransf.Content = tradeVM.TransPrice;
                }
                txtPrice.HideUpDownButtons = HideUpDownButtons.Up;
            }
        }

        /// <summary>
        /// 清空输入价格并显示价格类型
        /// </summary>
        private void ClearInputPrice()
        {
            // Resets the box to quote-driven mode: the value is cleared, both buttons are hidden,
            // and the label shows the type name.
            txtPrice.ClearValue(HsNumericUpDown.ValueProperty);
            txtPrice.HideUpDownButtons = HideUpDownButtons.Both;
            txtPriceType.Content = getPriceStepName();
        }

        private void popAmountSet_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter anywhere in the amount popup closes it; popAmountSet_Closed then re-applies
            // the amount type.
            if (e.Key == Key.Return)
            {
                popAmountSet.IsOpen = false;
                e.Handled = true;
            }
        }

        #endregion

        #region 下单按钮及其他事件
        private void btnBuy_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void btnBuy_LostFocus(object sender, RoutedEventArgs e)
        {
            // Hides the quick-amount panel and keeps buy highlighted after focus leaves the
            // button.
            pnlAmount.Visibility = Visibility.Hidden;
            ButtonFoucs();
            rctBorder.Visibility = Visibility.Visible;
        }

        private void btnTransf_LostFocus(object sender, RoutedEventArgs e)
        {
            pnlAmount.Visibility = Visibility.Hidden;
            ButtonFoucs();
            rctTransfBorder.Visibility = Visibility.Visible;
        }

        private void btnTransf_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Up on the transfer button returns to the amount box.
            if (e.Key == Key.Up)
            {
                txtAmount.Focus();
                e.Handled = true;
            }
        }

        private void chkChange_Click(object sender, RoutedEventArgs e)
        {
            // The lock-position checkbox sets CloseOrder to "1" when checked and "0" otherwise.
            if (chkChange.IsChecked == true)
            {
                tradeVM.CloseOrder = "1";
                return;
            }
            tradeVM.CloseOrder = "0";
        }

        private void chkChange_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void gridTrade_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void dgOrder_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focusing the order list clears all order-button highlights.
            ButtonFoucs();
        }

        /// <summary>
        /// 按当前按钮显示边框
        /// </summary>
        private void SetCurButtonBorder()
        {
            // Shows the highlight rectangle of curFocusButton only.
            ButtonFoucs();
            if (tradeVM.curFocusButton == ButtonType.transf)
            {
                rctTransfBorder.Visibility = Visibility.Visible;
            }
            else if (tradeVM.curFocusButton == ButtonType.buy)
            {
                rctBorder.Visibility = Visibility.Visible;
            }
            else if (tradeVM.curFocusButton == ButtonType.sell)
            {
                rctSellBorder.Visibility = Visibility.Visible;
            }
        }

        private void btnHelp_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnFresh_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void btnHelp_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void lblHelp_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hover colour for the help link; leaving restores black.
            lblHelp.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF000000"));
        }

        private void bdFresh_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Manual refresh of the amounts, the arbitrage price and the queries.
            tradeVM.GetEnableAmount();
            tradeVM.GetArbitragePrice();
            tradeVM.refreshQuery();
        }

        private void btnFresh_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void bdFresh_MouseLeave(object sender, MouseEventArgs e)
        {
            lblFresh.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF000000"));
        }

        private void bdFresh_MouseEnter(object sender, MouseEventArgs e)
        {
            lblFresh.Foreground = Brushes.Blue;
        }

        private void lblHelp_MouseEnter(object sender, MouseEventArgs e)
        {
            lblHelp.Foreground = Brushes.Blue;
        }
        #endregion

        #region 委托列表事件
        /// <summary>
        /// 选中委托时同步产品及配转方向
        /// </summary>
        private void dgOrder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgOrder.SelectedItem == null)
                return;
            // No sync while the product code is locked.
            if (tradeVM.IsLockStockCode)
                return;
            DatagridViewModel _item = dgOrder.SelectedItem as DatagridViewModel;
            if (_item == null)
                return;

            string _prodCode = "";
            string _buySell = "";
            string _direction = "";
            // Fields are read by column name through the order query adapter.
            _prodCode = Convert.ToString(tradeVM.EntrustQueryViewModel.Adapter.GetField("ProdCode", _item));
            _buySell = Convert.ToString(tradeVM.EntrustQueryViewModel.Adapter.GetField("BuySell", _item));
            _direction = Convert.ToString(tradeVM.EntrustQueryViewModel.Adapter.GetField("EntrustDirection", _item));
            if (_prodCode != "")
            {
                tradeVM.StockCode = _prodCode;
            }
            // Both EntrustDirection branches map BuySell the same way: a buy order gives a
            // sell-direction transfer, a sell order a buy-direction one. A direction other than
            // buy or sell leaves the transfer settings unchanged.
            if (_direction == EnumTradeDirection.buy)
            {
                if (_buySell == EnumTradeDirection.buy)
                {
                    tradeVM.TransfContent = "仓转金";
                    tradeVM.TransfDirection = EnumTradeDirection.Sell;
                }
                else if (_buySell == EnumTradeDirection.Sell)
                {
                    tradeVM.TransfContent = "金转仓";
                    tradeVM.TransfDirection = EnumTradeDirection.buy;
                }
            }
            else if (_direction == EnumTradeDirection.Sell)
            {
                if (_buySell == EnumTradeDirection.buy)
                {
                    tradeVM.TransfContent = "仓转金";
                    tradeVM.TransfDirection = EnumTradeDirection.Sell;
                }
                else if (_buySell == EnumTradeDirection.Sell)
                {
                    tradeVM.TransfContent = "金转仓";
                    tradeVM.TransfDirection = EnumTradeDirection.buy;
                }
            }
            // Shows the available-amount panel matching the order's side.
            if (_buySell == EnumTradeDirection.Sell)
            {
                pnlEnSell.Visibility = Visibility.Visible;
                pnlEnBuy.Visibility = Visibility.Collapsed;
            }
            else if (_buySell == EnumTradeDirection.buy)
            {
                pnlEnBuy.Visibility = Visibility.Visible;
                pnlEnSell.Visibility = Visibility.Collapsed;
            }
            // Refocuses the price and reloads the quote for the new product.
            SetStockFocus();
        }

        /// <summary>
        /// 双击委托行撤单
        /// </summary>
        private void dgOrder_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the hit element to a DataGridRow, so double-clicks on headers,
            // scrollbars or empty space do not cancel anything.
            Point _point = e.GetPosition(dgOrder);
            DependencyObject _hitObj = dgOrder.InputHitTest(_point) as DependencyObject;
            bool _isRow = false;
            while (_hitObj != null)
            {
                if (_hitObj is DataGridRow)
                {
                    _isRow = true;
                    break;
                }
                _hitObj = VisualTreeHelper.GetParent(_hitObj);
            }
            if (!_isRow)
                return;
            if (dgOrder.SelectedItem == null)
                return;
            // Cancelling is blocked while the product code is locked.
            if (tradeVM.IsLockStockCode)
                return;
            DatagridViewModel _item = dgOrder.SelectedItem as DatagridViewModel;
            if (_item == null)
                return;

            string _entrustNo = "";
            string _orderNo = "";
            string _prodCode = "";
            string _msg = "";
            try
            {
                _orderNo = Convert.ToString(tradeVM.EntrustQueryViewModel.Adapter.GetField("OrderNo", _item));
                _prodCode = Convert.ToString(tradeVM.EntrustQueryViewModel.Adapter.GetField("ProdCode", _item));
                _entrustNo = Convert.ToString(tradeVM.EntrustQueryViewModel.Adapter.GetField("EntrustNo", _item));

                _msg = "确定撤销委托" + _entrustNo + "，产品" + _prodCode + "？";
                // Asks for confirmation only when CancelConfirm is set; && short-circuits, so no
                // dialog opens otherwise.
                if (XmlGrobal.OrdRansact["Setting"]["CancelConfirm"]
                    && HsMessageBox.Show(Application.Current.MainWindow, _msg, "撤单确认", MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.Cancel)
                {
                    return;
                }
                string _errMsg = "";
                // The direction argument is always EnumTradeDirection.buy here, whatever the row's
                // side.
                if (tradeVM.RevokeOrder(_orderNo, _entrustNo, EnumTradeDirection.buy, out _errMsg))
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "撤单成功！", "撤单", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "撤单失败(" + _errMsg + ")", "撤单", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                // Re-queries the orders after success and after failure.
                tradeVM.EntrustQueryViewModel.QueryInfo();
            }
            catch (Exception ex)
            {
                UcfContext.LogError("撤单出错，" + ex.ToString());
            }
        }
        #endregion

        #region 输入校验
        private bool ValidateInputAmount()
        {
            // Same amount checks as ValidatePirce, but used on Enter or Down in the amount box,
            // and it does not zero the amount on a minimum failure.
            if (tradeVM.EntrustAmount == 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请输入交易数量！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                txtAmount.Focus();
                txtAmount.SelectAll();
                return false;
            }
            if (tradeVM.EntrustAmount < tradeVM.MinLimitAmount_h)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "下单数量不能小于" + tradeVM.MinLimitAmount_h + "！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                txtAmount.Focus();
                txtAmount.SelectAll();
                return false;
            }
            // Limit orders are capped by EnMarkerAmount, transfers by the transfer cap for their
            // side.
            if (tradeVM.EntrustTS == EnumOrderType.Limit)
            {
                if (tradeVM.EnMarkerAmount == 0)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "可用做市量为0，报价失败！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                    txtAmount.Focus();
                    txtAmount.SelectAll();
                    return false;
                }
                if (tradeVM.EntrustAmount > tradeVM.EnMarkerAmount)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "下单数量不能大于做市量" + tradeVM.EnMarkerAmount + "！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                    txtAmount.Focus();
                    txtAmount.SelectAll();
                    return false;
                }
            }
            else if (tradeVM.EntrustTS == EnumOrderType.Transf)
            {
                if (tradeVM.EntrustBS == EnumTradeDirection.buy)//配转此
                {
                    if (tradeVM.EnTransfSellAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "持仓金数量为0，配转此失败！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                    if (tradeVM.EntrustAmount > tradeVM.EnTransfSellAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "下单数量不能大于配转此数量" + tradeVM.EnTransfSellAmount + "！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                }
                else//配转彼
                {
                    if (tradeVM.EnTransfBuyAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "可配数量为0，配转彼失败！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                    if (tradeVM.EntrustAmount > tradeVM.EnTransfBuyAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "下单数量不能大于可配数量" + tradeVM.EnTransfBuyAmount + "！", "交易下单", MessageBoxButton.OK, MessageBoxImage.Information);
                        txtAmount.Focus();
                        txtAmount.SelectAll();
                        return false;
                    }
                }
            }
            return true;
        }

        private bool ValidateInputPrice()
        {
            // A typed price is committed first, so the checks below see what the trader entered.
            if (IsUserChangePrice)
            {
                tradeVM.EntrustPrice = tradeVM.InputPrice;
            }
            if (tradeVM.EntrustPrice <= 0)
            {
                // Messages are deferred at Render priority so they show after the current key
                // handling ends; the method returns false at once.
                Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)delegate
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "请输入交易价格！", "交易下单", MessageBoxButton.OK);
                    txtPrice.Focus();
                });
                return false;
            }
            // Equal or inverted limits, such as both 0 before a quote has loaded, block the order.
            if (tradeVM.DownLimitPrice >= tradeVM.UpperLimitPrice)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)delegate
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "涨跌停价格异常，无法下单！", "交易下单", MessageBoxButton.OK);
                    txtPrice.Focus();
                });
                return false;
            }
            // The range check runs only when CheckPriceLimit is set, unlike ValidatePirce, which
            // always checks it.
            if (XmlGrobal.OrdRansact["Setting"]["CheckPriceLimit"])
            {
                if (tradeVM.EntrustPrice > tradeVM.UpperLimitPrice || tradeVM.EntrustPrice < tradeVM.DownLimitPrice)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)delegate
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "请输入区间（" + tradeVM.DownLimitPrice + "---" + tradeVM.UpperLimitPrice + "）内的交易价格！", "交易下单", MessageBoxButton.OK);
                        txtPrice.Focus();
                    });
                    return false;
                }
            }
            // With PriceStep 0.05, 10.25 passes and 10.27 fails. A zero step is left to ValidatePirce.
            if (tradeVM.PriceStep != 0 && tradeVM.EntrustPrice % tradeVM.PriceStep != 0)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)delegate
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "输入的价格应为最小变动单位" + tradeVM.PriceStep + "的整数倍！", "交易下单", MessageBoxButton.OK);
                    txtPrice.Focus();
                });
                return false;
            }
            // checkSupperPrice shows its own message; only refocusing is done here.
            if (!tradeVM.checkSupperPrice())
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)delegate
                {
                    txtPrice.Focus();
                });
                return false;
            }
            return true;
        }
        #endregion

        #region 页面关闭事件
        private void EntrustClose(object sender, EventArgs e)
        {
            // Saves the locks and preferences into XmlGrobal when the window closes.
            XmlGrobal.OrdRansact["Setting"]["IsPriorityChangeToday"] = tradeVM.IsPriorityChangeToday;
            XmlGrobal.OrdRansact["InputSet"]["LockCustomerCode"] = tradeVM.CustomerLock.IsLock;
            XmlGrobal.OrdRansact["InputSet"]["LockProductID"] = tradeVM.StockCodeLock.IsLock;
            XmlGrobal.OrdRansact["InputSet"]["LockPriceType"] = tradeVM.PriceTypeLock.IsLock;
            XmlGrobal.OrdRansact["InputSet"]["LockAmountType"] = tradeVM.AmountSetLock.IsLock;
            // Buy and transfer both save true; only sell saves false.
            if (tradeVM.curFocusButton == ButtonType.buy)
                XmlGrobal.OrdRansact["InputSet"]["BuyOrSellMethod"] = true;
            else if (tradeVM.curFocusButton == ButtonType.sell)
                XmlGrobal.OrdRansact["InputSet"]["BuyOrSellMethod"] = false;
            else
                XmlGrobal.OrdRansact["InputSet"]["BuyOrSellMethod"] = true;
            // Only keys already present in OperateSystem are updated; no new keys are added.
            if (XmlGrobal.OperateSystem.ContainsKey("Ordered_PriceT"))
            {
                XmlGrobal.OperateSystem["Ordered_PriceT"] = tradeVM.GetPriceTypeIndex().ToString();
            }
            if (XmlGrobal.OperateSystem.ContainsKey("AutoAmout"))
            {
                XmlGrobal.OperateSystem["AutoAmout"] = tradeVM.AutoAmount.ToString();
            }
            if (XmlGrobal.OperateSystem.ContainsKey("AutoLockAmount"))
            {
                XmlGrobal.OperateSystem["AutoLockAmount"] = tradeVM.AutoLockAmount.ToString();
            }
            if (XmlGrobal.OperateSystem.ContainsKey("UpPrice"))
            {
                XmlGrobal.OperateSystem["UpPrice"] = tradeVM.UpPrice.ToString();
            }
            if (XmlGrobal.OperateSystem.ContainsKey("DownPrice"))
            {
                XmlGrobal.OperateSystem["DownPrice"] = tradeVM.DownPrice.ToString();
            }
            // Saves the four presets as one comma list, for example 1,5,10,20.
            string _setting = tradeVM.Number1 + "," + tradeVM.Number2 + "," + tradeVM.Number3 + "," + tradeVM.Number4;
            if (XmlGrobal.OperateSystem.ContainsKey("OrderNum"))
            {
                XmlGrobal.OperateSystem["OrderNum"] = _setting;
            }
            // Releases view-model resources, then stops the arbitrage timer.
            tradeVM.UnLoadPage();
            if (avePriceTimer != null)
            {
                avePriceTimer.Enabled = false;
            }
            // Records this page and the transfer order type as the last used.
            LocalData.curHoriPage = HPage.Buy;
            GlobalData.lastPageType = EnumOrderType.Transf;

            //Save Posiotion
            GlobalData.WinQuKLeft = Left;
            // Saves the placement that the constructor and Window_Loaded restore next time.
            GlobalData.WinQuKTop = Top;
            GlobalData.WinQuKWidth = this.Width;
            GlobalData.WinQuKHeight = this.Height;

            // Gives focus back to the owner window.
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        /// <summary>
        /// Handles the Loaded事件.资金账号默认
        /// </summary>
        /// <param name="sender">事件源.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Marks this page and the transfer type as current.
            LocalData.curHoriPage = HPage.Buy;
            GlobalData.lastPageType = EnumOrderType.Transf;

            // Applies the saved placement again after layout, since WindowStartupLocation is
            // CenterOwner.
            Left = GlobalData.WinQuKLeft;
            Top = GlobalData.WinQuKTop;
            this.Width = GlobalData.WinQuKWidth;
            this.Height = GlobalData.WinQuKHeight;

            // Loads the page, then the user settings, then sets the initial focus.
            tradeVM.LoadPage();
            tradeVM.iniUserSet();

            EntrustFoucs();

            // Starts the periodic arbitrage-price timer.
            QuoteTimingRequrstPrice();
        }
        #endregion

        #region 查询界面刷新价格
        /// <summary>
        /// 按价格类型取行情价格
        /// </summary>
        private void GetStockPriceInfo(string stockCode)
        {
            // Zeroed first, so an unknown stock or a missing quote leaves both prices at 0.
            tradeVM.BuyPrice = 0;
            tradeVM.SellPrice = 0;
            Stock _stock = MarketHelper.GetStock(stockCode);
            if (_stock == null)
                return;
            string _prodCode = _stock.ProdCode;
            // The market type is the part of HqTypeCode before the first dot: A.B gives A. A type
            // missing from MicMarketNoDic throws KeyNotFoundException.
            string _marketType = _stock.HqTypeCode.Split(new char[] { '.' }).First();
            int _marketNo = H5CommonData.MicMarketNoDic[_marketType];
            // Requests one spot snapshot; a null snapshot leaves both prices at 0.
            SpotData _spotData = H5ServiceCaller.GetSpotQuoteOne(_prodCode, _marketNo);
            if (_spotData == null)
                return;
            // Called before _stock's price fields are read below.
            SnapShotCaches.Instance.copy(_stock, _spotData);
            // Each type picks quote fields and sets PriceTypeIndex: LineUp takes each side's own
            // price, Rival the opposite side, Laster the limit-up for buy and limit-down for sell,
            // Mid the last price for both.
            if (tradeVM.PriceType == EnumPriceType.None)
            {
                tradeVM.BuyPrice = 0;
                tradeVM.SellPrice = 0;
                tradeVM.PriceTypeIndex = 0;
            }
            else if (tradeVM.PriceType == EnumPriceType.LineUpPrice)
            {
                tradeVM.BuyPrice = _stock.BuyPic;
                tradeVM.SellPrice = _stock.SellPic;
                tradeVM.PriceTypeIndex = 1;
            }
            else if (tradeVM.PriceType == EnumPriceType.RivalPrice)
            {
                tradeVM.BuyPrice = _stock.SellPic;
                tradeVM.SellPrice = _stock.BuyPic;
                tradeVM.PriceTypeIndex = 2;
            }
            else if (tradeVM.PriceType == EnumPriceType.LasterPrice)
            {
                tradeVM.BuyPrice = _stock.UpPrice;
                tradeVM.SellPrice = _stock.DownPrice;
                tradeVM.PriceTypeIndex = 5;
            }
            else if (tradeVM.PriceType == EnumPriceType.MidPrice)
            {
                tradeVM.BuyPrice = _stock.LastPx;
                tradeVM.SellPrice = _stock.LastPx;
                tradeVM.PriceTypeIndex = 3;
            }
            else if (tradeVM.PriceType == EnumPriceType.SuperPrice)
            {
                // SuperPrice offsets the opposite side. With SellPic 10.00 and UpPrice 0.50,
                // BuyPrice is 10.50; with BuyPic 9.80 and DownPrice 0.30, SellPrice is 9.50. A
                // zero quote is not offset.
                if (_stock.SellPic > 0)
                    tradeVM.BuyPrice = _stock.SellPic + tradeVM.UpPrice;
                else
                    tradeVM.BuyPrice = _stock.SellPic;
                if (_stock.BuyPic > 0)
                    tradeVM.SellPrice = _stock.BuyPic - tradeVM.DownPrice;
                else
                    tradeVM.SellPrice = _stock.BuyPic;
                tradeVM.PriceTypeIndex = 4;
            }

            // A buy-direction transfer uses the buy price, a sell-direction one the sell price.
            if (tradeVM.TransfDirection == EnumTradeDirection.buy)
            {
                tradeVM.TransPrice = tradeVM.BuyPrice;
            }
            else if (tradeVM.TransfDirection == EnumTradeDirection.Sell)
            {
                tradeVM.TransPrice = tradeVM.SellPrice;
            }

            // The current order button picks EntrustPrice. For transfer, the side is also taken
            // from TransfDirection.
            if (tradeVM.curFocusButton == ButtonType.buy)
            {
                tradeVM.EntrustPrice = tradeVM.BuyPrice;
            }
            else if (tradeVM.curFocusButton == ButtonType.sell)
            {
                tradeVM.EntrustPrice = tradeVM.SellPrice;
            }
            else if (tradeVM.curFocusButton == ButtonType.transf)
            {
                tradeVM.EntrustBS = tradeVM.TransfDirection;
                tradeVM.EntrustPrice = tradeVM.TransPrice;
            }

            // A non-positive price shows a blank label.
            if (tradeVM.BuyPrice > 0)
                lblBuyPrice.Content = tradeVM.BuyPrice;
            else
                lblBuyPrice.Content = "";
            if (tradeVM.SellPrice > 0)
                lblSellPrice.Content = tradeVM.SellPrice;
            else
                lblSellPrice.Content = "";
        }

        private void QuoteTimingRequrstPrice()
        {
            // Created once and reused. The interval is RefreshAriPrice seconds times 1000 ms, so 3
            // gives 3000 ms.
            if (avePriceTimer == null)
            {
                avePriceTimer = new System.Timers.Timer();
                avePriceTimer.Enabled = true;
                avePriceTimer.Interval = PrivirioConfig.RefreshAriPrice*1000;
                avePriceTimer.Elapsed += avePriceTimer_Elapsed;
            }
            avePriceTimer.Start();
        }

        void avePriceTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread, so GetArbitragePrice is called off the UI thread.
            tradeVM.GetArbitragePrice();
        }

        private void fmEntrust_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        #endregion
    }
}
