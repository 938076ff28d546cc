/*
 * Drives the delivery screen. Selecting a row in the holdings grid copies its direction, plan
 * code, identifiers and amounts into the entry panel, and editing the plan code looks the holding
 * up again in the view model's ListHold to refresh the available and minimum amounts. Submitting
 * checks the amount against those cached limits, asks for confirmation, then calls DeliveryApply
 * with the identifiers from the last selected row; on success it clears the panel and reruns the
 * holdings query with the current filters. The query tabs pass their filter boxes to HoldQuery and
 * TodayDeliveryQuery, turning combo box display text back into dictionary keys.
 */
using System;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using EControl.Util;
using Privirio.MeldaLia.VMBase;
using Privirio.MeldaLia.T2;
using Privirio.MeldaLia.Query;
using COM.Model;
using COM.T2;
using COM.XmlOperate;


namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// Delivery.xaml 的交互逻辑
    /// </summary>
    public partial class Delivery : UserControl
    {
        /// <summary>
        /// Obtained from DeliveryViewModel.Current() and also used as the DataContext, so bindings
        /// and these handlers work on the same instance.
        /// </summary>
        private DeliveryViewModel _viewModel;

        /// <summary>
        /// Identifiers of the holding last picked in dgHold or matched by a typed plan code;
        /// dataGrid_SelectionChanged and tbPlanCode_TextChanged set them, and btnSubmit_Click
        /// passes them to DeliveryApply and the confirmation text.
        /// </summary>
        private string _holdDate = "";
        private string _entrustBs = "";
        private string _holdId = "";
        private string _goodsCode = "";
        /// <summary>
        /// Limits used by submit validation; only tbPlanCode_TextChanged sets them, and they stay 0
        /// until a plan code matches a held row.
        /// </summary>
        private decimal _availableAmount;
        private decimal _minDeliveryAmount;

        public Delivery()
        {
            // Must run first so the named grids exist before their columns are configured from the
            // HoldGrid and TodayDeliverGrid settings.
            InitializeComponent();
            FormatterHelper.DisplayDatagrid(dgHold.Columns, "HoldGrid", 
                T2FunctionID.HoldQuery);
            FormatterHelper.DisplayDatagrid(dgDeliver.Columns, "TodayDeliverGrid", 
                T2FunctionID.TodayDeliveryQuery);
            _viewModel = DeliveryViewModel.Current();
            DataContext = _viewModel;
        }

        private void btnRelation_Click(object sender, RoutedEventArgs e)
        {
            if (tbPlanCode.Text != "")
            {
                // The direction text shown in the combo box is mapped back to its "Drct" key
                // before it is handed to the detail window, which opens modally over the main
                // window.
                var wnd = new HoldDetailed(_holdDate, TradeKeyValues.GetDictionKey("Drct", cmbEntrustBs.Text), tbPlanCode.Text);
                wnd.Owner = Application.Current.MainWindow;
                wnd.ShowDialog();
            }
            else
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EcMessage", "Error01", enumBizType.entrustTrade));
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the direction before the plan code matters: setting the plan code to empty
            // re-fires tbPlanCode_TextChanged, which does nothing on empty text.
            cmbEntrustBs.SelectedIndex = -1;
            tbPlanCode.Text = "";
            txbAvailableAmount.Text = "";
            txbMinDeliveryAmount.Text = "";
            numAmount.Value = 0;
            _viewModel.RefreshPanel();
        }

        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            if (tbPlanCode.Text == "")
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EcMessage", "Error01", enumBizType.entrustTrade));
                return;
            }
            // Checks run in a fixed order and stop at the first failure. With available 100 and
            // minimum 10, an amount of 150 gives Error03, 5 gives Error04, and 50 goes on to
            // confirmation. If no holding matched the plan code, available is 0, so any positive
            // amount gives Error03.
            if (numAmount.Value == null || numAmount.Value <= 0)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EcMessage", "Error02", enumBizType.entrustTrade));
                return;
            }
            if (numAmount.Value > _availableAmount)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EcMessage", "Error03", enumBizType.entrustTrade));
                return;
            }
            if (numAmount.Value < _minDeliveryAmount)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EcMessage", "Error04", enumBizType.entrustTrade));
                return;
            }
            // The direction in the prompt comes from _entrustBs, the last selected or matched
            // holding, not from the combo box; choosing Cancel ends the submit without sending
            // anything.
            if (UIElementHelper.ShowWarning(
                            IniOperate.GetDisplaySetting("EcMessage", "Confirm01", enumBizType.entrustTrade) + "\r\n" +
                            IniOperate.GetDisplaySetting("EcMessage", "Confirm02", enumBizType.entrustTrade) + tbPlanCode.Text + "\r\n" +
                            IniOperate.GetDisplaySetting("EcMessage", "Confirm03", enumBizType.entrustTrade) + TradeKeyValues.GetDictionValue("Drct", _entrustBs) + "\r\n" +
                            IniOperate.GetDisplaySetting("EcMessage", "Confirm04", enumBizType.entrustTrade) + numAmount.Value, 
                            MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                return;

            string message = string.Empty;
            // Hold date, hold id and goods code come from the last grid selection or from the
            // held row matched by the typed plan code.
            if (_viewModel.DeliveryApply(_holdDate, _holdId, _goodsCode, tbPlanCode.Text, _entrustBs, Convert.ToDecimal(numAmount.Value), out message))
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EcMessage", "Confirm05", enumBizType.entrustTrade));
                _viewModel.PlanCode = "";
                _viewModel.AvailableAmount = 0;
                txbAvailableAmount.Text = "";
                txbMinDeliveryAmount.Text = "";
                numAmount.Value = null;
                // Re-queries holdings with the holdings tab's current filters so the grid shows
                // the reduced amounts; an empty direction box sends an empty direction key.
                if (cmbHoldBs.Text != "")
                    _viewModel.HoldQuery(TradeKeyValues.GetDictionKey("Drct", cmbHoldBs.Text), tbGoodsCode.Text);
                else
                    _viewModel.HoldQuery("", tbGoodsCode.Text);
            }
            else
            {
                // The failure text is Error05, followed on the next line by the message returned
                // from DeliveryApply when that message is not empty.
                string value = IniOperate.GetDisplaySetting("EcMessage", "Error05", enumBizType.entrustTrade) + "\r\n";
                if (message != "")
                    value += message;
                UIElementHelper.ShowWarning(value);
            }
        }

        /// <summary>
        /// 
        /// 刷新持仓
        /// 
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Passes empty direction and code filters after the view model refresh.
            _viewModel.RefreshHold();
            _viewModel.HoldQuery("", "");
        }

        /// <summary>
        /// 
        /// 查询持仓
        /// 
        /// </summary>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // Direction display text is mapped to its "Drct" key, and an empty box sends "".
            // HoldQuery takes the direction first and the code second.
            if (cmbHoldBs.Text != "")
                _viewModel.HoldQuery(TradeKeyValues.GetDictionKey("Drct", cmbHoldBs.Text), tbGoodsCode.Text);
            else
                _viewModel.HoldQuery("", tbGoodsCode.Text);
        }

        /// <summary>
        /// 
        /// 刷新交收
        ///         
        /// </summary>
        private void btnDeliverClear_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.RefreshDeliver();
            _viewModel.TodayDeliveryQuery("", "");
        }

        /// <summary>
        /// 
        /// 交收查询.
        /// 
        /// </summary>
        private void btnDeliverQuery_Click(object sender, RoutedEventArgs e)
        {
            // Unlike HoldQuery, TodayDeliveryQuery takes the code first and then the status key,
            // which is looked up in the "StkAPPLResStat" dictionary.
            if (cmbDeliverStatus.Text != "")
                _viewModel.TodayDeliveryQuery(tbStockCode.Text, TradeKeyValues.GetDictionKey(
                    "StkAPPLResStat", cmbDeliverStatus.Text));
            else
                _viewModel.TodayDeliveryQuery(tbStockCode.Text, "");
        }

        private void wrapperPanel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }


        /// <summary>
        /// 
        /// 获取持仓信息.
        /// 
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //加载选中持仓详情到界面
            if (dgHold.SelectedItem != null)
            {
                // Column positions must follow the field order of the hold rows: 1 plan code, 2
                // direction key, 3 available, 4 minimum, 6 hold id, 7 goods code, 8 hold date.
                numAmount.Value = 0;
                _entrustBs = ((DatagridViewModel)dgHold.SelectedItem).DatagridColFileds[2].Field.ToString();
                // The direction is set before the plan code so that tbPlanCode_TextChanged, fired
                // by the next line, finds a direction and fills _availableAmount and
                // _minDeliveryAmount instead of warning and clearing.
                cmbEntrustBs.Text = TradeKeyValues.GetDictionValue("Drct", _entrustBs);
                tbPlanCode.Text = ((DatagridViewModel)dgHold.SelectedItem).DatagridColFileds[1].Field.ToString();
                // The plan code's handler took the first row with that code; the picked row wins.
                _entrustBs = ((DatagridViewModel)dgHold.SelectedItem).DatagridColFileds[2].Field.ToString();
                txbAvailableAmount.Text = ((DatagridViewModel)dgHold.SelectedItem).DatagridColFileds[3].Field.ToString();
                txbMinDeliveryAmount.Text = ((DatagridViewModel)dgHold.SelectedItem).DatagridColFileds[4].Field.ToString();
                _holdId = ((DatagridViewModel)dgHold.SelectedItem).DatagridColFileds[6].Field.ToString();
                _goodsCode = ((DatagridViewModel)dgHold.SelectedItem).DatagridColFileds[7].Field.ToString();
                _holdDate = ((DatagridViewModel)dgHold.SelectedItem).DatagridColFileds[8].Field.ToString();
            }
        }

        /// <summary>
        /// 
        /// 合同编码文本框回车键.
        /// 
        /// </summary>
        private void tbPlanCode_KeyDown(object sender, KeyEventArgs e)
        {
            // On Enter the key is marked handled and focus moves to the next control, so Enter
            // moves between fields instead of reaching the box.
            var element = e.OriginalSource as UIElement;
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }

            // When the Volume_Keyboard setting is on, the wizard is opened on every key, including
            // Enter after focus has moved. It is anchored at the box's half width and full height.
            if (Convert.ToBoolean(XmlGrobal.OrdRansact["Global"]["Volume_Keyboard"]))
            {
                Point point = new Point((tbPlanCode.Width / 2.0), tbPlanCode.Height);
                Action<bool> handle = OnPlanCodeKeyboardResult;
                PRIVIRIO.Controls.ContrlOperate.TradeOperate.ShowKeyboardWizard(tbPlanCode, e.Key, handle, point, 1);
            }
        }

        /// <summary>
        /// 
        /// 商品代码文本框回车键.
        /// 
        /// </summary>
        private void tbGoodsCode_KeyDown(object sender, KeyEventArgs e)
        {
            var element = e.OriginalSource as UIElement;
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }

            if (Convert.ToBoolean(XmlGrobal.OrdRansact["Global"]["Volume_Keyboard"]))
            {
                Point point = new Point((tbGoodsCode.Width / 2.0), tbGoodsCode.Height);
                Action<bool> handle = OnGoodsCodeKeyboardResult;
                PRIVIRIO.Controls.ContrlOperate.TradeOperate.ShowKeyboardWizard(tbGoodsCode, e.Key, handle, point, 1);
            }
        }

        /// <summary>
        /// 
        /// 证券代码文本框回车键.
        /// 
        /// </summary>
        private void tbStockCode_KeyDown(object sender, KeyEventArgs e)
        {
            var element = e.OriginalSource as UIElement;
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }

            if (Convert.ToBoolean(XmlGrobal.OrdRansact["Global"]["Volume_Keyboard"]))
            {
                Point point = new Point((tbStockCode.Width / 2.0), tbStockCode.Height);
                Action<bool> handle = OnStockCodeKeyboardResult;
                PRIVIRIO.Controls.ContrlOperate.TradeOperate.ShowKeyboardWizard(tbStockCode, e.Key, handle, point, 1);
            }
        }

        private void OnPlanCodeKeyboardResult(bool confirmed)
        {
            if (confirmed)
            {
                // Only a confirmed wizard result changes the box; the code is copied from
                // QuoteStock.ProdCode.
                tbPlanCode.Text = DB.Database.Database.QuoteStock.ProdCode;
            }
        }

        private void OnGoodsCodeKeyboardResult(bool confirmed)
        {
            if (confirmed)
            {
                tbGoodsCode.Text = DB.Database.Database.QuoteStock.ProdCode;
            }
        }

        private void OnStockCodeKeyboardResult(bool confirmed)
        {
            if (confirmed)
            {
                tbStockCode.Text = DB.Database.Database.QuoteStock.ProdCode;
            }
        }


        /// <summary>
        /// 
        /// 合同编码变更.
        /// 
        /// </summary>
        private void tbPlanCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (tbPlanCode.Text != "")
            {
                // A direction is required first; without one the user is warned and the text is
                // cleared, which re-fires this handler with empty text, where it does nothing.
                if (cmbEntrustBs.Text != "")
                {
                    // If ListHold is null, the previous amounts are kept unchanged.
                    if (_viewModel.ListHold != null)
                    {
                        // The scan stops at the first row whose plan code equals the text
                        // (ordinal, case-sensitive). Each row that does not match resets the
                        // amounts, so with rows A and B, typing "B" clears on A and then fills
                        // from B, while an unknown code ends with both limits at 0.
                        foreach (DatagridViewModel item in _viewModel.ListHold)
                        {
                            numAmount.Value = 0;
                            if (tbPlanCode.Text.Equals(item.DatagridColFileds[1].Field.ToString()))
                            {
                                _availableAmount = Convert.ToDecimal(item.DatagridColFileds[3].Field.ToString());
                                txbAvailableAmount.Text = _availableAmount.ToString();
                                _minDeliveryAmount = Convert.ToDecimal(item.DatagridColFileds[4].Field.ToString());
                                txbMinDeliveryAmount.Text = _minDeliveryAmount.ToString();
                                _entrustBs = item.DatagridColFileds[2].Field.ToString();
                                _holdId = item.DatagridColFileds[6].Field.ToString();
                                _goodsCode = item.DatagridColFileds[7].Field.ToString();
                                _holdDate = item.DatagridColFileds[8].Field.ToString();
                                return;
                            }
                            else
                            {
                                _availableAmount = 0;
                                txbAvailableAmount.Text = "";
                                _minDeliveryAmount = 0;
                                txbMinDeliveryAmount.Text = "";
                            }
                        }
                    }
                }
                else
                {
                    UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("EcMessage", "warning1", enumBizType.entrustTrade));
                    tbPlanCode.Text = "";
                }
            }
        }

        /// <summary>
        /// 
        /// 切换表格变更当前表格.
        /// 
        /// </summary>
        private void EcTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also bubbles up from the grids and combo boxes inside the tabs.
            // Because this handler reads SelectedIndex rather than the event source, those events
            // only reassign the current tab's value, and any other index leaves curFocusGrid
            // unchanged.
            if (hsTabControl.SelectedIndex == 0)
            {
                _viewModel.curFocusGrid = curGrid.hold;
            }

            if (hsTabControl.SelectedIndex == 1)
            {
                _viewModel.curFocusGrid = curGrid.delivery;
            }
        }
    }
}
