/*
 * Hosts the order-entry control above a tabbed set of result grids, and binds both to one
 * HorizontalTradeViewModel taken from the entry control. The constructor fixes the side (buy or
 * sell) and the button caption, and Loaded reapplies that side after the view model loads user
 * settings. Grid focus events record the active grid on the view model, and tab changes start
 * view-model queries. Double-clicking an order row reads its fields through the query adapter, may
 * ask for confirmation, sends a cancel through the view model and then queries the orders again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Privirio.MeldaLia.Query;
using HSUCF.WPF.Core;
using COM.Model;
using COM.XmlOperate;
using Privirio.MeldaLia.T2;
using HSUCF.WPF.Controls;
using Privirio.MeldaLia.VMBase;
using System.Windows.Threading;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// PgComEntrust.xaml 的交互逻辑
    /// </summary>
    public partial class PgComEntrust : UserControl
    {
        #region 属性

        /// <summary>
        /// 买入梯度图背景
        /// </summary>
        public Brush backgroundBrush = null;

        /// <summary>
        /// 报价与撤单界面对象
        /// </summary>
        private HorizontalTradeViewModel VM = null;

        /// <summary>
        /// Side this page was built for; starts as sell, is overwritten by the constructor argument
        /// and is read again in Loaded.
        /// </summary>
        private string tabType = ConstStr.Sell;

        #endregion

        #region 构造函数

        public PgComEntrust(string entrustBS)
        {
            // Must run first, because ucEntrust and the grids used below only exist once the XAML
            // is loaded.
            this.InitializeComponent();

            this.InitDatagridTitle();

            // The page borrows the view model already set on the entry control, so both share the
            // same state; the cast throws if that DataContext is of another type.
            this.VM = (HorizontalTradeViewModel)this.ucEntrust.DataContext;
            this.DataContext = VM;
            // Only the exact buy or sell constants change the caption; any other value leaves the
            // caption unchanged but is still stored below.
            if (entrustBS == ConstStr.Buy)
            {
                VM.BtnEntrustContent = "买入(F1)";
            }
            else if (entrustBS == ConstStr.Sell)
            {
                VM.BtnEntrustContent = "卖出(F2)";
            }
            tabType = entrustBS;
            VM.EntrustBS = entrustBS;

        }
        #endregion

        #region 界面事件

        #region Title

        /// <summary>
        /// 设置标题
        /// </summary>
        private void InitDatagridTitle()
        {
            // 当前委托
            FormatterHelper.DisplayDatagrid(this.dgOrder.Columns, "当前委托", T2FuncConts.IDQueryOrder);

            //远程当日成交
            FormatterHelper.DisplayDatagrid(this.dgDeal.Columns, "远程当日成交", T2FuncConts.IDQueryDeal);

            //远程客户持仓
            FormatterHelper.DisplayDatagrid(this.dgHold.Columns, "远程客户持仓", 305635);
        }
        #endregion

        #region 页面加载
        private void PgEntrust_Loaded(object sender, RoutedEventArgs e)
        {
            // User settings are loaded first, so the focus button and side set here are the values
            // left after that call.
            VM.iniUserSet();
            // The deal tab's grid binds the deal view model, which only this refresh creates.
            VM.refreshQueryContainDeal();
            if (tabType == ConstStr.Buy)
            {                
                VM.curFocusButton = ButtonType.buy;
                VM.EntrustBS = ConstStr.Buy;
            }
            else if (tabType == ConstStr.Sell)
            {
                VM.curFocusButton = ButtonType.sell;
                VM.EntrustBS = ConstStr.Sell;
            }
        }
        #endregion

        #region 数据表格加载完成1


        #region dgOd绑定
        private void dgOrder_LoadingRow(object sender, DataGridRowEventArgs e)
        {
        }
        #endregion

        #endregion

        #region 数据表格加焦点1


        #region dgDeal获焦点
        private void dgDeal_GotFocus(object sender, RoutedEventArgs e)
        {
            // Each grid writes its own value into curFocusGrid when it gains focus, and the entry
            // area's MouseEnter resets it to None.
            VM.curFocusGrid = curGrid.deal;
        }
        #endregion

        private void dgDeal_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        #region dgHold获焦点
        private void dgHold_GotFocus(object sender, RoutedEventArgs e)
        {
            VM.curFocusGrid = curGrid.hold;
        }
        #endregion

        private void dgHold_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        #region dgOrder获焦点
        private void dgOrder_GotFocus(object sender, RoutedEventArgs e)
        {
            VM.curFocusGrid = curGrid.order;
        }
        #endregion

        private void dgOrder_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        #endregion


        #region 输入框值改变集合

        /// <summary>
        /// 鼠标进入委托区域时清除表格焦点
        /// </summary>
        private void ucEntrust_MouseEnter(object sender, MouseEventArgs e)
        {
            // After this, no grid is marked as the focused one until a grid gains focus again.
            VM.curFocusGrid = curGrid.None;
        }
        #endregion

        #region 选中表格行撤单
        /// <summary>
        /// 选中表格行撤单
        /// </summary>
        private void dgOrder_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            #region 前置条件

            // 获取要撤单的行
            if (dgOrder.SelectedItem == null)
            {
                return;
            }
            // While the stock code is locked on the view model, the double-click is ignored and
            // nothing is sent.
            if (VM.IsLockStockCode == true)
            {
                return;
            }
            #endregion

            DatagridViewModel datagridModel = dgOrder.SelectedItem as DatagridViewModel;
            if (null == datagridModel)
            {
                return;
            }

            #region 撤单申报

            string ecKey = string.Empty;
            string stkcode = string.Empty;
            string stkname = string.Empty;
            try
            {
                // All row fields are read through the adapter of the order query view model. A
                // failed cast or conversion jumps to the catch block, which only logs, so the user
                // sees no message.
                ecKey = Convert.ToString(((Normal)VM.EntrustQueryViewModel).Adapter.GetField("ecKey", datagridModel));
                stkname = Convert.ToString(((Normal)VM.EntrustQueryViewModel).Adapter.GetField("stockName", datagridModel));

                Convert.ToString(((Normal)VM.EntrustQueryViewModel).Adapter.GetField("stkbizname", datagridModel));
                Convert.ToString(((Normal)VM.EntrustQueryViewModel).Adapter.GetField("entrustType", datagridModel));
                Convert.ToDecimal(((Normal)VM.EntrustQueryViewModel).Adapter.GetField("entrustPrice", datagridModel));
                Convert.ToInt32(((Normal)VM.EntrustQueryViewModel).Adapter.GetField("可撤单数量", datagridModel));
                stkcode = Convert.ToString(((Normal)VM.EntrustQueryViewModel).Adapter.GetField("stockCode", datagridModel));

                #region 确认弹出框

                string msg = "您确定要撤销" + stkcode + " " + stkname + "的委托吗？";
                // The confirmation appears only when the revokeMsg setting is on; when it is off,
                // the cancel is sent at once. Choosing Cancel returns before any request or
                // refresh.
                if (XmlGrobal.OrdRansact["Base"]["revokeMsg"])
                {
                    if (HsMessageBox.Show(Application.Current.MainWindow, msg, "温馨提示", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.OK) == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }
                

                #endregion

                string erMsg = string.Empty;
                // The boolean result picks the success or failure message, and on failure the text
                // in erMsg follows the failure prefix. Either way, the order query then runs again
                // so the grid shows the new state.
                if (VM.RevokeOrder(ecKey, Convert.ToString(((Normal)VM.EntrustQueryViewModel).Adapter.GetField("EntrustNo", datagridModel)), ConstStr.Buy, out erMsg))
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "撤销申报成功。", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
                }
                else
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "撤销申报失败:" + erMsg + "。", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
                }
                ((Normal)VM.EntrustQueryViewModel).QueryInfo();
            }
            catch (Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError("撤销申报失败:" + ex.ToString(), null);
            }

            #endregion
        }
        #endregion

        #region Grid切换查询

        /// <summary>
        /// Tab切换时查询
        /// </summary>
        private void tabQuery_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from selectors inside the tabs, such as the grids. Those
            // events are marked handled and dropped, so only real tab switches start queries.
            if (!(e.Source is TabControl))
            {
                e.Handled = true;
                return;
            }
            // The selected tab's Tag decides whether the order query or the deal query runs; the
            // holdings query runs on every tab switch.
            TabItem tabCurrent = (TabItem)((HsTabControl)sender).SelectedItem;
            if (tabCurrent == null)
            {
                return;
            }
            //当日委托查询
            if (tabCurrent.Tag.ToString() == ConstStr.Buy)
            {
                ((Normal)VM.EntrustQueryViewModel).QueryInfo();
            }
                 //当日成交查询
            else if (tabCurrent.Tag.ToString() == ConstStr.Sell)
            {
                ((Normal)VM.DealQueryViewModel).QueryInfo();

            }                        
            //股份查询
            ((Normal)VM.HoldQueryViewMode).QueryInfo();

        }
        #endregion


        #region Tab页面可见性改变
        private void tbOrder_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool temp = this.tbOrder.IsFocused;
        }
        #endregion
        private void PgEntrust_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        #endregion
    }
}
