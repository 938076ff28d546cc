/*
 * Lets the trader cancel open orders from a grid bound to a RevokeViewModel, whose ListRevoke rows
 * are read and written only through the view model's Adapter by field constant. The selection
 * buttons change the Checked field of every row. The batch handlers copy the seat number, contract
 * number and bourse code of the chosen rows into three parallel lists, may ask for confirmation,
 * clear all checks, and then call RevokeOrder once per order. A failed order pauses the batch with
 * an OK/Cancel prompt, and a summary of successes and failed orders follows. Completed paths end
 * with Refresh on the view model, early returns skip it, and all displayed text comes from the
 * "HsIni" display settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using Privirio.MeldaLia.EntrustTrade;
using COM.T2;
using COM.Model;
using COM.XmlOperate;
using EControl.Util;
using Privirio.MeldaLia.Query;

namespace Privirio.MeldaLia.EntrustTrade
{
    public partial class Revoke : UserControl
    {
        #region 变量定义
        /// <summary>
        /// 绑定对象ViewModel
        /// </summary>
        private RevokeViewModel m_VM;
        #endregion

        #region 构造函数
        /// <summary>
        /// InitializeComponent must run first because it creates the named controls that
        /// SetButtonContent and DisplayDatagrid use. The DataContext is set last, so the grid's
        /// ItemsSource binding to ListRevoke resolves against the view model returned by
        /// RevokeViewModel.Current().
        /// </summary>
        public Revoke()
        {
            InitializeComponent();
            SetButtonContent();
            // The markup turns AutoGenerateColumns off, so the grid shows only the columns that
            // DisplayDatagrid adds here from XmlConstant.T2DatagridColConfig_Revoke and
            // T2FunctionID.QueryRevoke.
            this.dgRevoke.Columns.DisplayDatagrid(XmlConstant.T2DatagridColConfig_Revoke, T2FunctionID.QueryRevoke);
            m_VM = RevokeViewModel.Current();
            this.DataContext = m_VM;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 设置按键
        /// </summary>
        private void SetButtonContent()
        {
            // Each caption is read from the "HsIni" display settings under a RevokeBtnName key, so
            // the labels follow the settings and not the markup.
            btnAll.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", RevokeBtnName.SELECTALL);
            btnInverse.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", RevokeBtnName.SELECTREVERSE);
            btnClear.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", RevokeBtnName.CLEARSELECTION);
            btnAllRevoke.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", RevokeBtnName.BATCHREVOKE);
            btnRevokeBuy.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", RevokeBtnName.BATCHREVOKEBUY);
            btnRevokeSell.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", RevokeBtnName.BATCHREVOKYSELL);
            btnRevoke.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "HsIni");
        }

        /// <summary>
        /// 回车移动焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StackPanel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This handler is attached both to the panel and to every button. PreviewKeyDown
            // tunnels from the panel down to the button, so the panel's call runs first, and
            // marking Enter handled keeps the button-level handlers from moving focus a second
            // time.
            UIElement b = e.OriginalSource as UIElement;
            // Only Return is handled; every other key passes through untouched.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                // Focus moves to the next element in tab order, counted from the element that
                // received the key, so Enter steps along the row of buttons.
                b.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAll_Click(object sender, RoutedEventArgs e)
        {
            // A null or empty list does nothing. Otherwise every row's Checked field becomes true,
            // whatever it held before, and no request is sent.
            if (m_VM.ListRevoke != null && m_VM.ListRevoke.Count > 0)
            {
                foreach (DatagridViewModel item in m_VM.ListRevoke)
                {
                    // The adapter gives the position of the Checked field within a row's
                    // DatagridColFileds; every handler here reads and sets a row's check by
                    // writing Field at that position.
                    int i = m_VM.Adapter.IndexOf(CommonConstant.Checked, false);
                    item.DatagridColFileds[i].Field = true;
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
            // The same null and empty guard applies here as in the other selection handlers.
            if (m_VM.ListRevoke != null && m_VM.ListRevoke.Count > 0)
            {
                foreach (DatagridViewModel item in m_VM.ListRevoke)
                {
                    // Each row's current Checked value, read through Convert.ToBoolean, decides
                    // its new one: two rows holding true and false end up false and true.
                    if (Convert.ToBoolean(m_VM.Adapter.GetField(CommonConstant.Checked, item)))
                    {
                        int i = m_VM.Adapter.IndexOf(CommonConstant.Checked, false);
                        item.DatagridColFileds[i].Field = false;
                    }
                    else
                    {
                        int i = m_VM.Adapter.IndexOf(CommonConstant.Checked, false);
                        item.DatagridColFileds[i].Field = true;
                    }
                }
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clears the check on every row and sends no request; a null or empty list is left
            // alone.
            if (m_VM.ListRevoke != null && m_VM.ListRevoke.Count > 0)
            {
                foreach (DatagridViewModel item in m_VM.ListRevoke)
                {
                    int i = m_VM.Adapter.IndexOf(CommonConstant.Checked, false);
                    item.DatagridColFileds[i].Field = false;
                }
            }
        }

        /// <summary>
        /// 批量撤单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAllRevoke_Click(object sender, RoutedEventArgs e)
        {
            // The three lists are filled in step, so the same index in each belongs to one row.
            // The revoke loop below depends on this to pass a matching seat number, contract
            // number and bourse code.
            List<string> orderNo = new List<string>();
            List<string> ordRef = new List<string>();
            List<string> exCode = new List<string>();

            // Every row is taken here, checked or not, and its check is set to true while it is
            // collected, so the grid marks the rows about to be revoked.
            if (m_VM.ListRevoke != null && m_VM.ListRevoke.Count > 0)
            {
                foreach (DatagridViewModel item in m_VM.ListRevoke)
                {
                    orderNo.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.SeatNo, item)));
                    ordRef.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.ContractNo, item)));
                    exCode.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.BourseCode, item)));
                    int i = m_VM.Adapter.IndexOf(CommonConstant.Checked, false);
                    item.DatagridColFileds[i].Field = true;
                }
            }
            else
            {
                // A null or empty list shows the SelectRevokeOrder warning and returns before any
                // request or refresh.
                COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SelectRevokeOrder").ShowWarning();
                return;
            }

            // suc and fail count the outcomes. failMsg collects the first part of each
            // acknowledged failure message, each followed by a comma, for the summary.
            string failMsg = string.Empty;
            int suc = 0;
            int fail = 0;

            if (ordRef != null && ordRef.Count > 0)
            {
                // The prompt is the Prepare_Revoke text, a space, the order count and the
                // TiaoJiLuMa text; with three rows the count part reads " 3".
                string strQuery = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "Prepare_Revoke") + " " + ordRef.Count.ToString() + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "TiaoJiLuMa");
                // The prompt appears only when the VALUE of the TRADERCONFIRMREVOKE setting is
                // true. A None or Cancel answer returns at once: nothing is sent and the rows stay
                // checked as set above.
                if (COM.XmlOperate.XmlGrobal.OrdRansact["TRADERCONFIRMREVOKE"]["VALUE"] == true)
                {
                    MessageBoxResult res = strQuery.ShowWarning(System.Windows.MessageBoxButton.OKCancel);
                    if (res == MessageBoxResult.None || res == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }

                // Once the batch goes ahead, every row's check is cleared before the first
                // request. The orders to send are already held in the three lists, so this does
                // not change which orders are revoked.
                if (m_VM.ListRevoke != null && m_VM.ListRevoke.Count > 0)
                {
                    foreach (DatagridViewModel item in m_VM.ListRevoke)
                    {
                        int i = m_VM.Adapter.IndexOf(CommonConstant.Checked, false);
                        item.DatagridColFileds[i].Field = false;
                    }
                }

                // Orders are revoked one at a time in list order. RevokeOrder returns false on
                // failure and fills msg, which is split on '|': the first part is shown where the
                // double-click handler shows a contract number, and the second part is shown after
                // a colon.
                for (int num = 0; num < ordRef.Count; num++)
                {
                    string msg = string.Empty;
                    if (!m_VM.RevokeOrder(orderNo[num], ordRef[num], exCode[num], out msg))
                    {
                        fail++;
                        // Each failure stops the batch with an OK/Cancel prompt built from both
                        // parts of msg and the FailedToRevoke and FailedToRevokeBatches texts, so
                        // the trader decides whether the remaining orders are still sent.
                        MessageBoxResult res = (COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + msg.Split('|')[0] + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke") + ":" + msg.Split('|')[1] + "\r\n" + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevokeBatches")).ShowWarning(System.Windows.MessageBoxButton.OKCancel);
                        // None or Cancel ends the loop, so the remaining orders are not sent. This
                        // failure is counted in fail but is not added to failMsg.
                        if (res == MessageBoxResult.None || res == MessageBoxResult.Cancel)
                        {
                            break;
                        }
                        // OK records the first part of msg and carries on; with failures r2 and
                        // r4, failMsg becomes "r2,r4,".
                        failMsg = failMsg + msg.Split('|')[0] + ",";
                        continue;
                    }
                    suc++;
                }

                // At least one success gives a summary. With no success, a non-empty failMsg is
                // reported on its own. If the only failure was cancelled, fail is 1 but failMsg is
                // empty, so no summary appears. The view model is refreshed afterwards in every
                // case.
                if (suc > 0)
                {
                    // For five orders where r2 and r4 failed and were acknowledged, the text is
                    // "3", the PCWithdrawalSucceeds text and a line break, then the SnFreeTimeline
                    // text, "r2,r4", a space and the FailedToRevoke text. Substring removes the
                    // trailing comma.
                    string s = suc.ToString() + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "PCWithdrawalSucceeds") + "\r\n";
                    if (failMsg != "")
                    {
                        s = s + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + failMsg.Substring(0, failMsg.Length - 1) + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke");
                    }
                    s.ShowWarning();
                }
                else if (fail > 0 && failMsg != "")
                {
                    (COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + failMsg.Substring(0, failMsg.Length - 1) + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke")).ShowWarning();
                }
            }
            else
            {
                COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SelectRevokeOrder").ShowWarning();
                return;
            }
            //Refresh
            m_VM.Refresh();
        }

        /// <summary>
        /// 批量撤买
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRevokeBuy_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same flow as btnAllRevoke_Click, except that only rows whose Direction
            // equals CommonConstant.Buy are collected and checked, and the prompt ends with the
            // TiaoMaiRuLu text.
            List<string> orderNo = new List<string>();
            List<string> ordRef = new List<string>();
            List<string> exCode = new List<string>();

            if (m_VM.ListRevoke != null && m_VM.ListRevoke.Count > 0)
            {
                foreach (DatagridViewModel item in m_VM.ListRevoke)
                {
                    // Direction is compared as a string with CommonConstant.Buy. Rows with any
                    // other direction are neither collected nor checked.
                    if (Convert.ToString(m_VM.Adapter.GetField(CommonConstant.Direction, item)) == CommonConstant.Buy)
                    {
                        orderNo.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.SeatNo, item)));
                        ordRef.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.ContractNo, item)));
                        exCode.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.BourseCode, item)));
                        int i = m_VM.Adapter.IndexOf(CommonConstant.Checked, false);
                        item.DatagridColFileds[i].Field = true;
                    }
                }
            }
            else
            {
                // Only a null or empty list returns here. A list with rows but no buy rows reaches
                // the warning further down instead.
                COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SelectRevokeOrder").ShowWarning();
                return;
            }

            string failMsg = string.Empty;
            int suc = 0;
            int fail = 0;

            if (ordRef != null && ordRef.Count > 0)
            {
                // The count is the number of buy rows collected; two buys among five rows give "
                // 2".
                string strQuery = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "Prepare_Revoke") + " " + ordRef.Count.ToString() + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "TiaoMaiRuLu");
                if (COM.XmlOperate.XmlGrobal.OrdRansact["TRADERCONFIRMREVOKE"]["VALUE"] == true)
                {
                    MessageBoxResult res = strQuery.ShowWarning(System.Windows.MessageBoxButton.OKCancel);
                    if (res == MessageBoxResult.None || res == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }

                // This clears every row, including rows of the other direction that the trader may
                // have checked earlier, not only the buy rows just checked.
                if (m_VM.ListRevoke != null && m_VM.ListRevoke.Count > 0)
                {
                    foreach (DatagridViewModel item in m_VM.ListRevoke)
                    {
                        int i = m_VM.Adapter.IndexOf(CommonConstant.Checked, false);
                        item.DatagridColFileds[i].Field = false;
                    }
                }

                // Failures are handled exactly as in btnAllRevoke_Click: OK continues and records
                // the order, while None or Cancel stops the batch.
                for (int num = 0; num < ordRef.Count; num++)
                {
                    string msg = string.Empty;
                    if (!m_VM.RevokeOrder(orderNo[num], ordRef[num], exCode[num], out msg))
                    {
                        fail++;
                        MessageBoxResult res = (COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + msg.Split('|')[0] + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke") + ":" + msg.Split('|')[1] + "\r\n" + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevokeBatches")).ShowWarning(System.Windows.MessageBoxButton.OKCancel);
                        if (res == MessageBoxResult.None || res == MessageBoxResult.Cancel)
                        {
                            break;
                        }
                        failMsg = failMsg + msg.Split('|')[0] + ",";
                        continue;
                    }
                    suc++;
                }

                // The summary logic is the same as in the other batch handlers: successes come
                // first, then acknowledged failures, with the trailing comma removed.
                if (suc > 0)
                {
                    string s = suc.ToString() + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "PCWithdrawalSucceeds") + "\r\n";
                    if (failMsg != "")
                    {
                        s = s + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + failMsg.Substring(0, failMsg.Length - 1) + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke");
                    }
                    s.ShowWarning();
                }
                else if (fail > 0 && failMsg != "")
                {
                    (COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + failMsg.Substring(0, failMsg.Length - 1) + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke")).ShowWarning();
                }
            }
            else
            {
                // Reached when the list has rows but none is a buy. The warning is shown and the
                // method returns without refreshing.
                COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SelectRevokeOrder").ShowWarning();
                return;
            }
            //Refresh
            m_VM.Refresh();
        }

        /// <summary>
        /// 批量撤卖
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRevokeSell_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors btnRevokeBuy_Click for rows whose Direction equals CommonConstant.Sell, with
            // the prompt ending in the TiaoMaiChu text.
            List<string> orderNo = new List<string>();
            List<string> ordRef = new List<string>();
            List<string> exCode = new List<string>();

            if (m_VM.ListRevoke != null && m_VM.ListRevoke.Count > 0)
            {
                foreach (DatagridViewModel item in m_VM.ListRevoke)
                {
                    // Rows that are not sells are skipped and keep whatever check they already
                    // had.
                    if (Convert.ToString(m_VM.Adapter.GetField(CommonConstant.Direction, item)) == CommonConstant.Sell)
                    {
                        orderNo.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.SeatNo, item)));
                        ordRef.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.ContractNo, item)));
                        exCode.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.BourseCode, item)));
                        int i = m_VM.Adapter.IndexOf(CommonConstant.Checked, false);
                        item.DatagridColFileds[i].Field = true;
                    }
                }
            }
            else
            {
                COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SelectRevokeOrder").ShowWarning();
                return;
            }

            string failMsg = string.Empty;
            int suc = 0;
            int fail = 0;

            if (ordRef != null && ordRef.Count > 0)
            {
                // The count is the number of sell rows collected, not the size of the whole list.
                string strQuery = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "Prepare_Revoke") + " " + ordRef.Count.ToString() + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "TiaoMaiChu");
                if (COM.XmlOperate.XmlGrobal.OrdRansact["TRADERCONFIRMREVOKE"]["VALUE"] == true)
                {
                    MessageBoxResult res = strQuery.ShowWarning(System.Windows.MessageBoxButton.OKCancel);
                    if (res == MessageBoxResult.None || res == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }

                // Buy rows lose their checks here too, since the loop clears every row.
                if (m_VM.ListRevoke != null && m_VM.ListRevoke.Count > 0)
                {
                    foreach (DatagridViewModel item in m_VM.ListRevoke)
                    {
                        int i = m_VM.Adapter.IndexOf(CommonConstant.Checked, false);
                        item.DatagridColFileds[i].Field = false;
                    }
                }

                // This is the same per-order loop as in the other batch handlers, so a cancelled
                // failure prompt leaves the later sell orders unsent.
                for (int num = 0; num < ordRef.Count; num++)
                {
                    string msg = string.Empty;
                    if (!m_VM.RevokeOrder(orderNo[num], ordRef[num], exCode[num], out msg))
                    {
                        fail++;
                        MessageBoxResult res = (COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + msg.Split('|')[0] + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke") + ":" + msg.Split('|')[1] + "\r\n" + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevokeBatches")).ShowWarning(System.Windows.MessageBoxButton.OKCancel);
                        if (res == MessageBoxResult.None || res == MessageBoxResult.Cancel)
                        {
                            break;
                        }
                        failMsg = failMsg + msg.Split('|')[0] + ",";
                        continue;
                    }
                    suc++;
                }

                if (suc > 0)
                {
                    string s = suc.ToString() + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "PCWithdrawalSucceeds") + "\r\n";
                    if (failMsg != "")
                    {
                        s = s + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + failMsg.Substring(0, failMsg.Length - 1) + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke");
                    }
                    s.ShowWarning();

                }
                else if (fail > 0 && failMsg != "")
                {
                    (COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + failMsg.Substring(0, failMsg.Length - 1) + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke")).ShowWarning();
                }
            }
            else
            {
                // The list has rows but no sells; the method warns and returns without refreshing.
                COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SelectRevokeOrder").ShowWarning();
                return;
            }
            //Refresh
            m_VM.Refresh();
        }

        /// <summary>
        /// 撤销选中委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRevoke_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other batch handlers, this one collects only rows whose Checked field is
            // already true, and it leaves their checks unchanged while collecting.
            List<string> orderNo = new List<string>();
            List<string> ordRef = new List<string>();
            List<string> exCode = new List<string>();

            if (m_VM.ListRevoke != null && m_VM.ListRevoke.Count > 0)
            {
                foreach (DatagridViewModel item in m_VM.ListRevoke)
                {
                    // The trader's own checks decide which orders are sent.
                    if (Convert.ToBoolean(m_VM.Adapter.GetField(CommonConstant.Checked, item)))
                    {
                        orderNo.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.SeatNo, item)));
                        ordRef.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.ContractNo, item)));
                        exCode.Add(Convert.ToString(m_VM.Adapter.GetField(CommonConstant.BourseCode, item)));
                    }
                }
            }
            else
            {
                COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SelectRevokeOrder").ShowWarning();
                return;
            }

            string failMsg = string.Empty;
            int suc = 0;
            int fail = 0;

            // The count in the prompt is the number of checked rows, and the prompt uses the same
            // TiaoJiLuMa ending as btnAllRevoke_Click.
            if (ordRef != null && ordRef.Count > 0)
            {
                string strQuery = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "Prepare_Revoke") + " " + ordRef.Count.ToString() + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "TiaoJiLuMa");
                if (COM.XmlOperate.XmlGrobal.OrdRansact["TRADERCONFIRMREVOKE"]["VALUE"] == true)
                {
                    MessageBoxResult res = strQuery.ShowWarning(System.Windows.MessageBoxButton.OKCancel);
                    if (res == MessageBoxResult.None || res == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }

                // All checks are cleared only after confirmation. A declined prompt returns above
                // and leaves the trader's selection as it was.
                if (m_VM.ListRevoke != null && m_VM.ListRevoke.Count > 0)
                {
                    foreach (DatagridViewModel item in m_VM.ListRevoke)
                    {
                        int i = m_VM.Adapter.IndexOf(CommonConstant.Checked, false);
                        item.DatagridColFileds[i].Field = false;
                    }
                }

                // The same per-order loop, failure prompt and summary as in the other batch
                // handlers follow.
                for (int num = 0; num < ordRef.Count; num++)
                {
                    string msg = string.Empty;
                    if (!m_VM.RevokeOrder(orderNo[num], ordRef[num], exCode[num], out msg))
                    {
                        fail++;
                        MessageBoxResult res = (COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + msg.Split('|')[0] + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke") + ":" + msg.Split('|')[1] + "\r\n" + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevokeBatches")).ShowWarning(System.Windows.MessageBoxButton.OKCancel);
                        if (res == MessageBoxResult.None || res == MessageBoxResult.Cancel)
                        {
                            break;
                        }
                        failMsg = failMsg + msg.Split('|')[0] + ",";
                        continue;
                    }
                    suc++;
                }

                if (suc > 0)
                {
                    string s = suc.ToString() + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "PCWithdrawalSucceeds") + "\r\n";
                    if (failMsg != "")
                    {
                        s = s + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + failMsg.Substring(0, failMsg.Length - 1) + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke");
                    }
                    s.ShowWarning();
                }
                else if (fail > 0 && failMsg != "")
                {
                    (COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + failMsg.Substring(0, failMsg.Length - 1) + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke")).ShowWarning();
                }
            }
            else
            {
                // The list has rows but none is checked, so the warning asks for a selection and
                // no refresh follows.
                COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SelectRevokeOrder").ShowWarning();
                return;
            }
            //Refresh
            m_VM.Refresh();
        }

        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgRevoke_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The row acted on is the grid's CurrentItem, the item holding the current cell, and
            // not a row looked up from the mouse position. It is cast to DatagridViewModel for the
            // adapter.
            object selected = this.dgRevoke.CurrentItem;
            if (selected != null)
            {
                // BourseNumber is used only in the confirmation text. The request itself passes
                // the seat number, contract number and bourse code, in the same order the batch
                // handlers use.
                string code = Convert.ToString(m_VM.Adapter.GetField(CommonConstant.BourseNumber, (DatagridViewModel)selected));
                string OrderNo = Convert.ToString(m_VM.Adapter.GetField(CommonConstant.SeatNo, (DatagridViewModel)selected));
                string ContractNo = Convert.ToString(m_VM.Adapter.GetField(CommonConstant.ContractNo, (DatagridViewModel)selected));
                string Exchange = Convert.ToString(m_VM.Adapter.GetField(CommonConstant.BourseCode, (DatagridViewModel)selected));
                // The prompt is the CSBH text, the BourseNumber value, a space, the SnFreeTimeline
                // text, the contract number, a space and the TiaoYeZhuangTai text.
                string strQuery = COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "CSBH") + code + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + ContractNo + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "TiaoYeZhuangTai");
                // The same TRADERCONFIRMREVOKE setting decides whether to ask. Declining returns
                // before the refresh.
                if (COM.XmlOperate.XmlGrobal.OrdRansact["TRADERCONFIRMREVOKE"]["VALUE"] == true)
                {
                    MessageBoxResult res = strQuery.ShowWarning(System.Windows.MessageBoxButton.OKCancel);
                    if (res == MessageBoxResult.None || res == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }
                string msg = string.Empty;
                // On success, the contract number is reported with the RevokeSucceeded text. On
                // failure, the first part of msg is shown, then the FailedToRevoke text and, after
                // a colon, the second part.
                if (m_VM.RevokeOrder(OrderNo, ContractNo, Exchange, out msg))
                {
                    (COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + ContractNo + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "RevokeSucceeded")).ShowWarning();
                }
                else
                {
                    (COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "SnFreeTimeline") + msg.Split('|')[0] + " " + COM.XmlOperate.IniOperate.GetDisplaySetting("HsIni", "FailedToRevoke") + ":" + msg.Split('|')[1]).ShowWarning();
                }
            }
            // Refresh runs after success or failure, and also when no row was current, but not
            // after a declined confirmation.
            m_VM.Refresh();
        }
        #endregion
    }
}
