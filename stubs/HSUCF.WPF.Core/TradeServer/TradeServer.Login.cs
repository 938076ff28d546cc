// Stand-in for the trading server (see TradeServer.cs): login, accounts, registration, check
// codes, passwords, agreements, notices and the quote tool's users.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using HSUCF.Communication;

namespace TradeServerStandIn
{
    public partial class TradeServer
    {
        /// <summary>
        /// Topic of login notices (column IP: the address of the newest login of the account).
        /// </summary>
        public const string LoginTopic = "INTER_F_INFO";

        private void RegisterLoginFunctions()
        {
            functions[305416] = (s, r) => Login(s, r, false);
            functions[314398] = (s, r) => Login(s, r, true);
            functions[314323] = ChildAccounts;
            functions[314307] = AssetAccount;
            functions[314399] = PasswordTip;
            functions[314400] = PasswordDelay;
            functions[314310] = ChangePassword;
            functions[314308] = CheckCode;
            functions[314309] = ResetPassword;
            functions[314322] = (s, r) => Table(new[] { "returncode", "token" }, new object[] { "1", r.Str("token") });
            functions[314365] = (s, r) => Table(new[] { "Park_Code", "Park_Name" }, markets.Select(m => new object[] { m.Id, m.Name }).ToArray());
            functions[305835] = Register;
            functions[306156] = (s, r) => Packed("agreement", Table(new[] { "agreeno", "title", "templete" }, agreements.Select(a => new object[] { a.No, a.Title, a.Template }).ToArray()));
            functions[305646] = (s, r) => OpenAgreements(s, r.Str("custom"), string.Empty, false);
            functions[307092] = (s, r) => Packed("recordset", OpenAgreements(s, r.Str("account"), r.Str("marketno"), true));
            functions[307093] = (s, r) => AgreementText(r.Str("agreeno"));
            functions[301445] = (s, r) => AgreementText(r.Str("agreeno"));
            functions[305625] = (s, r) => SignAgreements(s, r, false);
            functions[307094] = (s, r) => SignAgreements(s, r, true);
            functions[306150] = NoticeList;
            functions[306151] = NoticePage;
            functions[306152] = (s, r) => NoticeRows(notices.Where(n => n.Code == r.Str("notice_code")));
            functions[11000001] = HqLogin;
            functions[11000002] = HqRegister;
            functions[11000005] = (s, r) => Table(new[] { "StockCode", "market" }, HqUser(r.Str("Phone")).Products.Select(p => new object[] { p.Key, p.Value }).ToArray());
            functions[11000006] = (s, r) => HqProducts(r, true);
            functions[11000007] = (s, r) => HqProducts(r, false);
        }

        /// <summary>
        /// Checks the account and the MD5 of its password; a member logs in with the login name,
        /// an asset user with a trade account too.
        /// </summary>
        private DataTable Login(ServerSession session, Request r, bool asset)
        {
            string account = r.Str("login_account");
            UserState user = users.FirstOrDefault(u => u.Login == account || (asset && u.TradeAccounts.Any(t => t.Login == account)));
            string[] columns = { "ErrorInfo", "ReturnValue", "UserLoginCheck", "UserID", "RootUserId", "RootUserAccount", "LoginName", "SecPassword", "Token", "OpenMarket" };
            if (user == null || Hash(user.Password) != r.Str("password"))
            {
                return Table(columns, new object[] { "用户名或密码错误", "-1", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null });
            }
            session.User = user;
            DataTable open = Table(new[] { "MarketID", "MarketName", "Currency" },
                markets.Where(m => user.Funds.Any(f => f.Market == m.Id)).Select(m => new object[] { m.Id, m.Name, m.Currency }).ToArray());
            string token = Guid.NewGuid().ToString("N");
            Publish(LoginTopic, Table(new[] { "IP", "Account" }, new object[] { r.Str("client_ip"), user.Login }));
            return Table(columns, new object[] { string.Empty, "0", "ucf", user.UserId, user.RootUserId, user.RootAccount, user.Login, Hash(user.PayPassword), token, T2Packer.Pack(open) });
        }

        private DataTable ChildAccounts(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("UserID"));
            return Table(new[] { "LoginName", "Status", "RootUserId", "UserID" },
                user.TradeAccounts.Select(t => new object[] { t.Login, t.Status, user.RootUserId, t.UserId }).ToArray());
        }

        private DataTable AssetAccount(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("UserID"));
            string market = r.Str("MarketID");
            return Table(new[] { "AssetUserID", "MarketID" },
                user.TradeAccounts.Where(t => t.Market == market).Select(t => new object[] { t.AssetUserId, t.Market }).ToArray());
        }

        /// <summary>
        /// Days before its expiry from which the login password is due for a change.
        /// </summary>
        private const int PasswordWarnDays = 7;

        /// <summary>
        /// A tip (PasswordMessage) when the login password expires within PasswordWarnDays or has
        /// expired, else none.
        /// </summary>
        private DataTable PasswordTip(ServerSession s, Request r)
        {
            UserState user = users.FirstOrDefault(u => u.Login == r.Str("LoginName"));
            string[] columns = { "ErrorInfo", "Validity", "PasswordMessage" };
            if (user == null)
            {
                return Table(columns, new object[] { "用户不存在", "false", string.Empty });
            }
            bool due = user.PasswordExpiry.HasValue && user.PasswordExpiry.Value <= DateTime.Today.AddDays(PasswordWarnDays);
            string tip = due ? "登录密码有效期至" + user.PasswordExpiry.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "，请及时修改密码" : string.Empty;
            return Table(columns, new object[] { string.Empty, "true", tip });
        }

        /// <summary>
        /// Puts the login password's change off: it expires the given number of days from today.
        /// </summary>
        private DataTable PasswordDelay(ServerSession s, Request r)
        {
            UserState user = users.FirstOrDefault(u => u.Login == r.Str("LoginName"));
            string[] columns = { "ErrorInfo", "PasswordMessage" };
            int days;
            if (user == null)
            {
                return Table(columns, new object[] { "用户不存在", string.Empty });
            }
            if (!int.TryParse(r.Str("Days"), NumberStyles.None, CultureInfo.InvariantCulture, out days) || days <= 0)
            {
                return Table(columns, new object[] { "延期天数无效", string.Empty });
            }
            user.PasswordExpiry = DateTime.Today.AddDays(days);
            return Table(columns, new object[] { string.Empty, "密码有效期已延长" + days + "天" });
        }

        /// <summary>
        /// Password type "1" is the login password, any other the pay password.
        /// </summary>
        private DataTable ChangePassword(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            bool login = r.Str("password_type") == "1";
            if (Hash(login ? user.Password : user.PayPassword) != r.Str("old_password"))
            {
                throw new ServerError(-41, "原密码错误");
            }
            // Only the MD5 of the new password reaches the server: it is kept as the password's
            // hash from now on.
            string hashed = "md5:" + r.Str("new_password");
            if (login)
            {
                user.Password = hashed;
            }
            else
            {
                user.PayPassword = hashed;
            }
            return Table(new[] { "result" }, new object[] { "success" });
        }

        /// <summary>
        /// Sends a new six-digit check code to the phone (written to the trace here, for want of a
        /// message gateway).
        /// </summary>
        private DataTable CheckCode(ServerSession s, Request r)
        {
            string phone = r.Str("CellPhone");
            if (r.Str("CheckCodeType") == "FORGETPWD" && !users.Any(u => u.Login == r.Str("LoginName") && u.Phone == phone))
            {
                return Table(new[] { "returncode", "errormessage", "approveResultFlag", "approveResultMessage" }, new object[] { "0", "账号与手机号不符", "0", "账号与手机号不符" });
            }
            string code = new Random().Next(100000, 1000000).ToString(CultureInfo.InvariantCulture);
            checkCodes[phone] = code;
            Trace.WriteLine("TradeServer check code for " + phone + ": " + code);
            return Table(new[] { "returncode", "errormessage", "approveResultFlag", "approveResultMessage" }, new object[] { "1", string.Empty, "1", "验证码已发送" });
        }

        /// <summary>
        /// With the check code sent to the account's phone, the login password becomes that code.
        /// </summary>
        private DataTable ResetPassword(ServerSession s, Request r)
        {
            UserState user = users.FirstOrDefault(u => u.Login == r.Str("Account"));
            string code;
            if (user == null || !checkCodes.TryGetValue(user.Phone, out code) || code != r.Str("CheckCode"))
            {
                return Table(new[] { "returncode", "errormessage" }, new object[] { "0", "验证码错误" });
            }
            checkCodes.Remove(user.Phone);
            user.Password = code;
            return Table(new[] { "returncode", "errormessage" }, new object[] { "1", "密码已重置为验证码" });
        }

        /// <summary>
        /// Personal (LoginName...) or company (loginId..., the account in clientName) registration
        /// with the phone's check code.
        /// </summary>
        private DataTable Register(ServerSession s, Request r)
        {
            bool company = r.Has("loginId");
            string login = company ? r.Str("clientName") : r.Str("LoginName");
            string phone = company ? r.Str("mobilePhone") : r.Str("CellPhone");
            string code = company ? r.Str("checkCode") : r.Str("RegCheckCode");
            string[] columns = { "approveResultFlag", "approveResultMessage" };
            string sent;
            if (string.IsNullOrEmpty(login) || users.Any(u => u.Login == login))
            {
                return Table(columns, new object[] { "0", "账号已存在" });
            }
            if (!checkCodes.TryGetValue(phone, out sent) || sent != code)
            {
                return Table(columns, new object[] { "0", "验证码错误" });
            }
            checkCodes.Remove(phone);
            string userId = NextNo();
            UserState user = new UserState
            {
                Login = login, Password = "md5:" + (company ? r.Str("userPassword") : r.Str("Password")), PayPassword = string.Empty,
                UserId = userId, RootUserId = userId, RootAccount = "R" + userId, Phone = phone
            };
            string market = company ? r.Str("parkCode") : r.Str("MarketID");
            if (markets.Any(m => m.Id == market))
            {
                user.TradeAccounts.Add(new TradeAccountState { Login = user.RootAccount + "001", UserId = NextNo(), Market = market, AssetUserId = "A" + userId, Status = "0" });
                user.Funds.Add(new FundState { Market = market, FundAccount = "F" + userId });
            }
            users.Add(user);
            return Table(columns, new object[] { "1", "注册成功" });
        }

        /// <summary>
        /// The agreements of the user still to sign, or sent and still to accept (with the time
        /// they were sent).
        /// </summary>
        private DataTable OpenAgreements(ServerSession s, string account, string market, bool toAccept)
        {
            UserState user = FindUser(s, account);
            return Table(new[] { "marketno", "account", "signorsendtime", "agreeno", "agreevercode" },
                agreements.Where(a => a.ToAccept == toAccept && (market.Length == 0 || a.Market == market) && !user.SignedAgreements.Contains(a.No))
                    .Select(a => new object[] { a.Market, user.Login, a.Sent, a.No, a.Version }).ToArray());
        }

        private DataTable AgreementText(string no)
        {
            AgreementState agreement = agreements.FirstOrDefault(a => a.No == no);
            if (agreement == null)
            {
                throw new ServerError(-50, "协议不存在");
            }
            return Table(new[] { "agreeno", "templete" }, new object[] { agreement.No, agreement.Template });
        }

        /// <summary>
        /// Signs one agreement, or every agreement of the account when none is named; or accepts
        /// every sent agreement of the market.
        /// </summary>
        private DataTable SignAgreements(ServerSession s, Request r, bool toAccept)
        {
            UserState user = FindUser(s, r.Str("account"));
            string no = r.Str("agreeno");
            string market = toAccept ? r.Str("marketno") : string.Empty;
            List<AgreementState> signed = agreements.Where(a => a.ToAccept == toAccept && (no.Length == 0 || a.No == no) && (market.Length == 0 || a.Market == market)).ToList();
            if (signed.Count == 0)
            {
                throw new ServerError(-50, "协议不存在");
            }
            foreach (AgreementState a in signed.Where(a => !user.SignedAgreements.Contains(a.No)))
            {
                user.SignedAgreements.Add(a.No);
            }
            return Table(new[] { "agreeno", "signorsendtime" }, signed.Select(a => new object[] { a.No, Now() }).ToArray());
        }

        private DataTable NoticeRows(IEnumerable<NoticeState> list)
        {
            return Table(new[] { "code", "type", "title", "content", "sender", "gmtcreate" }, list.Select(n => new object[] { n.Code, n.Type, n.Title, n.Content, n.Sender, n.Time }).ToArray());
        }

        private DataTable NoticeList(ServerSession s, Request r)
        {
            int size = Math.Max(1, (int)r.Dec("page_size"));
            int page = Math.Max(1, (int)r.Dec("page_no"));
            List<NoticeState> all = notices.OrderByDescending(n => n.Time).ToList();
            return Table(new[] { "total_count", "notice_list" }, new object[] { all.Count, T2Packer.Pack(NoticeRows(all.Skip((page - 1) * size).Take(size))) });
        }

        /// <summary>
        /// The user's messages, a page at a time, with their total.
        /// </summary>
        private DataTable NoticePage(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            int size = Math.Max(1, (int)r.Dec("page_size"));
            int page = Math.Max(1, (int)r.Dec("cur_page"));
            List<NoticeState> all = notices.OrderByDescending(n => n.Time).ToList();
            DataTable rows = Table(new[] { "SENDERNAME", "RECIVER", "RECIVERNAME", "READSTATUS", "TITLE", "MESSAGE", "CLIENT", "GMTCREATE", "MSGTYPE", "EXCHANGEID", "CONTENT", "MAP" },
                all.Skip((page - 1) * size).Take(size).Select(n => new object[] { n.Sender, user.UserId, user.Login, "0", n.Title, n.Title, "pc", n.Time, n.Type, markets[0].Id, n.Content, string.Empty }).ToArray());
            return Table(new[] { "totalAmount", "trimmedNoticePackage" }, new object[] { all.Count, T2Packer.Pack(rows) });
        }

        private HqUserState HqUser(string phone)
        {
            HqUserState user = hqUsers.FirstOrDefault(u => u.Phone == phone);
            if (user == null)
            {
                throw new ServerError(-60, "用户不存在");
            }
            return user;
        }

        private DataTable HqLogin(ServerSession s, Request r)
        {
            HqUserState user = hqUsers.FirstOrDefault(u => u.Phone == r.Str("Phone"));
            bool ok = user != null && user.Password == r.Str("Password");
            return Table(new[] { "ErrorNo", "ErrorInfo" }, new object[] { ok ? "0" : "-1", ok ? string.Empty : "手机号或密码错误" });
        }

        private DataTable HqRegister(ServerSession s, Request r)
        {
            if (hqUsers.Any(u => u.Phone == r.Str("Phone")))
            {
                return Table(new[] { "ErrorNo", "ErrorInfo" }, new object[] { "-1", "手机号已注册" });
            }
            hqUsers.Add(new HqUserState { Phone = r.Str("Phone"), Password = r.Str("Password") });
            return Table(new[] { "ErrorNo", "ErrorInfo" }, new object[] { "0", string.Empty });
        }

        private DataTable HqProducts(Request r, bool add)
        {
            HqUserState user = HqUser(r.Str("Phone"));
            KeyValuePair<string, string> item = new KeyValuePair<string, string>(r.Str("StockCode"), r.Str("market"));
            user.Products.Remove(item);
            if (add)
            {
                user.Products.Add(item);
            }
            return Table(new[] { "ErrorNo", "ErrorInfo" }, new object[] { "0", string.Empty });
        }
    }
}
