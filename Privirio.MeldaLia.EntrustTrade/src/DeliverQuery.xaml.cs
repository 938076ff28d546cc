/*
 * Runs the historical delivery query screen. The constructor labels the inputs from display
 * settings, sets up the result grid's columns for the history-delivery function, and binds the
 * view model from DeliverQueryViewModel.Current() as the DataContext. Enter moves focus to the
 * next control. Keys in the goods-code box can open a virtual keyboard whose callback fills in the
 * product code. Query checks the date range and passes the goods code and a mapped status key to
 * the view model; clear empties the goods code and refreshes the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privirio.MeldaLia.T2;
using COM.T2;
using EControl.Util;
using COM.XmlOperate;
using PRIVIRIO.Controls.ContrlOperate;
using DB.Database;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// DeliverQuery.xaml 的交互逻辑
    /// </summary>
    public partial class DeliverQuery : UserControl
    {
        private DeliverQueryViewModel m_viewModel = null;
        public DeliverQuery()
        {
            this.InitializeComponent();
            InitUIDisplay();
            FormatterHelper.DisplayDatagrid(dgHisDeliver.Columns, FunctionIds.FunctionIdHeader.HisDeliveryQuery, T2FunctionID.HisDeliveryQuery);
            m_viewModel = DeliverQueryViewModel.Current();
            this.DataContext = m_viewModel;
        }

        private void InitUIDisplay()
        {
            // Every label and button caption is read from the goods-code section of the trade
            // display settings, looked up by key name.
            this.tbGoodsCode.LabelContent = IniOperate.GetDisplaySetting(SessionIni.SecGoodsCode, "GoodsCode", enumBizType.Trade);
            this.dtpBegin.LabelContent = IniOperate.GetDisplaySetting(SessionIni.SecGoodsCode, "Begin", enumBizType.Trade);
            this.dtpEnd.LabelContent = IniOperate.GetDisplaySetting(SessionIni.SecGoodsCode, "End", enumBizType.Trade);
            this.cmbDeliverStatus.LabelContent = IniOperate.GetDisplaySetting(SessionIni.SecGoodsCode, "DeliverStatus", enumBizType.Trade);
            this.btnQuery.Content = IniOperate.GetDisplaySetting(SessionIni.SecGoodsCode, "IsQuery", enumBizType.Trade);
            this.btnClear.Content = IniOperate.GetDisplaySetting(SessionIni.SecGoodsCode, "IsClear", enumBizType.Trade);

        }

        /// <summary>
        /// Used by the input row and by each control. Enter is marked handled and focus moves to
        /// the next element, so Enter behaves like Tab.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            UIElement uiElement = e.OriginalSource as UIElement;
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                uiElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        private void tbGoodsCode_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            UIElement uiElement = e.OriginalSource as UIElement;
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                uiElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            //虚拟键盘是否配置
            if (Convert.ToBoolean(XmlGrobal.OrdRansact["SecVirtualKeyboardSetting"]["VikrmSymble"]))
            {
                // Anchors the keyboard at the box's horizontal centre and bottom edge; for
                // example, a 120 by 24 box gives (60, 24).
                Point p = new Point(tbGoodsCode.Width / 2, tbGoodsCode.Height);
                TradeOperate.ShowKeyboardWizard(tbGoodsCode, e.Key, OnVkwiardInput, p,1);
            }
        }
        /// <summary>
        /// 虚拟键盘回调
        /// </summary>
        /// <param name="isOk"></param>
        private void OnVkwiardInput(bool isOk)
        {
            if (isOk)
            {
                // On confirm, the code is read from Database.QuoteStock rather than from the
                // callback's arguments.
                tbGoodsCode.Text = Database.QuoteStock.ProdCode;
            }
        }
        //清空输入
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            tbGoodsCode.Text = "";
            // Only the goods code is cleared in this method; the dates and the status box are not
            // touched here.
            m_viewModel.Refresh();
        }
        //查询
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // Convert.ToDateTime turns null into DateTime.MinValue, so an empty date never fails
            // this check. Equal dates pass; a begin of day 10 against an end of day 9 compares as
            // positive, shows the warning and skips the query.
            if (DateTime.Compare(Convert.ToDateTime(dtpBegin.Value), Convert.ToDateTime(dtpEnd.Value)) > 0)
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting(SessionIni.SecGoodsCode, "CompareTim", enumBizType.Trade));
                return;
            }
            else
            {
                // An empty status still goes through the mapping, using the key stored for empty
                // display text.
                if (cmbDeliverStatus.Text != "")
                {
                    m_viewModel.DeliveryQuery(tbGoodsCode.Text, TradeKeyValues.GetDictionKey("DeliverStatus", cmbDeliverStatus.Text));
                }
                else
                {
                    m_viewModel.DeliveryQuery(tbGoodsCode.Text, TradeKeyValues.GetDictionKey("DeliverStatus", ""));
                }
            }
        }

    }
}
