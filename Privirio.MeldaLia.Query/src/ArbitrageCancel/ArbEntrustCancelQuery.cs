/*
 * Screen that cancels ticked arbitrage orders. Its one extra button first checks that at least one
 * buy or sell row is ticked and may ask for confirmation, then cancels the ticked orders one by
 * one on a background task. Every cancel goes through T2Service.CancelArbEntrust with a single
 * reused GetFieldAdapter, and after a failure the user is asked on the UI thread whether to go on.
 * At the end it reports the outcome of the last call, refreshes the lists and clears the busy
 * indicator. SetData records a value that GetcolorByData shows in blue until the next buy callback
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.Query;
using COM.XmlOperate;
using EControl.Util;
using System.Windows;
using COM.T2;
using Privirio.MeldaLia.T2;
using HSUCF.Communication;
using System.Data;
using COM.Model;
using COM.Interface;

namespace ArbitrageCancel
{
    class ArbEntrustCancelQuery : QueryTwoViewModel,IGetOutdata
    {
        public ArbEntrustCancelQuery()
            : base(T2FuncConts.IDQueryOrder, T2FuncConts.DGOrder, "当前委托", "EntrustBs", bs => bs == BuySell.cBuy)
        {
            SetColorer(GetcolorByData, "entrust_no");
        }

        /// <summary>
        /// Button map keyed by button name with the caption as value; it is built on first request
        /// and reused afterwards.
        /// </summary>
        private Dictionary<string,string> _exbuttons;
        private string _currentData;


        /// <summary>
        /// Returns blue when the value's text matches the one last passed to SetData, and black
        /// otherwise; while nothing is recorded every value is black.
        /// </summary>
        private Brush GetcolorByData(object obj)
        {
            if (_currentData == null) return Brushes.Black;

            if (obj.ToString() == _currentData)
                return Brushes.Blue;

            return Brushes.Black;

        }

        public override Dictionary<string, string> GetExButtons()
        {
            if (_exbuttons == null)
            {
                _exbuttons = new Dictionary<string, string>();
                _exbuttons.Add("cmdCnacel", "撤报单");
            }

            return _exbuttons;
        }

        public override void ExButtonClick(string btnName)
        {
            string errors;
            // CheckDatas returns true only when at least one row is ticked; in that case errors
            // holds the confirmation prompt, otherwise the reason to show.
            if (CheckDatas(out errors))
            {
                // When the IsVerifyFlow setting is on, cancelling waits for a Yes answer; when it
                // is off, cancelling starts without asking.
                if (XmlGrobal.OrdRansact["transaction"]["IsVerifyFlow"])
                {
                    if (errors.ShowWarning(MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        AsyncRun();
                    }
                }
                else
                {
                    AsyncRun();
                }
            }
            else
            {
                errors.ShowWarning();
            }
        }

        private void AsyncRun()
        {
            // Works on copies of the row lists, so the background loop keeps a fixed set of rows
            // even if the bound lists change while it runs.
            var buydatas = LstBuyData == null ? null : new ObservableCollection<DatagridViewModel>(LstBuyData);
            var selldatas = LstSellData == null ? null : new ObservableCollection<DatagridViewModel>(LstSellData);

            if ((buydatas == null || buydatas.Count < 1) &&
                (selldatas == null || selldatas.Count < 1))
                return;

            var datas = new ObservableCollection<DatagridViewModel>[] { buydatas, selldatas };

            // The busy indicator stays on until the task clears it after Refresh.
            SetLoading(true);
            Task.Factory.StartNew(() =>
                {
                    GetFieldAdapter getField = null;
                    int errorCount = 0, succCount = 0;
                    string err = string.Empty;

                    // flag ends both loops when the user declines to continue. ret starts as true,
                    // so there is no prompt before the first cancel. currentret keeps the outcome
                    // of the latest call for the final message.
                    bool flag = true;
                    bool ret = true;

                    bool currentret = false;

                    for (int c = 0; c < datas.Length; c++)
                    {
                        var orders = datas[c];

                        if (orders == null) continue;

                        for (int i = 0; i < orders.Count; i++)
                        {
                            // Column 0 must hold a boxed bool, and only ticked rows are cancelled.
                            if ((Boolean)orders[i].DatagridColFileds[0].Field)
                            {
                                // One adapter is created for the first ticked row and then pointed
                                // at each later ticked row.
                                if (getField == null)
                                {
                                    getField = new GetFieldAdapter(orders[i],this.Adapter);
                                }
                                else
                                {
                                    getField.SetRowData(orders[i]);
                                }

                                // The prompt comes just before the next ticked order after a
                                // failure: if the 2nd of 4 fails, the user is asked before the
                                // 3rd, and No leaves the 3rd and 4th untouched. The dialog goes
                                // through the dispatcher because this code runs on a worker
                                // thread.
                                if (!ret)
                                {
                                    var r = (MessageBoxResult)Application.Current.Dispatcher.Invoke(
                                        new Func<MessageBoxResult>(() => { return EControl.Util.UIElementHelper.ShowWarning(string.Format("进行{0}时，报错:{1}\n是否要继续未完成[{2}]", "撤单", err, "撤单")
                                            , MessageBoxButton.YesNo); }));
                                    if (r != MessageBoxResult.Yes)
                                    {
                                        flag = false;
                                        break;
                                    }
                                }

                                // err is passed by reference and holds the last message written by
                                // the service.
                                ret = T2Service.CancelArbEntrust(getField, ref err);

                                currentret = ret;

                                if (ret) succCount++;
                                else errorCount++;
                            }
                        }

                        if (!flag) break;
                    }

                    // Nothing is reported when no row was attempted. Otherwise only the last call
                    // decides the message, so failures followed by a final success end with the
                    // completion message.
                    if (succCount != 0 || errorCount != 0)
                    {
                        if (currentret == false)
                        {
                            EControl.Util.UIElementHelper.AsyncShowWaring(string.Format("{0}\n{1}", "撤单" + "报错信息", err));
                        }
                        else
                        {
                            EControl.Util.UIElementHelper.AsyncShowWaring("撤单操作已完成");
                        }

                    }

                    // The lists are reloaded whether or not any order was cancelled.
                    Refresh();
                    SetLoading(false);
                });


        }

        /// <summary>
        /// 检查是否已选择数据
        /// 并且返回错误提示
        /// </summary>
        /// <param name="errors"></param>
        /// <returns></returns>
        private bool CheckDatas(out string errors)
        {
            // Reads the live lists; a tick in either side counts toward s.
            var buydatas = LstBuyData;
            var selldatas = LstSellData;

            if ((buydatas == null || buydatas.Count < 1) &&
                    (selldatas == null || selldatas.Count < 1))
            {
                errors = "没有需委托的数据";

                return false;
            }

            var datas = new ObservableCollection<DatagridViewModel>[] { buydatas, selldatas };

            int s = 0;
            for (int c = 0; c < datas.Length; c++)
            {
                var datass = datas[c];

                if (datass == null) continue;

                foreach (var dd in datass)
                {
                    if ((Boolean)dd.DatagridColFileds[0].Field)
                    {
                        s++;
                    }
                }
            }

            if (s > 0)
            {
                errors = string.Format("进行{0}操作并不可恢复,是否确认", "撤单");
                return true;
            }

            errors = "没有选择要委托的数据";
            return false;
        }

        private void SetLoading(bool b)
        {
            LoadingHelper.IsBusy = b;
        }


        /// <summary>
        /// After the base has handled the buy data, the recorded value is dropped, so freshly
        /// loaded rows are shown in black.
        /// </summary>
        protected override void CallbackBuy(IT2ESBMessage message,DataTable dt)
        {
            base.CallbackBuy(message,dt);
            _currentData = null;


        }
        /// <summary>
        /// Stores the value's text as the one to highlight; obj must not be null.
        /// </summary>
        public void SetData(object obj)
        {
            _currentData = obj.ToString();
        }



    }

}
