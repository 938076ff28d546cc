/*
 * Adds one extra button to a two-list query screen that cancels the ticked arbitrage entrusts. A
 * click first counts the ticked rows across the buy and sell lists. If any are ticked, the user
 * confirms, both lists are copied, and a background task sends one cancel request per ticked row
 * to the trading server. After each failed cancel the user is asked whether to go on. The busy
 * indicator stays on for the whole run, then the query re-runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.T2;
using EControl.Util;
using System.Windows;
using COM.T2;
using COM.Model;
using HSUCF.Communication;

namespace ArbCancel
{
    /// <summary>
    /// 取消套期保值
    /// </summary>
    class ArbCancelViewModel : QueryTwoViewModel
    {
        /// <summary>
        /// 由创建者给出功能号、表格名及买卖拆分
        /// </summary>
        public ArbCancelViewModel(int funcId, string dgName, string funcName, string key, Func<string, bool> funcRight)
            : base(funcId, dgName, funcName, key, funcRight)
        {
        }

        #region IExButton 成员
        /// <summary>
        /// 额外按钮
        /// </summary>
        Dictionary<string, string> exBen;
        /// <summary>
        /// Builds the button map once and caches it in exBen, so later calls return the same
        /// instance. The key is the two-part string with its first character dropped; the value is
        /// the text shown on the button.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override Dictionary<string, string> GetExButtons()
        {
            if (exBen == null)
            {
                exBen = new Dictionary<string, string>();
                exBen.Add($"{Chinese.ZHONG}{Chinese.DAN}".Substring(1), $"{Chinese.QU}{Chinese.XIAO}{Chinese.REN}{Chinese.YI}{Chinese.HE}{Chinese.YUE}{Chinese.SUO}{Chinese.QIU}{Chinese.DAN}");
            }
            return exBen;
        }
        /// <summary>
        /// 额外按钮点击事件
        /// </summary>
        public override void ExButtonClick(string btnName)
        {
            // The button name is not read, so every extra-button click takes this path. IsSelected
            // always fills ermsg: with a confirmation prompt when rows are ticked, or with the
            // reason nothing can be cancelled.
            string ermsg;
            if (IsSelected(out ermsg))
            {
                // Only an explicit Yes starts the cancel. Closing the dialog or answering No
                // leaves every row as it is.
                if (UIElementHelper.ShowWarning(ermsg, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    CancelSelectedEntrusts();
                }
            }
            else
            {
                UIElementHelper.ShowWarning(ermsg);
            }
        }
        /// <summary>
        /// 检查是否选中
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool IsSelected(out string ermsg)
        {
          // Precondition: column 0 of every row holds the tick state as a bool, because the loops
          // below cast it directly.
          var  buydatas = base.LstBuyData;
          var  selldatas = base.LstSellData;
            // The first message is returned only when both lists are null or empty. One non-empty
            // list is enough to go on to counting. Example: 0 buy rows and 3 sell rows with one
            // ticked gives ck = 1 and returns true.
            if (buydatas == null ||  buydatas.Count < 1)
            {
                if (selldatas == null || selldatas.Count < 1)
                {
                    ermsg = $"{Chinese.WU}{Chinese.KE}{Chinese.QU}{Chinese.XIAO}{Chinese.DE}{Chinese.SHU}{Chinese.JU}{Chinese.BU}{Chinese.WEI}{Chinese.KONG}{Chinese.ZAI}{Chinese.QI}{Chinese.QIU}{Chinese.SHU}{Chinese.JU}{Chinese.MAO}{Chinese.MA}{Chinese.SHU}{Chinese.JU}{Chinese.BU}{Chinese.NENG}{Chinese.WU}{Chinese.KE}{Chinese.QU}";
                    return false;
                }
            }
            int ck = 0;
            if (buydatas != null)
            {
                foreach (var item in buydatas)
                {
                    if ((bool)item.DatagridColFileds[0].Field)
                    {
                        ck += 1;
                    }
                }
            }
            if (selldatas != null)
            {
                foreach (var item in selldatas)
                {
                    if ((bool)item.DatagridColFileds[0].Field)
                    {
                        ck += 1;
                    }
                }
            }
            if (ck > 0)
            {
                ermsg = $"{Chinese.SURE_CANCEL}{Chinese.XUAN}{Chinese.ZHONG}{Chinese.DE}{Chinese.ZHI}{Chinese.YING}{Chinese.YUE}{Chinese.SUO}{Chinese.TIAO}{Chinese.MU}";
                return true;
            }
            ermsg = $"{Chinese.QING}{Chinese.XUAN}{Chinese.ZE}{Chinese.XU}{Chinese.YAO}{Chinese.JIE}{Chinese.SUAN}{Chinese.DE}{Chinese.YUE}{Chinese.SUO}";
            return false;
        }
        /// <summary>
        /// 执行取消操作
        /// </summary>
        void CancelSelectedEntrusts()
        {
            // Copies the rows into new collections so the background loop walks a fixed set even
            // if LstBuyData or LstSellData is replaced while it runs.
            var buydatas = LstBuyData == null ? null : new ObservableCollection<DatagridViewModel>(LstBuyData);
            var selldatas = LstSellData == null ? null : new ObservableCollection<DatagridViewModel>(LstSellData);
            if (buydatas == null ||  buydatas.Count < 1)
            {
                if (selldatas == null || selldatas.Count < 1)
                {
                    return;
                }
            }
            // Buy rows are processed before sell rows. A null list stays in the array and is
            // skipped inside the loop.
            var datas = new ObservableCollection<DatagridViewModel>[]{ buydatas,selldatas};
            // Set on the calling thread before the task starts. It is cleared only at the very end
            // of the task, after the refresh.
            EnableBusy(true);
             System.Threading.Tasks.Task.Factory.StartNew(() =>
             {
                 string errors = string.Empty;
                 // errors also takes the success text, so the summary keeps the last failure's.
                 string lastError = string.Empty;
                 
               
                 //方法类
                 GetFieldAdapter clsField = null;
                 int errorcnt = 0;
                 int successcnt = 0;
                 bool isCancel = true;
                 bool ishas = false;

                 for (int i = 0; i < datas.Length; i++)
                 {
                     ObservableCollection<DatagridViewModel> temps =datas[i];
                     if (temps != null)
                     {
                         for (int k = 0; k < temps.Count; k++)
                         {
                             //没选中，就不取消
                             if (!(bool)temps[k].DatagridColFileds[0].Field)
                             {
                                 continue;
                             }

                             // A single adapter serves the whole run. SetRowData points it at the
                             // next ticked row instead of building a new one per row.
                             if (clsField == null)
                             {
                                 clsField = new GetFieldAdapter(temps[k], Adapter);
                             }
                             else
                             {
                                 clsField.SetRowData(temps[k]);
                             }
                             // errors is passed by ref, so the text of this call's failure is
                             // available for the prompt below.
                             var rtn =T2Service.CancelArbEntrust(clsField, ref errors);
                             ishas = rtn && errorcnt == 0;
                             if (rtn)
                             {
                                 successcnt++;
                             }
                             else
                             {
                                 errorcnt += 1;
                                 lastError = errors;
                                 // Dispatcher.Invoke blocks the worker until the user answers on
                                 // the UI thread. Any answer other than Yes sets isCancel and
                                 // breaks out of the inner loop.
                                 var rtn2 = Application.Current.Dispatcher.Invoke(() => UIElementHelper.ShowWarning(string.Format("{0}{1}{2}", Chinese.KE_HU, errors, Chinese.CANCEL_HEDGE_ERROR_ARE_YOU_CONTINUE), MessageBoxButton.YesNo));
                                 if (rtn2 != MessageBoxResult.Yes)
                                 {
                                     isCancel = false;
                                     break;
                                 }
                             }
                         }
                         // Carries the stop out to the outer loop, so the sell list is not touched
                         // after the user stops during the buy list.
                         if (!isCancel)
                         {
                             break;
                         }
                     }
                 }
                 // When no ticked row was found, nothing was sent and no summary is shown.
                 if (errorcnt > 0 || successcnt > 0)
                 {
                     if (!ishas) { 
                     UIElementHelper.AsyncShowWaring(string.Format("{0}{1}{2}", Chinese.CANCEL_HEDGE_FAILD, Chinese.DU_HAO, lastError));
                     }
                     else
                     {
                          UIElementHelper.AsyncShowWaring($"{Chinese.QU}{Chinese.XIAO}{Chinese.CHENG}{Chinese.GONG}");
                     }
                 }
                 //重新查询
                 Refresh();
                 EnableBusy(false);
             });

        }
        #region 功能辅助

        /// <summary>
        /// 忙碌状态设定
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void EnableBusy(bool enable)
        {
            // The flag lives on LoadingHelper, so it is shared by every screen that uses it, not
            // only this one.
            LoadingHelper.IsBusy = enable;
        }
        #endregion
        #endregion
    }
}
