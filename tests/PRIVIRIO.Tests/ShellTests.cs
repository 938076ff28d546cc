/*
 * Checks the start path's work outside the windows: the login checks, the quote list, the trade
 * status, the message centre and the saved newest message. The constructor prepares the
 * configuration, logs in to the quote server and connects to the trading server, but leaves the
 * user login to each test. LogIn then repeats the login window's steps after a good password. It
 * checks the user, reads the settings, loads the market list and registers each trading market of
 * the catalogue with MembershipBiz.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using H5SDK.Connection;
using HSUCF.Tools;
using HSUCF.WPF.Core;
using Hundsun.Framework.H5Service;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.Dialog.View;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;
using Xunit;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The start path's jobs outside the windows, against the stand-ins: the login window's login,
    /// then what the main window loads and saves.
    /// </summary>
    [Collection("config files")]
    public class ShellTests
    {
        public ShellTests()
        {
            QuoteTests.Prepare();
            Assert.True(H5ServiceCaller.H5LoginIn("127.0.0.1", "00-00-00-00-00-00"));
            TestEnvironment.Connect();
        }

        /// <summary>
        /// The login window's steps after a good password: settings, market list, trade accounts.
        /// </summary>
        private static void LogIn()
        {
            string err = string.Empty;
            // The error text comes back through ref and becomes the failure message.
            Assert.True(LoginBiz.GetLoginBiz(null, null).CheckLogin("demo", "demo123", string.Empty, ref err), err);
            XMLOperate.Instance.ReadSystemSetting();
            Assert.Equal(string.Empty, SdkConnection.Instance.GetMarketList(true));
            // Every trading market id from the catalogue is registered, which GetTradeAccount
            // relies on later.
            foreach (string marketId in SnapShotCaches.Instance.T2MarketIdList)
            {
                MembershipBiz.AddMarket(marketId);
            }
        }

        [Fact]
        public void LoginFillsTheUserMarketsAndTradeAccountsAndAWrongPasswordIsRefused()
        {
            LoginBiz biz = LoginBiz.GetLoginBiz(null, null);
            string err = string.Empty;
            // A wrong password is refused before any login and leaves the error text checked
            // below.
            Assert.False(biz.CheckLogin("demo", "wrong", string.Empty, ref err));
            Assert.Equal("用户名或密码错误", err);

            LogIn();

            Assert.Equal("demo", GlobalData.Account);
            Assert.Equal("01", GlobalData.LoginMarkets.Single().MarketID);
            Assert.Equal("R20000001", GlobalData.LstTradeAccout.Single().Account);
            Assert.Equal("A20002", MembershipBiz.GetTradeAccount(SnapShotCaches.Instance.T2MarketIdList.Single()));
        }

        [Fact]
        public void AssetUserLogsInWithATradeAccount()
        {
            LoginBiz biz = LoginBiz.GetLoginBiz(null, null);
            string err = string.Empty;
            Assert.False(biz.AssetLogin("R20000001", "wrong", string.Empty, ref err));
            Assert.Equal("用户名或密码错误", err);

            // The asset login takes a trade account and resolves it to the user who owns it.
            Assert.True(biz.AssetLogin("R20000001", "demo123", string.Empty, ref err), err);
            Assert.Equal("demo", GlobalData.CurrentUser.Account);
            Assert.Equal("01", GlobalData.LoginMarkets.Single().MarketID);
        }

        [Fact]
        public void QuoteAreaListsTheMarketOfTheMenuWithItsSnapshots()
        {
            LogIn();
            QuotationViewModel list = new QuotationViewModel { FollowsPush = false };

            list.ShowMarket(11116);
            Assert.Equal("XSPT", list.MarketCode);
            list.ShowMarket(11112);
            Assert.Equal("XBLK", list.MarketCode);
            // The list shows the cache's own collection for the market, not a copy.
            Assert.Same(SnapShotCaches.Instance.m_marketStockList["XBLK"], list.Stocks);
            // Every listed product must have a positive bid below its ask.
            Assert.All(list.Stocks, s => Assert.True(s.SellPic > s.BuyPic && s.BuyPic > 0));
            list.ShowMarket(11116);
            Assert.Equal("XBLK", list.MarketCode);
        }

        [Fact]
        public void TradeStatusOfTheFirstMarketComesFromTheServer()
        {
            LogIn();
            string marketId = SnapShotCaches.Instance.T2MarketIdList[0];
            DataTable reply = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // The status arrives in a callback, so the test waits up to 10 seconds for the
                // table.
                Assert.True(T2Operate.GetTradeStatus(marketId, (msg, dt) => { reply = dt; done.Set(); }));
                Assert.True(done.Wait(10000));
            }

            DataRow row = reply.Rows.Cast<DataRow>().Single();
            Assert.Equal(marketId, row["marketId"]);
            Assert.Equal("1", row["value"]);
        }

        [Fact]
        public void MessageCentreShowsTheUsersMessagesOrTheNoticeOfACode()
        {
            LogIn();

            // An empty notice type and code load the user's own messages, and the first one is
            // selected.
            MsgCenterViewModel messages = new MsgCenterViewModel(string.Empty, string.Empty);
            messages.Load();
            Assert.Equal(2, messages.TotalAmount);
            Assert.Equal(new[] { "交割通知", "开市通知" }, messages.Messages.Select(m => m.Title));
            Assert.Same(messages.Messages[0], messages.SelectedMessage);

            // A notice type with a code loads only that notice.
            MsgCenterViewModel notice = new MsgCenterViewModel(NoticeTypes.SYS_NOTICE, "N1");
            notice.Load();
            MsgInfo one = Assert.Single(notice.Messages);
            Assert.Equal("现货市场正常开市", one.Content);
            // The request for the code's notice list must be accepted, and its reply is ignored.
            Assert.True(T2Operate.GetNoticeInfoListByCode("N1", (m, t) => { }));
        }

        [Fact]
        public void NewestMessageSavedOnExitIsReadAtTheNextStart()
        {
            LogIn();
            int total = 0;
            // The first row of the notice query is taken as the newest message.
            string newest = T2Operate.GetNotice(1000, 1, 1, ref total).Rows[0]["MESSAGE"].ToString();
            // The program joins its folder and "Config\\MessageDetail.xml": here the test computes it.
            string path = Path.Combine("Config", "MessageDetail.xml");
            XmlDocument doc = DESCryptoService.GetDocument(path);
            HSXmlReader reader = new HSXmlReader { Document = doc };
            try
            {
                LatestNotifyIdSetter.Set(reader, "Config/Path", newest);
                XMLOperate.SaveFile(doc, path);

                Assert.Equal("交割通知", LatestNotifyIdSetter.Get());
            }
            finally
            {
                // The saved value is cleared again even when an assertion fails, so later tests
                // and runs start with no saved newest message.
                LatestNotifyIdSetter.Set(reader, "Config/Path", string.Empty);
                XMLOperate.SaveFile(doc, path);
            }
        }
    }
}
