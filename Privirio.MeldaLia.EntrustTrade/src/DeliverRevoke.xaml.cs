/*
 * Drives the delivery-pairing revoke screen: it sets the button captions from display settings,
 * names the grid columns, and binds the view model returned by DeliverRevokeViewModel.Current() as
 * the DataContext. Each row of ListDeliverRevoke is read by fixed column positions: 0 holds the
 * selection flag, 2 the date, 3 the pairing number, 4 the instid, 5 the offset type, 6 the
 * direction, 8 the client, and 13 the buy or sell side. The four batch revoke handlers share one
 * flow. They copy the chosen rows into parallel lists, confirm the count, and call DeliveryRevoke
 * for each entry in turn, letting the operator stop at any failure. They then show a summary and
 * call Refresh. A double-click revokes the current row on its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using COM.T2;
using COM.XmlOperate;
using System.Collections.Generic;
using COM.Model;
using EControl.Util;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// DeliverRevoke.xaml 的交互逻辑
    /// </summary>
    public partial class DeliverRevoke : UserControl
    {
        #region 全局变量
        /// <summary>
        /// Set once in the constructor and never reassigned, so every handler works on the same row
        /// list that the grid binds to.
        /// </summary>
        private DeliverRevokeViewModel _ViewModel;     //DeliverRevoke的VM
        #endregion

        #region 构造函数
        /// <summary>
        /// DeliverRevoke构造函数
        /// </summary>
        public DeliverRevoke()
        {
            // Must come first, because the buttons and dgDeliverRevoke named in the XAML are only
            // created here.
            InitializeComponent();

            //按钮名称
            SetButtonContent();

            //显示datagride表头名称
            FormatterHelper.DisplayDatagrid(this.dgDeliverRevoke.Columns, COM.Common.ConstDefined.TodayDelivery, T2FunctionID.TodayDeliveryQuery);
            //创建ViewModel
            this._ViewModel = DeliverRevokeViewModel.Current();
            // The grid's ItemsSource binding to ListDeliverRevoke resolves against this object, so
            // the grid and the handlers share one list.
            this.DataContext = this._ViewModel;
        }
        #endregion

        /// <summary>
        /// Fills each toolbar button's caption from the DefaultDisplay section of the display
        /// settings. Only the constructor calls it.
        /// </summary>
        void SetButtonContent()
        {
            btnAll.Content=IniOperate.GetDisplaySetting("DefaultDisplay", "AllChooose");
            btnInverse.Content=IniOperate.GetDisplaySetting("DefaultDisplay", "InverseChoose");
            btnClear.Content = IniOperate.GetDisplaySetting("DefaultDisplay", "ClearChoose");
            btnAllRevoke.Content = IniOperate.GetDisplaySetting("DefaultDisplay", "AllDeliveryRevoke");
            btnRevokeBuy.Content=IniOperate.GetDisplaySetting("DefaultDisplay","BuyDeliveryRevoke");
            btnRevokeSell.Content = IniOperate.GetDisplaySetting("DefaultDisplay", "SellDeliveryRevoke");
            // The single-revoke button takes its caption from the "Delivery" key, unlike the batch
            // buttons, which use keys ending in "Revoke".
            btnRevoke.Content = IniOperate.GetDisplaySetting("DefaultDisplay", "Delivery");
             
        }

        #region 绑定事件
        /// <summary>
        /// The StackPanel and every button attach this handler to PreviewKeyDown. Because the
        /// preview event tunnels, the StackPanel's call runs first. Marking the key handled there
        /// keeps the button's own call from moving focus a second time, so one Return press
        /// advances focus by exactly one element.
        /// </summary>
        private void MoveFocus(object sender, System.Windows.Input.KeyEventArgs e)
        {
            UIElement element = e.OriginalSource as UIElement;
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Marking the key handled stops later handlers from also acting on this Return
                // press.
                e.Handled = true;
                element.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// 全部选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAll_Click(object sender, RoutedEventArgs e)
        {
            // On a null or empty list the button does nothing and shows no message, unlike the
            // revoke handlers.
            if (this._ViewModel.ListDeliverRevoke != null && this._ViewModel.ListDeliverRevoke.Count > 0)
            {
                foreach (DatagridViewModel vm in this._ViewModel.ListDeliverRevoke)
                {
                    // Column 0 is the selection flag that btnRevoke_Click reads, so this marks
                    // every row for the next single revoke.
                    vm.DatagridColFileds[0].Field = true;
                }
            }
        }
        /// <summary>
        /// 反选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInverse_Click(object sender, RoutedEventArgs e)
        {
            if (this._ViewModel.ListDeliverRevoke != null && this._ViewModel.ListDeliverRevoke.Count > 0)
            {
                foreach (DatagridViewModel vm in this._ViewModel.ListDeliverRevoke)
                {
                    // Convert.ToBoolean treats a null flag as false, so a row whose flag was never
                    // set becomes selected.
                    if (Convert.ToBoolean(vm.DatagridColFileds[0].Field))
                    {
                        vm.DatagridColFileds[0].Field = false;
                    }
                    else
                    {
                        vm.DatagridColFileds[0].Field = true;
                    }
                }
            }
        }

        /// <summary>
        /// 清空选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            if (this._ViewModel.ListDeliverRevoke != null && this._ViewModel.ListDeliverRevoke.Count > 0)
            {
                foreach (DatagridViewModel vm in this._ViewModel.ListDeliverRevoke)
                {
                    // Clears the flag on every row, including rows that a buy or sell revoke
                    // marked earlier.
                    vm.DatagridColFileds[0].Field = false;
                }
            }
        }

        /// <summary>
        /// 全部撤配
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAllRevoke_Click(object sender, RoutedEventArgs e)
        {
            // These six lists run in parallel: index i in each list belongs to the same row. The
            // revoke loop depends on this, because it reads all six at the same index.
            List<string> listDate = new List<string>();
            List<string> listInstid = new List<string>();
            List<string> listOffsetType = new List<string>();
            List<string> listClientId = new List<string>();
            List<string> listDirection = new List<string>();  //多空方向
            List<string> listDeliveryID = new List<string>(); //配对编号

            if (this._ViewModel.ListDeliverRevoke != null && this._ViewModel.ListDeliverRevoke.Count > 0)
            {
                foreach (DatagridViewModel vm in this._ViewModel.ListDeliverRevoke)
                {
                    // The values are taken from the grid row as it is now. Later changes to the
                    // rows do not affect the values sent for revoking.
                    listDate.Add(vm.DatagridColFileds[2].ToString());
                    listInstid.Add(vm.DatagridColFileds[4].ToString());
                    listOffsetType.Add(vm.DatagridColFileds[5].ToString());
                    listClientId.Add(vm.DatagridColFileds[8].ToString());
                    listDirection.Add(vm.DatagridColFileds[6].ToString());
                    listDeliveryID.Add(vm.DatagridColFileds[3].ToString());
                    // Marks every row as selected while the batch runs, so the operator can see
                    // which rows are included. Cancel clears the marks again.
                    vm.DatagridColFileds[0].Field = true;
                }
            }
            else
            {
                // With no rows at all there is nothing to confirm, so this returns before the
                // confirmation dialog and before Refresh.
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "NullData"));
                return;
            }

            string msg = string.Empty;
            int successCount = 0;
            int failCount = 0;

            if (listDeliveryID != null && listDeliveryID.Count > 0)
            {
                // The prompt joins the SureRevoke text, "--", the row count and the Warning text.
                // For example, with 4 rows it reads SureRevoke--4Warning. Cancel here sends no
                // revoke requests.
                if (UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "SureRevoke") + "--" + listDeliveryID.Count.ToString()
                                                      + IniOperate.GetDisplaySetting("DefaultDisplay", "Warning"), MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    // Clears the selection on every row, not only the rows this handler marked,
                    // and returns without calling Refresh.
                    if (this._ViewModel.ListDeliverRevoke != null && this._ViewModel.ListDeliverRevoke.Count > 0)
                    {
                        foreach (DatagridViewModel vm in this._ViewModel.ListDeliverRevoke)
                        {
                            vm.DatagridColFileds[0].Field = false;
                        }
                    }
                    return;
                }

                // Requests run one at a time in list order. Revokes that succeed before a later
                // failure are not rolled back.
                for (int i = 0; i < listDeliveryID.Count; i++)
                {
                    string message = string.Empty;
                    // On failure, message must have the form pairing number|reason, because the
                    // code below reads index 0 as the number and index 1 as the reason.
                    if (!this._ViewModel.DeliveryRevoke(listDate[i], listInstid[i], listOffsetType[i], listClientId[i], listDirection[i], listDeliveryID[i], out message))
                    {
                        failCount++;
                        // Each failure shows its pairing number and reason right away. OK
                        // continues with the next row, and Cancel stops the batch.
                        if (UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                                                        + message.Split('|')[0] + "--"
                                                        + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail")
                                                        + "：" + message.Split('|')[1]
                                                        + "\n" + IniOperate.GetDisplaySetting("DefaultDisplay", "ClickContinue")
                                                        , MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                        {
                            // The failure that ends the batch is counted in failCount but is not
                            // added to msg, so it does not appear in the summary.
                            break;
                        }
                        else
                        {
                            // Collects the failed pairing numbers as a comma-terminated list, such
                            // as "A1,B2,".
                            msg += message.Split('|')[0] + ",";
                        }
                    }
                    else
                    {
                        successCount++;
                    }
                }

                // For example, with 3 successes and msg "A1,B2,", the summary is 3 plus
                // RecordSucess, a newline, then DeliverNumber, "A1,B2", "--" and RevokeFail. The
                // Substring call drops the trailing comma.
                if (successCount > 0)
                {
                    string result = successCount.ToString() + IniOperate.GetDisplaySetting("DefaultDisplay", "RecordSucess") + "\n";
                    if (msg != "")
                    {
                        result += IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                         + msg.Substring(0, msg.Length - 1) + "--" + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail");

                    }
                    UIElementHelper.ShowWarning(result);
                }
                else if (failCount > 0 && msg != "")
                {
                    // Shown only when nothing succeeded and at least one failure was continued
                    // past. If the first failure was cancelled, msg is empty and no summary
                    // appears.
                    UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                        + msg.Substring(0, msg.Length - 1) + "--" + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail"));
                }
            }
            else
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "NullData"));
                return;
            }
            // Reloads the rows only after a batch has actually run. The early returns skip this
            // step.
            this._ViewModel.Refresh();
        }

        /// <summary>
        /// 撤销买方配对
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRevokeBuy_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as btnAllRevoke_Click, limited to rows whose side column (13) holds the
            // buy-side text.
            List<string> listDate = new List<string>();
            List<string> listInstid = new List<string>();
            List<string> listOffsetType = new List<string>();
            List<string> listClientId = new List<string>();
            List<string> listDirection = new List<string>();  //多空方向
            List<string> listDeliveryID = new List<string>(); //配对编号

            if (this._ViewModel.ListDeliverRevoke != null && this._ViewModel.ListDeliverRevoke.Count > 0)
            {
                foreach (DatagridViewModel vm in this._ViewModel.ListDeliverRevoke)
                {
                    // A row is included only if its column 13 text exactly matches this string.
                    // Any other text leaves the row out.
                    if (vm.DatagridColFileds[13].ToString() == "买")
                    {
                        listDate.Add(vm.DatagridColFileds[2].ToString());
                        listInstid.Add(vm.DatagridColFileds[4].ToString());
                        listOffsetType.Add(vm.DatagridColFileds[5].ToString());
                        listClientId.Add(vm.DatagridColFileds[8].ToString());
                        listDirection.Add(vm.DatagridColFileds[6].ToString());
                        listDeliveryID.Add(vm.DatagridColFileds[3].ToString());
                        // Only matching buy rows are marked. Selection flags already set on other
                        // rows are left as they are.
                        vm.DatagridColFileds[0].Field = true;
                    }
                }
            }
            else
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "NullData"));
                return;
            }

            string msg = string.Empty;
            int successCount = 0;
            int failCount = 0;

            if (listDeliveryID != null && listDeliveryID.Count > 0)
            {
                // The count in the prompt covers only the buy rows collected above, followed by
                // the Buy display text.
                if (UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "SureRevoke") + "--" + listDeliveryID.Count.ToString()
                                                     + IniOperate.GetDisplaySetting("DefaultDisplay", "Buy"), MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    // Cancelling clears the selection flag on every row in the list, including
                    // rows the operator had selected before.
                    if (this._ViewModel.ListDeliverRevoke != null && this._ViewModel.ListDeliverRevoke.Count > 0)
                    {
                        foreach (DatagridViewModel vm in this._ViewModel.ListDeliverRevoke)
                        {
                            vm.DatagridColFileds[0].Field = false;
                        }
                    }
                    return;
                }

                for (int i = 0; i < listDeliveryID.Count; i++)
                {
                    string message = string.Empty;
                    if (!this._ViewModel.DeliveryRevoke(listDate[i], listInstid[i], listOffsetType[i], listClientId[i], listDirection[i], listDeliveryID[i], out message))
                    {
                        failCount++;
                        if (UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                                                        + message.Split('|')[0] + "--"
                                                        + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail")
                                                        + "：" + message.Split('|')[1]
                                                        + "\n" + IniOperate.GetDisplaySetting("DefaultDisplay", "ClickContinue")
                                                        , MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                        {
                            break;
                        }
                        else
                        {
                            msg += message.Split('|')[0] + ",";
                        }
                    }
                    else
                    {
                        successCount++;
                    }
                }

                if (successCount > 0)
                {
                    string result = successCount.ToString() + IniOperate.GetDisplaySetting("DefaultDisplay", "RecordSucess") + "\n";
                    if (msg != "")
                    {
                        result += IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                         + msg.Substring(0, msg.Length - 1) + "--" + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail");

                    }
                    UIElementHelper.ShowWarning(result);
                }
                else if (failCount > 0 && msg != "")
                {
                    UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                        + msg.Substring(0, msg.Length - 1) + "--" + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail"));
                }
            }
            else
            {
                // Reached when rows exist but none are on the buy side, so the NullData warning is
                // shown and nothing is refreshed.
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "NullData"));
                return;
            }
            // Runs after the summary, so the grid reloads once the buy-side batch is finished.
            this._ViewModel.Refresh();
        }

        /// <summary>
        /// 撤销卖方配对
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRevokeSell_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors btnRevokeBuy_Click, with the sell-side text in column 13 and the Sell
            // caption in the prompt.
            List<string> listDate = new List<string>();
            List<string> listInstid = new List<string>();
            List<string> listOffsetType = new List<string>();
            List<string> listClientId = new List<string>();
            List<string> listDirection = new List<string>();  //多空方向
            List<string> listDeliveryID = new List<string>(); //配对编号

            if (this._ViewModel.ListDeliverRevoke != null && this._ViewModel.ListDeliverRevoke.Count > 0)
            {
                foreach (DatagridViewModel vm in this._ViewModel.ListDeliverRevoke)
                {
                    // Only rows whose column 13 text exactly matches the sell-side string are
                    // collected.
                    if (vm.DatagridColFileds[13].ToString() == "卖")
                    {
                        listDate.Add(vm.DatagridColFileds[2].ToString());
                        listInstid.Add(vm.DatagridColFileds[4].ToString());
                        listOffsetType.Add(vm.DatagridColFileds[5].ToString());
                        listClientId.Add(vm.DatagridColFileds[8].ToString());
                        listDirection.Add(vm.DatagridColFileds[6].ToString());
                        listDeliveryID.Add(vm.DatagridColFileds[3].ToString());
                        // Marks the collected sell rows and leaves the flags on other rows
                        // unchanged.
                        vm.DatagridColFileds[0].Field = true;
                    }
                }
            }
            else
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "NullData"));
                return;
            }

            string msg = string.Empty;
            int successCount = 0;
            int failCount = 0;

            if (listDeliveryID != null && listDeliveryID.Count > 0)
            {
                // The prompt joins SureRevoke, "--", the number of sell rows, and the Sell display
                // text.
                if (UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "SureRevoke") + "--" + listDeliveryID.Count.ToString()
                                                      + IniOperate.GetDisplaySetting("DefaultDisplay", "Sell"), MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    // Cancelling clears every row's flag, not only the sell rows marked above, and
                    // skips Refresh.
                    if (this._ViewModel.ListDeliverRevoke != null && this._ViewModel.ListDeliverRevoke.Count > 0)
                    {
                        foreach (DatagridViewModel vm in this._ViewModel.ListDeliverRevoke)
                        {
                            vm.DatagridColFileds[0].Field = false;
                        }
                    }
                    return;
                }

                for (int i = 0; i < listDeliveryID.Count; i++)
                {
                    string message = string.Empty;
                    if (!this._ViewModel.DeliveryRevoke(listDate[i], listInstid[i], listOffsetType[i], listClientId[i], listDirection[i], listDeliveryID[i], out message))
                    {
                        failCount++;
                        if (UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                                                        + message.Split('|')[0] + "--"
                                                        + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail")
                                                        + "：" + message.Split('|')[1]
                                                        + "\n" + IniOperate.GetDisplaySetting("DefaultDisplay", "ClickContinue")
                                                        , MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                        {
                            break;
                        }
                        else
                        {
                            msg += message.Split('|')[0] + ",";
                        }
                    }
                    else
                    {
                        successCount++;
                    }
                }

                if (successCount > 0)
                {
                    string result = successCount.ToString() + IniOperate.GetDisplaySetting("DefaultDisplay", "RecordSucess") + "\n";
                    if (msg != "")
                    {
                        result += IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                         + msg.Substring(0, msg.Length - 1) + "--" + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail");

                    }
                    UIElementHelper.ShowWarning(result);
                }
                else if (failCount > 0 && msg != "")
                {
                    UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                        + msg.Substring(0, msg.Length - 1) + "--" + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail"));
                }
            }
            else
            {
                // Reached when no row is on the sell side. Nothing is sent and the grid is not
                // refreshed.
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "NullData"));
                return;
            }
            this._ViewModel.Refresh();
        }

        /// <summary>
        /// 配对撤销
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRevoke_Click(object sender, RoutedEventArgs e)
        {
            // Revokes only the rows whose column 0 flag the operator set, whether by clicking or
            // through the select, invert and clear buttons.
            List<string> listDate = new List<string>();
            List<string> listInstid = new List<string>();
            List<string> listOffsetType = new List<string>();
            List<string> listClientId = new List<string>();
            List<string> listDirection = new List<string>();  //多空方向
            List<string> listDeliveryID = new List<string>(); //配对编号

            if (this._ViewModel.ListDeliverRevoke != null && this._ViewModel.ListDeliverRevoke.Count > 0)
            {
                foreach (DatagridViewModel vm in this._ViewModel.ListDeliverRevoke)
                {
                    // Convert.ToBoolean counts a null flag as false, so rows that were never
                    // ticked are skipped.
                    if (Convert.ToBoolean(vm.DatagridColFileds[0].Field))
                    {
                        listDate.Add(vm.DatagridColFileds[2].ToString());
                        listInstid.Add(vm.DatagridColFileds[4].ToString());
                        listOffsetType.Add(vm.DatagridColFileds[5].ToString());
                        listClientId.Add(vm.DatagridColFileds[8].ToString());
                        listDirection.Add(vm.DatagridColFileds[6].ToString());
                        // Unlike the other batch handlers, this one does not change any selection
                        // flag.
                        listDeliveryID.Add(vm.DatagridColFileds[3].ToString());
                    }
                }
            }
            else
            {
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "NullData"));
                return;
            }

            string msg = string.Empty;
            int successCount = 0;
            int failCount = 0;

            if (listDeliveryID != null && listDeliveryID.Count > 0)
            {
                // The prompt joins SureRevoke, "--", the number of selected rows, and the Warning
                // text.
                if (UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "SureRevoke") + "--" + listDeliveryID.Count.ToString()
                                                      + IniOperate.GetDisplaySetting("DefaultDisplay", "Warning"), MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    // Cancel leaves the operator's selection unchanged and does not refresh, so
                    // the same rows can be revoked again right away.
                    return;
                }

                // Each selected row is sent in grid order. A failure lets the operator continue or
                // stop, as in the other batch handlers.
                for (int i = 0; i < listDeliveryID.Count; i++)
                {
                    string message = string.Empty;
                    if (!this._ViewModel.DeliveryRevoke(listDate[i], listInstid[i], listOffsetType[i], listClientId[i], listDirection[i], listDeliveryID[i], out message))
                    {
                        failCount++;
                        if (UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                                                        + message.Split('|')[0] + "--"
                                                        + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail")
                                                        + "：" + message.Split('|')[1]
                                                        + "\n" + IniOperate.GetDisplaySetting("DefaultDisplay", "ClickContinue")
                                                        , MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                        {
                            break;
                        }
                        else
                        {
                            msg += message.Split('|')[0] + ",";
                        }
                    }
                    else
                    {
                        successCount++;
                    }
                }

                // The summary rules match the other batch handlers. Successes are counted, and
                // only the failures that were continued past are listed.
                if (successCount > 0)
                {
                    string result = successCount.ToString() + IniOperate.GetDisplaySetting("DefaultDisplay", "RecordSucess") + "\n";
                    if (msg != "")
                    {
                        result += IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                         + msg.Substring(0, msg.Length - 1) + "--" + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail");

                    }
                    UIElementHelper.ShowWarning(result);
                }
                else if (failCount > 0 && msg != "")
                {
                    UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber")
                        + msg.Substring(0, msg.Length - 1) + "--" + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail"));
                }
            }
            else
            {
                // Reached when rows exist but none is selected, so the NullData warning is shown
                // and no request is sent.
                UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "NullData"));
                return;
            }
            // Reloads the grid after the batch. Rows that were revoked are expected to drop out of
            // the list on the next load.
            this._ViewModel.Refresh();
        }

        /// <summary>
        /// datagrid双击选择/取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgDeliverRevoke_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The handler revokes dgDeliverRevoke.CurrentItem, which is the row that has the
            // grid's current cell, not the set of ticked rows.
            if (dgDeliverRevoke.CurrentItem != null)
            {
                // Reads the same columns as the batch handlers, so the request matches what a
                // batch revoke would send for this row.
                string date = ((DatagridViewModel)dgDeliverRevoke.CurrentItem).DatagridColFileds[2].ToString();
                string instid = ((DatagridViewModel)dgDeliverRevoke.CurrentItem).DatagridColFileds[4].ToString();
                string offsetType = ((DatagridViewModel)dgDeliverRevoke.CurrentItem).DatagridColFileds[5].ToString();
                string clientId = ((DatagridViewModel)dgDeliverRevoke.CurrentItem).DatagridColFileds[8].ToString();
                string direction = ((DatagridViewModel)dgDeliverRevoke.CurrentItem).DatagridColFileds[6].ToString();
                string deliveryID = ((DatagridViewModel)dgDeliverRevoke.CurrentItem).DatagridColFileds[3].ToString();

                string warning = IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber") + deliveryID + "--" + IniOperate.GetDisplaySetting("DefaultDisplay", "SureRevoke");

                // Whether to ask for confirmation comes from the TipEnable/Delivery switch in the
                // XML settings. When it is off, the revoke is sent at once.
                if (XmlGrobal.OrdRansact["TipEnable"]["Delivery"])                //提示开关控制(fromxml)
                {
                    MessageBoxResult result = UIElementHelper.ShowWarning(warning, MessageBoxButton.OKCancel);
                    // None is treated the same as Cancel, so closing the dialog without choosing
                    // also aborts the revoke.
                    if (result == MessageBoxResult.None || result == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }
               

                string message = string.Empty;
                // On success, the message names the pairing number taken from the grid row. On
                // failure, the number comes from the returned message instead.
                if (this._ViewModel.DeliveryRevoke(date, instid, offsetType, clientId, direction, deliveryID, out message))
                {
                    UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber") + deliveryID + "--" + IniOperate.GetDisplaySetting("DefaultDisplay", "CancelSuccess"));
                }
                else
                {
                     // As in the batch handlers, message must contain '|' so that the reason at
                     // index 1 can be shown after the pairing number.
                     UIElementHelper.ShowWarning(IniOperate.GetDisplaySetting("DefaultDisplay", "DeliverNumber") + message.Split('|')[0] + "--"
                                                      + IniOperate.GetDisplaySetting("DefaultDisplay", "RevokeFail")
                                                      + "：" + message.Split('|')[1]);
                }
            }
            // Sits outside the CurrentItem check, so a double-click reloads the list even when no
            // row is current or the confirmation was declined.
            this._ViewModel.Refresh();
        }
        #endregion
    }
}
