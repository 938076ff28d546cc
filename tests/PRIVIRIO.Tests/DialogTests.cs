using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using App.AccountBalance;
using App.BalanceUsage;
using App.Models;
using AgreementLoading;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using HSUCF.Communication;
using HSUCF.Tools;
using HSUCF.WPF.Core;
using PRIVIRIO.Controls.BizHelper;
using Trading;
using Xunit;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The login and main windows' dialogs: the T2 calls their windows make and the view models
    /// they bind, against the trading stand-in.
    /// </summary>
    [Collection("config files")]
    public class DialogTests
    {
        /// <summary>
        /// Shared by every test; reading a phone gives the latest code sent to it.
        /// </summary>
        private static readonly SentCodes codes;

        /// <summary>
        /// A static constructor runs once, before the first instance is built.
        /// </summary>
        static DialogTests()
        {
            // Listening before the first test sends a code.
            codes = SentCodes.Listen();
        }

        public DialogTests()
        {
            QuoteTests.Prepare();
            TestEnvironment.Connect();
        }

        /// <summary>
        /// The stand-in writes each check code it sends to the trace, as the phone would get it.
        /// </summary>
        private sealed class SentCodes : TraceListener
        {
            private const string Prefix = "TradeServer check code for ";
            private readonly Dictionary<string, string> sent = new Dictionary<string, string>();

            public static SentCodes Listen()
            {
                SentCodes listener = new SentCodes();
                Trace.Listeners.Add(listener);
                return listener;
            }

            /// <summary>
            /// Throws KeyNotFoundException if no code has been sent to that phone; the lock guards
            /// against a WriteLine on another thread.
            /// </summary>
            public string this[string phone]
            {
                get { lock (sent) { return sent[phone]; } }
            }

            /// <summary>
            /// Only whole lines from WriteLine are parsed; partial writes are ignored.
            /// </summary>
            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                if (message != null && message.StartsWith(Prefix, StringComparison.Ordinal))
                {
                    // The text after the prefix is phone, then code, split on ": ", so "…for
                    // 13900000101: 123456" gives the phone 13900000101 and the code 123456.
                    string[] parts = message.Substring(Prefix.Length).Split(": ");
                    lock (sent)
                    {
                        // A newer code for the same phone overwrites the older one.
                        sent[parts[0]] = parts[1];
                    }
                }
            }
        }

        private static DataTable Reply(Action<OnReceivedDataTableDelegate> send)
        {
            DataTable reply = null;
            // The callback stores the table and signals; the message argument is not used.
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                send((msg, dt) => { reply = dt; done.Set(); });
                // No reply within 10 seconds fails the test.
                Assert.True(done.Wait(10000));
            }
            return reply;
        }

        private static void Until(Func<bool> condition)
        {
            // SpinUntil polls the condition for up to 10 seconds and returns false if it never
            // holds.
            Assert.True(SpinWait.SpinUntil(condition, 10000));
        }

        private static void LogIn()
        {
            string err = string.Empty;
            // err carries the server's message, which Assert.True shows on failure.
            Assert.True(LoginBiz.GetLoginBiz(null, null).CheckLogin("demo", "demo123", string.Empty, ref err), err);
        }

        /// <summary>
        /// Logs in with the account, then back in as the seed's member.
        /// </summary>
        private static void AssertLogsIn(string account, string password)
        {
            // The finally block logs back in as demo even when this login fails, so later tests
            // keep the demo session.
            string err = string.Empty;
            try
            {
                Assert.True(LoginBiz.GetLoginBiz(null, null).CheckLogin(account, password, string.Empty, ref err), err);
            }
            finally
            {
                LogIn();
            }
        }

        private static string SendCheckCode(string phone)
        {
            // The code is looked up after the reply arrives, so the trace line must be written by
            // then or the indexer throws.
            Assert.Equal("1", Reply(cb => MembershipBiz.GetRegistorCheckCode(phone, cb)).Rows[0]["approveResultFlag"]);
            return codes[phone];
        }

        /// <summary>
        /// The personal tab's submit, in market 01 with the password abc123.
        /// </summary>
        private static DataRow Register(string account, string phone, string code)
        {
            return Reply(cb => MembershipBiz.RegistorSys(account, "张三", "abc123", "居民身份证", "110101199001011234", "100000", phone, "z@example.com", code, "01", cb)).Rows[0];
        }

        [Fact]
        public void PersonalRegistrationTakesTheCheckCodeSentToThePhoneAndRefusesAWrongOne()
        {
            // Market 01 must be the first market, since Register always uses it.
            DataTable markets = Reply(cb => { T2Exception ex = null; T2Operate.AsyncSendT2(314365, "sys", new List<string> { "mk" }, new List<object> { "" }, cb, ref ex); });
            Assert.Equal("01", markets.Rows[0]["Park_Code"]);
            string code = SendCheckCode("13900000101");

            // A wrong code is refused with flag 0, and the same account can still register
            // afterwards with the right code.
            DataRow refused = Register("reg01", "13900000101", "wrong");
            Assert.Equal("0", refused["approveResultFlag"]);
            Assert.Equal("验证码错误", refused["approveResultMessage"]);
            Assert.Equal("1", Register("reg01", "13900000101", code)["approveResultFlag"]);
            AssertLogsIn("reg01", "abc123");
        }

        [Fact]
        public void CompanyRegistersWithTheFieldsOfItsTab()
        {
            string code = SendCheckCode("13900000102");
            // Names and values are parallel lists of 25 entries, matched by index; clientName is
            // the account that logs in below.
            List<string> names = new List<string> { "entParamsFlag", "loginId", "approveMount", "userInfo", "clientName", "userPassword", "mobilePhone", "checkCode", "email", "entName",
                "enterpriseAddress", "postCode", "legalMan", "linkManName", "phoneNo", "mobileNo", "entmailAddress", "registeredCapital", "clientIdentityNo", "orgCode",
                "userAppIdentityNo", "isEncrypt", "institution_code", "parkCode", "linkman_identity" };
            // The password is sent as its MD5 hash with isEncrypt 1, while the login below uses
            // the plain text.
            List<object> values = new List<object> { "1", "", "", "1", "corp01", T2Operate.MD5Encrypt32("corp123"), "13900000102", code, "c@example.com", "示范公司",
                "上海", "200000", "李四", "王五", "021-10000000", "13900000103", "w@example.com", 1, "", "ORG001", "", "1", "", "01", "110101199001011234" };

            DataTable reply = Reply(cb => { T2Exception ex = null; T2Operate.AsyncSendT2(305835, "BrokerAccount", names, values, cb, ref ex); });

            Assert.Equal("1", reply.Rows[0]["approveResultFlag"]);
            AssertLogsIn("corp01", "corp123");
        }

        [Fact]
        public void ForgottenPasswordIsResetWithTheCodeSentToTheAccountsPhone()
        {
            Assert.Equal("1", Register("reg03", "13900000104", SendCheckCode("13900000104"))["approveResultFlag"]);
            // A phone that is not the account's gets return code 0; only the right phone gets a
            // code.
            Assert.Equal("0", Reply(cb => MembershipBiz.GetForgetPWDCheckcode("reg03", "13900000999", cb)).Rows[0]["returncode"]);
            Assert.Equal("1", Reply(cb => MembershipBiz.GetForgetPWDCheckcode("reg03", "13900000104", cb)).Rows[0]["returncode"]);
            string code = codes["13900000104"];

            Assert.Equal("0", Reply(cb => MembershipBiz.ResetPwd("reg03", "wrong", cb)).Rows[0]["returncode"]);
            // After the reset the check code itself is the password, as the login below shows.
            Assert.Equal("1", Reply(cb => MembershipBiz.ResetPwd("reg03", code, cb)).Rows[0]["returncode"]);
            AssertLogsIn("reg03", code);
        }

        [Fact]
        public void PasswordExpiryTipShowsUntilTheChangeIsPutOff()
        {
            LogIn();
            string tip = string.Empty, result = string.Empty;
            // The tip is returned while the password is due to be changed.
            Assert.True(MembershipBiz.ModPasswordTip("demo", ref tip));
            Assert.StartsWith("登录密码有效期至", tip);

            // An empty number of days is refused with a message.
            Assert.False(MembershipBiz.ModPasswordDelay("demo", "", ref result));
            Assert.Equal("延期天数无效", result);
            Assert.True(MembershipBiz.ModPasswordDelay("demo", "30", ref result), result);
            // After a 30-day delay the tip is no longer due, so the call returns false.
            Assert.False(MembershipBiz.ModPasswordTip("demo", ref tip));
        }

        [Fact]
        public void UserAgreementComesPackedInTheReply()
        {
            DataTable reply = Reply(cb => MembershipBiz.GetAgreement(cb));

            // The window names the packed column and the text column by hidden strings: here they
            // are the reply's only column and the stand-in's text column.
            Assert.Equal("<p>交易协议正文</p>", T2Operate.GetDtFromByteArray(reply.Rows[0][0]).Rows[0]["templete"]);
        }

        [Fact]
        public void OpenAgreementsAreListedThenSignedThenAccepted()
        {
            LogIn();
            GlobalData.isExistPact = false;
            List<AgreementItem> list = null;
            string mode = null;
            // AutoResetEvent resets after each wait, so each WaitOne waits for the next refresh's
            // callback.
            AutoResetEvent loaded = new AutoResetEvent(false);
            AgreementLoader loader = new AgreementLoader((l, m) => { list = l; mode = m; loaded.Set(); });

            loader.RefreshPactStatus();
            Assert.True(loaded.WaitOne(10000));
            AgreementItem item = Assert.Single(list);
            // The first refresh asks for AG-1 to be signed.
            Assert.Equal(("agree", "AG-1"), (mode, item.AgreeNo));
            DataTable detail = Reply(cb => SendT2Msg.AsyncSendT2(301445, new List<string> { "userid", "account", "agreeno", "marketno" },
                new List<object> { GlobalData.CurrentUser.UserID, GlobalData.CurrentUser.Account, item.getAgreeNo(), item.getMarketID() }, cb, "SeeDetailAgree"));
            Assert.Equal("<p>交易协议正文</p>", detail.Rows[0]["templete"]);
            DataTable signed = Reply(cb => SendT2Msg.AsyncSendT2(305625, new List<string> { "account", "marketno", "agreeno", "ip", "mac" },
                new List<object> { GlobalData.CurrentUser.RootUserAccount, item.getMarketID(), item.getAgreeNo(), "127.0.0.1", "00-00-00-00-00-00" }, cb, "sendAgreeMsg"));
            Assert.Equal("AG-1", signed.Rows[0]["agreeno"]);

            loader.RefreshPactStatus();
            Assert.True(loaded.WaitOne(10000));
            // Once AG-1 is signed, the next refresh asks for AG-2 to be accepted.
            Assert.Equal(("accept", "AG-2"), (mode, Assert.Single(list).AgreeNo));
            DataTable accepted = Reply(cb => SendT2Msg.AsyncSendT2(307094, new List<string> { "account", "marketno", "ip", "mac" },
                new List<object> { GlobalData.CurrentUser.UserID, GlobalData.LoginMarkets[0].MarketID, "127.0.0.1", "00-00-00-00-00-00" }, cb, "sendAgreeMsg"));
            Assert.Equal("AG-2", accepted.Rows[0]["agreeno"]);
            DataTable left = Reply(cb => SendT2Msg.AsyncSendT2(307092, new List<string> { "account", "marketno" },
                new List<object> { GlobalData.UserId, GlobalData.LoginMarkets[0].MarketID }, cb, "notForceInfo"));
            // The notice list comes packed in recordset and must be empty after acceptance.
            Assert.Equal(0, T2Operate.GetDtFromByteArray(left.Rows[0]["recordset"]).Rows.Count);
        }

        /// <summary>
        /// The sub-account picker's balance (its base view model) and the transfer it sends; the
        /// picker itself takes its owner window and shows the outcome through the application's
        /// dispatcher, which the test host has not.
        /// </summary>
        [Fact]
        public void BalanceScreenListsTheTradeAccountAndAssignsItTheLotsTheFundsBuy()
        {
            LogIn();
            string result;
            // One lot of the market's dearest product (AG01: 5300.00 x 15), so at least one lot is free.
            Assert.True(T2Operate.FundIn("01", 7950000m, "pay123", "", out result), result);
            AccountBalanceViewModel list = new AccountBalanceViewModel();
            list.LoadAccountBalances();
            Until(() => list.LstAccountBalance != null);
            BalanceItem row = Assert.Single(list.LstAccountBalance);
            // Before any lots are assigned, the one trade account shows this text as its limit.
            Assert.Equal(("01", "R20000001", "无限制"), (row.MarketID, row.TradeAccount, row.MaxAmount));

            T2Exception ex = null;
            decimal free = Convert.ToDecimal(SendT2Msg.SyncSendT2(306288, new List<string> { "user_id", "market_id" }, new List<object> { GlobalData.CurrentUser.UserID, "01" }, "", ref ex, false).Rows[0]["availableAmount"]);
            // Whole lots the free funds buy: free funds of 16,000,000 would give 2.
            decimal lots = Math.Floor(free / 7950000m);
            TradeAccountModel account = GlobalData.LstTradeAccout.Single();
            BalanceUsageViewModel usage = new BalanceUsageViewModel();
            usage.SetAccount("01");
            usage.LoadAccount(new UserModel { Account = account.Account, UserID = account.UserID });
            // The view model loads in the background, so the test polls until it shows the
            // expected lots.
            Until(() => usage.CanUseBalance == lots);

            // Names and values are parallel lists matched by index.
            DataTable done = SendT2Msg.SyncSendT2(305623, new List<string> { "user_id", "pas_id", "UserBalance", "user_id", "market_no" },
                new List<object> { GlobalData.CurrentUser.RootUserAccount, account.Account, usage.CanUseBalance, GlobalData.CurrentUser.RootUserId, usage.GetAccount() }, "zrtccljy", ref ex, true);
            // An empty error_no means the transfer went through.
            Assert.Equal(string.Empty, done.Rows[0]["error_no"]);
            list.LoadAccountBalances();
            // The balance list must then show the lots as its limit, for example "2".
            Until(() => list.LstAccountBalance[0].MaxAmount == lots.ToString());
        }

        [Fact]
        public void SystemSettingsDialogsKeysAreSavedAndReadBack()
        {
            ToolCustomize.UserConfigPath = TestEnvironment.CopyOf(Path.Combine("Config", "user", "UserSettings.xml"));
            XMLOperate operate = new XMLOperate();
            operate.ReadSysTemParam();
            Dictionary<string, string> set = new Dictionary<string, string>
            {
                { "AnnounceInterval", "45" }, { "TopN", "15" }, { "AutoLockTime", "20" }, { "WelComeInfoRollSpeed", "3" },
                { "WelcomeInfoOutsideDisplay", "0" }, { "SetTrendShortCutkey", "1" }, { "IsRemind", "0" }, { "RemindMins", "10" }
            };
            foreach (KeyValuePair<string, string> pair in set)
            {
                // Each new value must differ from the file's, so a key that is not saved cannot
                // pass by chance.
                Assert.NotEqual(pair.Value, XmlGrobal.OperateSystem[pair.Key]);
                XmlGrobal.OperateSystem[pair.Key] = pair.Value;
            }

            XMLOperate.Instance.SaveTemParam();
            operate.ReadSysTemParam();

            Assert.All(set, pair => Assert.Equal(pair.Value, XmlGrobal.OperateSystem[pair.Key]));
        }

        [Fact]
        public void PayWayIsSavedToTheCurrencyFileOnExit()
        {
            string path = TestEnvironment.CopyOf(Path.Combine("Config", "Currency.xml"));
            PrivirioConfig.IsRightPayWay = true;
            XmlDocument doc = DESCryptoService.GetDocument(path);
            HSXmlReader reader = new HSXmlReader { Document = doc };

            // The flag is written as the text of a bool, True or False.
            reader.GetXmlNode("/Config/PayWay", 0).InnerText = PrivirioConfig.IsRightPayWay ? true.ToString() : false.ToString();
            XMLOperate.SaveFile(doc, path);

            // A fresh document read from the path shows what was saved to the file.
            Assert.Equal("True", new HSXmlReader { Document = DESCryptoService.GetDocument(path) }.GetXmlNode("/Config/PayWay", 0).InnerText);
        }
    }
}
