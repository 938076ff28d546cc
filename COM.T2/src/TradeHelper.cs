/*
 * Shared order helpers: copying order fields between models, checking whole multiples, and
 * choosing a numeric display format from a price's decimal digits. The main routine,
 * doRevokeEntrust, asks the user to confirm and then places or revokes one or many orders through
 * an ITradeEntrust implementation. After a batch it calls that implementation's refresh method and
 * shows a summary on the UI thread. The collected order numbers are returned to the caller.
 */
using System;
using COM.Interface;
using COM.Model;
using System.Collections.ObjectModel;
using HSUCF.WPF.Controls;
using System.Windows;
using System.Threading.Tasks;
namespace COM.T2
{
    /// <summary>
    /// T2行情客户端公共类
    /// </summary>
    public class TradeHelper
    {
        /// <summary>
        /// 拷贝Model
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        public static void CopyEntrustInfo(EntrustModel source, EntrustModel dest)
        {
            #region 选中状态
            // Copies field by field onto the existing dest instance rather than replacing it.
            // Neither argument is checked for null.
            dest.IsChecked = source.IsChecked;
            #endregion
            #region 委托数据
            dest.EntrustPrice = source.EntrustPrice;
            dest.EntrustAmount = source.EntrustAmount;
            dest.StockCode = source.StockCode;
            dest.StockCodeFar = source.StockCodeFar;
            dest.StockName = source.StockName;
            dest.PreEntrustNO = source.PreEntrustNO;
            dest.UserAccount = source.UserAccount;
            dest.UserChildAccount = source.UserChildAccount;
            dest.UserTradeAccount = source.UserTradeAccount;
            dest.EntrustBS = source.EntrustBS;
            dest.EntrustTS = source.EntrustTS;
            dest.Brand = source.Brand;
            dest.Level = source.Level;
            dest.DliveryPlace = source.DliveryPlace;
            dest.Warehouse = source.Warehouse;
            dest.DeliveryDate = source.DeliveryDate;
            dest.CloseOrder = source.CloseOrder;
            // EntrustWay is not copied; it is always set to "web" whatever the source holds.
            dest.EntrustWay = "web";
            dest.EntrustPro = source.EntrustPro;
            dest.EntrustStyle = source.EntrustStyle;
            #endregion
        }



        /// <summary>
        /// 判断source是否被target整除
        /// </summary>
        /// <param name="source">被除数</param>
        /// <param name="target">除数</param>
        /// <returns></returns>
        public static bool IsTimes(int source,int target)
        {
            // A zero divisor returns false instead of letting % throw DivideByZeroException.
            // Otherwise IsTimes(10, 5) is true and IsTimes(10, 3) is false.
            if (target == 0)
                return false;
            if ((source % target) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 格式化小数点位数
        /// </summary>
        /// <param name="price"></param>
        /// <returns></returns>
        public static string FormatDecimalDigits(decimal price)
        {
           // F2 is the fallback both for more than four decimal places and for any exception.
           string strFormat = "F2";
            try
            {
                #region 根据这个合约的价格格式化显示价格小数点位数

                // The digit count comes from the decimal's text, and decimal keeps trailing zeros.
                // So 12.50m gives "50", two digits, and F2, while 12.500m gives F3.
                string strPrice = price.ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
                string smallPrice = "";
                if (strPrice.Contains("."))
                {
                    smallPrice = strPrice.Substring(strPrice.IndexOf(".") + 1);
                }
                else
                {
                    // A value whose text has no decimal point, such as 100m, yields F0.
                    return "F0";
                }
                int iCount = 0;

                iCount = smallPrice.Length;
                switch (iCount)
                {
                    case 1:
                        strFormat = "F1";
                        break;
                    case 2:
                        strFormat = "F2";
                        break;
                    case 3:
                        strFormat = "F3";
                        break;
                    case 4:
                        strFormat = "F4";
                        break;
                    // Five or more digits, such as 1.23456m, fall back to F2, so such prices
                    // display rounded to two places.
                    default:
                        strFormat = "F2";
                        break;
                }
                return strFormat;
                #endregion

            }
            catch (Exception)
            {
                return strFormat;
            }
        }

        /// <summary>
        /// 返回委托编号
        /// </summary>
        /// <param name="entrustInfo"></param>
        /// <param name="entrustMode"></param>
        /// <param name="doEntrust"></param>
        /// <returns></returns>
        public static string doRevokeEntrust(ObservableCollection<COM.Model.EntrustInfoModel> entrustInfo, COM.Model.GlobalData.EntrustMode entrustMode, ITradeEntrust doEntrust)
        {

            // Collects order numbers to return. It stays empty on cancel, on early exits and on
            // every revoke path.
            string returnValue = "";
            // A null or empty list returns at once, which also keeps the entrustInfo[0] reads
            // below in range.
            if (entrustInfo == null || entrustInfo.Count == 0)
                return returnValue;
            int successCount = 0, failCount = 0;
            bool isSuccess = false;
            #region 确认框
            string strTitle = "交易提示";

            if (entrustMode == COM.Model.GlobalData.EntrustMode.BUY_SELL)
                strTitle = "下单提示";
            else if (entrustMode == COM.Model.GlobalData.EntrustMode.REVOKE)
                strTitle = "交易提示";

            string strContent = "";
            // One order gets a detailed prompt with account, product, direction, price and amount.
            // Direction "0" reads as buy, "1" as sell, and any other code leaves the direction
            // blank. Several orders get a prompt showing only their count.
            if (entrustInfo.Count <= 1)
            {
                string strBS = "";
                if (entrustInfo[0].EntrustDirection == "0")
                {
                    strBS = "买入";
                }
                else if (entrustInfo[0].EntrustDirection == "1")
                {
                    strBS = "卖出";
                }
                strContent = "是否对交易账号:" + entrustInfo[0].TradeAccount + " 贵金属:" + entrustInfo[0].ProdCode + " " + entrustInfo[0].ProdName
                             + "方向:" + strBS + " 以:" + entrustInfo[0].EntrustPrice + "价格 数量为:" + entrustInfo[0].EntrustAmount + "手进行" + strTitle;
            }
            else
            {

                strContent = "是否对选中的" + entrustInfo.Count + "个委托单进行" + strTitle;
            }
            MessageBoxResult result = MessageBoxResult.None;

            // BUY_SELL_KPWTD skips the confirmation dialog and is handled as if OK had been
            // pressed.
            if (entrustMode == COM.Model.GlobalData.EntrustMode.BUY_SELL_KPWTD)
                result = MessageBoxResult.OK;
            else
                result = HsMessageBox.Show(strContent, "交易提示", MessageBoxButton.OKCancel);
            #endregion
            // Only OK continues. Any result other than OK or Cancel falls through to the final
            // empty return.
            if (result == MessageBoxResult.Cancel)
            {
                return returnValue;
            }
            else if (result == MessageBoxResult.OK)
            {
                // Without an implementation nothing can be sent, so it returns before touching any
                // order.
                if (doEntrust == null)
                {
                    return returnValue;
                }
                try
                {
                    #region 下单模式
                    if (entrustMode == COM.Model.GlobalData.EntrustMode.BUY_SELL || entrustMode == COM.Model.GlobalData.EntrustMode.BUY_SELL_KPWTD)
                    {
                        #region 新下单
                        // A single order is sent with true as the second DoEntrust argument, and
                        // batch orders with false. The single path returns straight away, with no
                        // refresh or summary.
                        if (entrustInfo.Count == 1)
                        {
                            string error = "";
                            isSuccess = doEntrust.DoEntrust(entrustInfo[0], true, out error);
                            if (isSuccess)
                            {
                                if (entrustInfo[0].EntrustPreNo == "")
                                {
                                    returnValue = returnValue + entrustInfo[0].EntrustNo;
                                }
                                else
                                {
                                    returnValue += entrustInfo[0].EntrustPreNo;
                                }

                            }
                            return returnValue;
                        }
                        //批量下单
                        else if (entrustInfo.Count > 1)
                        {
                            // Orders are sent one by one on the calling thread. Successful numbers
                            // are appended with no separator, using EntrustPreNo when set and
                            // EntrustNo otherwise. A failure shows the error text and asks Yes/No.
                            // No stops the loop and leaves later orders unsent, but the refresh
                            // and summary below still run.
                            foreach (EntrustInfoModel item in entrustInfo)
                            {
                                string error = "";
                                isSuccess = doEntrust.DoEntrust(item, false, out error);
                                if (isSuccess)
                                {
                                    successCount++;
                                    if (item.EntrustPreNo == "")
                                    {
                                        returnValue = returnValue + item.EntrustNo;
                                    }
                                    else
                                    {
                                        returnValue += item.EntrustPreNo;
                                    }
                                }
                                else if (!isSuccess)
                                {
                                    failCount++;
                                    //弹出错误提示框
                                    MessageBoxResult res = HsMessageBox.Show("委托编号:" + error + "是否继续执行当前操作！", "交易提示", MessageBoxButton.YesNo);

                                    if (res == MessageBoxResult.No)
                                        break;

                                }
                            }
                            // Refreshes once after the whole batch. The counts are then shown
                            // through Application.Current's dispatcher so the dialog is created on
                            // the UI thread.
                            doEntrust.entrustRefresh();

                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                HsMessageBox.Show(System.Windows.Application.Current.MainWindow, "批量下单：成功：" + successCount + "项，失败：" + failCount + "项");
                            }));


                        }
                        #endregion
                    }
                    else if (entrustMode == COM.Model.GlobalData.EntrustMode.REVOKE)//
                    {
                        //撤单
                        if (entrustInfo.Count == 1)
                        {
                            // A single revoke ignores the DoRevokeEntrust result and returns an
                            // empty string.
                            doEntrust.DoRevokeEntrust(entrustInfo[0], true);
                            return returnValue;
                        }
                        //批量撤单
                        else if (entrustInfo.Count > 1)
                        {
                            // The task body at once marshals the whole loop back onto the UI
                            // dispatcher with Invoke, so every revoke and every Yes/No prompt runs
                            // on the UI thread. This method does not wait for it and returns
                            // before the batch finishes.
                            Task.Factory.StartNew(() =>
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    foreach (EntrustInfoModel item in entrustInfo)
                                    {
                                        isSuccess = doEntrust.DoRevokeEntrust(item, false);
                                        if (isSuccess)
                                        {
                                            successCount++;
                                        }
                                        else if (!isSuccess)
                                        {
                                            //弹出错误提示框
                                            MessageBoxResult res = HsMessageBox.Show("委托编号:" + item.EntrustNo + "是否继续执行当前操作！", "交易提示", MessageBoxButton.YesNo);
                                            if (res == MessageBoxResult.No)
                                                break;
                                        }
                                    }
                                }));
                            }).ContinueWith(t =>
                            {
                                // ContinueWith runs whether the task finished normally or faulted:
                                // it refreshes revoked orders and then shows a completion notice
                                // on the UI thread.
                                doEntrust.revokeRefresh();
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    HsMessageBox.Show(System.Windows.Application.Current.MainWindow, "撤单完成");
                                }));
                            });

                        }
                        #endregion
                    }

                }
                catch (Exception)
                {
                    // An exception thrown on this thread ends the operation and returns the order
                    // numbers collected so far. Exceptions inside the batch revoke task are not
                    // caught here.
                    return returnValue;
                }
                return returnValue;
            }
            return returnValue;
        }

        /// <summary>
        /// 交易报文字段名
        /// </summary>
        public static class Constant
        {
            public const string FUNCTION = "function";
            public const string USERID = "user_id";
            public const string BRANCHNO = "branch_no";
            public const string StockCode = "stock_code";
            public const string EntrustTS = "entrust_ts";
            public const string ENTRUST_BS = "entrust_bs";
            public const string ENTRUST_PROP = "entrust_prop";
            public const string EntrustPrice = "entrust_price";
            public const string EntrustAmount = "entrust_amount";
            public const string REQUEST_NUM = "request_num";
            public const string CLOSEORDER = "close_order";
            public const string ADDR = "op_ip";
            public const string MAC = "op_mac";
            public const string BRIGHT = "h_brand";
            public const string BDESC = "brand";
            public const string HLEVEL = "h_level";
            public const string LEVEL = "level";
            public const string HDELIVERY_PLACE = "h_delivery_place";
            public const string DELIVERY_PLACE = "delivery_place";
            public const string HWAREHOUSE = "h_warehouse";
            public const string WAREHOUSE = "warehouse";
            public const string ENTRUST_STYLE = "entrust_style";
            public const string ACTIONIN = "action_in";
            public const string OFFset = "offset";
            public const string LENGTH = "length";
            public const string PositionStr = "position_str";
            public const string OCCUR_AREA_FLAG = "occur_flag";
            public const string KhCode = "kh_code";
            public const string ACCOUNTID = "account_id";
        }
    }
}
