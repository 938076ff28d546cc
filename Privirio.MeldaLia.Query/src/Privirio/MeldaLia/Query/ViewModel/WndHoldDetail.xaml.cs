/*
 * Lists open buy and sell positions in two paged grids bound to one EntrustCheckViewModel and
 * force-closes positions through that view model. A double-click closes one row after a Yes/No
 * prompt. The batch button first scans both lists for ticked rows to build a confirmation text.
 * Once confirmed, it calls CheckEntrustRow on each ticked row, counts the successes, refreshes the
 * view model and unticks both select-all boxes. The refresh and pager handlers reload the summary
 * first and then the page of their own side.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Privirio.MeldaLia.Common;
using EControl.Util;
using System;
using COM.Model;
using HSUCF.WPF.Controls;
using COM.XmlOperate;
using EntrustCheck;


namespace Privirio.MeldaLia.Query.ViewModel
{
    public partial class WndHoldDetail : UserControl
    {
        /// <summary>
        /// Serves as the DataContext and supplies both row lists, the Adapter column lookup, and
        /// every load and close call.
        /// </summary>
        private EntrustCheckViewModel _vmHold;
        /// <summary>
        /// Kept as a field between clicks, so btnLevel_Click resets it before counting the ticked
        /// rows of both lists.
        /// </summary>
        private int iSelectRecordCount = 0;
        public WndHoldDetail()
        {
            this.InitializeComponent();
            // Both grids take their columns from the same layout key and number, so buy and sell
            // rows share one column order.
            FormatterHelper.DisplayDatagrid(this.dgBuy.Columns, "HoldDetailBuy", 305643);
            FormatterHelper.DisplayDatagrid(this.dgSell.Columns, "HoldDetailBuy", 305643);
            _vmHold = new EntrustCheckViewModel();
            this.DataContext = _vmHold;
            _vmHold.IsSelectAllBuy = false;
            _vmHold.IsSelectAllSell = false;
            // These are the same defaults that CloseProgressDialog puts back after a batch.
            this.progressBar.Maximum = 100;
            this.progressBar.Minimum = 0;
            this.progressBar.Value = 0;
        }

        #region 平仓合约明细双击事件
        private void dg_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops the double-click from reaching parent elements.
            e.Handled = true;
            DataGrid dg = sender as DataGrid;
            if (dg == null)
            {
                return;
            }

            // A double-click that leaves no row selected, or selects something that is not a
            // DatagridViewModel, does nothing.
            DatagridViewModel item = dg.SelectedItem as DatagridViewModel;
            if (item == null)
            {
                return;
            }

            if (UIElementHelper.ShowWarning("确认合约平仓吗？", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                _vmHold.StartEntrustCheck(item);
            }
        }
        #endregion

        /// <summary>
        /// 批量强平
        /// </summary>
        private void btnLevel_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // Starts again from zero, because the field still holds the count from the previous
            // batch.
            this.iSelectRecordCount = 0;
            List<string> lstmsg = new List<string>();
            foreach (DatagridViewModel dataitem in _vmHold.LstBuyData)
            {
                // The Adapter finds the IsSelect column by name, and a row counts as ticked only
                // if that cell's text is exactly "True".
                if (dataitem!=null&&dataitem.DatagridColFileds[_vmHold.Adapter.IndexOf("IsSelect", false)].ToString() == "True")
                {
                    this.iSelectRecordCount++;
                    string title = dataitem.DatagridColFileds[_vmHold.Adapter.IndexOf("MatchDate", false)] + "-" + dataitem.DatagridColFileds[_vmHold.Adapter.IndexOf("TradeAccNo", false)];
                    // The contract goes through decimal and back to text, so a field of "00601"
                    // shows as "601"; text that is not numeric throws here.
                    string contactinfo = Convert.ToString(Convert.ToDecimal(dataitem.DatagridColFileds[_vmHold.Adapter.IndexOf("ContactName", false)].Field));
                    string buysell = dataitem.DatagridColFileds[_vmHold.Adapter.IndexOf("BuySell", false)].ToString();
                    lstmsg.Add("【交易客户:" + title + ";" + buysell + ";合约:" + contactinfo + "】");
                }

            }
            foreach (DatagridViewModel dataitem in _vmHold.LstSellData)
            {
                // On the sell side the tick is read from column 0 instead of being looked up by
                // name.
                if (dataitem != null && dataitem.DatagridColFileds[0].ToString() == "True")
                {
                    this.iSelectRecordCount++;
                    string title = dataitem.DatagridColFileds[_vmHold.Adapter.IndexOf("MatchDate", false)] + "-" + dataitem.DatagridColFileds[_vmHold.Adapter.IndexOf("TradeAccNo", false)];
                    string buysell= dataitem.DatagridColFileds[_vmHold.Adapter.IndexOf("BuySell", false)].ToString();
                    string contactinfo = Convert.ToString(Convert.ToDecimal(dataitem.DatagridColFileds[_vmHold.Adapter.IndexOf("ContactName", false)].Field));
                    lstmsg.Add("【交易客户:" + title + ";" + buysell + ";合约:" + contactinfo + "】");
                }

            }
            // With no ticked rows the method only warns and never opens the confirmation.
            if (this.iSelectRecordCount<1)
            {
                UIElementHelper.ShowWarning("选中记录为空，请至少选择一条记录！");
                return;
            }

            // With two ticked rows this gives "共选中2条持仓记录，进行强平：" followed by each entry set between
            // blank lines.
            string info = "共选中" + this.iSelectRecordCount+ "条持仓记录，进行强平：\r\n";
            foreach (string msg in lstmsg)
            { info = info + "\r\n" + msg + "\r\n"; }
            var wndConfirm = new ConfirmWnd();
            wndConfirm.txtMsg.Text = info;
            wndConfirm.ShowDialog();
            // Positions are closed only when ConfirmWnd reports IsOK after its modal dialog
            // closes.
            if (wndConfirm.IsOK)
            {
                this.progressBar.Maximum = this.iSelectRecordCount;
                this.progressBar.Value = 0;
                Duration duration = new Duration(TimeSpan.FromSeconds(1));
                // Animates from the current value up to the ticked count over one second, and
                // FillBehavior.Stop releases the value when it ends; Completed then calls
                // CloseProgressDialog.
                DoubleAnimation doubleAnimation = new DoubleAnimation(this.iSelectRecordCount, duration, FillBehavior.Stop);
                doubleAnimation.Completed += new EventHandler(CloseProgressDialog);
                this.progressBar.BeginAnimation(ProgressBar.ValueProperty, doubleAnimation);
                
                string resultmessage = "";
                int iSuccess=0;
                int iFail=0;
                int iIndex = 0;
                foreach (DatagridViewModel dataitem in _vmHold.LstBuyData)
                {
                    
                    if (dataitem.DatagridColFileds[0].ToString() == "True")
                    {
                        // The closure runs row by row on this thread, and resultmessage is
                        // overwritten on each call.
                        if (_vmHold.CheckEntrustRow(dataitem, out resultmessage))
                        {
                            
                            iSuccess++;
                        }
                        else
                        {
                            iFail++;
                        }
                    }
                    // The index counts every row visited, whether or not it is ticked.
                    iIndex++;
                    this.progressBar.Value = iIndex;                  
               }
               foreach (DatagridViewModel dataitem in _vmHold.LstSellData)
               {
                  
                   if (dataitem.DatagridColFileds[0].ToString() == "True")
                   {
                       if (_vmHold.CheckEntrustRow(dataitem, out resultmessage))
                       {
                           iSuccess++;
                       }
                       else
                       {
                           iFail++;
                       }
                   }
                   iIndex++;
                   this.progressBar.Value = iIndex;
               }
               // The summary gives the ticked count and the number that succeeded.
               UIElementHelper.ShowInfo("选中持仓记录" + this.iSelectRecordCount + "条，强平成功" + iSuccess + "条", "批量合约强平", MessageBoxButton.OK, Application.Current.MainWindow);
                   // The lists are reloaded before the boxes are unticked, so the next batch
                   // starts with nothing selected.
                   _vmHold.Refresh();
                    resetCheckBoxForLevelAcc();
            }

        }
        /// <summary>
        /// 关闭进度条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseProgressDialog(object sender, EventArgs e)
        {
            // Returns the bar to its 0–100 range at zero.
            this.progressBar.Maximum = 100;
            this.progressBar.Minimum = 0;
            this.progressBar.Value = 0;
        }
        private void resetCheckBoxForLevelAcc()
        {
            // Unticks both select-all boxes, which are bound to IsSelectAllBuy and
            // IsSelectAllSell.
            this.chkBuy.IsChecked = false;
            this.chksell.IsChecked = false;
        }

        /// <summary>
        /// 获取明细
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The summary is reloaded before the buy page, and the page-change handler below
            // repeats the same pair of calls.
            _vmHold.GetAbrSplitDetailSummery();
            _vmHold.RefreshAbrSplitBuy();
        }

        private void pag_PageIndexChanged(DependencyObject sender, PageIndexChangedEventArgs e)
        {
            _vmHold.GetAbrSplitDetailSummery();
            _vmHold.RefreshAbrSplitBuy();
        }

        private void RefulshSell(object sender, RoutedEventArgs e)
        {
            // Same as the buy side, but only the sell grid is reloaded.
            _vmHold.GetAbrSplitDetailSummery();
            _vmHold.RefreshAbrSplitSell();
        }

        private void pagSell_PageIndexChanged(DependencyObject sender, PageIndexChangedEventArgs e)
        {
            _vmHold.GetAbrSplitDetailSummery();
            _vmHold.RefreshAbrSplitSell();
        }

        private void WndHoldDetail_Loaded(object sender, RoutedEventArgs e)
        {
            // Both sides use twenty rows per page.
            _vmHold.PageSize = 20;
            _vmHold.SellPageSize = 20;
            try
            {
                // Picks the second entry of the first combo box found inside each pager; the empty
                // catch lets loading go on when no box is found.
                ComHelper.GetChildObjects<HsComboBox>(pagBuy)[0].SelectedIndex = 1;
                ComHelper.GetChildObjects<HsComboBox>(pagSell)[0].SelectedIndex = 1;
            }
            catch
            {

            }
        }

    }
}
