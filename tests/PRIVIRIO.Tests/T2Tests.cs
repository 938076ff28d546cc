/*
 * Exercises the program's T2 calls end to end against the trading server: member and quote-tool
 * logins, placing, querying and cancelling orders, fund transfer, paged deal detail, price and
 * fund limits, locking and unlocking holdings, and trade report subscription. Each test builds its
 * own state through the helpers below, which share the process-wide session the login fills in.
 * Async queries go through Reply, which blocks on a callback, so every assertion runs after its
 * server answer has arrived.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using HSUCF.Communication;
using HSUCF.WPF.Core;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.T2;
using Xunit;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The program's T2 jobs against the trading server stand-in, reached as the login window does:
    /// read the function map, Init and Connect the client, log in.
    /// </summary>
    [Collection("config files")]
    public class T2Tests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this setup runs before every test; Connect
        /// only connects when the client is not yet connected, so the connection is reused across
        /// tests.
        /// </summary>
        public T2Tests()
        {
            TestEnvironment.Init();
            TestEnvironment.LoadFunctionMap();
            TestEnvironment.Connect();
        }

        private static void Login()
        {
            TestEnvironment.LogIn();
        }

        /// <summary>
        /// Sends an async query and waits for its reply table.
        /// </summary>
        private static DataTable Reply(Func<OnReceivedDataTableDelegate, bool> send)
        {
            // The callback runs on another thread; the event's Set before Wait returns makes the
            // assigned table visible here.
            DataTable table = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // A false return from send means nothing was sent, so the test fails at once
                // instead of waiting.
                Assert.True(send((msg, dt) => { table = dt; done.Set(); }));
                // Fails the test if no reply arrives within 10 seconds.
                Assert.True(done.Wait(10000));
            }
            return table;
        }

        private static string PlaceOrder(string code, decimal price, string bs = "0")
        {
            // A one-lot order with fixed fields; only code, price and side vary between callers.
            EntrustModel order = new EntrustModel { StockCode = code, StockCodeFar = "", EntrustBS = bs, EntrustTS = "0", EntrustPro = "1", EntrustPrice = price, EntrustAmount = 1, CloseOrder = "0", UserTradeAccount = "", Brand = "", Level = "", DliveryPlace = "", Warehouse = "", EntrustStyle = "0" };
            string result, entrustNo;
            // The server's refusal text is the assertion message, so a failed order shows its
            // reason.
            Assert.True(T2Service.SubmitEntrust(order, out result, out entrustNo), result);
            return entrustNo;
        }

        private static List<string> OrderNos(int actionIn)
        {
            // RevokeQuery with 1 lists open orders and with 2 cancelled ones, as the cancel test
            // below relies on.
            return Reply(cb => T2Operate.RevokeQuery(actionIn, cb)).Rows.Cast<DataRow>().Select(r => r["entrust_no"].ToString()).ToList();
        }

        [Fact]
        public void MemberLogsInAndAWrongPasswordIsRefused()
        {
            Login();
            // CheckLogin fills these session globals; the seeded member has exactly one market and
            // one trade account.
            Assert.Equal("20001", GlobalData.CurrentUser.UserID);
            Assert.Equal("R20000", GlobalData.CurrentUser.RootUserAccount);
            Assert.Equal("01", GlobalData.LoginMarkets.Single().MarketID);
            Assert.Equal("R20000001", GlobalData.LstTradeAccout.Single().Account);

            string result;
            // A wrong password returns false and puts the server's refusal text in result.
            Assert.False(MembershipBiz.CheckLogin("demo", "wrong", "", "", out result));
            Assert.Equal("用户名或密码错误", result);
        }

        [Fact]
        public void QuoteToolUserLogsIn()
        {
            string result;
            // The quote-tool login needs no member login first.
            Assert.True(ClientServer.HqLoginClient("13900000001", "hq123", out result), result);
            Assert.False(ClientServer.HqLoginClient("13900000001", "nope", out result));
            Assert.Equal("手机号或密码错误", result);
        }

        [Fact]
        public void PlacedOrderIsFoundInTheOrderQuery()
        {
            Login();
            string entrustNo = PlaceOrder("AG01", 5200m);

            Assert.Contains(entrustNo, OrderNos(1));
        }

        [Fact]
        public void CancelledOrderLeavesTheOpenOrders()
        {
            Login();
            string entrustNo = PlaceOrder("AG01", 5200m);

            string result;
            // A second cancel of the same order is expected to fail.
            Assert.True(T2Operate.RevokeOrder("R20000001", entrustNo, "web", out result), result);
            Assert.DoesNotContain(entrustNo, OrderNos(1));
            Assert.Contains(entrustNo, OrderNos(2));
            Assert.False(T2Operate.RevokeOrder("R20000001", entrustNo, "web", out result));
        }

        [Fact]
        public void FundInRaisesTheBalance()
        {
            Login();
            string result;
            // The balance comes back as a currency-formatted string, so it is parsed with the
            // current culture's currency rules.
            decimal before = decimal.Parse(T2Operate.SubsidiaryAccountBanlaceQuery("01", out result), NumberStyles.Currency, CultureInfo.CurrentCulture);

            Assert.True(T2Operate.FundIn("01", 12345m, "pay123", "", out result), result);
            // The call with a bad pay password must fail and leave the balance unchanged, so the
            // difference below comes only from the first call.
            Assert.False(T2Operate.FundIn("01", 100m, "bad", "", out result));

            decimal after = decimal.Parse(T2Operate.SubsidiaryAccountBanlaceQuery("01", out result), NumberStyles.Currency, CultureInfo.CurrentCulture);
            // The 12345 passed to FundIn is expected to raise the balance by 123.45.
            Assert.Equal(123.45m, after - before);
        }

        [Fact]
        public void DealDetailComesAPageAtATimeWithItsSummary()
        {
            Login();
            // Reads the buy count before placing orders so the page position below is relative to
            // existing deals.
            DataTable summary = Reply(cb => T2Service.QueryDealDetailSummery("AU01", cb));
            decimal buys = Convert.ToDecimal(summary.Rows[0]["BuyCount"]);
            string first = PlaceOrder("AU01", 460m);
            string second = PlaceOrder("AU01", 460m);

            // Requests the page at position buys+1; it is expected to hold exactly one row, that
            // of the second new order.
            DataTable page = Reply(cb => T2Service.QueryDealDetail("0", 1, "AU01", (int)buys + 1, cb));
            Assert.Equal(second, page.Rows.Cast<DataRow>().Single()["entrust_no"]);
            Assert.Equal(45000m, page.Rows[0]["business_price"]);
            summary = Reply(cb => T2Service.QueryDealDetailSummery("AU01", cb));
            Assert.Equal(buys + 2, Convert.ToDecimal(summary.Rows[0]["BuyCount"]));
            // The first order no longer being open means it was dealt rather than left waiting.
            Assert.DoesNotContain(first, OrderNos(1));
        }

        [Fact]
        public void OrdersOutsideTheLimitsOrFundsAreRefused()
        {
            Login();
            EntrustModel order = new EntrustModel { StockCode = "AG01", StockCodeFar = "", EntrustBS = "0", EntrustTS = "0", EntrustPro = "1", EntrustPrice = 9000m, EntrustAmount = 1, CloseOrder = "0", UserTradeAccount = "", Brand = "", Level = "", DliveryPlace = "", Warehouse = "", EntrustStyle = "0" };
            string result, entrustNo;

            Assert.False(T2Service.SubmitEntrust(order, out result, out entrustNo));
            Assert.Contains("涨跌停", result);
            // The same order object is reused: back inside the price limits, but 100000 lots
            // exceeds the available funds.
            order.EntrustPrice = 5200m;
            order.EntrustAmount = 100000;
            Assert.False(T2Service.SubmitEntrust(order, out result, out entrustNo));
            Assert.Contains("可用资金不足", result);
        }

        [Fact]
        public void LockedHoldingsArePackedOutAndUnlockedAgain()
        {
            Login();
            PlaceOrder("AG01", 5400m, "0");
            PlaceOrder("AG01", 5200m, "1");
            // Takes the last hold-detail row for a side, side "0" being paired with the long list
            // and "1" with the short list.
            Func<string, DataRow> newest = bs => Reply(cb => T2Operate.HoldDetailQuery("01", bs, "AG01", cb)).Rows.Cast<DataRow>().Last();
            List<HoldDetailedModel> longs = new List<HoldDetailedModel> { new HoldDetailedModel { HoldDetailNo = newest("0")["HoldDetailNo"].ToString(), LockedAmount = 1 } };
            List<HoldDetailedModel> shorts = new List<HoldDetailedModel> { new HoldDetailedModel { HoldDetailNo = newest("1")["HoldDetailNo"].ToString(), LockedAmount = 1 } };

            string result = string.Empty;
            // Locks one lot from each side's newest holding.
            Assert.True(T2Operate.LockPosition("01", "R20000001", "R20000001", "AG01", "AG01", 1, longs, shorts, ref result), result);
            Assert.Equal(1m, newest("0")["locked_amount"]);
            // Locking the same details again is expected to be refused.
            Assert.False(T2Operate.LockPosition("01", "R20000001", "R20000001", "AG01", "AG01", 1, longs, shorts, ref result));

            // Picks the most recent lock record, the one just made.
            string lockedNo = Reply(cb => T2Operate.LockPositionQuery("01", "", cb)).Rows.Cast<DataRow>().Last()["locked_no"].ToString();
            // Unlocking by lock number, with no detail lists, is expected to release the short
            // holding back to zero locked.
            Assert.True(T2Operate.UnLockPosition("01", "R20000001", "R20000001", 1, lockedNo, null, null, ref result), result);
            Assert.Equal(0m, newest("1")["locked_amount"]);

            // Details for one side only: the chosen sell holding is locked, the buy side is left
            // to the server.
            PlaceOrder("AU01", 460m, "0");
            PlaceOrder("AU01", 440m, "1");
            PlaceOrder("AU01", 440m, "1");
            Func<DataRow> newestShort = () => Reply(cb => T2Operate.HoldDetailQuery("01", "1", "AU01", cb)).Rows.Cast<DataRow>().Last();
            shorts = new List<HoldDetailedModel> { new HoldDetailedModel { HoldDetailNo = newestShort()["HoldDetailNo"].ToString(), LockedAmount = 1 } };
            // A null long list locks only the listed short detail.
            Assert.True(T2Operate.LockPosition("01", "R20000001", "R20000001", "AU01", "AU01", 1, null, shorts, ref result), result);
            Assert.Equal(1m, newestShort()["locked_amount"]);
        }

        [Fact]
        public void OrderReportReachesTheTradeSubscriber()
        {
            Login();
            DataTable published = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            using (ManualResetEventSlim secondDone = new ManualResetEventSlim())
            {
                // The callback stores the published table and signals; it is read only after the
                // wait succeeds.
                MCHelper.InitMCSubscriber("TRADE_INFO_PUBLISH_TANSACTOR", (id, data, info) =>
                {
                    published = MCHelper.GetPublishedMsg(id, data, info);
                    done.Set();
                });
                // A second caller of the same topic gets the reports too.
                MCHelper.InitMCSubscriber("TRADE_INFO_PUBLISH_TANSACTOR", (id, data, info) => secondDone.Set());
                string entrustNo = PlaceOrder("AG01", 5100m);

                Assert.True(done.Wait(10000));
                Assert.True(secondDone.Wait(10000));
                // Cancels the subscriptions before the assertion so a failing check cannot leave
                // them active for later tests.
                MCHelper.CancelAllTopic();
                // The report's StreamID carries the entrust number returned when the order was
                // placed.
                Assert.Equal(entrustNo, published.Rows[0]["StreamID"]);
            }
        }
    }
}
