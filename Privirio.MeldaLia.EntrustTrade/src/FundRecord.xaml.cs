/*
 * Runs the transfer history page. The constructor sets captions and grid columns and binds the
 * shared record view model. Query rejects a start date later than the end date. It then maps the
 * chosen transaction type's display text to its dictionary key and asks the view model to search
 * with that key and the view model's own market ID.
 */
namespace Privirio.MeldaLia.EntrustTrade
{
    using EControl.Util;
    using HSUCF.WPF;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// FundRecord.xaml 的交互逻辑
    /// </summary>
    public partial class FundRecord : UserControl
    {
        #region 私有变量

        /// <summary>
        /// 资金记录视图模型
        /// </summary>
        private FundRecordViewModel viewModel;

        #endregion 私有变量

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public FundRecord()
        {
            InitializeComponent();
            InitTrans();
            // Builds the flow grid's columns from the layout key and the bank flow query function
            // ID, after InitializeComponent has created the grid.
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(this.dgTransFlow.Columns, "EntrustTrade.FundRecord.dgTransFlow", COM.T2.T2FunctionID.BankFlowQuery);
            viewModel = FundRecordViewModel.Current();
            this.DataContext = viewModel;
        }

        #endregion 构造函数

        #region 私有方法

        /// <summary>
        /// Captions are read from the "EntrustTrade.FundOut" settings section, the same section the
        /// transfer-out page uses.
        /// </summary>
        private void InitTrans()
        {
            this.dtpStart.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "StartTime", COM.XmlOperate.enumBizType.Base);
            this.dtpEnd.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "EndTime", COM.XmlOperate.enumBizType.Base);
            this.cmbTransType.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "TransType", COM.XmlOperate.enumBizType.Base);
            this.btnQuery.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "Query", COM.XmlOperate.enumBizType.Base);
            this.btnClear.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "Clear", COM.XmlOperate.enumBizType.Base);
        }

        /// <summary>
        /// Enter moves focus to the next control instead of acting on the current one. Because the
        /// panel receives this tunnelling event before its children and marks it handled, each
        /// press moves focus once.
        /// </summary>
        private void Control_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var control = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                control.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// btnClear_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing resets the page through the view model's Refresh rather than touching the
            // controls directly.
            viewModel.Refresh();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // 检查输入的时间开始、结束时间合法性
            if (System.DateTime.Compare(Convert.ToDateTime(dtpStart.Value), Convert.ToDateTime(dtpEnd.Value)) > 0)
            {
                // Start and end may be the same day, since only a positive comparison is rejected.
                // A start one day after the end shows the warning.
                UIElementHelper.ShowWarning(COM.XmlOperate.IniOperate.GetDisplaySetting("EntrustTrade.FundOut", "DatetimeWrong", COM.XmlOperate.enumBizType.Base));
                return;
            }

            string transType = "";
            if (this.cmbTransType.Text != "")
            {
                // An empty type leaves transType empty. Otherwise the display text is translated
                // to its key in the "EntrustTrade.F63002ResultTransType" dictionary.
                transType = COM.XmlOperate.TradeKeyValues.GetDictionKey("EntrustTrade.F63002ResultTransType", this.cmbTransType.Text);
            }

            this.viewModel.FundRecord(this.viewModel.MarketId, transType);
        }

        #endregion 私有方法
    }
}
