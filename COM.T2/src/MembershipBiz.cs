/*
 * Handles the user-centre side of the client over the T2 connection held by UcfContext.T2. It
 * covers login and asset-management login, password tips and delays, registration, password reset
 * and check codes, and it also finds the client's public IP and MAC address. Synchronous calls
 * build parallel key and value lists, call T2Operate.SyncSendT2 and read the first returned row. A
 * successful login then fills GlobalData with the current user, its markets and its child trade
 * accounts. Asynchronous calls hand the reply to the caller's callback. A static tree shared by
 * all callers maps market IDs to trade account IDs and is filled by AddMarket and read by
 * GetTradeAccount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Management;
using System.Net;
using System.Text.RegularExpressions;
using COM.Interface;
using COM.Model;
using COM.XmlOperate;
using HSUCF.Communication;
using HSUCF.WPF.Core;

namespace COM.T2
{
    /// <summary>
    /// 用户中心业务逻辑
    /// </summary>
    public class MembershipBiz
    {
        /// <summary>
        /// 交易账户缓存
        /// </summary> 
        private static LeftLeaningRedBlackTree<String, String> tradeAccNetLeftRBT=new LeftLeaningRedBlackTree<string, string>(string.Compare);//TradeAccCache
        /// <summary>
        /// 获取登录校验码
        /// </summary>
        /// <param name="token">会话令牌</param>
        /// <param name="callback">回调方法</param>
        /// <returns>成功与否</returns>
        public static bool GetLoginCheckCode(string token,OnReceivedDataTableDelegate callback)
        {
            // Request keys and values pair up by position, so the single key "token" matches the
            // single value added below.
            var requestkeys = new List<string> { "token" };
            var paramObjlist = new List<object>();
            paramObjlist.Add(token);
            T2Exception exception = null;
            var errorInfo = string.Empty;            
            // The call is asynchronous, so returning true only means the request was handed off
            // without a T2Exception. The check code itself arrives later through callback. Unlike
            // most methods here, the connection state is not checked first.
            T2Operate.AsyncSendT2(314322, "305418", requestkeys, paramObjlist, callback, ref exception);
            if (exception == null) return true;
            return false;
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="account">用户账号</param>
        /// <param name="pwd">登录密码</param>
        /// <param name="chechcode">短信验证码</param>
        /// <param name="token"> 会话令牌</param>
        /// <param name="result">返回结果</param>
        /// <returns>返回true表示登录成功</returns>
        public static bool CheckLogin(string account, string pwd, string chechcode, string token, out string result)
        {
            bool l = false;
            int functionId = T2FunctionID.Login;
            // The outcome is decided in this order: no connection gives
            // PrivirioConfig.T2Disconnect; a T2Exception gives its ErrorInfo; a null or empty
            // table gives T2ReturnNull; a non-empty ErrorInfo column gives that text; a
            // ReturnValue other than "0" gives the configured login message; otherwise LoginBiz
            // decides.
            if (UcfContext.T2.Connected)
            {
                List<string> paraKeys = T2FuncPara.GetT2Para(functionId);//获得请求参数名称
                
                // The password is passed through T2Operate.MD5Encrypt32, and the result is what
                // goes into the request instead of the plain text.
                string encryptpwd = T2Operate.MD5Encrypt32(pwd);
                List<object> paraInt = new List<object>() { account.TrimEnd(), encryptpwd, UcfContext.T2.SelfAddress.Split(':')[0], "ucf", "2.2.0.0", "900100", chechcode, token };//构建请求参数
                // This second list mirrors the first, but it holds '*' where the password goes,
                // the full address including any port, and 0 in place of "ucf". It is passed to
                // SyncSendT2 as its final argument.
                List<object> paraInt2 = new List<object>() { account.TrimEnd(), '*', UcfContext.T2.SelfAddress, 0, "2.2.0.0", "900100", chechcode, token };//设置请求数据
                T2Exception exp = null;
                var errstr = string.Empty;
                DataTable dt = T2Operate.SyncSendT2(T2FunctionID.Login, "305416", paraKeys, paraInt, ref exp, ref errstr, paraInt2);
                if (exp == null)
                {
                    // Only the first row is used. A missing table and an empty one are treated the
                    // same.
                    if (dt == null || (dt != null && dt.Rows.Count == 0))
                        result = PrivirioConfig.T2ReturnNull;
                    else
                    {
                        DataRow dr = dt.Rows[0];
                        // The row counts as error-free when the ErrorInfo column is absent or
                        // empty.
                        if (!dr.Table.Columns.Contains("ErrorInfo") || dr["ErrorInfo"].ToString() == string.Empty)
                        {
                            // On this path the server signals success with the text "0" in
                            // ReturnValue.
                            if (dr["ReturnValue"].ToString().Equals("0"))
                            {
                                l = true;
                                // The account message is placed in result first. LoginBiz then
                                // decides the final return value and overwrites result only when
                                // no market is found, so l = true above never reaches the caller
                                // by itself.
                                result = XMLForTxtHelper.GetMainContent(LibraryConfig.SystemConfigFile,
                                    PrivirioConfig.CLoginAccountNode);
                                l=LoginBiz(account,pwd,dr,ref result);
                            }
                            else
                                result = XMLForTxtHelper.GetMainContent(LibraryConfig.SystemConfigFile, PrivirioConfig.CLoginMessageNode);
                        }
                        else
                            result = dr["ErrorInfo"].ToString();
                    }
                }
                else
                {
                    // The T2 error text is reported in place of any table content.
                    result = exp.ErrorInfo;
                }
            }
            else
            {
                result = PrivirioConfig.T2Disconnect;
            }
            return l;
        }
        /// <summary>
        /// 资产管理登录
        /// </summary>
        /// <param name="account">用户账号</param>
        /// <param name="pwd">登录密码</param>
        /// <param name="chechcode">短信验证码</param>
        /// <param name="token"> 会话令牌</param>
        /// <param name="result">返回结果</param>
        /// <returns>返回true表示登录成功</returns>
        public static bool AssetLogin(string account, string pwd, string chechcode, string token, out string result)
        {
            bool l = false;
            // This follows the same flow as CheckLogin but uses the asset-login function ID and
            // service code. It also treats success differently, as noted below.
            int functionId = T2FunctionID.AssetLogin;
            if (UcfContext.T2.Connected)
            {
                List<string> paraKeys = T2FuncPara.GetT2Para(functionId);//获得请求参数名称

                string encryptpwd = T2Operate.MD5Encrypt32(pwd);
                List<object> paraInt = new List<object>() { account.TrimEnd(), encryptpwd, UcfContext.T2.SelfAddress.Split(':')[0], "ucf", "2.2.0.0", "900100", chechcode, token };//构建请求参数
                List<object> paraInt2 = new List<object>() { account.TrimEnd(), '*', UcfContext.T2.SelfAddress, 0, "2.2.0.0", "900100", chechcode, token };//设置请求数据
                T2Exception exp = null;
                var errstr = string.Empty;
                DataTable dt = T2Operate.SyncSendT2(functionId, "314398", paraKeys, paraInt, ref exp, ref errstr, paraInt2);
                if (exp == null)
                {
                    if (dt == null || (dt != null && dt.Rows.Count == 0))
                        result = PrivirioConfig.T2ReturnNull;
                    else
                    {
                        DataRow dr = dt.Rows[0];
                        if (!dr.Table.Columns.Contains("ErrorInfo") || dr["ErrorInfo"].ToString() == string.Empty)
                        {
                            // Success here is the text "ucf" in the UserLoginCheck column, not a
                            // ReturnValue of "0".
                            if (dr["UserLoginCheck"].ToString().Equals("ucf"))
                            {
                                l = true;
                                result = XMLForTxtHelper.GetMainContent(LibraryConfig.SystemConfigFile,
                                    PrivirioConfig.CLoginAccountNode);
                                // AssetLoginBiz fills the same user fields as LoginBiz but does
                                // not record the previous account or load child accounts.
                                l=AssetLoginBiz(account,pwd,dr,ref result);
                            }
                            else
                                result = XMLForTxtHelper.GetMainContent(LibraryConfig.SystemConfigFile, PrivirioConfig.CLoginMessageNode);
                        }
                        else
                            result = dr["ErrorInfo"].ToString();
                    }
                }
                else
                {
                    result = exp.ErrorInfo;
                }
            }
            else
            {
                result = PrivirioConfig.T2Disconnect;
            }
            return l;
        }
        /// <summary>
        /// 修改密码提示
        /// </summary>
        /// <param name="account">账户</param>
        /// <param name="result">提示语</param>
        /// <returns>bool类型，true为显示提示语，false为不显示</returns>
        public static bool ModPasswordTip(string account, ref string result)
        {
            bool l = false;
            //是否显示修改密码提示
            result = "";
            // The return value means "show the tip". It stays false on every path except one: a
            // reply with no error, Validity not equal to "false", and a non-empty PasswordMessage.
            int functionId = 314399;
            try
            {
                if (UcfContext.T2.Connected)
                {
                    List<string> requestKey = new List<string> { "LoginName" };
                    List<object> sendData = new List<object>() { account.TrimEnd() };
                    // As in the other requests, a second list is passed as the last argument; here
                    // it holds only the trimmed account.
                    List<object> param = new List<object>() { account.TrimEnd() };
                    T2Exception exp = null;string errstr = string.Empty;
                    DataTable dt = T2Operate.SyncSendT2(functionId, "204910", requestKey, sendData,ref exp,ref errstr, param);
                    if (exp == null)
                    {
                        if (dt == null || (dt != null && dt.Rows.Count == 0))
                        {
                            result = PrivirioConfig.T2ReturnNull;
                            l =false;
                        }
                        else
                        {
                            DataRow dr = dt.Rows[0];
                            if (!dr.Table.Columns.Contains("ErrorInfo") || dr["ErrorInfo"].ToString() == string.Empty)
                            {
                                // When Validity is "false" the message is still placed in result,
                                // but the method returns false so no tip is shown.
                                if (dr["Validity"].ToString() == "false")
                                {
                                    result = dr["PasswordMessage"].ToString();
                                    l = false;
                                }
                                else
                                {
                                    result = dr["PasswordMessage"].ToString();
                                    // An empty message with a valid state also means no tip. For
                                    // example, Validity "true" with PasswordMessage "" returns
                                    // false with result "".
                                    if (result == "")
                                    {
                                        l = false;
                                    }
                                    else
                                    {
                                        l = true;
                                    }
                                }
                            }
                            else
                            {
                                result = dr["ErrorInfo"].ToString();
                                l = false;
                            }
                        }
                    }
                    else
                    {
                        result = exp.ErrorInfo;
                        l = false;
                    }
                }
                else
                {
                    result = PrivirioConfig.T2Disconnect;
                }
            }
            catch (Exception exp)
            {
                // Any other exception is logged and swallowed. The method then returns false, and
                // result keeps whatever was set before the exception.
                UcfContext.LogException(exp);
            }
            return l;
        }

        /// <summary>
        /// 修改密码延期
        /// </summary>
        /// <param name="account">账户</param>
        /// <param name="delaydays">延期天数</param>
        /// <param name="result">输出信息</param>
        /// <returns>做成功与失败的判断</returns>
        public static bool ModPasswordDelay(string account, string delaydays, ref string result)
        {
            bool l = false;
            //下次修改密码
            result = "";
            // This asks the server to postpone the next required password change by delaydays
            // days, passed as the string it was given. Success is reported whenever the first row
            // carries no error. The message from the server is returned in result.
            int functionId = 314400;
            if (UcfContext.T2.Connected)
            {
                List<string> requestKey = new List<string> { "LoginName", "Days" };
                List<object> sendData = new List<object>() { account.TrimEnd(), delaydays };
                List<object> param = new List<object>() { account.TrimEnd() };
                T2Exception exp = null;string errstr = string.Empty;
                DataTable dt = T2Operate.SyncSendT2(functionId, "204911", requestKey, sendData,ref exp,ref errstr,param);
                if (exp == null)
                {
                    if (dt == null || (dt != null && dt.Rows.Count == 0))
                    {
                        result = PrivirioConfig.T2ReturnNull;
                        l = false;
                    }
                    else
                    {
                        DataRow dr = dt.Rows[0];
                        if (!dr.Table.Columns.Contains("ErrorInfo") || dr["ErrorInfo"].ToString() == string.Empty)
                        {
                            // PasswordMessage is taken as given, even if it is empty, and still
                            // counts as success.
                            result = dr["PasswordMessage"].ToString();
                            l = true;
                        }
                        else
                        {
                            result = dr["ErrorInfo"].ToString();
                            l = false;
                        }
                    }
                }
                else
                {
                    result = exp.ErrorInfo;
                    l = false;
                }
            }
            else
            {
                result= PrivirioConfig.T2Disconnect;
            }
            return l;
        }
        /// <summary>
        /// 获取并判断服务端的Ip
        /// </summary>
        /// <param name="urlstr"></param>
        /// <returns></returns>
        public static string GetServerNetIP(string urlstr)
        {
            // The method posts an empty form to urlstr and pulls the first dotted IPv4-style
            // address out of the reply text. Any failure, such as a bad URL or a network or
            // decoding error, yields an empty string.
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(new Uri(urlstr));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // A zero-length body is declared and written, so the request stream is opened and
                // closed with no data.
                request.ContentLength = 0;
                request.CookieContainer = new CookieContainer();
                using (Stream outstream = request.GetRequestStream())
                {
                    outstream.Write(new byte[] { }, 0, 0);
                }
                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.2; WOW64";
                response = (HttpWebResponse)request.GetResponse();
                // The GBK code page is not built into .NET Core and later. The code-pages provider
                // must be registered before GetEncoding("gbk") will succeed.
                System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                StreamReader responseReader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding("gbk"));
                string responseText = responseReader.ReadToEnd();
                responseReader.Close();
                request.Abort();
                response.Close();
                return Regex.Match(responseText, @"\d{1,3}(\.\d{1,3}){3}").ToString();
            }
            catch (Exception)
            {
                // An empty result is the failure signal that getMacAndIP checks before trying the
                // next source.
                return "";
            }
            finally
            {
                // The response is closed again here so it is also released when an exception is
                // thrown after it was received.
                if (response != null) response.Close();
            }
        }
        /// <summary>
        /// 获取客户端的IP和MAC地址
        /// </summary>
        public static void getMacAndIP()
        {
            // Three sources are tried in a fixed order, and each is queried only if the previous
            // one returned an empty string. Each successful lookup is logged together with the
            // source that produced it.
            string url = "http://www.ip138.com/ip2city.asp";//外网
            string url3 = "http://www.net.cn/static/customercare/yourip.asp";
            string url2 = "http://pv.sohu.com/cityjson?ie=utf-8";
            string ip = "";
            ip = GetServerNetIP(url3);
            if (ip == "")
            {
                ip = GetServerNetIP(url);
                if (ip == "")
                {
                    ip = GetServerNetIP(url2);
                    UcfContext.LogInfo(url2 + "文本转换:" + ip);
                }
                else
                {
                    UcfContext.LogInfo(url + "文本转换:" + ip);
                }
            }
            else
            {
                UcfContext.LogInfo(url3 + "文本转换:" + ip);
            }
            if (ip == "" || ip.Trim() == "" || ip.Length < 5)
            {
                GlobalData.IpAddress = "127.0.0.1";
                UcfContext.LogInfo("获取到的服务端的IP地址为:" + GlobalData.IpAddress);
            }
            else
            {
                GlobalData.IpAddress = ip;
                UcfContext.LogInfo("获取到对端的IP:" + GlobalData.IpAddress);
            }
            UcfContext.LogInfo("ip:" + ip);
            //获取本机的MAC地址
            GetMacAddress();
        }
        /// <summary>
        /// 获取本机的MAC地址
        /// </summary>
        private static void GetMacAddress()
        {
            try
            {
                string macAddress = "";
                // The method queries WMI for network adapter configurations. This works only on
                // Windows, and any failure is logged by the catch below.
                ManagementClass query = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection queryCollection1 = query.GetInstances();
                foreach (ManagementObject mo in queryCollection1)
                {
                    // The MAC of the first adapter with IP enabled is taken, in whatever order WMI
                    // enumerates them.
                    if (mo["IPEnabled"].ToString() == "True")
                    {
                        macAddress = mo["MacAddress"].ToString();
                        break;
                    }
                }
                // If no adapter qualifies, GlobalData.MacAddress keeps its previous value, but the
                // empty result is still logged.
                if (macAddress != "")
                {
                    GlobalData.MacAddress = macAddress;
                }
                UcfContext.LogInfo("MAC地址：" + macAddress);
            }
            catch (Exception exp)
            {
                UcfContext.LogException(exp);
            }
        }
        /// <summary>
        /// 登录成功后设置当前用户信息
        /// </summary>
        /// <param name="account"></param>
        /// <param name="pwd"></param>
        /// <param name="row"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool LoginBiz(string account,string pwd,DataRow row,ref string result)
        {
            bool l = false;
            // The previous login account is saved before the current user is rebuilt from the
            // reply row.
            GlobalData.LastAccount = GlobalData.LoginAccount;
            GlobalData.CurrentUser = new UserModel();
            GlobalData.CurrentUser.UserID = row["UserID"].ToString();
            GlobalData.UserId = GlobalData.CurrentUser.UserID;
            GlobalData.CurrentUser.RootUserId = row["RootUserId"].ToString();
            // A sub-account reply carries a RootUserAccount. When it is empty, the user's own
            // LoginName is used as the root account.
            if (string.IsNullOrEmpty(row["RootUserAccount"].ToString()))
                GlobalData.CurrentUser.RootUserAccount = row["LoginName"].ToString();
            else
                GlobalData.CurrentUser.RootUserAccount = row["RootUserAccount"].ToString();
            GlobalData.CurrentUser.SecretPwd = row["SecPassword"].ToString();
            GlobalData.CurrentUser.Account = row["LoginName"].ToString();
            GlobalData.CurrentUser.Token = row["Token"].ToString();
            UcfContext.SetUser(account);
            GlobalData.Account = GlobalData.CurrentUser.Account;
            GlobalData.LoginMarkets = new List<MarketModel>();
            // The OpenMarket column holds a serialised table. T2Operate.GetDtFromByteArray turns
            // it into rows of MarketID, MarketName and Currency, and a null result leaves the
            // market list empty.
            DataTable dtmarket = T2Operate.GetDtFromByteArray(row["OpenMarket"]);
            if (dtmarket != null)
            {
                for (int i = 0; i < dtmarket.Rows.Count; i++)
                {
                    MarketModel market = new MarketModel();
                    market.MarketID = dtmarket.Rows[i]["MarketID"].ToString();
                    market.MarketName = dtmarket.Rows[i]["MarketName"].ToString();
                    market.Currency = dtmarket.Rows[i]["Currency"].ToString();
                    GlobalData.LoginMarkets.Add(market);
                }
            }
            // Login succeeds only if at least one market is open. Only then are child trade
            // accounts loaded, and GetChildAccount's own result does not affect the return value.
            if (GlobalData.LoginMarkets.Count > 0)
            {
                l = true;
                GetChildAccount();
            }
            else
            {
                result = PrivirioConfig.T2NoAssetAndMarket;
                l = false;
            }
            return l;
        }
        /// <summary>
        /// 获取资产管理的基本信息
        /// </summary>
        /// <param name="account"></param>
        /// <param name="pwd"></param>
        /// <param name="row"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool AssetLoginBiz(string account,string pwd,DataRow row,ref string result)
        {
            bool l = false;
            // The result of a successful asset login is applied to GlobalData in the same way as
            // LoginBiz. GlobalData.LastAccount is left alone and no child accounts are fetched.
            GlobalData.CurrentUser = new UserModel();
            GlobalData.CurrentUser.UserID = row["UserID"].ToString();
            GlobalData.UserId = GlobalData.CurrentUser.UserID;
            GlobalData.CurrentUser.RootUserId = row["RootUserId"].ToString();
            if (string.IsNullOrEmpty(row["RootUserAccount"].ToString()))
                GlobalData.CurrentUser.RootUserAccount = row["LoginName"].ToString();
            else
                GlobalData.CurrentUser.RootUserAccount = row["RootUserAccount"].ToString();
            GlobalData.CurrentUser.SecretPwd = row["SecPassword"].ToString();
            GlobalData.CurrentUser.Account = row["LoginName"].ToString();
            GlobalData.CurrentUser.Token = row["Token"].ToString();
            UcfContext.SetUser(account);
            GlobalData.Account = GlobalData.CurrentUser.Account;
            GlobalData.LoginMarkets = new List<MarketModel>();
            DataTable dtmarket = T2Operate.GetDtFromByteArray(row["OpenMarket"]);
            if (dtmarket != null)
            {
                for (int i = 0; i < dtmarket.Rows.Count; i++)
                {
                    MarketModel market = new MarketModel();
                    market.MarketID = dtmarket.Rows[i]["MarketID"].ToString();
                    market.MarketName = dtmarket.Rows[i]["MarketName"].ToString();
                    market.Currency = dtmarket.Rows[i]["Currency"].ToString();
                    GlobalData.LoginMarkets.Add(market);
                }
            }
            if (GlobalData.LoginMarkets.Count > 0)
            {
                l = true;
            }
            else
            {
                result = PrivirioConfig.T2NoAssetAndMarket;
                l = false;
            }
            return l;
        }
        /// <summary>
        /// 添加交易市场对应的交易账号
        /// </summary>
        /// <param name="marketid"></param>
        public static void AddMarket(string marketid)
        {
            // An entry with an empty account is added under marketid before the server is asked.
            // AddTradeAccount then adds a second entry keyed by the market ID the server returns.
            tradeAccNetLeftRBT.Add(marketid, string.Empty);
            AddTradeAccount(marketid);
        }
        /// <summary>
        /// 获取交易市场对应的交易账号
        /// </summary>
        /// <param name="marketid"></param>
        /// <returns></returns>
        public static String GetTradeAccount(String marketid)
        {
            // This reads from the static tree shared by all callers, keyed by market ID in
            // string.Compare order. Values come only from AddMarket.
            return tradeAccNetLeftRBT.GetValueFromKey(marketid);
        }
        /// <summary>
        /// 获取交易账户，并将之与交易市场关联
        /// </summary>
        /// <param name="marketid"></param>
        private static void AddTradeAccount(String marketid)
        {
            // The request uses the root user's ID, not the logged-in user's ID, so every
            // sub-account resolves trade accounts under the same root. CurrentUser must already be
            // set by a login.
            List<object> paraInt = new List<object>() { GlobalData.CurrentUser.RootUserId, 10, 1, marketid };//构建请求参数
            List<string> paraKeys = new List<string>() { "UserID", "OperType","AssetUserType", "MarketID" };
            T2Exception exp = null;
            var errstr = string.Empty;
            string stradeacc;
            DataTable dt = T2Operate.SyncSendT2(314307, "305869", paraKeys, paraInt, ref exp, ref errstr);
            // The market ID is replaced with the one from the reply. When nothing comes back, both
            // the key and the account become empty strings.
            if (dt != null && dt.Rows.Count > 0)
            {
                stradeacc = dt.Rows[0]["AssetUserID"].ToString();
                marketid = dt.Rows[0]["MarketID"].ToString();
            }
            else
            {
                stradeacc = marketid = string.Empty;
            }
            // On an empty reply this adds an entry under the empty-string key, not under the
            // requested market.
            tradeAccNetLeftRBT.Add(marketid, stradeacc);
        }
        /// <summary>
        /// 获取用户交易账户
        /// </summary>
        /// <returns></returns>
        public static bool GetChildAccount()
        {

            // The request sends the user ID and session token of the current user, so it needs a
            // completed login.
            var paraInt = new List<object> { GlobalData.CurrentUser.UserID, GlobalData.CurrentUser.Token };
            var paraKeys = new List<string> { "UserID", "Token"};
            T2Exception exp = null;
            String errstr = String.Empty;
            DataTable dt = T2Operate.SyncSendT2(314323, "306144", paraKeys, paraInt, ref exp,ref errstr);
            // The list is cleared first, so a failed request leaves it null rather than holding
            // accounts from an earlier user.
            GlobalData.LstTradeAccout = null;
            if (exp == null && dt != null)
            {
                // One TradeAccountModel is created per returned row, in row order. An empty table
                // yields an empty list and still returns true.
                GlobalData.LstTradeAccout = new List<TradeAccountModel>(dt.Rows.Count);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TradeAccountModel accountModel = new TradeAccountModel();                    
                    accountModel.Account = dt.Rows[i]["LoginName"].ToString();
                    accountModel.Status = dt.Rows[i]["Status"].ToString();
                    accountModel.RootUserID = dt.Rows[i]["RootUserId"].ToString();
                    accountModel.UserID = dt.Rows[i]["UserID"].ToString();
                    GlobalData.LstTradeAccout.Add(accountModel);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 登录用户心跳，判断T2是否连接
        /// </summary>
        /// <returns></returns>
        public static bool LoginUserHeartBeat()
        {
            // No heartbeat request is sent. The result is just the current T2 connection flag.
            bool l = true;
            int functionId = T2FunctionID.HeartBeat;
            if (UcfContext.T2.Connected)
            {
                l = true;
            }
            else
                l = false;
            return l;
        }
        /// <summary>
        /// 获取协议信息
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public static bool GetAgreement(OnReceivedDataTableDelegate callback)
        {
            if (UcfContext.T2.Connected)
            {
                T2Exception outExp = null;
                // The single parameter value 1 is sent for p_sTableAlias. True only means the
                // request was dispatched, and the agreement text comes back through callback.
                T2Operate.AsyncSendT2(306156, "306156", new List<string> { "p_sTableAlias" }, new List<object> { 1 }, callback, ref outExp);
                return outExp == null;
            }
            return false;
        }
        /// <summary>
        /// 资产管理注册用户
        /// </summary>
        /// <param name="account"></param>
        /// <param name="partFullName"></param>
        /// <param name="pwd"></param>
        /// <param name="certType"></param>
        /// <param name="certNo"></param>
        /// <param name="perZipcode"></param>
        /// <param name="cellPhone"></param>
        /// <param name="perEmail"></param>
        /// <param name="regChkCode"></param>
        /// <param name="markerocde"></param>
        /// <param name="callback">回调函数需处理错误情况</param>
        /// <returns></returns>
        public static bool RegistorSys(string account, string partFullName, string pwd, string certType
            , string certNo, string perZipcode, string cellPhone, string perEmail, string regChkCode,
            string markerocde, OnReceivedDataTableDelegate callback)
        {
            // Registration does not check the connection state first. A failure to send returns
            // false, and server-side errors must be handled in callback.
            const int functionId = 305835;
            string encryptpwd = T2Operate.MD5Encrypt32(pwd);
            // These sixteen keys pair by position with the sixteen values below. Adding or
            // reordering one list without the other sends fields under the wrong names.
            var requestkeys = new List<string>
             {
                 "UserRegWorkMode",
                 "SubKeyString",
                 "RegSource",
                 "PersonType",
                 "LoginName",
                 "PartFullName",
                 "Password",
                 "CertType",
                 "CertNo",
                 "ZipCode",
                 "CellPhone",
                 "Email",
                 "RegCheckCode",
                 "AppID",
                 "Version",
                 "MarketID"
             };
            // The password goes in hashed through MD5Encrypt32, in the seventh position to match
            // "Password". The fixed values fill the work mode, source, person type, application ID
            // and version fields.
            var paramObjlist = new List<object>
             {
                "ucf",
                "1",
                "0",
                "ucf",
                account,
                partFullName,
                encryptpwd,
                certType,
                certNo,
                perZipcode,
                cellPhone,
                perEmail,
                regChkCode,
                "900100",
                "2.2.0.0",
                markerocde
             };
            IT2ESBMessage esbMsg = null;
            bool flag;
            try
            {
                // Unlike the other calls, this one takes an ESB message directly from
                // UcfContext.T2 so that SystemNo can be set to 2 before the asynchronous send.
                esbMsg = UcfContext.T2.GetT2Esbmsg(functionId);
                esbMsg.SystemNo = 2;
                UcfContext.LogInfo(T2Operate.GetTradeInfoStr(functionId, "发送", requestkeys, paramObjlist));
                UcfContext.T2.AsyncGetDataTable(esbMsg, callback, requestkeys, paramObjlist);
                flag = true;
            }
            catch (T2Exception ex)
            {
                flag = false;
                UcfContext.LogError(ex.ToString());
            }
            catch (Exception ex)
            {
                flag = false;
                UcfContext.LogError(ex.ToString());
            }
            finally
            {
                // The message is always handed back to UcfContext.T2 in finally, whether the send
                // succeeded or threw.
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            return flag;
        }
        /// <summary>
        /// 重置密码
        /// </summary>
        /// <param name="account"></param>
        /// <param name="checkCode"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public static bool ResetPwd(string account,string checkCode,OnReceivedDataTableDelegate callback)
        {
            List<string> key = new List<string>() { "TableName", "CheckCode", "Account" };
            // The literal "Password" is sent as the TableName value, followed by the check code
            // and account in the same order as the keys. The connection state is not checked
            // first.
            List<object> param = new List<object>() { "Password",checkCode,account};
            T2Exception exp = null;
            T2Operate.AsyncSendT2(314309, "305943",key,param, callback,ref exp);
            if (exp != null)
                return false;
            return true;
        }
        /// <summary>
        /// 忘记密码验证码
        /// </summary>
        /// <param name="account"></param>
        /// <param name="cellPhone"></param>
        /// <returns></returns>
        public static bool GetForgetPWDCheckcode(string account, string cellPhone, OnReceivedDataTableDelegate callback)
        {
            // Forgotten-password codes and registration codes both use function 314308 with
            // service "305970". They differ only in the CheckCodeType value and the fields sent.
            if (UcfContext.T2.Connected)
            {
                List<string> requestKey = new List<string> { "TableName" , "LoginName" , "CellPhone", "CheckCodeType" };
                List<object> sendData = new List<object>() { "fautha_iam", account, cellPhone, "FORGETPWD" };
                T2Exception exp = null;
                T2Operate.AsyncSendT2(314308, "305970", requestKey, sendData, callback, ref exp);
                if (exp == null)
                    return true;
                return false;
            }
            return false;
        }
        /// <summary>
        /// 获取注册验证码
        /// </summary>
        /// <param name="phoneNo"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public static bool GetRegistorCheckCode(string phoneNo, OnReceivedDataTableDelegate callback)
        {
            if (UcfContext.T2.Connected)
            {
                List<string> requestKey = new List<string> {  "CheckCodeType" , "TableName" , "CellPhone" };
                // "REG" marks this as a registration code. Only the phone number is sent, since no
                // account exists yet.
                List<object> sendData = new List<object>() {  "REG", "fautha_iam", phoneNo };
                T2Exception exp = null;
                T2Operate.AsyncSendT2(314308, "305970", requestKey, sendData, callback, ref exp);
                if (exp != null)
                    return false;
                return true;
            }
            return false;
        }
    }
}
