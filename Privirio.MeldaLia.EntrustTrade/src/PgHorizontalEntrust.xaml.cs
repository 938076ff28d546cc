/*
 * Drives the horizontal order-entry bar. It keeps a HorizontalTradeViewModel as DataContext,
 * copies the price and amount boxes into its EntrustPrice and EntrustAmount, and refills the price
 * box from a fresh H5 spot quote whenever price mode, direction or focus changes. Keyboard routers
 * on the two wrap panels tunnel ahead of the fields' own handlers and step focus from customer to
 * contract, instruction, buy/sell, amount, price and the order button. Two popups choose the
 * amount mode and the price mode. An order must pass customer, amount, price-band and tick checks
 * before DoEntrust, while a timer and event-aggregator messages refresh available amounts and
 * arbitrage quotes.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using System.Timers;
using Hundsun.Framework.H5Service;
using Hundsun.Framework.H5Common;

using HSUCF.WPF.Core;
using HSUCF.WPF.Controls;

using COM.Model;
using COM.XmlOperate;
using COM.Interface;

using DB.Database;
using PRIVIRIO.Controls;
using PRIVIRIO.Controls.Converter;
using PRIVIRIO.Controls.Dialog.View;
using PRIVIRIO.Controls.ContrlOperate;
using EControl.Util;

using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.VMBase;
using Privirio.MeldaLia.Query;



using Privirio.MeldaLia.EntrustTrade.Trade;

using H5SDK.Connection;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// Callback supplied by the owner to open the F3 order window; BtnF3Entrust_Click and Ctrl+K
    /// call it directly, so the owner must assign it before those are used.
    /// </summary>
    public delegate void ShowF3EntrustDelegat();
    /// <summary>
    /// Signatures for owner callbacks taking a flag, declared for the horizontal and vertical order
    /// pages.
    /// </summary>
    public delegate void OpenOrCloseHorizontalEntrustDelegate(bool flag);
    public delegate void OpenOrCloseCurEntrustDelegate(bool flag);
    /// <summary>
    /// Callback run after a successful order; although its parameter is named errorNo,
    /// BtnEntrust_Click passes it the reply text returned by DoEntrust.
    /// </summary>
    public delegate void refreshEntrustDelegate(string errorNo);

    /// <summary>
    /// PgHorizontalEntrust.xaml 的交互逻辑
    /// </summary>
    public partial class PgHorizontalEntrust : HsWindow, IHandle<bool>
    {
        /// <summary>
        /// F3
        /// </summary>
        public ShowF3EntrustDelegat showF3Entrust;        
        /// <summary>
        /// 是否切换横盘委托页面
        /// </summary>
        public OpenOrCloseHorizontalEntrustDelegate OpenOrCloseHorizontalEntrust;
       /// <summary>
       /// 是否切换竖盘委托页面
       /// </summary>
        public OpenOrCloseCurEntrustDelegate OpenOrCloseCurEntrust;
        /// <summary>
        /// 刷新委托
        /// </summary>
        public refreshEntrustDelegate refreshEntrust;
        /// <summary>
        /// ViewModel
        /// </summary>
        public HorizontalTradeViewModel tradeVM;

        /// <summary>
        /// Button background captured right after InitializeComponent, so ResetEntrustButton can
        /// restore the themed brush after the focus highlight has replaced it.
        /// </summary>
        private Brush BUTTON_BACK_COLOR;
        /// <summary>
        /// Set once the user types into the price box; while set, the periodic 2002255 message
        /// leaves the typed price alone instead of overwriting it with a new quote. It is cleared
        /// when a price mode is picked, when the price popup opens and after every order.
        /// </summary>
        private bool isPriceEdited;
        /// <summary>
        /// Help dialog kept by LblHelp_MouseDown and reused on later label clicks; BtnHelp_Click
        /// replaces it with a new one each time.
        /// </summary>
        private tradeHelp helpWindow;
        /// <summary>
        /// System.Timers timer created once by StartArbitrageTimer and reused on every later
        /// Loaded; Window_Unloaded only disables it.
        /// </summary>
        Timer arbitrageTimer;

        /// <summary>
        /// 横盘交易构造函数
        /// </summary>
        public PgHorizontalEntrust()
        {        
            // The view model has to exist before InitializeComponent, because the XAML sets
            // SelectedIndex on the combo boxes and their SelectionChanged handlers read and write
            // tradeVM.
            tradeVM = new HorizontalTradeViewModel();
            this.InitializeComponent();
            // Bindings such as StockCode, AmountTypes and the info labels resolve against the view
            // model from here on.
            this.DataContext = tradeVM;

            // InitDisplay loads the saved settings into the view model; Window_Loaded runs it
            // again, so each load rereads them and resets the amount.
            InitDisplay();
            // Brings AmountSetLock.IsEnabled in line with IsLock before the lock button first
            // renders.
            UpdateAmountLock();

            isPriceEdited = false;
            // Must be captured before any focus highlight has changed the button.
            BUTTON_BACK_COLOR = btnEntrust.Background;

            // The view model's SetStockFocus hook is pointed at SetCustomerFocus, not at this
            // class's SetStockFocus, so a view-model request lands on the customer box unless the
            // contract box already has focus.
            tradeVM.SetStockFocus = SetCustomerFocus;
            tradeVM.IsShowBlank = Visibility.Visible;

            // The selection handlers skip label colouring until the window is loaded, so the
            // default open-position label is marked red by hand to match the default instruction.
            lblEnMarkerAmount.Foreground = Brushes.Red;
            // Both defaults match SelectedIndex 0 of the buy/sell and instruction combos in the
            // XAML.
            tradeVM.EntrustBS = MyHundsun.LOB买;
            tradeVM.EntrustTS = MyHundsun.LOB买;
            LoadBasicData();
            // Registers this window for bool messages; they arrive in MsgHandle together with a
            // source id.
            UcfContext.EventAggregator.Subscribe(this);
        }

        /// <summary>
        /// 事件处理
        /// </summary>
        /// <param name="value"></param>
        /// <param name="srcHandleID"></param>
        void IHandle<bool>.MsgHandle(bool value, string srcHandleID)
        {
            // Messages are told apart only by srcHandleID; the bool value itself is never read.
            if (srcHandleID == "2002233")
            {
                SetCustomerFocus();
            }
            else if (srcHandleID == "2002255" && this.IsVisible)
            {             
                // The 2002255 branch runs only while the window is visible, so a hidden bar sends
                // no amount, arbitrage or quote requests.
                tradeVM.GetEnableAmount();
                tradeVM.GetArbitragePrice();
                // No re-quote when PriceType is None, since there is no price to fill, or when
                // isPriceEdited shows the user typed a price that a refresh would otherwise
                // replace.
                if (tradeVM.PriceType != EnumPriceType.None && isPriceEdited == false)
                {
                    setCurPriceByType(tradeVM.StockCode);
                }
            }
        }
        /// <summary>
        /// 加载持仓方向、配送地点、品牌、等级
        /// </summary>
        private void LoadBasicData()
        {
            // Fills the four extended-info combo boxes from the cached basic data; if the cache
            // throws, the exception is swallowed and the boxes stay empty.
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
        /// <summary>
        /// 初始化显示
        /// </summary>
        private void InitDisplay()
        {
            int autoAmount;
            //委托价格默认值
            try
            {
                // Every setting is read inside its own try, so one missing or malformed entry
                // falls back to its own default without affecting the rest; a failure here leaves
                // RivalPrice as the price mode.
                Int16 inNum = Convert.ToInt16(XmlGrobal.OperateSystem["PriceTypeIndex"]);
                tradeVM.SetPriceType(inNum);
            }
            catch
            {
                tradeVM.PriceType = EnumPriceType.RivalPrice;
            }

            //显示展开或者隐藏
            try
            {
                // With the expanded row shown, RowExp and RowNormal are 1 and 2; otherwise the two
                // swap, so the row indexes always differ.
                if (Convert.ToBoolean(XmlGrobal.OrdRansact["PgEntrust"]["ShowExpendInfo"]))
                {
                    tradeVM.IsShowExpendInfo = Visibility.Visible;
                    tradeVM.IsShowBlank = Visibility.Collapsed;
                    tradeVM.RowExp = 1;
                    tradeVM.RowNormal = 2;
                }
                else
                {
                    tradeVM.IsShowExpendInfo = Visibility.Collapsed;
                    tradeVM.IsShowBlank = Visibility.Visible;
                    tradeVM.RowExp = 2;
                    tradeVM.RowNormal = 1;
                }
            }
            catch
            {
                // On a read failure the expanded row is hidden and the rows take the collapsed
                // layout.
                tradeVM.IsShowExpendInfo = Visibility.Collapsed;
                tradeVM.RowExp = 2;
                tradeVM.RowNormal = 1;
            }


            //是否优先平今
            try
            {
                // Defaults to true when the setting cannot be read.
                tradeVM.IsPriorityChangeToday = Convert.ToBoolean(XmlGrobal.OrdRansact["PgEntrust"]["IsPriorityChangeToday"]);
            }
            catch
            {
                tradeVM.IsPriorityChangeToday = true;
            }

            //是否显示套利报价
            try
            {
                // The arbitrage quote labels bind to IsShowAbriPrice; if the setting cannot be
                // read they are shown.
                if (Convert.ToBoolean(XmlGrobal.OrdRansact["PgEntrust"]["IsShowAbriPrice"]))
                {
                    tradeVM.IsShowAbriPrice = Visibility.Visible;
                }
                else
                {
                    tradeVM.IsShowAbriPrice = Visibility.Collapsed;
                }
            }
            catch
            {
                tradeVM.IsShowAbriPrice = Visibility.Visible;
            }


            autoAmount = 0;

            try
            {
                // Converted through Int16, so a saved auto amount above 32767 throws and ends up
                // as 0.
                autoAmount = Convert.ToInt16(XmlGrobal.OperateSystem["AutoAmount"]);
            }
            catch
            {
                autoAmount = 0;
            }

            //超价上下限
            try
            {
                // UpPrice and DownPrice go through Int16, so they are whole price units, each
                // defaulting to 1. SuperPrice adds or subtracts them directly: a best ask of 3500
                // with UpPrice 2 quotes 3502.
                tradeVM.UpPrice = (decimal)Convert.ToInt16(XmlGrobal.OperateSystem["UpPrice"]);
            }
            catch
            {
                tradeVM.UpPrice = 1;
            }

            try
            {
                tradeVM.DownPrice = (decimal)Convert.ToInt16(XmlGrobal.OperateSystem["DownPrice"]);
            }
            catch
            {
                tradeVM.DownPrice = 1;
            }

            // Copies the same offsets onto every PriceTypes entry so each price-mode item carries
            // the current values.
            for (int i = 0; i <= tradeVM.PriceTypes.Count - 1; i++)
            {
                tradeVM.PriceTypes[i].UpPrice = tradeVM.UpPrice;
                tradeVM.PriceTypes[i].DownPrice = tradeVM.DownPrice;
            }

            try
            {
                // SetAmountType applies the saved mode; on failure mode 0 is used.
                Int16 inNum = Convert.ToInt16(XmlGrobal.OperateSystem["AmountTypeIndex"]);
                tradeVM.SetAmountType(inNum);
            }
            catch
            {
                tradeVM.AmountTypeIndex = 0;
            }

            // The auto amount becomes the starting order amount and is put into the amount box.
            tradeVM.AutoAmount = autoAmount;
            tradeVM.EntrustAmount = autoAmount;

            nmbAmount.Value = tradeVM.EntrustAmount;

            // Runs after AutoAmount is set, so each mode item's AutoAmout editor shows the same
            // number.
            ApplyAutoAmount();
            // Restores the last position, which Window_Closed saves.
            this.Left = GlobalData.WinLeft;
            this.Top = GlobalData.WinTop;
        }
        /// <summary>
        /// 添加自动下单手数
        /// </summary>
        private void ApplyAutoAmount()
        {
            // Writes the same AutoAmount into every amount-mode item; the editor box in each
            // item's template binds to AutoAmout.
            for (int i = 0; i <= tradeVM.AmountTypes.Count - 1; i++)
            {
                tradeVM.AmountTypes[i].AutoAmout = tradeVM.AutoAmount;
            }
        }
        /// <summary>
        /// 把焦点设置到客户编号上
        /// </summary>
        private void FocusCustomer()
        {        
            this.cmbCustomer.Focus();
        }
        /// <summary>
        /// 设置客户代码为焦点
        /// </summary>
        public void SetStockFocus()
        {
            // Focus moves only when the horizontal bar is shown and the current page is HTrade or
            // HTradeExpend; the re-quote and the amount-mode reapply below run in every case.
            if (GlobalData.IsShowHorizontalEntrust)
            {
                if ((LocalData.curHoriPage == HPage.HTrade) || (LocalData.curHoriPage == HPage.HTradeExpend))
                {
                    this.cmbStockCode.Focus();
                    this.cmbStockCode.SelectAll();
                }
            }

            //默认价格处理
            setCurPriceByType(tradeVM.StockCode);
            //默认数量处理
            ApplyAmountType();
        }
        /// <summary>
        /// 设置客户为焦点
        /// </summary>
        public void SetCustomerFocus()
        {
            // Same guard as SetStockFocus. If the contract box already has focus it keeps it and
            // its text is selected; otherwise focus goes to the customer box. The quote and amount
            // handling below always run.
            if (GlobalData.IsShowHorizontalEntrust)
            {
                if ((LocalData.curHoriPage == HPage.HTrade) || (LocalData.curHoriPage == HPage.HTradeExpend))
                {
                    if (this.cmbStockCode.IsFocused)
                    {
                        this.cmbStockCode.Focus();
                        this.cmbStockCode.SelectAll();
                    }
                    else
                    {
                        this.cmbCustomer.Focus();
                    }
                }
            }

            //默认价格处理
            setCurPriceByType(tradeVM.StockCode);
            //默认数量处理
            ApplyAmountType();
        }
        /// <summary>
        /// 公司行情信息变化
        /// </summary>
        private void OnQuoteChanged()
        {
        }
        #region F3 委托
        /// <summary>
        /// 打开F3窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnF3Entrust_Click(Object sender, RoutedEventArgs e)
        {
            // Activates the owner first, then calls showF3Entrust, which has no null check.
            if (this.Owner != null)
            {
                this.Owner.Activate();
            }
            this.showF3Entrust();
        }
        /// <summary>
        /// 鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnF3Entrust_MouseEnter(Object sender, MouseEventArgs e)
        {
            // Swaps in the hover brushes from application resources; MouseLeave restores
            // TopMenuBarBrush and F3Drawing, the resources the XAML uses.
            plyF3Entrust.Fill = (System.Windows.Media.Brush)Application.Current.Resources["ButtonMouseOverBrush"];
            lblEntrust.Foreground = Brushes.White;
        }
        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnF3Entrust_MouseLeave(Object sender, MouseEventArgs e)
        {
            plyF3Entrust.Fill = (Brush)Application.Current.Resources["TopMenuBarBrush"];
            lblEntrust.Foreground = ((Brush)Application.Current.Resources["F3Drawing"]);
        }

        #endregion


        /// <summary>
        /// 买卖方向键盘处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbPriceType_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Digit 0 picks buy and 1 picks sell; Down toggles between them. Keys already marked
            // handled by WrpMain_PreviewKeyDown, which tunnels first and handles Up and Down on
            // this combo, never arrive here.
            if (e.Key == Key.D0 || e.Key == Key.NumPad0)
            {
                cmbPriceType.SelectedIndex = 0;
            }
            else if (e.Key == Key.D1 || e.Key == Key.NumPad1)
            {
                cmbPriceType.SelectedIndex = 1;
            }
            else if (e.Key == Key.Down)
            {
                if (cmbPriceType.SelectedIndex == 1)
                {
                    cmbPriceType.SelectedIndex = 0;
                }
                else
                {
                    cmbPriceType.SelectedIndex = 1;
                }
            }
        }
        /// <summary>
        /// 开平方向的键盘事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbMakeOrChange_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Digits 0, 1 and 2 select open, reverse open and close; any other key keeps the
            // combo's default behaviour.
            if (e.Key == Key.D0 || e.Key == Key.NumPad0)
            {
                cmbMakeOrChange.SelectedIndex = 0;
            }
            else if (e.Key == Key.D1 || e.Key == Key.NumPad1)
            {
                cmbMakeOrChange.SelectedIndex = 1;
            }
            else if (e.Key == Key.D2 || e.Key == Key.NumPad2)
            {
                cmbMakeOrChange.SelectedIndex = 2;
            }
        }

        /// <summary>
        /// 控制下单手数锁定是否可操作
        /// </summary>
        private void UpdateAmountLock()
        {
            // Keeps IsEnabled the inverse of IsLock. btnAmountLock binds IsEnabled, so a locked
            // amount disables that button, while btnExpAmontType, which shares its click handler,
            // can still open the popup.
            if (tradeVM.AmountSetLock.IsLock)
            {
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
        /// 打开并聚焦下单手数设置框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAmountLock_Click(Object sender, RoutedEventArgs e)
        {
            // Focuses the list so the arrow keys move between amount modes at once.
            popAmountSet.IsOpen = true;
            lstAmountType.Focus();
        }
        /// <summary>
        /// 切换下单方式清空list选中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LstAmountType_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection also raises this event; with nothing selected there is
            // nothing to apply.
            if (lstAmountType.SelectedItem == null)
                return;

            // The order matters: first the selected item's editor becomes visible, then the amount
            // is applied, then focus moves to that now-visible editor.
            SelectAmountTypeItem();
            ApplyAmountType();
            FocusAmountTypeEditor();
        }
        /// <summary>
        /// 设置下单手数类型的选中项
        /// </summary>
        private void SelectAmountTypeItem()
        {
            // Leaves exactly one item selected with its editor visible and collapses all the
            // others; the casts expect SelectedItem to be an AmountSetModel.
            foreach (AmountSetModel model in tradeVM.AmountTypes)
            {
                model.IsSelected = false;
                model.IsVisble = Visibility.Collapsed;
            }

            ((AmountSetModel)lstAmountType.SelectedItem).IsSelected = true;
            ((AmountSetModel)lstAmountType.SelectedItem).IsVisble = Visibility.Visible;
        }
        /// <summary>
        /// 选择下单手数类型
        /// </summary>
        private void ApplyAmountType()
        {
            if (lstAmountType.SelectedItem == null)
                return;

            // Mode 1 is the locked auto amount. The selected item's AutoAmout becomes both
            // AutoAmount and the order amount, and the lock button shows the number, so an
            // AutoAmout of 5 puts 5 on the button and in the amount box.
            if (tradeVM.AmountTypeIndex == 1)
            {
                tradeVM.AmountSetLock.IsLock = true;
                tradeVM.AmountSetLock.IsEnabled = false;
                tradeVM.AutoAmount = ((AmountSetModel)lstAmountType.SelectedItem).AutoAmout;
                btnAmountLock.Content = tradeVM.AutoAmount;
                tradeVM.EntrustAmount = tradeVM.AutoAmount;
                nmbAmount.Value = tradeVM.EntrustAmount;
            }
            else if (tradeVM.AmountTypeIndex == 0)
            {
                // Mode 0 unlocks the amount, labels the button with the mode's TypeName and clears
                // both EntrustAmount and the box, so the user types the amount.
                tradeVM.AmountSetLock.IsLock = false;
                tradeVM.AmountSetLock.IsEnabled = true;
                btnAmountLock.Content = ((AmountSetModel)lstAmountType.SelectedItem).TypeName;
                tradeVM.EntrustAmount = 0M;
                nmbAmount.ClearValue(HsNumericUpDown.ValueProperty);
            }
        }
        /// <summary>
        /// 处理关闭popup事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopAmountSet_Closed(Object sender, EventArgs e)
        {
            // Applies the chosen mode, returns focus to the amount box, then applies it once more
            // and syncs the lock so the button's enabled state follows the final mode.
            ApplyAmountType();
            this.nmbAmount.Focus();

            ApplyAmountType();
            UpdateAmountLock();
        }

        /// <summary>
        /// 处理下单手数设置popup框内键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopAmountSet_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Enter anywhere in the amount popup closes it, which runs PopAmountSet_Closed.
            if (e.Key == Key.Return)
            {
                this.popAmountSet.IsOpen = false;
            }
        }
        /// <summary>
        /// 处理下单手数设置改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LstAmountType_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Enter closes the popup and returns to the amount box; marking it handled keeps the
            // list from acting on it.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                popAmountSet.IsOpen = false;
                this.nmbAmount.Focus();
            }

            else if (e.Key == Key.Up)
            {
                // The list holds two modes, so Up and Down both flip between index 0 and 1,
                // wrapping instead of stopping at the ends.
                e.Handled = true;
                if (this.lstAmountType.SelectedIndex == 1)
                {
                    this.lstAmountType.SelectedIndex = 0;
                }
                else if (this.lstAmountType.SelectedIndex == 0)
                {
                    this.lstAmountType.SelectedIndex = 1;
                }
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                if (this.lstAmountType.SelectedIndex == 0)
                {
                    this.lstAmountType.SelectedIndex = 1;
                }
                else if (this.lstAmountType.SelectedIndex == 1)
                {
                    this.lstAmountType.SelectedIndex = 0;
                }
            }
            // Runs for every key, including Enter and keys that changed nothing, so the amount is
            // reapplied from the current mode each time.
            ApplyAmountType();
        }
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAmountTypeMouseMove(Object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 自动全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FreeAmountBox_GotFocus(Object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// 处理listbox撤消编辑时选项改变
        /// </summary>
        private void RestoreAmountType()
        {
            // Mode 0 copies the selected item's AutoAmout into AutoAmount and the order amount;
            // any other mode sets the order amount to 0. The box is then set to match.
            if (lstAmountType.SelectedItem == null)
                return;
            if (tradeVM.AmountTypeIndex == 0)
            {
                tradeVM.AutoAmount = ((AmountSetModel)lstAmountType.SelectedItem).AutoAmout;
                tradeVM.EntrustAmount = tradeVM.AutoAmount;
            }
            else
            {
                tradeVM.EntrustAmount = 0M;
            }
            nmbAmount.Value = tradeVM.EntrustAmount;
        }
        /// <summary>
        /// 下单手数设置框打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopAmountSet_Opened(Object sender, EventArgs e)
        {
            // Opening shows the selected item's editor and focuses it; if the list has not
            // generated its item containers yet, FocusAmountTypeEditor does nothing.
            SelectAmountTypeItem();
            FocusAmountTypeEditor();
        }

        /// <summary>
        /// 聚焦下单手数类型的编辑项
        /// </summary>
        private void FocusAmountTypeEditor()
        {
            // ContainerFromIndex returns null until the list has generated item containers, for
            // example before the popup has been laid out, and the method then returns without
            // moving focus.
            ListBoxItem listboxItem = lstAmountType.ItemContainerGenerator.ContainerFromIndex(lstAmountType.SelectedIndex) as ListBoxItem;
            if (listboxItem == null)
                return;

            // For mode 0 the FreeAmoutbox text box inside the item template gets focus with its
            // text selected; focusing the list first brings keyboard focus into the popup before
            // the inner box takes it.
            if (lstAmountType.SelectedIndex == 0)
            {
                ContentPresenter itemPresenter = ComHelper.ChildOfType<ContentPresenter>(listboxItem);
                if (itemPresenter == null)
                    return;
                TextBox textBox = itemPresenter.ContentTemplate.FindName("FreeAmoutbox", itemPresenter) as TextBox;
                if (textBox != null)
                {
                    lstAmountType.Focus();
                    textBox.Focus();
                    textBox.SelectAll();
                }
            }
            else
            {
                // Other modes focus the DynamicAmout text block, which the template marks as
                // focusable.
                ContentPresenter itemPresenter = ComHelper.ChildOfType<ContentPresenter>(listboxItem);
                if (itemPresenter == null)
                    return;
                TextBlock textBlock = itemPresenter.ContentTemplate.FindName("DynamicAmout", itemPresenter) as TextBlock;
                if (textBlock != null)
                {
                    textBlock.Focus();
                }
            }
        }
        /// <summary>
        /// 关闭下单手数设置框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAmountSetOk_Click(Object sender, RoutedEventArgs e)
        {
            // Closing runs PopAmountSet_Closed, which applies the mode and restores focus to the
            // amount box.
            this.popAmountSet.IsOpen = false;
        }
        /// <summary>
        /// 在下单手数按钮上检测到回车键时，打开下单手数设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAmountLock_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Enter on the lock button opens the amount popup, the same as a click.
            if (e.Key == Key.Return)
            {
                this.popAmountSet.IsOpen = true;
            }
        }
        /// <summary>
        /// 对下单手数选择切换事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FreeAmountBox_LostFocus(Object sender, RoutedEventArgs e)
        {
            // Reapplies the mode on leaving the free-amount editor, so for mode 1 the typed
            // AutoAmout reaches the lock button and the amount box.
            ApplyAmountType();
        }

        /// <summary>
        /// 对下单价格切换事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LstPriceType_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Reset before the null check, so any change of price-mode selection lets later
            // refreshes overwrite the price again.
            isPriceEdited = false;
            if (lstPriceType.SelectedItem == null)
                return;
           // Same single-selection pattern as the amount list: every item is cleared, then the
           // chosen one is marked.
           foreach (PriceTypeModel model in tradeVM.PriceTypes)
            {
                model.IsSelected = false;
                model.IsVisible = Visibility.Collapsed;
            }

            // The new mode has to be stored before setCurPriceByType, which reads it to choose the
            // quote side.
            tradeVM.PriceType = ((PriceTypeModel)lstPriceType.SelectedItem).TypeID;

            setCurPriceByType(tradeVM.StockCode);

            btnPriceType.Content = ((PriceTypeModel)lstPriceType.SelectedItem).TypeName;

            ((PriceTypeModel)lstPriceType.SelectedItem).IsSelected = true;
            ((PriceTypeModel)lstPriceType.SelectedItem).IsVisible = Visibility.Visible;

            // Keeps focus in the list so further arrow keys keep changing the mode.
            this.lstPriceType.Focus();
        }
        /// <summary>
        /// 打开并聚焦到下单价格设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnPriceType_Click(Object sender, RoutedEventArgs e)
        {
            // Opens the price-mode popup with the list focused for the arrow keys.
            this.popPriceTypeSet.IsOpen = true;
            this.lstPriceType.Focus();
        }
        /// <summary>
        /// popup中鼠标离开事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopPriceTypeSet_MouseLeave(Object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// 价格设置框打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopPriceTypeSet_Opened(Object sender, EventArgs e)
        {
            // Opening the popup drops the typed-price flag, so the next mode pick or refresh
            // overwrites the box.
            isPriceEdited = false;
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopPriceTypeSet_Closed(Object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 价格设置框键盘事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PriceTypePopup_KeyDown(Object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// lstPriceType选择事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LstPriceType_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Unlike the two-item amount list, moves stop at the ends: Down on the last mode and
            // Up on the first do nothing.
            if (e.Key == Key.Down)
            {
                e.Handled = true;
                if ((lstPriceType.SelectedIndex + 1) < lstPriceType.Items.Count)
                {
                    lstPriceType.SelectedIndex += 1;
                }
            }
            else if (e.Key == Key.Up)
            {
                e.Handled = true;
                if ((lstPriceType.SelectedIndex - 1) >= 0)
                {
                    lstPriceType.SelectedIndex -= 1;
                }
            }
            // Focus is reasserted after every key so it stays in the list.
            lstPriceType.Focus();
        }

        /// <summary>
        /// Tunnelling key router for the first row. It runs before any field's own PreviewKeyDown,
        /// and a key it marks handled never reaches those field handlers. Keys from the popups'
        /// lists pass through it too, which is why list sources are matched. OriginalSource is the
        /// element that holds focus, Source the named control.
        /// </summary>
        private void WrpMain_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            UIElement curElement = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                // Enter on any list item, in either popup, closes the price popup and jumps to the
                // price box.
                if (curElement is ListBoxItem)
                {
                    e.Handled = true;
                    popPriceTypeSet.IsOpen = false;
                    txtPrice.Focus();
                    return;
                }
                else if (curElement is ListBox && (curElement as ListBox).Name == "lstPriceType")
                {
                    // Enter on the price list itself also selects the price text, so typing
                    // replaces it.
                    e.Handled = true;
                    popPriceTypeSet.IsOpen = false;
                    txtPrice.Focus();
                    txtPrice.SelectAll();
                    return;
                }
                else if (e.Source is HsNumericUpDown && (e.Source as HsNumericUpDown).Name == "txtPrice")
                {
                    // Enter on the price box runs CheckPrice and moves to the order button only
                    // when it passes; on failure CheckPrice posts the message and refocuses the
                    // price box.
                    e.Handled = true;
                    if (CheckPrice())
                    {
                        this.btnEntrust.Focus();
                    }
                }
                else if (e.Source is HsNumericUpDown && (e.Source as HsNumericUpDown).Name == "nmbAmount")
                {
                    // Enter on the amount box moves on to the price box without checking the
                    // amount; Right does check it.
                    e.Handled = true;
                    popPriceTypeSet.IsOpen = false;
                    txtPrice.Focus();
                    txtPrice.SelectAll();
                    return;
                }
                else if (e.Source is ListBox && (e.Source as ListBox).Name == "lstAmountType")
                {
                    // Enter on the amount list closes that popup and returns to the amount box
                    // with its text selected.
                    e.Handled = true;
                    popAmountSet.IsOpen = false;
                    nmbAmount.Focus();
                    nmbAmount.SelectAll();
                    return;
                }
                else if (e.Source is HsComboBox && (e.Source as HsComboBox).Name == "cmbCustomer")
                {
                    // Left unhandled so Enter still reaches CmbCustomer_PreviewKeyDown, which
                    // moves to the contract box or lets an open drop-down pick an item.
                    e.Handled = false;
                    return;
                }
                else
                {
                    // On any other field Enter acts like Tab and moves to the next focusable
                    // element.
                    e.Handled = true;
                    curElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            else if (e.Key == Key.Up || e.Key == Key.Down)
            {
                // Up and Down on the buy/sell combo toggle direction here and are marked handled,
                // so the combo's own handling of these keys does not run.
                if (e.Source is HsComboBox && (e.Source as HsComboBox).Name == "cmbPriceType")
                {
                    e.Handled = true;
                    if (cmbPriceType.SelectedIndex == 0)
                    {
                        cmbPriceType.SelectedIndex = 1;
                    }
                    else
                    {
                        cmbPriceType.SelectedIndex = 0;
                    }
                    return;
                }
            }
            else if (e.Key == Key.Right)
            {
                if (e.Source is HsNumericUpDown && (e.Source as HsNumericUpDown).Name == "txtPrice")
                {
                    // Right on the price box validates the same way Enter does.
                    e.Handled = true;
                    if (CheckPrice())
                    {
                        this.btnEntrust.Focus();
                    }
                }
                else if (e.Source is HsNumericUpDown && (e.Source as HsNumericUpDown).Name == "nmbAmount")
                {
                    // Right on the amount box moves to the price box only when CheckAmount passes;
                    // on failure CheckAmount has already shown the error and refocused the amount.
                    e.Handled = true;
                    if (CheckAmount())
                    {
                        popPriceTypeSet.IsOpen = false;
                        txtPrice.Focus();
                        txtPrice.SelectAll();
                        return;
                    }
                }
                else if (e.Source is HsComboBox && (e.Source as HsComboBox).Name == "cmbCustomer")
                {
                    // Right on the customer box falls through to CmbCustomer_PreviewKeyDown, which
                    // moves on to the contract box.
                    e.Handled = false;
                    return;
                }
                else
                {
                    e.Handled = true;
                    curElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            else if (e.Key == Key.Left)
            {
                // Left is marked handled first, so only the customer box, which sets it back to
                // false, keeps its own handling of the key.
                e.Handled = true;
                if (e.Source is HsNumericUpDown)
                {
                    if ((e.Source as HsNumericUpDown).Name == "nmbAmount")
                    {
                        // From the amount box Left goes to the buy/sell combo, and from the price
                        // box back to the amount box, skipping the lock and mode buttons that lie
                        // between them.
                        cmbPriceType.Focus();
                        return;
                    }
                    else if ((e.Source as HsNumericUpDown).Name == "txtPrice")
                    {
                        this.nmbAmount.Focus();
                        return;
                    }
                }
                else if (e.Source is HsTextBox && (e.Source as HsTextBox).Name == "cmbStockCode")
                {
                    FocusCustomer();
                    e.Handled = true;
                    return;
                }
                else if (e.Source is HsComboBox && (e.Source as HsComboBox).Name == "cmbCustomer")
                {
                    e.Handled = false;
                    return;
                }
                else
                {
                    // Any other element moves to the previous focusable element.
                    curElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
            }
        }

        /// <summary>
        /// 检测焦点跳转交互事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WrpExpd_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Router for the extended row, also tunnelling ahead of its fields, so a key marked
            // handled here never reaches ChkPreBuy_PreviewKeyDown or BtnEntrust_PreviewKeyDown.
            // Enter simply advances focus.
            UIElement curElement = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                curElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                return;
            }
            else if (e.Key == Key.Left)
            {
                // Left on the delivery date goes back to the price box in the first row; the key
                // is not marked handled in this branch.
                if (curElement is HsDatePicker)
                {
                    this.txtPrice.Focus();
                    this.txtPrice.SelectAll();
                    return;
                }

                e.Handled = true;

                curElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
            }
            else if (e.Key == Key.Right)
            {
                // Right on the warehouse box goes straight to the pre-buy check box; other fields
                // advance to the next element.
                if (e.Source is HsComboBox && (e.Source as HsComboBox).Name == "cmbWarehouse")
                {
                    chkPreBuy.Focus();
                    return;
                }
                else
                {
                    e.Handled = true;
                    curElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }

        /// <summary>
        /// 显示委托按钮有焦点时背景设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEntrust_GotFocus(Object sender, RoutedEventArgs e)
        {
            // The focus highlight uses the button's own mouse-over brush with a red border;
            // ResetEntrustButton undoes it on LostFocus.
            btnEntrust.Background = btnEntrust.BackgroundMouseOverBrush;
            btnEntrust.BorderBrush = Brushes.Red;
            btnEntrust.Foreground = Brushes.White;
            if (GlobalData.IsShowHorizontalExpEntrust)
            {
                tradeVM.ContractInfo = tradeVM.ContractInfo + '\u0000' + tradeVM.DliveryPlace + tradeVM.Warehouse + '\u0000' + tradeVM.Brand + '\u0000' + tradeVM.Level + '\u0000' + tradeVM.StockName;
            }
            else
            {
                tradeVM.ContractInfo = tradeVM.ContractInfo + tradeVM.StockName;
            }
        }

        /// <summary>
        /// Sends an order. Checks run in a fixed order, and the first failure shows a message,
        /// focuses the box at fault, clears ContractInfo and returns. DoEntrust is called only
        /// after every check and the confirmation have passed.
        /// </summary>
        private void BtnEntrust_Click(Object sender, RoutedEventArgs e)
        {
            string errorNo, reply;

            // CheckCustomer has already shown its own message and refocused the customer box when
            // this second message appears.
            if (!CheckCustomer())
            {
                HsMessageBox.Show(Application.Current.MainWindow, "下单有误, 输入的客户编号有误!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                return;
            }
            // A null or empty contract code stops the order before any amount or price check.
            if ((tradeVM.StockCode == "") || (tradeVM.StockCode == null))
            {
                HsMessageBox.Show(Application.Current.MainWindow, "请选择标的物!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                this.cmbStockCode.Focus();
                this.cmbStockCode.SelectAll();

                tradeVM.ContractInfo = "";
                return;
            }

            // NmbAmount_ValueChanged keeps EntrustAmount current, so a cleared amount box reads as
            // 0 here.
            if (tradeVM.EntrustAmount == 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能为零!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                this.nmbAmount.Focus();
                this.nmbAmount.SelectAll();

                tradeVM.ContractInfo = "";
                return;
            }

            // With a MinLimitAmount_h of 2, an amount of 1 stops here.
            if (tradeVM.EntrustAmount < tradeVM.MinLimitAmount_h)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能小于最小委托数量【" + tradeVM.MinLimitAmount_h + "】!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                this.nmbAmount.Focus();
                this.nmbAmount.SelectAll();

                tradeVM.ContractInfo = "";
                return;
            }
            
            // The amount cap depends on instruction and direction. Open (EntrustTS LOB买) uses
            // EnMarkerAmount; reverse open and close use EnTransfSellAmount for buys and
            // EnTransfBuyAmount for sells. These match the labels the selection handlers colour
            // red.
            if (tradeVM.EntrustTS == MyHundsun.LOB买)
            {
                // A zero available amount gets its own message before the upper-limit test; with
                // 10 available, 12 is rejected and 10 passes.
                if (tradeVM.EnMarkerAmount == 0)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "可开仓数量为零, 请选择其他操作方式!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                    this.nmbAmount.Focus();
                    this.nmbAmount.SelectAll();

                    tradeVM.ContractInfo = "";
                    return;
                }
                else if (tradeVM.EntrustAmount > tradeVM.EnMarkerAmount)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能大于可开仓数量【" + tradeVM.EnMarkerAmount + "】!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                    this.nmbAmount.Focus();
                    this.nmbAmount.SelectAll();

                    tradeVM.ContractInfo = "";
                    return;
                }
            }
            else if (tradeVM.EntrustTS == MyHundsun.LOB卖)
            {
                if (tradeVM.EntrustBS == MyHundsun.LOB买)
                {
                    if (tradeVM.EnTransfSellAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "转让卖委托数量不能大于0!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();

                        tradeVM.ContractInfo = "";
                        return;
                    }
                    else if (tradeVM.EntrustAmount > tradeVM.EnTransfSellAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "委托下市不能大于买转让可平仓数量【" + tradeVM.EnTransfSellAmount + "】!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();

                        tradeVM.ContractInfo = "";
                        return;
                    }
                }
                else
                {
                    if (tradeVM.EnTransfBuyAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "卖转让委托数量不能大于0!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();

                        tradeVM.ContractInfo = "";
                        return;
                    }
                    else if (tradeVM.EntrustAmount > tradeVM.EnTransfBuyAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "委托下市不能大于卖转让可平仓数量【" + tradeVM.EnTransfBuyAmount + "】!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();

                        tradeVM.ContractInfo = "";
                        return;
                    }
                }
            }

            // A cleared price box reads as 0 through TxtPrice_ValueChanged, so a missing price is
            // caught here.
            if (tradeVM.EntrustPrice <= 0)
            {
                UIElementHelper.ShowInfo("委托价格不能为零", "下单提示", MessageBoxButton.OK, Application.Current.MainWindow);
                this.txtPrice.Focus();

                tradeVM.ContractInfo = "";
                return;
            }
            // Equal or inverted limit prices block every order, whatever the band setting.
            if (tradeVM.DownLimitPrice >= tradeVM.UpperLimitPrice)
            {
                UIElementHelper.ShowInfo("现价异常, 不能下单", "下单提示", MessageBoxButton.OK, Application.Current.MainWindow);
                this.txtPrice.Focus();

                tradeVM.ContractInfo = "";
                return;
            }

            // The band check runs only when the IsConvertPriceBanding setting is on. Both bounds
            // are inclusive: with limits 3300 and 3700, a price of 3700 passes and 3701 fails.
            if (XmlGrobal.OrdRansact["PgEntrust"]["IsConvertPriceBanding"])
            {
                if (tradeVM.EntrustPrice > tradeVM.UpperLimitPrice || tradeVM.EntrustPrice < tradeVM.DownLimitPrice)
                {
                    UIElementHelper.ShowInfo("委托价格超出系统允许波动范围【" + tradeVM.DownLimitPrice + "~" + tradeVM.UpperLimitPrice + "】!", "下单提示", MessageBoxButton.OK, Application.Current.MainWindow);
                    this.txtPrice.Focus();

                    tradeVM.ContractInfo = "";
                    return;
                }
            }

                // Tick check by decimal remainder: with a PriceStep of 0.5, 3512.5 leaves 0 and
                // passes, while 3512.3 leaves 0.3 and is rejected.
                if (tradeVM.PriceStep != 0 && tradeVM.EntrustPrice % tradeVM.PriceStep != 0)
                {
                    UIElementHelper.ShowInfo("委托价格应为最小波动价【" + tradeVM.PriceStep + "】的整数倍!", "下单提示", MessageBoxButton.OK, Application.Current.MainWindow);
                    this.txtPrice.Focus();

                    tradeVM.ContractInfo = "";
                    return;
                }

                // checkSupperPrice and ShowConfirmInfo come from the view model; a false from
                // either cancels the order here without a message from this method.
                if (!tradeVM.checkSupperPrice())
                {
                    this.txtPrice.Focus();
                    tradeVM.ContractInfo = "";
                    return;
                }
                if (!tradeVM.ShowConfirmInfo("证券委托"))
                {
                    tradeVM.ContractInfo = "";
                    return;
                }
                errorNo = "";
                reply = "";

                // The button stays disabled while DoEntrust runs, and the finally block re-enables
                // it even if DoEntrust throws.
                btnEntrust.IsEnabled = false;
                try
                {
                    if (tradeVM.DoEntrust(out errorNo, out reply))
                    {
                        btnEntrust.IsEnabled = true;
                        // Hands the reply to the owner's refreshEntrust callback, which is invoked
                        // without a null check.
                        refreshEntrust(reply);

                        if (XmlGrobal.OrdRansact["PgEntrust"]["ClearPriceAndAmountAfterEntrust"])
                        {
                            txtPrice.ClearValue(HsNumericUpDown.ValueProperty);
                        }
                        // ClearPrice runs after both success and failure, clearing boxes as the
                        // settings say and fetching a new quote.
                        ClearPrice();
                    }
                    else
                    {
                        btnEntrust.IsEnabled = true;
                        // Shows the error number from DoEntrust; the boxes are still cleared as
                        // configured afterwards.
                        UIElementHelper.ShowInfo("委托下单失败: " + errorNo, "下单", MessageBoxButton.OK, Application.Current.MainWindow);
                        ClearPrice();
                    }
                }
                finally
                {
                    btnEntrust.IsEnabled = true;
                }
                // Clears ContractInfo once DoEntrust has returned, whether it succeeded or not.
                tradeVM.ContractInfo = "";
        }

        /// <summary>
        /// 下单后按配置清空价格和数量
        /// </summary>
        private void ClearPrice()
        {
            // Each of the three settings is read on its own; the combined one clears both boxes.
            if (XmlGrobal.OrdRansact["PgEntrust"]["ClearPriceAfterEntrust"])
            {
                txtPrice.ClearValue(HsNumericUpDown.ValueProperty);
            }
            if (XmlGrobal.OrdRansact["PgEntrust"]["ClearAmountAfterEntrust"])
            {
                nmbAmount.ClearValue(HsNumericUpDown.ValueProperty);
            }
            if (XmlGrobal.OrdRansact["PgEntrust"]["ClearPriceAndAmountAfterEntrust"])
            {
                txtPrice.ClearValue(HsNumericUpDown.ValueProperty);
                nmbAmount.ClearValue(HsNumericUpDown.ValueProperty);
            }

            // Operator users go back to the customer box to pick the next account; everyone else
            // goes to the contract box.
            if (GlobalData.CurrentUser.IsOperate())
            {
                cmbCustomer.Focus();
            }
            else
            {
                this.cmbStockCode.Focus();
            }
            // Resetting isPriceEdited and re-quoting means a cleared price box is refilled at once
            // for any mode other than None; with RivalPrice on a buy it shows the best ask again.
            isPriceEdited = false;
            setCurPriceByType(tradeVM.StockCode);
        }
        /// <summary>
        /// 恢复下单按钮样式
        /// </summary>
        private void ResetEntrustButton()
        {
            // Restores the brush captured in the constructor and removes the red border and white
            // text set by BtnEntrust_GotFocus.
            btnEntrust.Background = BUTTON_BACK_COLOR;
            btnEntrust.BorderBrush = Brushes.Transparent;
            btnEntrust.Foreground = Brushes.Black;
        }
        /// <summary>
        /// 窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(Object sender, RoutedEventArgs e)
        {
            // Marks this page as current; SetStockFocus and SetCustomerFocus move focus only on
            // HTrade or HTradeExpend.
            LocalData.curHoriPage = HPage.HTrade;
            GlobalData.lastPageType = MyHundsun.MEMU横盘交易;

            Left = GlobalData.WinLeft;
            Top = GlobalData.WinTop;

            // Runs InitDisplay again so settings changed while the window was away take effect.
            InitDisplay();

            // Sets customer focus only when accounts are loaded; SetCustomerFocus is also where
            // the first quote of the load is fetched.
            if (tradeVM.ListTradeAccount != null && tradeVM.ListTradeAccount.Count > 0)
            {
                SetCustomerFocus();
            }

            // LoadPage runs before the arbitrage timer starts.
            tradeVM.LoadPage();

            StartArbitrageTimer();
        }
        /// <summary>
        /// 卸载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Unloaded(Object sender, RoutedEventArgs e)
        {
            // The timer is only disabled, not disposed, so StartArbitrageTimer can restart the
            // same instance on the next load.
            if(arbitrageTimer!=null)
                arbitrageTimer.Enabled = false;

            tradeVM.UnLoadPage();
        }
        /// <summary>
        /// 品种代码获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbStockCode_GotFocus(Object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 窗口预览键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// 窗口可见性变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 价格文本框选择事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtPrice_GotFocus(Object sender, RoutedEventArgs e)
        {
            // A zero price is cleared on entry, so typing starts in an empty box rather than after
            // a 0.
            if (txtPrice.Value == 0)
            {
                txtPrice.ClearValue(HsNumericUpDown.ValueProperty);
            }
        }

        private void ResetAmountLabels()
        {
            // Does nothing before the window is loaded; the selection handlers can run earlier,
            // and the constructor sets the first colour itself.
            if (!this.IsLoaded)
                return;

            // Turns all ten amount labels black; the caller then marks in red the pairs that cap
            // the current order.
            lblEnMarkerAmount.Foreground = Brushes.Black;
            lblValueEnMarkerAmount.Foreground = Brushes.Black;
            lblEnTransfBuyAmount.Foreground = Brushes.Black;
            lblValueEnTransfBuyAmount.Foreground = Brushes.Black;
            lblEnTransfSellAmount.Foreground = Brushes.Black;
            lblValueEnTransfSellAmount.Foreground = Brushes.Black;

            lblTodayEnTransfBuyAmount.Foreground = Brushes.Black;
            lblValueTodayEnTransfBuyAmount.Foreground = Brushes.Black;
            lblTodayEnTransfSellAmount.Foreground = Brushes.Black;
            lblValueTodayEnTransfSellAmount.Foreground = Brushes.Black;
        }

        /// <summary>
        /// 下单价格类型的事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbPriceType_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (cmbPriceType.SelectedItem == null)
            {
                return;
            }

            ResetAmountLabels();

            // Buy sets EntrustBS to LOB买. After load, an open instruction highlights the
            // EnMarkerAmount labels, and any other instruction highlights the EnTransfSellAmount
            // pair and its today pair, the same caps BtnEntrust_Click applies.
            if (cmbPriceType.SelectedIndex == 0)
            {
                tradeVM.EntrustBS = MyHundsun.LOB买;
                if (this.IsLoaded)
                {
                    if (tradeVM.EntrustTS == MyHundsun.LOB买)
                    {
                        lblEnMarkerAmount.Foreground = Brushes.Red;
                        lblValueEnMarkerAmount.Foreground = Brushes.Red;
                    }
                    else if (tradeVM.EntrustTS == MyHundsun.LOB卖)
                    {
                        lblEnTransfSellAmount.Foreground = Brushes.Red;
                        lblValueEnTransfSellAmount.Foreground = Brushes.Red;

                        lblTodayEnTransfSellAmount.Foreground = Brushes.Red;
                        lblValueTodayEnTransfSellAmount.Foreground = Brushes.Red;
                    }
                }
            }
            else if (cmbPriceType.SelectedIndex == 1)
            {
                // Sell sets EntrustBS to LOB卖; non-open instructions then highlight the
                // EnTransfBuyAmount pair and its today pair instead.
                tradeVM.EntrustBS = MyHundsun.LOB卖;
                if (this.IsLoaded)
                {
                    if (tradeVM.EntrustTS == MyHundsun.LOB买)
                    {
                        lblEnMarkerAmount.Foreground = Brushes.Red;
                        lblValueEnMarkerAmount.Foreground = Brushes.Red;
                    }
                    else if (tradeVM.EntrustTS == MyHundsun.LOB卖)
                    {
                        lblEnTransfBuyAmount.Foreground = Brushes.Red;
                        lblValueEnTransfBuyAmount.Foreground = Brushes.Red;

                        lblTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                        lblValueTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                    }
                }
            }
            // Direction decides which side of the book supplies the price, so the price is fetched
            // again and available amounts are reloaded.
            setCurPriceByType(tradeVM.StockCode);
            tradeVM.GetEnableAmount();
        }
        /// <summary>
        /// 指令类型的事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbMakeOrChange_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (cmbMakeOrChange.SelectedItem == null)
            {
                return;
            }

            ResetAmountLabels();

            // Open sets EntrustTS to LOB买 and CloseOrder to K开仓, and highlights only the
            // open-position labels, whatever the direction.
            if (cmbMakeOrChange.SelectedIndex == 0)
            {
                tradeVM.EntrustTS = MyHundsun.LOB买;
                tradeVM.CloseOrder = MyHundsun.K开仓;
                if (this.IsLoaded)
                {
                    lblEnMarkerAmount.Foreground = Brushes.Red;
                    lblValueEnMarkerAmount.Foreground = Brushes.Red;
                }
            }
            else if (cmbMakeOrChange.SelectedIndex == 1)
            {
                // Reverse open keeps CloseOrder K开仓 but sets EntrustTS to LOB卖, so its cap comes
                // from the transfer amounts, just as for a close.
                tradeVM.EntrustTS = MyHundsun.LOB卖;
                tradeVM.CloseOrder = MyHundsun.K开仓;
                if (this.IsLoaded)
                {
                    if (tradeVM.EntrustBS == MyHundsun.LOB买)
                    {
                        lblEnTransfSellAmount.Foreground = Brushes.Red;
                        lblValueEnTransfSellAmount.Foreground = Brushes.Red;

                        lblTodayEnTransfSellAmount.Foreground = Brushes.Red;
                        lblValueTodayEnTransfSellAmount.Foreground = Brushes.Red;
                    }
                    else if (tradeVM.EntrustBS == MyHundsun.LOB卖)
                    {
                        lblEnTransfBuyAmount.Foreground = Brushes.Red;
                        lblValueEnTransfBuyAmount.Foreground = Brushes.Red;

                        lblTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                        lblValueTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                    }
                }
            }
            else if (cmbMakeOrChange.SelectedIndex == 2) //平自己的多单时候是卖出平仓
            {
                // Close differs from reverse open only in CloseOrder P平仓; the highlighted labels
                // and the amount cap are the same.
                tradeVM.EntrustTS = MyHundsun.LOB卖;
                tradeVM.CloseOrder = MyHundsun.P平仓;
                if (this.IsLoaded)
                {
                    if (tradeVM.EntrustBS == MyHundsun.LOB买)
                    {
                        lblEnTransfSellAmount.Foreground = Brushes.Red;
                        lblValueEnTransfSellAmount.Foreground = Brushes.Red;

                        lblTodayEnTransfSellAmount.Foreground = Brushes.Red;
                        lblValueTodayEnTransfSellAmount.Foreground = Brushes.Red;
                    }
                    else if (tradeVM.EntrustBS == MyHundsun.LOB卖)
                    {
                        lblEnTransfBuyAmount.Foreground = Brushes.Red;
                        lblValueEnTransfBuyAmount.Foreground = Brushes.Red;

                        lblTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                        lblValueTodayEnTransfBuyAmount.Foreground = Brushes.Red;
                    }
                }
            }
            // Unlike a direction change, no new quote is fetched here; only available amounts are
            // reloaded.
            tradeVM.GetEnableAmount();
        }

        /// <summary>
        /// 输入框按下按键事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtPrice_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Down opens the price-mode popup with the list focused and refreshes the price from
            // the current mode.
            if (e.Key == Key.Down)
            {
                popPriceTypeSet.IsOpen = true;
                lstPriceType.Focus();

                setCurPriceByType(tradeVM.StockCode);
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.OemPeriod)
            {
                // Blocks the decimal point for contracts whose DecimalCount is 0, so only whole
                // prices can be typed.
                if (tradeVM.DecimalCount == 0)
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Key == Key.Up)
            {
                // Up clears the box but is left unhandled, so the control still processes the key.
                txtPrice.ClearValue(HsNumericUpDown.ValueProperty);
                return;
            }
            else if (e.Key == Key.Return)
            {
                // Enter reaching this handler runs CheckPriceOnEnter and moves to the amount box;
                // WrpMain_PreviewKeyDown tunnels first and marks Enter on the price box handled.
                e.Handled = true;
                if (CheckPriceOnEnter())
                {
                    this.nmbAmount.Focus();
                    this.nmbAmount.SelectAll();
                }
                return;
            }
            //检查是否输入行情价格
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Delete || e.Key == Key.Back || e.Key == Key.Tab)
            {
                // In LasterPrice mode the price comes from the quote, so editing keys are refused
                // with a message; any accepted edit key sets isPriceEdited so refreshes keep the
                // typed value.
                if (tradeVM.PriceType == EnumPriceType.LasterPrice)
                {
                    HsMessageBox.Show(this, "当前价格类型时行情价格!", true);
                    e.Handled = true;
                    return;
                }
                isPriceEdited = true;
            }
        }

        /// <summary>
        /// 手数文本框按下键盘事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NmbAmount_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Ctrl+Down is tested first because the plain Down test would also match it; both open
            // the amount popup and reapply the mode.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.Down)
            {
                e.Handled = true;

                popAmountSet.IsOpen = true;
                ApplyAmountType();
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                popAmountSet.IsOpen = true;
                // In mode 1 the list takes focus so the arrows change the mode; in mode 0
                // PopAmountSet_Opened focuses the free-amount editor instead.
                if (tradeVM.AmountTypeIndex == 1)
                {
                    lstAmountType.Focus();
                }
                ApplyAmountType();
            }
            else if (e.Key == Key.Up)
            {
                // Up clears the amount box and leaves the key unhandled.
                nmbAmount.ClearValue(HsNumericUpDown.ValueProperty);
                return;
            }
            else if (e.Key == Key.Return)
            {
                // Enter validates the amount and moves to the order button when it passes.
                e.Handled = true;
                if (CheckAmount())
                {
                    this.btnEntrust.Focus();
                }
            }
        }

        /// <summary>
        /// 下单按钮焦点离开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEntrust_LostFocus(Object sender, RoutedEventArgs e)
        {
            // Clears the contract summary built on GotFocus and restores the button's normal look.
            tradeVM.ContractInfo = "";
            ResetEntrustButton();
        }

        /// <summary>
        /// 下单按钮键盘事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEntrust_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Down and Right are swallowed so focus stays on the button; Left goes to pre-buy and
            // Up back to the amount box.
            if (e.Key == Key.Down)
            {
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.Right)
            {
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.Left)
            {
                this.chkPreBuy.Focus();
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.Up)
            {
                this.nmbAmount.Focus();
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// 预买选择框键盘事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkPreBuy_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Left jumps to the price box, Up unchecks pre-buy, Down checks it, and Enter or Right
            // moves to the order button.
            if (e.Key == Key.Left)
            {
                this.txtPrice.Focus();
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.Up)
            {
                chkPreBuy.IsChecked = false;
                this.chkPreBuy.Focus();
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.Down)
            {
                chkPreBuy.IsChecked = true;
                this.chkPreBuy.Focus();
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.Return || e.Key == Key.Right)
            {
                this.btnEntrust.Focus();
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// 预开仓选择按钮焦点获得事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkPreBuy_GotFocus(Object sender, RoutedEventArgs e)
        {
            // The check box sits inside bdPreBuy, so the red border marks focus; LostFocus sets it
            // back to transparent.
            bdPreBuy.BorderBrush = Brushes.Red;
        }

        /// <summary>
        /// 预开仓选择按钮焦点离开事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkPreBuy_LostFocus(Object sender, RoutedEventArgs e)
        {
            bdPreBuy.BorderBrush = Brushes.Transparent;
        }

        /// <summary>
        /// 品种代码键盘事件处理，包括键盘精灵录入等等
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbStockCode_KeyDown(Object sender, KeyEventArgs e)
        {
            //调用软键盘
            if (e.Key == Key.E && Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Ctrl+E returns before the keyboard wizard is opened.
                return;
            }
            else if (e.Key == Key.Escape)
            {
                // Escape is marked handled and closes the window.
                e.Handled = true;
                this.Close();
            }
            // With IsInterfaceBan set, the key is marked handled so the box does not take it, but
            // the wizard below still receives it.
            if (Convert.ToBoolean(XmlGrobal.OrdRansact["PgEntrust"]["IsInterfaceBan"]))
            {
                e.Handled = true;
            }

            // A bare LeftCtrl press does not open the wizard.
            if (e.Key == Key.LeftCtrl)
            {
                return;
            }

                // Places the wizard under the text part of the box: x skips the label width, and y
                // is one pixel below the box, 26 for the 25-high box.
                Point wizardPoint = new Point(cmbStockCode.LabelContainerWidth, cmbStockCode.Height + 1);
                // The callback runs when the wizard finishes: a found contract writes
                // Database.QuoteStock.ProdCode into the box, the owner is activated before this
                // window so this one ends up active, and the text is selected and focused.
                TradeOperate.ShowKeyboardWizardT1(this, cmbStockCode, e.Key, hasStk =>
                {
                    if (hasStk)
                    {
                        cmbStockCode.Text = Database.QuoteStock.ProdCode;
                    }
                    if (this.Owner != null)
                    {
                        this.Owner.Activate();
                    }
                    if (this.IsActive == false)
                    {
                        this.Activate();
                    }
                    cmbStockCode.SelectAll();
                    cmbStockCode.Focus();
                }, wizardPoint, 1);
        }

        /// <summary>
        /// 品种代码焦点键盘录入事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbStockCode_ShowKeyboard(Object sender, KeyEventArgs e)
        {
            // Only letter and digit keys open a KeyboardWizard next to the contract box.
            if (ComHelper.IsLetterOrNum(e.Key))
            {
                Window mainWnd = Application.Current.MainWindow;
                double mainWndLeft = mainWnd.Left;
                double mainWndTop = mainWnd.Top;

                // WPF reports a maximized window's Left and Top as its restore position, so the
                // screen origin is used instead.
                if (mainWnd.WindowState == WindowState.Maximized)
                {
                    mainWndLeft = 0;
                    mainWndTop = 0;
                }

                KeyboardWizard curKeyboardWizard = new KeyboardWizard(1, null)
                {
                    TitlebarHeight = 0,
                    Width = 250,
                    Height = 200,
                    WindowStartupLocation = WindowStartupLocation.Manual
                };

                // Position is the box's offset inside the main window plus the window origin, with
                // 85 more on x: a box at (40, 10) in a main window at (100, 50) puts the wizard at
                // (225, 60).
                Point curPoint = cmbStockCode.TransformToAncestor(mainWnd).Transform(new Point(0, 0));
                curKeyboardWizard.Left = curPoint.X + mainWndLeft + 85;
                curKeyboardWizard.Top = curPoint.Y + mainWndTop;

                curKeyboardWizard.Show();
            }
        }

        /// <summary>
        /// 价格类型变化的时候,返回当前价;
        /// 判断价格类型,推区不同的报价；
        /// 本方法强制推送最新价格;
        /// </summary>
        /// <param name="code"></param>
        public void setCurPriceByType(String code)
        {
            UcfContext.LogInfo("--> 设定默认报单价格", null);

            // Fetches the contract and a fresh spot quote, copies the quote into the cached
            // snapshot, then sets EntrustPrice and PriceTypeIndex from PriceType and EntrustBS and
            // writes the price into the box. An unknown contract or a missing quote returns with
            // the box unchanged.
            Stock curQuotation = MarketHelper.GetStock(code); //获取品种信息
            if (curQuotation == null)
                return;

            string prodCode = curQuotation.ProdCode;
            // The market code is the part of HqTypeCode before the first dot, which is mapped to
            // its H5 market number; "X.Y" gives "X".
            string prodMkt = curQuotation.HqTypeCode.Split('.').First();
            int prodMktId = H5CommonData.MicMarketNoDic[prodMkt];

            UcfContext.LogInfo("--> 开始请求行情", null);
            // The request is made synchronously on the calling thread, so every focus or selection
            // change that calls this method waits for the quote.
            SpotData ctpQuoteData = H5ServiceCaller.GetSpotQuoteOne(prodCode, prodMktId); //获取交易行情数据

            if (ctpQuoteData == null) return;
            //内存行情更新;
            SnapShotCaches.Instance.copy(curQuotation, ctpQuoteData);

            // None sets the price to zero, which txPrice shows as an empty box.
            if (tradeVM.PriceType == EnumPriceType.None)
            {
                tradeVM.EntrustPrice = 0m;
                tradeVM.PriceTypeIndex = 0;
            }
            // LastPrice takes the book side of the order's own direction: BuyPic for a buy,
            // SellPic for a sell.
            if (tradeVM.PriceType == EnumPriceType.LastPrice) //最新价
            {
                if (tradeVM.EntrustBS == MyHundsun.LOB买)
                {
                    tradeVM.EntrustPrice = curQuotation.BuyPic;
                }
                else if (tradeVM.EntrustBS == MyHundsun.LOB卖)
                {
                    tradeVM.EntrustPrice = curQuotation.SellPic;
                }
                tradeVM.PriceTypeIndex = 1;
            }
            else if (tradeVM.PriceType == EnumPriceType.RivalPrice) //对手价
            {
                // RivalPrice takes the opposite side: SellPic for a buy, BuyPic for a sell.
                if (tradeVM.EntrustBS == MyHundsun.LOB买)
                {
                    tradeVM.EntrustPrice = curQuotation.SellPic;
                }
                else if (tradeVM.EntrustBS == MyHundsun.LOB卖)
                {
                    tradeVM.EntrustPrice = curQuotation.BuyPic;
                }
                tradeVM.PriceTypeIndex = 2;
            }
            else if (tradeVM.PriceType == EnumPriceType.MidPrice) //中间价
            {
                // MidPrice uses LastPx for both directions.
                tradeVM.EntrustPrice = curQuotation.LastPx;
                tradeVM.PriceTypeIndex = 3;
            }
            else if (tradeVM.PriceType == EnumPriceType.SuperPrice)//一档超价
            {
                // SuperPrice puts a buy UpPrice above SellPic (3500 + 1 = 3501) and a sell
                // DownPrice below BuyPic; an empty side (0) stays 0 and leaves the box blank.
                if (tradeVM.EntrustBS == MyHundsun.LOB买)
                {
                    if (curQuotation.SellPic > 0)
                        tradeVM.EntrustPrice = curQuotation.SellPic + tradeVM.UpPrice;
                    else
                        tradeVM.EntrustPrice = curQuotation.SellPic;
                }
                else if (tradeVM.EntrustBS == MyHundsun.LOB卖)
                {
                    if (curQuotation.BuyPic > 0)
                        tradeVM.EntrustPrice = curQuotation.BuyPic - tradeVM.DownPrice;
                    else
                        tradeVM.EntrustPrice = curQuotation.BuyPic;
                }

                tradeVM.PriceTypeIndex = 4;
            }
            else if (tradeVM.PriceType == EnumPriceType.LasterPrice) //市价 
            {
                // LasterPrice uses the quote's UpPrice for buys and DownPrice for sells; typing
                // and spinner steps are refused in this mode.
                if (tradeVM.EntrustBS == MyHundsun.LOB买)
                {
                    tradeVM.EntrustPrice = curQuotation.UpPrice;
                }
                else if (tradeVM.EntrustBS == MyHundsun.LOB卖)
                {
                    tradeVM.EntrustPrice = curQuotation.DownPrice;
                }
                tradeVM.PriceTypeIndex = 5;
            }
            // Shows the result; PriceTypeIndex has been set from 0 to 5 in the order of the
            // branches above.
            txPrice();

            UcfContext.LogInfo("--> 设定默认报单价格 完成", null);
        }
        /// <summary>
        /// 把委托价格写入价格框
        /// </summary>
        private void txPrice()
        {
            // A zero price shows as an empty box rather than 0.
            if (tradeVM.EntrustPrice == 0)
            {
                txtPrice.ClearValue(HsNumericUpDown.ValueProperty);
            }
            else
            {
                txtPrice.Value = tradeVM.EntrustPrice;
            }
        }

        /// <summary>
        /// 帮助按钮获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnHelp_GotFocus(Object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 刷新按钮焦点事件处理，刷新可用数量和套利报价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFresh_Focus(Object sender, RoutedEventArgs e)
        {
            // Wired to both GotFocus and MouseEnter, so merely hovering over the refresh button
            // reloads amounts and arbitrage quotes.
            tradeVM.GetEnableAmount();
            tradeVM.GetArbitragePrice();
        }

        private void BtnHelp_Click(Object sender, RoutedEventArgs e)
        {
            // Each click builds a new help dialog and shows it modally.
            helpWindow = new tradeHelp();
            helpWindow.ShowDialog();
        }

        /// <summary>
        /// 刷新按钮单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFresh_Click(Object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 下单价格框失去焦点处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtPrice_LostFocus(Object sender, RoutedEventArgs e)
        {
            // Convert.ToDecimal turns a null Value into 0; anything that cannot be converted is
            // also taken as 0.
            try
            {
                tradeVM.EntrustPrice = Convert.ToDecimal(txtPrice.Value);
            }
            catch (System.Exception)
            {
                tradeVM.EntrustPrice = 0;
            }
        }
        /// <summary>
        /// 获取并校验价格值
        /// </summary>
        /// <returns></returns>
        private bool CheckPriceOnEnter() 
        {
            // Runs the same price checks as the order button, showing each failure at once without
            // refocusing the price box.
            try
            {
                tradeVM.EntrustPrice = Convert.ToDecimal(txtPrice.Value);
            }
            catch (System.Exception)
            {
                tradeVM.EntrustPrice = 0;
            }

            if (tradeVM.EntrustPrice <= 0)
            {
                HsMessageBox.Show(this,
                    "委托价格不能为零", "下单提示", MessageBoxButton.OK);
                return false;
            }
            // Only a lower limit strictly above the upper one stops here; equal limits pass this
            // check, while BtnEntrust_Click rejects them.
            if (tradeVM.DownLimitPrice > tradeVM.UpperLimitPrice)
            {
                HsMessageBox.Show(Application.Current.MainWindow,
                    "现价异常, 不能下单", "下单提示", MessageBoxButton.OK);
                return false;
            }
            if (XmlGrobal.OrdRansact["PgEntrust"]["IsConvertPriceBanding"])
            {
                if (tradeVM.EntrustPrice > tradeVM.UpperLimitPrice || tradeVM.EntrustPrice < tradeVM.DownLimitPrice)
                {
                    HsMessageBox.Show(Application.Current.MainWindow,
                    "委托价格超出系统允许波动范围【" + tradeVM.DownLimitPrice + "~" + tradeVM.UpperLimitPrice + "】!",
                    "下单提示", MessageBoxButton.OK);
                    return false;
                }
            }

                if (tradeVM.PriceStep != 0 && tradeVM.EntrustPrice % tradeVM.PriceStep != 0)
                {
                    HsMessageBox.Show(Application.Current.MainWindow,
                    "委托价格应为最小波动价【" + tradeVM.PriceStep + "】的整数倍!",
                    "下单提示", MessageBoxButton.OK);
                    return false;
                }

            if (!tradeVM.checkSupperPrice())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 校验价格值，出错时提示并聚焦价格框
        /// </summary>
        /// <returns></returns>
        private bool CheckPrice()
        {
            // Same price checks again, but each message is posted at Render priority, so it
            // appears after the current key event finishes and is followed by refocusing the price
            // box; the method itself returns false straight away.
            try
            {
                tradeVM.EntrustPrice = Convert.ToDecimal(txtPrice.Value);
            }
            catch (System.Exception)
            {
                tradeVM.EntrustPrice = 0;
            }

            if (tradeVM.EntrustPrice <= 0)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, (Action)(() =>
            {
                HsMessageBox.Show(Application.Current.MainWindow,
                            "委托价格不能为零", "下单提示", MessageBoxButton.OK);
                this.txtPrice.Focus();
            }));
                return false;
            }
            if (tradeVM.DownLimitPrice > tradeVM.UpperLimitPrice)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, (Action)(() =>
                {
                    HsMessageBox.Show(Application.Current.MainWindow,
                                "现价异常, 不能下单", "下单提示", MessageBoxButton.OK);
                    this.txtPrice.Focus();
                }));
                return false;
            }
            if (XmlGrobal.OrdRansact["PgEntrust"]["IsConvertPriceBanding"])
            {
                if (tradeVM.EntrustPrice > tradeVM.UpperLimitPrice || tradeVM.EntrustPrice < tradeVM.DownLimitPrice)
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, (Action)(() =>
                    {
                        HsMessageBox.Show(Application.Current.MainWindow,
                        "委托价格超出系统允许波动范围【" + tradeVM.DownLimitPrice + "~" + tradeVM.UpperLimitPrice + "】!",
                        "下单提示", MessageBoxButton.OK);
                        this.txtPrice.Focus();
                    }));
                    return false;
                }
            }

                if (tradeVM.PriceStep != 0 && tradeVM.EntrustPrice % tradeVM.PriceStep != 0)
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, (Action)(() =>
                        {
                            HsMessageBox.Show(Application.Current.MainWindow,
                                        "委托价格应为最小波动价【" + tradeVM.PriceStep + "】的整数倍!",
                                        "下单提示", MessageBoxButton.OK);
                            this.txtPrice.Focus();
                        }));
                    return false;
                }

                // For a failed checkSupperPrice only the refocus is posted here, with no message
                // from this method.
                if (!tradeVM.checkSupperPrice())
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, (Action)(() =>
                                {                                   
                                    this.txtPrice.Focus();
                                }));
                    return false;
                }
            return true;
        }


        /// <summary>
        /// 刷新鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BdFresh_MouseEnter(Object sender, MouseEventArgs e)
        {
            lblFresh.Foreground = Brushes.Blue;
        }

        /// <summary>
        /// 刷新鼠标移出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BdFresh_MouseLeave(Object sender, MouseEventArgs e)
        {
            // Leaving restores the XAML colour #00509d, parsed into a new brush each time.
            lblFresh.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00509d"));
        }

        /// <summary>
        /// 帮助鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LblHelp_MouseEnter(Object sender, MouseEventArgs e)
        {
            lblHelp.Foreground = Brushes.Blue;
        }

        /// <summary>
        /// 帮助鼠标移出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LblHelp_MouseLeave(Object sender, MouseEventArgs e)
        {
            lblHelp.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00509d"));
        }

        /// <summary>
        /// 打开帮助文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LblHelp_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            // Created when missing or when the previous dialog has been closed, since a closed
            // window cannot be shown again; BtnHelp_Click may replace it with a new one.
            if (helpWindow == null || !helpWindow.IsLoaded)
                helpWindow = new tradeHelp();
            helpWindow.ShowDialog();
       }
        /// <summary>
        /// 单击刷新可用数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BdFresh_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            // A left click on the refresh border reloads only the available amounts, not the
            // arbitrage quotes.
            tradeVM.GetEnableAmount();
        }

        private void NmbAmount_LostFocus(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Convert.ToInt32 rounds a fractional amount to the nearest whole number, halves
                // to even, so 2.5 gives 2; a failure is logged and the amount becomes 0.
                tradeVM.EntrustAmount = Convert.ToInt32(nmbAmount.Value);
            }
            catch (System.Exception ex)
            {
                UcfContext.LogException(ex, null);
                tradeVM.EntrustAmount = 0;
            }
        }
        /// <summary>
        /// 获取并校验手数的值
        /// </summary>
        /// <returns></returns>
        private bool CheckAmount()
        {
            try
            {
                // A cleared box (null) gives 0 and ends at the zero-amount message; Int32, as the
                // amount box's LostFocus uses, keeps amounts above 32767.
                tradeVM.EntrustAmount = Convert.ToInt32(nmbAmount.Value);
            }
            catch
            {
                tradeVM.EntrustAmount = 0;
            }

            // The checks follow BtnEntrust_Click but leave ContractInfo untouched.
            if (tradeVM.EntrustAmount == 0)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能为零!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                this.nmbAmount.Focus();
                this.nmbAmount.SelectAll();
                return false;
            }

            if (tradeVM.EntrustAmount < tradeVM.MinLimitAmount_h)
            {
                HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能小于最小委托数量【" + tradeVM.MinLimitAmount_h + "】!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                this.nmbAmount.Focus();
                this.nmbAmount.SelectAll();
                return false;
            }

            // Same cap selection as the order button: EnMarkerAmount for open, otherwise
            // EnTransfSellAmount or EnTransfBuyAmount depending on direction.
            if (tradeVM.EntrustTS == MyHundsun.LOB买)
            {
                if (tradeVM.EnMarkerAmount == 0)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "可开仓数量为零, 请选择其他操作方式!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                    this.nmbAmount.Focus();
                    this.nmbAmount.SelectAll();

                    return false;
                }
                else if (tradeVM.EntrustAmount > tradeVM.EnMarkerAmount)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "委托数量不能大于可开仓数量【" + tradeVM.EnMarkerAmount + "】!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                    this.nmbAmount.Focus();
                    this.nmbAmount.SelectAll();

                    return false;
                }
            }
            else if (tradeVM.EntrustTS == MyHundsun.LOB卖)
            {
                if (tradeVM.EntrustBS == MyHundsun.LOB买)
                {
                    if (tradeVM.EnTransfSellAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "转让卖委托数量不能大于0!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();

                        return false;
                    }
                    else if (tradeVM.EntrustAmount > tradeVM.EnTransfSellAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "委托下市不能大于买转让可平仓数量【" + tradeVM.EnTransfSellAmount + "】!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();

                        return false;
                    }
                }
                else
                {
                    if (tradeVM.EnTransfBuyAmount == 0)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "卖转让委托数量不能大于0!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();

                        return false;
                    }
                    else if (tradeVM.EntrustAmount > tradeVM.EnTransfBuyAmount)
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, "委托下市不能大于卖转让可平仓数量【" + tradeVM.EnTransfBuyAmount + "】!", "下单提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                        this.nmbAmount.Focus();
                        this.nmbAmount.SelectAll();

                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 更新下单价格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtPrice_ValueChanged(Object sender, RoutedPropertyChangedEventArgs<Decimal?> e)
        {
            try
            {
                // Keeps EntrustPrice in step with every change, including spinner steps and writes
                // from txPrice.
                tradeVM.EntrustPrice = Convert.ToDecimal(txtPrice.Value);
            }
            catch (System.Exception ex)
            {
                UcfContext.LogException(ex, null);
                tradeVM.EntrustPrice = 0;
            }
        }

        private void NmbAmount_GotFocus(Object sender, RoutedEventArgs e)
        {
        }

        private void CmbCustomer_KeyDown(Object sender, KeyEventArgs e)
        {
        }

        private void CmbCustomer_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // With the drop-down open, Enter is left to the combo to pick an item; with it closed,
            // focus moves to the contract box and a new quote is fetched.
            if (e.Key == Key.Return)
            {
                if (cmbCustomer.IsDropDownOpen == false)
                {
                    SetStockFocus();
                }
            }
            else if ((e.Key == Key.Right))
            {
                // Right is marked handled so the combo does not act on it, then focus goes to the
                // contract box.
                e.Handled = true;
                SetStockFocus();
            }
            else if (e.Key == Key.Escape)
            {
                // The customer-box validation is detached before Close so it cannot run while the
                // window closes; the owner is then activated.
                cmbCustomer.LostFocus -= CmbCustomer_LostFocus;
                this.Close();
                if (this.Owner != null)
                {
                    this.Owner.Activate();
                }
            }
        }

        /// <summary>
        /// 帮助按钮鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnHelp_MouseEnter(Object sender, MouseEventArgs e)
        {
        }

        private void Window_SizeChanged(Object sender, SizeChangedEventArgs e)
        {
        }

        private void CmbCustomer_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Reloads available amounts for the chosen account.
            tradeVM.GetEnableAmount();
        }

        /// <summary>
        /// 客户框失去焦点事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbCustomer_LostFocus(Object sender, RoutedEventArgs e)
        {
            // Empty or blank text is not validated.
            if (cmbCustomer.InnerText == null || cmbCustomer.InnerText.Trim() == "")
                return;

            // Validates only while keyboard focus stays inside this window, so switching to
            // another application does not raise the message.
            if (this.IsKeyboardFocusWithin)
            {
                // Accepts 22 to 24 characters of digits and lowercase letters; "ab12" fails, and
                // so does any uppercase letter.
                Regex acountCodeRegex = new Regex(@"^([0-9a-z]){22,24}$");
                // Only operator users are checked: text equal to an Account in ListTradeAccount
                // passes, and anything else has to match the pattern.
                if (GlobalData.CurrentUser.IsOperate())
                {
                    bool bCheck = false;
                    foreach (TradeAccountModel temptm in tradeVM.ListTradeAccount)
                    {
                        if (cmbCustomer.InnerText == temptm.Account)
                        {
                            bCheck = true;
                            break;
                        }
                    }

                    if (bCheck == false)
                    {
                        if (!acountCodeRegex.IsMatch(cmbCustomer.InnerText.Trim()))
                        {
                            // The message is posted rather than shown inline, so it appears after
                            // the focus change has settled; the handler is detached while the box
                            // takes focus back and reattached afterwards, so the refocus does not
                            // report a second time.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    cmbCustomer.LostFocus -= CmbCustomer_LostFocus;
                                    HsMessageBox.Show("您输入的内容不在范围之内，请重新输入！");
                                    cmbCustomer.Focus();
                                    e.Handled = true;
                                    cmbCustomer.LostFocus += CmbCustomer_LostFocus;
                                }));
                        }
                    }
                    

                }
            }
        }

        /// <summary>
        /// 客户代码验证
        /// </summary>
        /// <returns></returns>
        private bool CheckCustomer()
        {
            // Empty or blank text counts as valid here.
            if (cmbCustomer.InnerText == null || cmbCustomer.InnerText.Trim() == "")
            {
                return true;
            }
            Regex customerNoRegex = new Regex(@"^([0-9a-z]){22,24}$");
            // Text is rejected only when the combo has no items and the pattern fails, so with any
            // items loaded every text passes; unlike CmbCustomer_LostFocus, the text is not
            // trimmed first.
            if (cmbCustomer.HasItems == false && customerNoRegex.IsMatch(cmbCustomer.InnerText) == false)
            {
                HsMessageBox.Show("您输入的内容不在范围之内，请重新输入！");
                cmbCustomer.Focus();
                return false;
            }
            return true;
        }

        private void Window_LostFocus(Object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 鼠标按下拖拽窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is down, hence the check; clicks on the
            // contract box are routed here too.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 窗口关闭，保存设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(Object sender, EventArgs e)
        {
            // Saves the position that InitDisplay and Window_Loaded restore.
            GlobalData.WinLeft = this.Left;
            GlobalData.WinTop = this.Top;

            //是否优先平今
            XmlGrobal.OrdRansact["PgEntrust"]["IsPriorityChangeToday"] = tradeVM.IsPriorityChangeToday;

            //是否显示套利报价
            bool IsShowAbriPrice = false;

            // The Visibility value is saved as a bool.
            if (tradeVM.IsShowAbriPrice == Visibility.Visible)
            {
                IsShowAbriPrice = true;
            }
            else
            {
                IsShowAbriPrice = false;
            }
            XmlGrobal.OrdRansact["PgEntrust"]["IsShowAbriPrice"] = IsShowAbriPrice;

            // The three values are written only when the key already exists, so no missing key is
            // created here; the price mode is saved through GetPriceTypeIndex.
            if (XmlGrobal.OperateSystem.ContainsKey("PriceTypeIndex"))
                XmlGrobal.OperateSystem["PriceTypeIndex"] = tradeVM.GetPriceTypeIndex().ToString();
            if (XmlGrobal.OperateSystem.ContainsKey("AmountTypeIndex"))
                XmlGrobal.OperateSystem["AmountTypeIndex"] = tradeVM.AmountTypeIndex.ToString();
            if (XmlGrobal.OperateSystem.ContainsKey("AutoAmount"))
                XmlGrobal.OperateSystem["AutoAmount"] = tradeVM.AutoAmount.ToString();

            LocalData.curHoriPage = HPage.HTrade;
            GlobalData.lastPageType = MyHundsun.MEMU横盘交易;

            // The expanded-row state goes both to GlobalData, which BtnEntrust_GotFocus reads, and
            // to the saved settings.
            if (tradeVM.IsShowExpendInfo == Visibility.Visible)
            {
                GlobalData.IsShowHorizontalExpEntrust = true;
                XmlGrobal.OrdRansact["PgEntrust"]["ShowExpendInfo"] = true;
            }
            else
            {
                GlobalData.IsShowHorizontalExpEntrust = false;
                XmlGrobal.OrdRansact["PgEntrust"]["ShowExpendInfo"] = false;
            }

            // A NaN left edge is only logged.
            if (Double.IsNaN(GlobalData.WinLeft))
            {
                UcfContext.LogInfo("==>Window_Closed方法：窗口左边距【为空】", null);
            }
        }
        /// <summary>
        /// 窗口键盘事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(Object sender, KeyEventArgs e)
        {
            // Escape anywhere in the window closes it and hands activation back to the owner;
            // Ctrl+K opens the F3 window.
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                this.Close();

                if (this.Owner != null)
                {
                    this.Owner.Activate();
                }
            }
            else if(e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.K)
            {
                showF3Entrust();
                e.Handled = true;
            }
        }

        private void Label_MouseLeftButtonDown(Object sender, RoutedEventArgs e)
        {
            this.DragMove();
        }

        private void CmbMakeOrChange_LabelMouseLeftButtonDown(Object sender, RoutedEventArgs e)
        {
            this.DragMove();
        }

        private void CmbPriceType_LostFocus(Object sender, RoutedEventArgs e)
        {
            // Leaving the buy/sell box fetches a new quote and reapplies the amount mode, so every
            // pass through it refreshes both.
            setCurPriceByType(tradeVM.StockCode);
            ApplyAmountType();
        }

        private void BtnHide_Click(Object sender, RoutedEventArgs e)
        {
            // The button's own text carries the state. Hiding shrinks the window and canvas to the
            // 35-pixel first row and zeroes the other rows; showing goes back to 95. Both heights
            // change together because the Viewbox stretches the canvas to fill the window.
            if (btnHide.Content.ToString().Contains("隐藏"))
            {
                btnHide.Content = "显示";//显示
                rowInfo1.Height = new System.Windows.GridLength(0);
                rowInfo2.Height = new System.Windows.GridLength(0);
                Height = 35;
                cvsH.Height = 35;
            }
            else
            {
                btnHide.Content = "隐藏";
                Height = 95;
                cvsH.Height = 95;
                // A GridLength with GridUnitType.Auto ignores its 30, so the row returns to Auto,
                // as in the XAML.
                rowInfo1.Height = new System.Windows.GridLength(30, GridUnitType.Auto);
                rowInfo2.Height = new System.Windows.GridLength(32);
            }
        }

        private void NmbAmount_ValueChanged(Object sender, RoutedPropertyChangedEventArgs<Decimal?> e)
        {
            try
            {
                // Keeps EntrustAmount in step with the box; a cleared box gives 0.
                tradeVM.EntrustAmount = Convert.ToDecimal(nmbAmount.Value);
            }
            catch (System.Exception ex)
            {
                UcfContext.LogException(ex, null);
                tradeVM.EntrustAmount = 0;
            }
        }

        /// <summary>
        /// 启动实时定时刷新套利行情定时器
        /// </summary>
        private void StartArbitrageTimer()
        {
            // Created only on the first call. Interval is in milliseconds, so a RefreshAriPrice of
            // 5 fires every 5000 ms; later loads only call Start on the same instance.
            if (arbitrageTimer == null)
            {
                arbitrageTimer = new Timer();
                arbitrageTimer.Enabled = true;
                arbitrageTimer.Interval = PrivirioConfig.RefreshAriPrice * 1000;
                arbitrageTimer.Elapsed += ArbitrageTimer_Elapsed;
            }
            arbitrageTimer.Start();
        }

        /// <summary>
        /// 实时刷新事件响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ArbitrageTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            // With no SynchronizingObject set, System.Timers raises Elapsed on a thread-pool
            // thread, so this call to the view model runs off the UI thread.
            tradeVM.GetArbitragePrice();
        }

        /// <summary>
        /// 下单价格增加事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtPrice_ValueIncremented(Object sender, NumericUpDownChangedRoutedEventArgs e)
        {
            // In LasterPrice mode a spinner step is refused with a message and marked handled; in
            // other modes the step goes through.
            if (tradeVM.PriceType == EnumPriceType.LasterPrice)
            {
                HsMessageBox.Show(this, "当前价格类型时行情价格!", true);
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// 下单价格减事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtPrice_ValueDecremented(Object sender, NumericUpDownChangedRoutedEventArgs e)
        {
            // Same rule for downward steps as for increments.
            if (tradeVM.PriceType == EnumPriceType.LasterPrice)
            {
                HsMessageBox.Show(this, "当前价格类型时行情价格!", true);
                e.Handled = true;
                return;
            }
        }
    }
}
