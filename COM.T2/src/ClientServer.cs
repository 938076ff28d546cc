/*
 * Wraps the broker messaging link for sign-in, registration and watchlist upkeep. Each method
 * first checks UcfContext.T2.Connected. It then builds two parallel lists, field names and field
 * values matched by position, and sends them through T2Operate under a numeric function code and a
 * service name. Sign-in and watchlist calls wait for a DataTable reply, passing 10000 as the
 * timeout argument, and read only its first row. Registration is sent asynchronously and answered
 * through the caller's callback, and no state is kept between calls.
 */
using System.Collections.Generic;
using HSUCF.Communication;
using HSUCF.WPF.Core;
using System.Data;
using COM.Model;

namespace COM.T2
{
    public class ClientServer
    {

        #region T2客户端登录
        /// <summary>
        /// true:正确
        /// </summary>
        public static bool HqLoginClient(string phoneNo, string password, out string errorInfo)
        {
            // Stays false on every path except an ErrorNo of "0". errorInfo is assigned on every
            // branch, since it is an out parameter.
            bool result = false;
            if (UcfContext.T2.Connected)
            {
               
                int funNo = 11000001;
                List<string> fieldNameList = new List<string>{"Phone", "Password"};
                List<object> fieldTextList = new List<object>{phoneNo, password};
                List<object> logParas = new List<object>{phoneNo, "TOOL_HQ_USER_LOGIN"};

                T2Exception t2Exception = null;
                string errorMsg = string.Empty;

                DataTable dt = T2Operate.SyncSendT2(funNo, "TOOL_HQ_USER_LOGIN", fieldNameList, fieldTextList, ref t2Exception, ref errorMsg, logParas,10000);
                // A failure reported in t2Exception takes precedence, so its ErrorInfo becomes the
                // message and the table is ignored.
                if (t2Exception == null)
                {
                    // A null or empty table, or one without an ErrorNo column, counts as no reply
                    // and yields the configured T2ReturnNull text. Checking the column first
                    // avoids reading a column that does not exist.
                    if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("ErrorNo"))
                    {
                        // Success is the literal string "0". Any other code returns false with the
                        // ErrorInfo text from the same first row.
                        if (dt.Rows[0]["ErrorNo"].ToString() == "0")
                        {
                            result = true;
                            errorInfo = "登录成功！";
                        }
                        else
                        {
                            errorInfo = dt.Rows[0]["ErrorInfo"].ToString();
                        }
                    }
                    else
                    {
                        errorInfo = PrivirioConfig.T2ReturnNull;
                    }
                }
                else
                {
                    errorInfo = t2Exception.ErrorInfo;
                }
            }
            else
            {
                // When the link is down nothing is sent, and the configured T2Disconnect text
                // comes back with false.
                errorInfo = PrivirioConfig.T2Disconnect;
            }
            return result;
        }
        #endregion
        #region  T2客户端注册碁
        /// <summary>
        /// true：正确
        /// </summary>
        public static bool RegistorClient(string phoneNo, string password, OnReceivedDataTableDelegate callback)
        {
            bool result = UcfContext.T2.Connected;
            if (UcfContext.T2.Connected)
            {
                int funNo = 11000002;
                List<string> fieldNameList = new List<string>{"Phone", "Password"};
                List<object> fieldTextList = new List<object>{phoneNo, password};
                List<object> logParas = new List<object>{phoneNo, "TOOL_HQ_USER_REGISTER"};
                T2Exception t2Exception = null; 
                // The reply arrives later through callback. The boolean only reports whether the
                // send raised a t2Exception, not whether registration succeeded.
                T2Operate.AsyncSendT2(funNo, "TOOL_HQ_USER_REGISTER", fieldNameList, fieldTextList, callback, ref t2Exception, logParas);
                if (t2Exception != null)
                    result = false;
            } 
            return result;
        }
        #endregion
        #region 查询行情
        public static DataTable QueryMyHq(string phoneNo)
        {
            // Returns the raw reply table, or null when the link is down. Neither t2Exception nor
            // ErrorNo is checked, so callers must tell an error reply from a watchlist themselves.
            DataTable dt = null;
            if (UcfContext.T2.Connected)
            {
                int funNo = 11000005;
                List<string> fieldNameList = new List<string> { "Phone" };
                List<object> fieldTextList = new List<object> { phoneNo };

                T2Exception t2Exception = null;
                string errorMsg = string.Empty;
               dt = T2Operate.SyncSendT2(funNo, "TOOL_HQ_USER_QRY_PRODUCT", fieldNameList, fieldTextList, ref t2Exception, ref errorMsg, null, 10000);
            }
            return dt;
        }
        #endregion
        #region 添加自选
        public static bool  InsertHq(string phoneNo,string  stockCode, string market)
        {
            
            if (UcfContext.T2.Connected)
            {
                int funNo = 11000006;
                // Field names are sent exactly as written, including the lowercase market key, in
                // the same order as their values.
                List<string> fieldNameList = new List<string> { "Phone", "StockCode", "market" };
                List<object> fieldTextList = new List<object> { phoneNo, stockCode, market };

                T2Exception t2Exception = null;
                string errorMsg = string.Empty;
                DataTable dt = T2Operate.SyncSendT2(funNo, "TOOL_HQ_USER_INS_PRODUCT", fieldNameList, fieldTextList, ref t2Exception, ref errorMsg, null, 10000);

               
                // Returns true only when the first reply row carries ErrorNo "0". A null or empty
                // table, a missing ErrorNo column or any other code gives false.
                if (dt == null || dt.Rows.Count <= 0)
                { return false; }
                else
                { 
                    if (!dt.Columns.Contains("ErrorNo") || dt.Rows[0]["ErrorNo"].ToString()!="0")
                    { return false; }
                }
                    return true;
            }
            return false;
        }
        #endregion
        #region 删除自选
        /// <summary>
        /// Mirrors InsertHq with the delete function code and service name, using the same
        /// first-row ErrorNo rule for its result.
        /// </summary>
        public static bool DeleteHq(string phoneNo, string stockCode, string market)
        {
            if (UcfContext.T2.Connected)
            {
                int funNo = 11000007;
                List<string> fieldNameList = new List<string> { "Phone", "StockCode", "market" };
                List<object> fieldTextList = new List<object> { phoneNo, stockCode, market };
                T2Exception t2Exception = null;
                string errorMsg = string.Empty;
                DataTable dt = T2Operate.SyncSendT2(funNo, "TOOL_HQ_USER_DEL_PRODUCT", fieldNameList, fieldTextList, ref t2Exception, ref errorMsg, null, 10000);

                if (dt == null || dt.Rows.Count <= 0)
                { return false; }
                else
                {
                    if (!dt.Columns.Contains("ErrorNo") || dt.Rows[0]["ErrorNo"].ToString() != "0")
                    { return false; }
                }
                return true;
            }
            return false;
        }
        #endregion

    }
}
