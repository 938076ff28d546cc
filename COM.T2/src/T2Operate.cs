/*
 * Sends request/reply calls over the T2 connection in UcfContext.T2 and turns the replies into
 * DataTables, flags and display messages. Most calls take their parameter names from
 * XmlOperate.T2FuncPara.GetT2Para(funcID) and build a values list in the same positional order. A
 * few calls write their names inline instead. Synchronous calls go through SyncSendT2, which
 * returns the reply table and reports errors through ref arguments. Callback calls go through
 * AsyncSendT2, which only queues the request. User ids and accounts come from GlobalData. Pay
 * passwords are hashed with MD5Encrypt32 before sending, and masked copies are passed as
 * logValues. Each ESB message is released in a finally block.
 */
using System;
using System.Text;
using System.Collections.Generic;

using COM.Model;
using COM.XmlOperate;

using HSUCF.WPF.Core;
using HSUCF.Communication;
using System.Security.Cryptography;

using System.Data;
using Privirio.MeldaLia.Common;
using System.Runtime.CompilerServices;

namespace COM.T2
{
    /// <summary>
    /// A static class with no fields, so every method reads the session (user id, account, login
    /// markets) from GlobalData and the connection from UcfContext.T2 at call time rather than from
    /// instance state.
    /// </summary>
    public class T2Operate
    {
        ///<summary>
        /// 日期转换为数值
        ///</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal DateTimeToDecimal(DateTime time, decimal defaultTime)
        {
            // The result starts at defaultTime and is replaced by the parsed date string only when
            // the formatted text is not empty.
            decimal result = defaultTime;
            // The yyyyMMdd pattern gives a four-digit year followed by a two-digit month and a
            // two-digit day. The number therefore equals year*10000 + month*100 + day, and these
            // numbers sort in the same order as the dates.
            string timeStr = time.ToString("yyyyMMdd");
            if (!timeStr.Equals(""))
            {
                result = Convert.ToDecimal(timeStr);
            }
            return result;
        }

        /// <summary>
        /// 获取错误信息
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetErrorInfo(IT2ESBMessage esbmsg)
        {
            // The result stays empty when no unpacker is obtained, so callers get an empty string
            // rather than null on that path.
            string result = string.Empty;
            // With no body there is nothing to unpack, so the transport-level ErrorInfo of the
            // message is the only text available.
            if (esbmsg.MsgBody == null)
            {
                result = esbmsg.ErrorInfo;
                return result;
            }

            IT2UnPacker unpack = UcfContext.T2.GetT2UnPacker(esbmsg.MsgBody);
            if (unpack != null)
            {
                string info = "";
                // A failed lookup of the errinfo field is swallowed and leaves info as the empty
                // string. Splitting "" yields a single element, so the else branch returns "" as
                // the error text.
                try
                {
                    info = unpack.GetStr("errinfo");
                }
                catch
                {
                }

                // Server text with bracketed segments is trimmed to its second segment. For
                // "[-1][text]tail", splitting on ']' gives "[-1", "[text" and "tail", which is
                // three parts. str[1].Substring(1) then drops the leading '[' and returns "text".
                // Text with fewer than three parts is returned whole.
                string[] str = info.Split(']');
                if (str.Length >= 3)
                {
                    result = str[1].Substring(1);
                }
                else
                {
                    result = info;
                }
            }
            // The unpacker came from the shared T2 factory and is handed back to it here, after
            // the error field has been read.
            UcfContext.T2.ReleaseT2UnPacker(unpack);
            return result;
        }

        /// <summary>
        /// 异步发送T2
        /// </summary>
        /// <param name="funcID"></param>
        /// <param name="userFor"></param>
        /// <param name="keys"></param>
        /// <param name="values"></param>
        /// <param name="callBack"></param>
        /// <param name="t2ex"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AsyncSendT2(int funcID, string userFor, List<string> keys,
                                        List<object> values,
                                        OnReceivedDataTableDelegate callBack,
                                        ref T2Exception t2ex,
                                        IList<object> logValues = null)
        {
            // Without a live connection the method returns at once. Nothing is logged, and t2ex
            // keeps whatever the caller passed in, so a caller that set it to null sees no error.
            if (!UcfContext.T2.Connected)
            {
                return;
            }
            IT2ESBMessage esbMsg = null;
            try
            {
                // Creates the message for the function number. The four -1 arguments and SystemNo
                // = 2 are the same in every request this class builds.
                esbMsg = UcfContext.T2.GetT2Esbmsg(funcID, -1, -1, -1, -1);
                esbMsg.SystemNo = 2;

                string sInfo;
                // logValues, when given, replaces only what goes into the log line; the real
                // values are still what is sent. This is how callers keep passwords out of the
                // info log.
                if (logValues != null)
                {
                    sInfo = T2Operate.GetTradeInfoStr(funcID, userFor, keys, logValues);
                }
                else
                {
                    sInfo = T2Operate.GetTradeInfoStr(funcID, userFor, keys, values);
                }

                UcfContext.LogInfo(sInfo);
                // Results arrive later through callBack. This call only hands the request over, so
                // reaching the end of this method says nothing about the reply.
                UcfContext.T2.AsyncGetDataTable(esbMsg, callBack, keys, values);

            }
            catch (T2Exception err)
            {
                // Only a T2Exception is reported back through t2ex. Any other exception is only
                // logged and leaves t2ex unchanged.
                t2ex = err;
                UcfContext.LogError(err.ToString());
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
            }
            finally
            {
                // Runs after the try on every path, including the exception paths, so each message
                // obtained above goes back to the T2 object.
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
        }

        /// <summary>
        /// 同步发送T2
        /// </summary>
        /// <param name="funcID"></param>
        /// <param name="userFor"></param>
        /// <param name="keys"></param>
        /// <param name="values"></param>
        /// <param name="t2ex"></param>
        /// <param name="logValues">日志中可能的参数组合</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable SyncSendT2(int funcID, string userFor, List<string> keys,
                                            List<object> values,
                                            ref T2Exception t2ex,
                                            ref string errofInfo,
                                            IList<object> logValues = null,
                                            int timeout = 10 * 1000)
        {
            // Null is returned when there is no connection, when an exception is caught, or
            // whenever GetDataTable itself returns null.
            DataTable result = null;
            if (!UcfContext.T2.Connected)
            {
                return result;
            }
            IT2ESBMessage esbMsg = null;
            try
            {
                esbMsg = UcfContext.T2.GetT2Esbmsg(funcID, -1, -1, -1, -1);
                esbMsg.SystemNo = 2;

                string sInfo;
                // Same logging split as AsyncSendT2: the masked logValues go to the log, while
                // values go to the server.
                if (logValues != null)
                {
                    sInfo = T2Operate.GetTradeInfoStr(funcID, userFor, keys, logValues);
                }
                else
                {
                    sInfo = T2Operate.GetTradeInfoStr(funcID, userFor, keys, values);
                }

                UcfContext.LogInfo(sInfo);
                // Blocks for up to the timeout argument, which defaults to 10 * 1000. Keys and
                // values are paired by position, so both lists must follow the function's
                // configured parameter order and have the same length.
                result = UcfContext.T2.GetDataTable(esbMsg, keys, values, null, timeout);
            }
            catch (T2Exception err)
            {
                t2ex = err;
                // errofInfo is filled only on a T2Exception, derived from the message body through
                // GetErrorInfo. For any other exception it keeps the caller's value.
                errofInfo = GetErrorInfo(esbMsg);
                UcfContext.LogError(err.ToString());
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 行情分时数据转化
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Data.DataTable GetDtFromByteArray(object obj)
        {
            // Both a database null and a plain null mean there is no packed data. Any other object
            // that is not a byte[] makes the cast below throw InvalidCastException.
            if (obj == System.DBNull.Value || obj == null)
            {
                return null;
            }

            // The packed buffer is read by a new unpacker, and its content is turned into a
            // DataTable; GetNotice follows the same pattern for its nested package.
            IT2UnPacker t2UnPacker = new T2UnPacker((Byte[])obj);
            if (t2UnPacker == null)
            {
                return null;
            }

            return t2UnPacker.ToDataTable();
        }

        /// <summary>
        /// 获取MD5加密
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MD5Encrypt32(string password)
        {
            // The password is turned into bytes with Encoding.Default. The bytes, and therefore
            // the hash, depend on that encoding for any non-ASCII characters.
            byte[] t = Encoding.Default.GetBytes(password);
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                // MD5 produces a 16-byte digest, which replaces the password bytes in t.
                t = md5.ComputeHash(t);
            }
            StringBuilder sb = new StringBuilder();
            // Each byte becomes two lowercase hex digits: ToString("x") gives "a" for 10, and
            // PadLeft(2, '0') turns it into "0a". The 16 digest bytes therefore always give a
            // 32-character string.
            for (int i = 0; i < t.Length; i++)
            {
                sb.Append(t[i].ToString("x").PadLeft(2, '0'));
            }

            return sb.ToString();
        }



        /// <summary>
        /// Builds the text written to the info log before each send. The first line is
        /// "funcID|funcName". The second line holds each key followed by '|', and the third holds
        /// each value followed by '|'. For funcID 7, name "q", keys a and b and values 1 and 2, the
        /// three lines are "7|q", "a|b|" and "1|2|".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetTradeInfoStr(int funcID, string funcName, IList<string> listPara, IList<object> listValue)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(string.Format("{0}|{1}", funcID, funcName));
            sb.AppendLine();
            // Counts that differ cannot be paired, so only the header line and a fixed note are
            // returned. Equal counts, including both lists empty, print both lines.
            if (listPara.Count != listValue.Count)
            {
                sb.Append("没有参数信息");
                return sb.ToString();
            }

            foreach (string item in listPara)
            {
                sb.Append(item);
                sb.Append('|');
            }

            sb.AppendLine();
            foreach (object item in listValue)
            {
                // Values go through StringBuilder.Append(object), so a null value adds nothing
                // between the separators, and a packed byte[] prints as its type name rather than
                // its content.
                sb.Append(item);
                sb.Append('|');
            }

            return sb.ToString();
        }

        /// <summary>
        /// 公告信息列表查询
        /// </summary>
        /// <param name="noticeType">公告类型</param>
        /// <param name="callback"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetNoticeInfoList(string noticeType, OnReceivedDataTableDelegate callback, int pageSize, int pageNo)
        {
            // Returns false when disconnected or when AsyncSendT2 reports a T2Exception through
            // ex. True means the request was handed over, not that a reply has arrived.
            bool result = true;
            if (false == UcfContext.T2.Connected)
            {
                return false;
            }

            int funcID = T2FunctionID.GetNoticeInfoList;
            // GetT2Para returns the parameter names configured for this function, and the values
            // below are listed in that same order.
            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
            // Notice type and the two paging numbers come from the caller. The MarketID of the
            // first entry in GlobalData.LoginMarkets is appended as the last parameter.
            List<object> values = new List<object>(new object[] { noticeType, pageSize, pageNo, GlobalData.LoginMarkets[0].MarketID });

            T2Exception ex = null;
            T2Operate.AsyncSendT2(funcID, "公告信息列表查询", keys, values, callback, ref ex);
            if (ex != null)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 根据公告通知表的编码查询公告明细表信息
        /// </summary>
        /// <param name="code">公告通知表的编码</param>
        /// <param name="callback"> </param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetNoticeInfoListByCode(string code, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            if (false == UcfContext.T2.Connected)
            {
                return false;
            }

            int funcID = T2FunctionID.GetNoticeInfoByCode;
            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
            // The notice code is the single value, so the configured key list for this function is
            // expected to hold exactly one name.
            List<object> values = new List<object>(new object[] { code });

            T2Exception ex = null;
            T2Operate.AsyncSendT2(funcID, "根据公告Code查询公告明细表信息", keys, values, callback, ref ex);
            if (ex != null)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 根据公告通知表的编码查询公告明细表信息
        /// </summary>
        /// <param name="code">公告通知表的编码</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetNoticeDetail(string code)
        {
            // Without a logged-in user id, no request is made and null is returned before the
            // connection is even checked.
            if (string.IsNullOrEmpty(GlobalData.UserId))
            {
                return null;
            }

            DataTable result = null;

            if (false == UcfContext.T2.Connected)
            {
                return result;
            }

            IT2ESBMessage esbMsg = null;
            int funcID = T2FunctionID.GetNoticeInfoByCode;
            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
            List<object> values = new List<object>(new object[] { code });

            try
            {
                esbMsg = UcfContext.T2.GetT2Esbmsg(funcID, -1, -1, -1, -1);
                esbMsg.SystemNo = 2;
                // A direct synchronous call with the fixed timeout argument 10000. It does not go
                // through SyncSendT2, so no info-log line is written for this request.
                DataTable dt = UcfContext.T2.GetDataTable(esbMsg, keys, values, null, 10000);

                // An empty reply becomes null. The return inside the try still runs the finally
                // block, so the message is released on this path too.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return null;
                }

                result = dt;
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 查询市场是否交易状态
        /// </summary>
        /// <param name="marketId"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetTradeStatus(string marketId, OnReceivedDataTableDelegate callback)
        {
            // The result reflects only the connection check and exceptions that reach this method.
            // The T2Exception that AsyncSendT2 may place in ex is not examined.
            bool result = true;
            if (false == UcfContext.T2.Connected)
            {
                return false;
            }

            try
            {
                // The function number and parameter names are written inline here rather than
                // taken from T2FunctionID and the parameter configuration. The second value is a
                // fixed setting name sent alongside the market.
                int funcID = 305574;
                List<string> keys = new List<string>() { "marketId", "name" };
                List<object> values = new List<object>() { marketId, "TradeCommandSwitch" };

                T2Exception ex = null;
                T2Operate.AsyncSendT2(funcID, "查询市场是否交易状态", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            return result;
        }
        
        /// <summary>
        /// 公告信息列表查询
        /// </summary>
        /// <param name="pageCount"></param>
        /// <param name="pageSize"></param>
        /// <param name="curPage"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetNotice(int pageCount, int pageSize, int curPage, ref int totalAmount)
        {
            if (string.IsNullOrEmpty(GlobalData.UserId))
            {
                return null;
            }

            DataTable result = null;

            if (false == UcfContext.T2.Connected)
            {
                return result;
            }

            IT2ESBMessage esbMsg = null;
            int funcID = T2FunctionID.GetNotice;
            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
            // Values in order are the user id, pageCount, pageSize and curPage, matching the keys
            // configured for GetNotice.
            List<object> values = new List<object>(new object[] { GlobalData.UserId, pageCount, pageSize, curPage });

            try
            {
                esbMsg = UcfContext.T2.GetT2Esbmsg(funcID, -1, -1, -1, -1);
                esbMsg.SystemNo = 2;
                DataTable dt = UcfContext.T2.GetDataTable(esbMsg, keys, values, null, 10000);

                if (dt == null || dt.Rows.Count < 1)
                {
                    return null;
                }

                // totalAmount is set from the first row before the package checks below, so the
                // caller gets the total even when the method then returns null for a missing or
                // empty package.
                totalAmount = Convert.ToInt32(dt.Rows[0]["totalAmount"]);

                // The notice list itself arrives as a packed byte array inside one column of the
                // first row, and is unpacked into its own DataTable.
                object file = dt.Rows[0]["trimmedNoticePackage"];
                if (file == DBNull.Value)
                {
                    return null;
                }

                Byte[] bytes = (Byte[])file;
                if (bytes == null)
                {
                    return null;
                }

                IT2UnPacker t2UnPacker = new T2UnPacker(bytes);
                // An unpacker over an empty package yields null rather than an empty table, so
                // callers only need to test for null.
                if (t2UnPacker == null || t2UnPacker.IsEmpty == true)
                {
                    return null;
                }
                result = t2UnPacker.ToDataTable();
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 转入资金
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FundIn(string marketId, decimal amount, string payPwd, string bankPwd, out string result)
        {
            bool success = false;
            int funcID = T2FunctionID.FundIn;
            // Only the pay password is hashed with MD5Encrypt32; the bank password is sent as it
            // was given.
            string developPwd = MD5Encrypt32(payPwd);
            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
            // Parameter order is market, user id, amount, hashed pay password, bank password, user
            // id again and account. logValues keeps the same positions, with both passwords
            // replaced by asterisks.
            List<object> values = new List<object>(new Object[] { marketId, GlobalData.UserId, amount, developPwd, bankPwd, GlobalData.UserId, GlobalData.Account });
            List<object> logValues = new List<object>(new Object[] { marketId, GlobalData.UserId, amount, "******", "******", GlobalData.UserId, GlobalData.Account });

            T2Exception ex = null;
            string errorInfo = string.Empty;
            DataTable retDt = SyncSendT2(funcID, "转入资金", keys, values, ref ex, ref errorInfo, logValues);

            if (retDt != null && retDt.Rows.Count > 0)
            {
                DataRow dr = retDt.Rows[0];
                // A status column equal to "10" is the only success case. A reply row without a
                // status column counts as a failure.
                if (dr.Table.Columns.Contains("status") && Convert.ToString(dr["status"]) == "10")
                {
                    // amount is divided by 100 for display, so 12345 is shown as 123.45. The
                    // figure is placed between the success prefix and the unit text read from the
                    // display settings.
                    result = IniOperate.GetDisplaySetting("ReturnMessage", "SuccessFundIn", enumBizType.TBT) + (amount / 100).ToString() + IniOperate.GetDisplaySetting("ReturnMessage", "DisplayUnit", enumBizType.TBT);
                    success = true;
                }
                else
                {
                    result = IniOperate.GetDisplaySetting("ReturnMessage", "Message", enumBizType.TBT) + Convert.ToString(dr["message"]);
                }
            }
            else
            {
                // When no row comes back, the ErrorInfo of a T2Exception is used first. Otherwise
                // the text that GetErrorInfo produced inside SyncSendT2 is used, which stays empty
                // for failures that are not T2 exceptions.
                result = ex != null ? ex.ErrorInfo : errorInfo;
            }
            return success;
        }

        /// <summary>
        /// 资金转出
        /// </summary>
        /// <param name="marketId">市场ID</param>
        /// <param name="amount">转出资金(分)</param>
        /// <param name="payPwd">支付密码</param>
        /// <param name="bankPwd">银行密码</param>
        /// <param name="result">返回结果情况</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FundOut(string marketId, decimal amount, string payPwd, string bankPwd, out string result)
        {
            // Returns the status value of the first reply row on every branch that has rows, and
            // an empty string when no row came back. The readable outcome goes to result.
            string orderNo = "";
            int funcID = T2FunctionID.FundOut;
            string developPwd = MD5Encrypt32(payPwd);
            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
            List<object> values = new List<object>(new Object[] { marketId, GlobalData.UserId, amount, developPwd, bankPwd, GlobalData.UserId, GlobalData.Account });
            List<object> logValues = new List<object>(new Object[] { marketId, GlobalData.UserId, amount, "******", "******", GlobalData.UserId, GlobalData.Account });

            T2Exception ex = null;
            string errorInfo = string.Empty;
            DataTable retDt = SyncSendT2(funcID, "转出资金", keys, values, ref ex, ref errorInfo, logValues);

            if (retDt != null && retDt.Rows.Count > 0)
            {
                DataRow dr = retDt.Rows[0];
                if (dr.Table.Columns.Contains("status") && Convert.ToString(dr["status"]) == "10")
                {
                    // Status "10" builds the same success text as FundIn, reading the
                    // SuccessFundIn setting, with amount/100 as the amount shown.
                    result = IniOperate.GetDisplaySetting("ReturnMessage", "SuccessFundIn", enumBizType.TBT) + (amount / 100).ToString() + IniOperate.GetDisplaySetting("ReturnMessage", "DisplayUnit", enumBizType.TBT);
                    orderNo = Convert.ToString(dr["status"]);
                }
                else if (dr.Table.Columns.Contains("status") && Convert.ToString(dr["status"]) == "7")
                {
                    // Status "7" gets the TradeDealing display text instead of an error message
                    // built from the message column.
                    result = IniOperate.GetDisplaySetting("ReturnMessage", "TradeDealing", enumBizType.TBT);
                    orderNo = Convert.ToString(dr["status"]);
                }
                else
                {
                    result = IniOperate.GetDisplaySetting("ReturnMessage", "Message", enumBizType.TBT) + Convert.ToString(dr["message"]);
                    orderNo = Convert.ToString(dr["status"]);
                }
            }
            else
            {
                // With no reply rows, result follows the same rule as FundIn: the exception text
                // if one was caught, otherwise the text from GetErrorInfo.
                result = ex != null ? ex.ErrorInfo : errorInfo;
            }
            return orderNo;
        }

        /// <summary>
        /// 资金账户冻结
        /// </summary>
        /// <param name="marketId">市场ID</param>
        /// <param name="bankCode">银行代码</param>
        /// <param name="amount">资金</param>
        /// <param name="payPwd">交易密码</param>
        /// <param name="bankPwd">银行密码</param>
        /// <param name="result">返回</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool WithdrawCash(string marketId, string bankCode, decimal amount, string payPwd, string bankPwd, ref string result)
        {
            bool success = false;
            int funcID = T2FunctionID.WithdrawCash;
            string developPwd = MD5Encrypt32(payPwd);
            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
            // bankCode sits third, after market and user id. This list therefore has eight
            // entries, against seven in FundIn and FundOut, and the masked logValues mirror that
            // layout.
            List<object> values = new List<object>(new Object[] { marketId, GlobalData.UserId, bankCode, amount, developPwd, bankPwd, GlobalData.UserId, GlobalData.Account });
            List<object> logValues = new List<object>(new Object[] { marketId, GlobalData.UserId, bankCode, amount, "******", "******", GlobalData.UserId, GlobalData.Account });

            T2Exception ex = null;
            string errorInfo = string.Empty;
            DataTable retDt = SyncSendT2(funcID, "资金账户冻结", keys, values, ref ex, ref errorInfo, logValues);

            if (retDt != null && retDt.Rows.Count > 0)
            {
                DataRow dr = retDt.Rows[0];
                if (dr.Table.Columns.Contains("status") && Convert.ToString(dr["status"]) == "10")
                {
                    // Success leaves result empty, so callers get text only on failure.
                    result = "";
                    success = true;
                }
                else
                {
                    result = IniOperate.GetDisplaySetting("ReturnMessage", "Message", enumBizType.TBT) + Convert.ToString(dr["message"]);
                }
            }
            else
            {
                // When no row comes back, the fixed failure text is used. Any ex or errorInfo
                // gathered by SyncSendT2 is not added to it.
                result = "资金账户冻结失败";
            }

            return success;
        }

        /// <summary>
        /// 撤单
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RevokeOrder(string tradeAccount, string entrustNo, string entrustWay, out string result)
        {
            bool success = false;
            int funcID = T2FunctionID.RevokeOrder;
            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
            // Identity comes from GlobalData: the root user account, then the account, then the
            // three order fields from the caller, then the client IP and MAC addresses.
            List<object> values = new List<object>(new object[] { GlobalData.CurrentUser.RootUserAccount, GlobalData.Account, tradeAccount, entrustNo, entrustWay, GlobalData.IpAddress, GlobalData.MacAddress });

            T2Exception ex = null;
            string sInfo = string.Empty;
            DataTable retDt = null;

            // No logValues are passed, so every value here is written to the info log as sent.
            retDt = SyncSendT2(funcID, "撤单", keys, values, ref ex, ref sInfo);
            if (retDt != null && retDt.Rows.Count > 0)
            {
                DataRow dr = retDt.Rows[0];
                // A reply without a status column is treated as success, as is a status of "10".
                // Any other status is a failure.
                if (!dr.Table.Columns.Contains("status") || (dr.Table.Columns.Contains("status") && Convert.ToString(dr["status"]) == "10"))
                {
                    result = "";
                    success = true;
                }
                else if (ex != null)
                {
                    // Failure text is prefixed with the entrust number and '|', so each failure
                    // message names the order it belongs to. The exception text is preferred over
                    // the GetErrorInfo text.
                    result = entrustNo + "|" + ex.ErrorInfo;
                }
                else
                {
                    result = entrustNo + "|" + sInfo;
                }
            }
            else if (ex != null)
            {
                result = entrustNo + "|" + ex.ErrorInfo;
            }
            else
            {
                result = entrustNo + "|" + sInfo;
            }
            return success;
        }

        /// <summary>
        /// 锁定持仓
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] PackLockedDetail(IT2Packer p, List<HoldDetailedModel> listHoldDetail)
        {
            // Builds a two-column packed table with one record per hold detail. The AddValue calls
            // must follow the AddField order for each item, number first and then locked amount,
            // or the columns would be misread.
            p.BeginPack();
            p.AddField("pHoldDetailNo", T2PackerFieldType.F_STRING, 16000000, 4);
            p.AddField("pLockedAmount", T2PackerFieldType.F_STRING, 16000000, 4);
            foreach (var item in listHoldDetail)
            {
                p.AddValue(item.HoldDetailNo);
                p.AddValue(item.LockedAmount);
            }
            p.EndPack();
            return p.PackerBuffer;
        }
        /// <summary>
        /// 解锁持仓
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] PackUnLockedDetail(IT2Packer p, List<LockedDetailModel> listLockedDetail)
        {
            // Same layout as PackLockedDetail, but the second column carries the unlock amount
            // taken from LockedDetailModel.
            p.BeginPack();
            p.AddField("pHoldDetailNo", T2PackerFieldType.F_STRING, 16000000, 4);
            p.AddField("pUnLockedAmount", T2PackerFieldType.F_STRING, 16000000, 4);
            foreach (var item in listLockedDetail)
            {
                p.AddValue(item.HoldDetailNo);
                p.AddValue(item.UnLockedAmount);
            }
            p.EndPack();
            return p.PackerBuffer;
        }
        /// <summary>
        /// 移仓请求
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] PackShiftPositionDetail(IT2Packer p, List<ShiftPositionDetailModel> listShiftPositionDetail)
        {
            // Four columns per record, added in this order: detail number, held amount, shift
            // amount and delivery price. Changing the field list requires the same change in the
            // value loop below.
            p.BeginPack();
            p.AddField("pHoldDetailNo", T2PackerFieldType.F_STRING, 16000000, 4);
            p.AddField("pHoldAmount", T2PackerFieldType.F_STRING, 16000000, 4);
            p.AddField("pShiftAmount", T2PackerFieldType.F_STRING, 16000000, 4);
            p.AddField("pDeliveryPrice", T2PackerFieldType.F_STRING, 16000000, 4);
            foreach (var item in listShiftPositionDetail)
            {
                p.AddValue(item.HoldDetailNo);
                p.AddValue(item.HoldAmount);
                p.AddValue(item.ShiftAmount);
                p.AddValue(item.DeliveryPrice);
            }
            p.EndPack();
            return p.PackerBuffer;
        }


        /// <summary>
        /// 持仓锁定
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LockPosition(string marketId,
                                                string tradeAccount,
                                                string userAccount,
                                                string longGoodsCode,
                                                string shortGoodsCode,
                                                decimal lockedAmount,
                                                List<HoldDetailedModel> longLockPositionDetail,
                                                List<HoldDetailedModel> shortLockPositionDetail,
                                                ref string result)
        {
            bool success = false;
            int funcID = T2FunctionID.LockPosition;
            
            List<String> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);


            // Eleven values. Indexes 9 and 10 are placeholders for the packed long and short
            // detail buffers and must line up with the last two configured keys.
            List<Object> values = new List<object>(new object[] { marketId, GlobalData.CurrentUser.RootUserId, GlobalData.UserId, GlobalData.Account, tradeAccount,
                userAccount, longGoodsCode, shortGoodsCode, lockedAmount, null, null});

            // If at least one side has details, both slots stay in the request, and a side without
            // details is sent as null.
            if (longLockPositionDetail != null || shortLockPositionDetail != null)
            {
                // One packer from UcfContext.T2 is used for both sides, and each pack call starts
                // with BeginPack.
                IT2Packer packer = UcfContext.T2.GetT2Packer();
                try
                {
                    values[9] = longLockPositionDetail == null ? null : PackLockedDetail(packer, longLockPositionDetail);//锁定的持仓明细
                    values[10] = shortLockPositionDetail == null ? null : PackLockedDetail(packer, shortLockPositionDetail);//锁定的持仓明细
                }
                catch
                {
                }
            }
            else
            {
                // With no details on either side, both trailing parameters are dropped. Index 10
                // is removed before index 9, because removing 9 first would shift the last entry
                // down and the second RemoveAt(10) would be out of range.
                keys.RemoveAt(10);
                keys.RemoveAt(9);
                values.RemoveAt(10);
                values.RemoveAt(9);
            }

            T2Exception ex = null;
            string sInfo = string.Empty;
            DataTable retDt = SyncSendT2(funcID, "持仓锁定", keys, values, ref ex, ref sInfo);
            if (retDt != null && retDt.Rows.Count > 0)
            {
                DataRow dr = retDt.Rows[0];
                // Success here means a status column that holds an empty string, unlike the "10"
                // used by the fund operations.
                if (dr.Table.Columns.Contains("status") && Convert.ToString(dr["status"]) == "")
                {
                    result = "";
                    success = true;
                }
                else if (ex != null)
                {
                    // Keeps the text between the first and any second '(' in ErrorInfo and strips
                    // two fixed database markers. For example, "x(msg SQLERR=-4088)" becomes "msg
                    // )".
                    result = ex.ErrorInfo.Split(new char[] { '(' })[1].Replace("SQLERR=-4088", "").Replace("DB2 SQL error", "");
                }
                else
                {
                    result = sInfo;
                }
            }
            else if (ex != null)
            {
                result = ex.ErrorInfo.Split(new char[] { '(' })[1].Replace("SQLERR=-4088", "").Replace("DB2 SQL error", "");
            }
            else
            {
                result = sInfo;
            }
            return success;
        }

        /// <summary>
        /// 持仓解锁
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool UnLockPosition(
                                                    string marketId,
                                                    string tradeAccount,
                                                    string userAccount,
                                                    decimal unLockedAmount,
                                                    string lockedNo,
                                                    List<LockedDetailModel> longUnLockPositionDetail,
                                                    List<LockedDetailModel> shortUnLockPositionDetail,
                                                    ref string result)
        {
            bool success = false;
            int funcID = T2FunctionID.UnLockPosition;

            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);

            // Ten values. Indexes 8 and 9 carry the packed long and short unlock details and pair
            // with the last two configured keys.
            List<Object> values = new List<object>(new object[] { marketId, GlobalData.CurrentUser.RootUserId, GlobalData.UserId, GlobalData.Account,
                tradeAccount, userAccount, unLockedAmount, lockedNo, null, null });
        
            if (longUnLockPositionDetail != null || shortUnLockPositionDetail != null)
            {
                IT2Packer packer = UcfContext.T2.GetT2Packer();
                try
                {
                    values[8] = longUnLockPositionDetail == null ? null : PackUnLockedDetail(packer, longUnLockPositionDetail);//锁定的持仓明细
                    values[9] = shortUnLockPositionDetail == null ? null : PackUnLockedDetail(packer, shortUnLockPositionDetail);//锁定的持仓明细
                }
                catch
                {
                }
            }
            else
            {
                // Same higher-index-first removal as in LockPosition, here for slots 9 and 8, so
                // both keys and values shrink from ten entries to eight.
                keys.RemoveAt(9);
                keys.RemoveAt(8);
                values.RemoveAt(9);
                values.RemoveAt(8);
            }

            T2Exception ex = null;
            string sInfo = string.Empty;
            DataTable retDt = SyncSendT2(funcID, "持仓解锁", keys, values, ref ex, ref sInfo);
            if (retDt != null && retDt.Rows.Count > 0)
            {
                DataRow dr = retDt.Rows[0];
                if (dr.Table.Columns.Contains("status") && Convert.ToString(dr["status"]) == "")
                {
                    result = "";
                    success = true;
                }
                else if (ex != null)
                {
                    // Same error trimming as LockPosition: the segment after the first '(' with
                    // the two database markers removed.
                    result = ex.ErrorInfo.Split(new char[] { '(' })[1].Replace("SQLERR=-4088", "").Replace("DB2 SQL error", "");
                }
                else
                {
                    result = sInfo;
                }
            }
            else if (ex != null)
            {
                result = ex.ErrorInfo.Split(new char[] { '(' })[1].Replace("SQLERR=-4088", "").Replace("DB2 SQL error", "");
            }
            else
            {
                result = sInfo;
            }
            return success;
        }

        /// <summary>
        /// 交割申请
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeliveryApply(
                                                    string marketId,
                                                    string tradeAccount,
                                                    string userAccount,
                                                    string goodsCode,
                                                    string entrustBs,
                                                    decimal deliveryAmount,
                                                    List<ShiftPositionDetailModel> listShiftPositionDetail,
                                                    out string result)
        {
            bool success = false;
            int funcID = T2FunctionID.DeliveryApply;

            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);

            // Only one detail slot, index 9, holds the packed shift-position records. It is
            // removed together with its key when the list is null.
            List<object> values = new List<object>(new object[] { marketId, GlobalData.CurrentUser.RootUserId, GlobalData.UserId, GlobalData.Account,
                tradeAccount, userAccount, goodsCode, entrustBs, deliveryAmount, null });

            if (listShiftPositionDetail!= null)
            {
                IT2Packer packer = UcfContext.T2.GetT2Packer();
                try
                {
                    values[9] = PackShiftPositionDetail(packer, listShiftPositionDetail);
                }
                catch
                {
                }
            }
            else
            {
                keys.RemoveAt(9);
                values.RemoveAt(9);
            }

            T2Exception ex = null;
            string sInfo = string.Empty;
            DataTable retDt = SyncSendT2(funcID, "交割申请", keys, values, ref ex, ref sInfo);
            if (retDt != null && retDt.Rows.Count > 0)
            {
                DataRow dr = retDt.Rows[0];
                // Status "0" or an empty string counts as success. A reply row without a status
                // column counts as a failure.
                if ((dr.Table.Columns.Contains("status") && Convert.ToString(dr["status"]) == "0")
                    || (dr.Table.Columns.Contains("status") && Convert.ToString(dr["status"]) == ""))
                {
                    result = "";
                    success = true;
                }
                else if (ex != null)
                {
                    // Failure messages are chosen in this order: the T2Exception text, then a
                    // non-empty GetErrorInfo text, then the reply row's own errinfo column.
                    result = ex.ErrorInfo;
                }
                else if (sInfo != "")
                {
                    result = sInfo;
                }
                else
                    result = Convert.ToString(dr["errinfo"]);
            }
            else if (ex != null)
            {
                result = ex.ErrorInfo;
            }
            else
            {
                result = sInfo;
            }
            return success;
        }

        /// <summary>
        /// 交割撤销申请
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeliveryRevoke(
                                                        string marketId,
                                                        string userId,
                                                        string tradeUserId,
                                                        string tradeAccount,
                                                        string userAccount,
                                                        string deliveryNo,
                                                        ref string result)
        {
            bool success = false;
            int funcID = T2FunctionID.DeliveryRevoke;

            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
            // Unlike the other delivery calls, the user id and trade user id come from the caller
            // rather than from GlobalData.
            List<object> values = new List<object>(new object[] {marketId, userId, tradeUserId, tradeAccount, userAccount, deliveryNo});

            T2Exception ex = null;
            string sInfo = string.Empty;

            DataTable retDt = SyncSendT2(funcID, "交割撤销申请", keys, values, ref ex, ref sInfo);
            if (retDt != null && retDt.Rows.Count > 0)
            {
                DataRow dr = retDt.Rows[0];
                // Without a status column the request is treated as failed, which is the reverse
                // of the rule in RevokeOrder.
                if (dr.Table.Columns.Contains("status"))
                {
                    if (Convert.ToString(dr["status"]) == "0" || Convert.ToString(dr["status"]) == "")
                    {
                        result = "";
                        success = true;
                    }
                    else if (ex != null)
                    {
                        // Every failure message begins with deliveryNo and '|', followed by the
                        // exception text or the GetErrorInfo text.
                        result = deliveryNo + "|" + ex.ErrorInfo;
                    }
                    else
                    {
                        result = deliveryNo + "|" + sInfo;
                    }
                }
                else if (ex != null)
                {
                    result = deliveryNo + "|" + ex.ErrorInfo;
                }
                else
                {
                    result = deliveryNo + "|" + sInfo;
                }
            }
            else if (ex != null)
            {
                result = deliveryNo + "|" + ex.ErrorInfo;
            }
            else
            {
                result = deliveryNo + "|" + sInfo;
            }
            return success;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="oldPwd"></param>
        /// <param name="newPwd"></param>
        /// <param name="pwdType"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ChangePayPwd(string oldPwd, string newPwd, string pwdType, ref string result)
        {
            bool success = false;
            int funcID = T2FunctionID.ChangePayPwd;
            // Both the old and the new password are hashed with MD5Encrypt32 before sending, and
            // logValues replaces them with asterisks.
            string Oldpwd = MD5Encrypt32(oldPwd);
            string Newpwd = MD5Encrypt32(newPwd);
            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
            List<object> values = new List<object>(new object[] { GlobalData.UserId, pwdType, Oldpwd, Newpwd});
            List<object> logValues = new List<object>(new object[] { GlobalData.UserId, pwdType, "******", "******" });

            T2Exception ex = null;
            string sInfo = string.Empty;

            DataTable retDt = SyncSendT2(funcID, "交易密码修改", keys, values, ref ex, ref sInfo, logValues);
            if (retDt != null && retDt.Rows.Count > 0)
            {
                DataRow dr = retDt.Rows[0];
                // Success is signalled by a result column equal to "success", not by a status
                // code.
                if (dr.Table.Columns.Contains("result") && Convert.ToString(dr["result"]) == "success")
                {
                    result = "";
                    success = true;
                }
                else
                {
                    result = ex != null ? ex.ErrorInfo : sInfo;
                }
            }
            else
            {
                result = ex != null ? ex.ErrorInfo : sInfo;
            }
            return success;
        }

        /// <summary>
        /// 查询行情交易品系
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetQueryBrandData(int funcid, string micid, string userfor)
        {
            IT2ESBMessage esbMsg = null;
            DataTable dt = null;
            try
            {
                // Parameter names are fixed inline. The market ID is sent empty, and the user
                // comes from GlobalData.CurrentUser.UserID. funcid and the log label come from the
                // caller.
                List<object> values = new List<object>(new object[] { "", GlobalData.CurrentUser.UserID });
                List<string> keys = new List<string>(new string[] { "marketId", "userId" });
                T2Exception ex = null;
                string sInfo = string.Empty;
                // SyncSendT2 catches its own exceptions, so the handlers below only receive errors
                // raised while building the lists.
                dt = SyncSendT2(funcid, userfor, keys, values, ref ex, ref sInfo);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return dt;
        }

        /// <summary>
        /// 查询现货库存使用情况
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable QueryStockInfo()
        {
            DataTable dt = null;
            List<string> keys = new List<string>() { "operateUserAccount", "dealDateFrom", "dealDateTil", "stockAttriType" };
            // Both date bounds are sent as empty strings, and stockAttriType is sent as 0.
            // Function number 305630 is written inline.
            List<object> values = new List<object>() { GlobalData.Account, "", "", 0 };
            T2Exception ex = null;
            string errorInfo = string.Empty;
            dt = SyncSendT2(305630, "查询库存使用情况", keys, values, ref ex, ref errorInfo);
            // Any T2Exception discards the table, so callers only ever see null on error. Other
            // failures already give null from SyncSendT2.
            if (ex != null)
            {
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// 查询拆分合约盈亏明细
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable QueryQuanteStockInfo(string marketid)
        {
            DataTable dt = null;
            List<string> keys = new List<string>() { "marketId", "dealDateFrom", "goodsCode" };
            // goodsCode is sent as the literal "000" and dealDateFrom as an empty string. Function
            // number 305546 is inline, and the log label is the same as in QueryStockInfo.
            List<object> values = new List<object>() { marketid, "", "000" };
            T2Exception ex = null;
            string errorInfo = string.Empty;
            dt = SyncSendT2(305546, "查询库存使用情况", keys, values, ref ex, ref errorInfo);
            if (ex != null)
            {
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// 查询资金账号
        /// </summary>
        /// <param name="callback"> </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetFundAccount(OnReceivedDataTableDelegate callback)
        {
            // The callback methods from here to the end follow one pattern: build the values in
            // configured key order, hand them to AsyncSendT2, and return true unless an exception
            // reaches this method. The ex that AsyncSendT2 may fill is not read, and the reply
            // rows arrive through callback.
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.GetFundAccount;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Only the logged-in user id is sent.
                List<object> values = new List<object>(new object[] { GlobalData.UserId });

                T2Exception ex = null;

                AsyncSendT2(funcID, "查询资金账户", keys, values, callback, ref ex);

            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 资金账户余额查询
        /// </summary>
        /// <param name="fundAccount"> 资金账户</param>
        /// <param name="callback"> </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FundAccountBanlaceQuery(string fundAccount, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.FundAccountBanlaceQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // The fund account passed in is the only parameter.
                List<object> values = new List<object>(new object[] { fundAccount });

                T2Exception ex = null;
                AsyncSendT2(funcID, "资金账户余额信息", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 分账户余额信息查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SubsidiaryAccountBanlaceQuery(string marketId, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.SubsidiaryAccountBanlaceQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Market ID followed by user id, the same two-value shape that several queries
                // below also use.
                List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId });

                T2Exception ex = null;
                AsyncSendT2(funcID, "分账户余额信息查询", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// Synchronous counterpart of the callback overload. It returns the available balance as
        /// text and puts any error message in result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SubsidiaryAccountBanlaceQuery(string marketId, out string result)
        {
            string success = "";
            int funcID = T2FunctionID.SubsidiaryAccountBanlaceQuery;
            List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
            List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId });
            T2Exception ex = null;
            string sInfo = string.Empty;
            DataTable retDt = SyncSendT2(funcID, "分账户余额信息查询", keys, values, ref ex, ref sInfo);
            if (retDt != null && retDt.Rows.Count > 0)
            {
                DataRow dr = retDt.Rows[0];
                if (dr.Table.Columns.Contains("status") && Convert.ToString(dr["status"]) == "10")
                {
                    result = "";
                    // availableAmount is divided by 100 and formatted with {0:c}, the current
                    // culture's currency format. A value of 12345 therefore shows as 123.45 with
                    // that culture's symbol.
                    success = string.Format("{0:c}", decimal.Parse(dr["availableAmount"].ToString()) / new Decimal(100));
                }
                else
                {
                    result = IniOperate.GetDisplaySetting("ReturnMessage", "Message", enumBizType.TBT) + Convert.ToString(dr["message"]);
                    // A reply with a non-success status returns "0". When no row comes back, the
                    // return stays an empty string, so "" and "0" mark different failures.
                    success = "0";
                }
            }
            else
            {
                // The error text is the Message display prefix plus either the exception text or
                // the GetErrorInfo text.
                result = IniOperate.GetDisplaySetting("ReturnMessage", "Message", enumBizType.TBT) + (ex != null ? ex.ErrorInfo : sInfo);
            }
            return success;
        }
        /// <summary>
        /// 交收账户余额查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SettlementAccountBanlaceQuery(string marketId, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.SettlementAccountBanlaceQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId });

                T2Exception ex = null;
                AsyncSendT2(funcID, "交收账户余额信息查询", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 查询交收账号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetSettlementAccount(OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.GetSettlementAccount;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Only the logged-in user id is sent, as in GetFundAccount.
                List<object> values = new List<object>(new object[] { GlobalData.UserId });

                T2Exception ex = null;

                AsyncSendT2(funcID, "查询交收账户", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 查询子账户
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetSubsidiaryAccount(string marketId, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.GetSubsidiaryAccount;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Market ID and user id, in that order.
                List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId });

                T2Exception ex = null;

                AsyncSendT2(funcID, "查询子账户", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 查询银行列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBank(string marketId, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.BankQuery;
       
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Uses the BankQuery function number with market ID and user id as its values.
                List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId });

                T2Exception ex = null;

                AsyncSendT2(funcID, "查询银行列表", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 查询银行账号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBankAccount(string fundAccount, string marketid, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.GetBankAccount;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // The order here is user id followed by fund account, unlike the market-first
                // queries.
                List<object> values = new List<object>(new object[] { GlobalData.UserId, fundAccount });

                T2Exception ex = null;

                AsyncSendT2(funcID, "查询银行账号", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 委托单查询
        /// </summary>
        /// <param name="callback"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RevokeQuery(int actionIn, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.QueryRevoke;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // The account, an empty string, actionIn, 500 and two empty strings fill the
                // configured keys by position.
                List<object> values = new List<object>(new object[] { GlobalData.Account,"",actionIn,500,"",""});
                
                T2Exception ex = null;
                AsyncSendT2(funcID, "交易密码修改", keys, values, callback, ref ex);

            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 查询资金记录
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FundRecordQuery(string marketId, string tradeCode,OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.FundRecordQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // After market, user id, an empty string and tradeCode come two empty strings,
                // then the fixed values "0", 1 and 500.
                List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId,"",tradeCode,"","","0",1,500});
                T2Exception ex = null;
                AsyncSendT2(funcID, "资金记录查询", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 银行流水查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BankFlowQuery(string marketId,string transType,string transStatus,decimal startTime,decimal endTime, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.BankFlowQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // transType, transStatus and the decimal start and end values sit between the user
                // id and the fixed trailing values 1 and 500.
                List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId, transType,transStatus,startTime,endTime,1,500 });
                T2Exception ex = null;
                AsyncSendT2(funcID, "银行流水查询", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 持仓明细查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HoldQuery(string holdbs, string goodsCode, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.HoldQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Sends the account, holdbs, an empty string and goodsCode. Unlike the
                // market-first queries, no market ID is sent.
                List<object> values = new List<object>(new object[] { GlobalData.Account, holdbs, "", goodsCode });
                T2Exception ex = null;
                AsyncSendT2(funcID, "获取持仓明细查询信息", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        ///持仓总览查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HoldDetailQuery(string marketId, string holdbs, string goodsCode, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.HoldDetailQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Same values as HoldQuery with the market ID placed in front.
                List<object> values = new List<object>(new object[] { marketId, GlobalData.Account,holdbs, "", goodsCode });
                T2Exception ex = null;
                AsyncSendT2(funcID, "获取持仓总览查询信息", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }


        /// <summary>
        ///当日交割申请情况查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TodayDeliveryQuery(string goodsCode, string deliverStatus, string isCancel,OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.TodayDeliveryQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Root user id and user id, two empty strings, then the goods, status and cancel
                // filters, followed by a fixed 1000.
                List<object> values = new List<object>(new object[] { GlobalData.CurrentUser.RootUserId, GlobalData.UserId, "", "", goodsCode, deliverStatus, isCancel, 1000 });
                T2Exception ex = null;
                AsyncSendT2(funcID, "获取当日交割申请情况查询信息", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        ///历史交割申请情况查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HisDeliveryQuery(string goodsCode,decimal beginDate, decimal endDate,string deliverStatus , OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.HisDeliveryQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Starts with an empty string, then the same identity fields as
                // TodayDeliveryQuery. The beginDate and endDate decimals come before deliverStatus
                // and the fixed 1000.
                List<object> values = new List<object>(new object[] {"", GlobalData.CurrentUser.RootUserId, GlobalData.UserId, "", "", goodsCode, beginDate, endDate, deliverStatus , 1000 });
                T2Exception ex = null;
                AsyncSendT2(funcID, "获取历史交割申请情况查询信息", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        ///持仓锁定查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LockPositionQuery(string marketId, string lockedNo, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.LockQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // lockedNo narrows the query to one lock record, and the third slot is sent empty.
                List<object> values = new List<object>(new object[] { marketId, GlobalData.Account, "", lockedNo });
                T2Exception ex = null;
                AsyncSendT2(funcID, "查询持仓锁定信息", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 交易账单查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BillQuery(string marketId, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.BillQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Market ID and user id select the account's bill.
                List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId});
                T2Exception ex = null;
                AsyncSendT2(funcID, "查询历史账单信息", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        ///持仓汇总查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HoldSummaryQuery(string marketId, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.HoldSummaryQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Market ID and user id, the same values used by DealSummaryQuery and
                // PlanSummaryQuery.
                List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId });
                T2Exception ex = null;
                AsyncSendT2(funcID, "获取持仓汇总信息", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        ///成交汇总查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DealSummaryQuery(string marketId, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.DealSummaryQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Market ID and user id. TransSummaryQuery below sends this same request.
                List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId });
                T2Exception ex = null;
                AsyncSendT2(funcID, "获取成交汇总信息", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        ///成交汇总查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TransSummaryQuery(string marketId, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                // Sends the DealSummaryQuery function number with the same values and log label as
                // DealSummaryQuery, so the two methods issue identical requests.
                int funcID = T2FunctionID.DealSummaryQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId });
                T2Exception ex = null;
                AsyncSendT2(funcID, "获取成交汇总信息", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }

        /// <summary>
        /// 买卖计划汇总查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool PlanSummaryQuery(string marketId, OnReceivedDataTableDelegate callback)
        {
            bool result = true;
            IT2ESBMessage esbMsg = null;
            try
            {
                int funcID = T2FunctionID.PlanSummaryQuery;
                List<string> keys = XmlOperate.T2FuncPara.GetT2Para(funcID);
                // Market ID and user id for the plan summary function.
                List<object> values = new List<object>(new object[] { marketId, GlobalData.UserId });
                T2Exception ex = null;
                AsyncSendT2(funcID, "获取买卖计划汇总信息", keys, values, callback, ref ex);
            }
            catch (T2Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            catch (Exception err)
            {
                UcfContext.LogError(err.ToString());
                result = false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return result;
        }
    }
}
