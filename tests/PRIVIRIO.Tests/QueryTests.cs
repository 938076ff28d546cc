/*
 * Checks the query screens' view models by placing orders, fund transfers or cancellations through
 * the trading calls, then reloading each screen. Most tests read a total or a record count before
 * and after one action and expect a change of exactly one. This keeps the checks independent of
 * what the server already holds. Order submits one lot and returns its entrust number. Totals
 * listens for the screen's summary event by reflection and waits for one load. Column reads one
 * named field from each row through the screen's adapter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using HSUCF.Communication;
using HSUCF.WPF.Core;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.T2;
using Xunit;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The query screens' view models against the trading server stand-in, logged in as the login
    /// window does, with the column layouts loaded as the program's start does. The rows of the
    /// two-grid screens reach their grids on the UI dispatcher, which the test host lacks: their
    /// tests read the totals and page counts.
    /// </summary>
    [Collection("config files")]
    public class QueryTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test repeats this setup and login
        /// before it touches a screen.
        /// </summary>
        public QueryTests()
        {
            TestEnvironment.Init();
            TestEnvironment.LoadFunctionMap();
            MyColumnLayout.CreateInstance().LoadLayout();
            TestEnvironment.LogIn();
        }

        /// <summary>
        /// A view model the program keeps internal to its assembly.
        /// </summary>
        private static T Create<T>(string typeName)
        {
            // The true passed to GetType makes a wrong name throw at once. The true passed to
            // CreateInstance allows a non-public constructor.
            return (T)Activator.CreateInstance(typeof(QueryBase).Assembly.GetType(typeName, true), true);
        }

        private static string Order(string code, decimal price, string bs, string ts = "0", string far = "")
        {
            // Each order is for an amount of 1, so every count a test compares moves by exactly
            // one. A non-empty far code turns the order into a pair order.
            EntrustModel order = new EntrustModel { StockCode = code, StockCodeFar = far, EntrustBS = bs, EntrustTS = ts, EntrustPro = "1", EntrustPrice = price, EntrustAmount = 1, CloseOrder = "0", UserTradeAccount = "", Brand = "", Level = "", DliveryPlace = "", Warehouse = "", EntrustStyle = "0" };
            string result, entrustNo;
            // The server's reply text becomes the failure message, so a refused order shows its
            // reason.
            Assert.True(T2Service.SubmitEntrust(order, out result, out entrustNo), result);
            return entrustNo;
        }

        /// <summary>
        /// Loads the screen and returns the totals it reports through its ActRefreshSummary event
        /// (buy, sell, transfer buy, transfer sell).
        /// </summary>
        private static decimal[] Totals(IEPage vm)
        {
            decimal[] totals = null;
            // Reflection is used because the event is reached through the IEPage interface and not
            // through a concrete type.
            EventInfo refreshed = vm.GetType().GetEvent("ActRefreshSummary");
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // The handler's delegate type must match the event's four-decimal signature, or
                // AddEventHandler throws.
                Action<decimal, decimal, decimal, decimal> handler = (b, s, tb, ts) => { totals = new[] { b, s, tb, ts }; done.Set(); };
                refreshed.AddEventHandler(vm, handler);
                vm.LoadPage();
                // If the summary does not arrive within 10 seconds, the test fails instead of
                // hanging.
                Assert.True(done.Wait(10000));
                // The handler is removed before the wait handle is disposed, so a later load
                // cannot call Set on a disposed handle.
                refreshed.RemoveEventHandler(vm, handler);
            }
            return totals;
        }

        private static List<string> Column(IEnumerable<DatagridViewModel> rows, ItemsSourceAdapter adapter, string name)
        {
            // Null rows count as an empty list, so a missing grid gives an ordinary Contains
            // failure and not a NullReferenceException.
            return (rows ?? Enumerable.Empty<DatagridViewModel>()).Select(r => Convert.ToString(adapter.GetField(name, r))).ToList();
        }

        [Fact]
        public void HoldSummariesCountANewHolding()
        {
            HoldSummaryViewModel strategy = HoldSummaryViewModel.Current();
            decimal[] before = Totals(strategy);
            Order("AG01", 5400m, "0");

            decimal[] after = Totals(strategy);
            // Only buy and sell are compared. For example, if before is {3, 2, …}, a one-lot buy
            // must give {4, 2}.
            Assert.Equal(new[] { before[0] + 1, before[1] }, after.Take(2));
            AccountSummaryViewModel perContract = AccountSummaryViewModel.Current();
            TestEnvironment.Loaded(perContract, "ListHoldSummary", () => true, perContract.LoadPage);
            Assert.Contains("AG01", Column(perContract.ListHoldSummary, perContract.Adapter, "StockCode"));
        }

        [Fact]
        public void PlanSummaryCountsANewSellHolding()
        {
            PlanSummaryViewModel vm = PlanSummaryViewModel.Current();
            decimal[] before = Totals(vm);
            Order("AG01", 5200m, "1");

            decimal[] after = Totals(vm);
            Assert.Equal(new[] { before[0], before[1] + 1 }, after.Take(2));
        }

        [Fact]
        public void DealSummaryTotalsAnOpeningBuy()
        {
            DealSummaryViewModel vm = DealSummaryViewModel.Current();
            decimal[] before = Totals(vm);
            Order("AU01", 460m, "0");

            decimal[] after = Totals(vm);
            // All four totals are compared, so an opening buy must add one to the buy total and
            // leave the other three unchanged.
            Assert.Equal(new[] { before[0] + 1, before[1], before[2], before[3] }, after);
        }

        [Fact]
        public void TransSummaryTotalsAClosingSell()
        {
            // The opening buy gives the later closing sell a holding to close.
            Order("AU01", 460m, "0");
            TransSummaryViewModel vm = TransSummaryViewModel.Current();
            decimal[] before = Totals(vm);
            Order("AU01", 440m, "1", "1");

            decimal[] after = Totals(vm);
            // The closing sell passes "1" as its ts argument and must move only the fourth total.
            Assert.Equal(new[] { before[0], before[1], before[2], before[3] + 1 }, after);
        }

        [Fact]
        public void DealDetailSummaryCountsTheBuyPages()
        {
            QueryTwoViewModel vm = Create<QueryTwoViewModel>("App.Query.Views.ExButtonHandlerViewModel");
            decimal[] before = Totals(vm);
            // The count is read after Totals has loaded the screen, so it holds the current number
            // of buy records.
            int buys = vm.RecordCount;
            Order("AU01", 460m, "0");

            decimal[] after = Totals(vm);
            Assert.Equal(before[0] + 1, after[0]);
            Assert.Equal(buys + 1, vm.RecordCount);
            // The page size is unsigned, hence the 20u.
            Assert.Equal(20u, vm.PageSize);
        }

        [Fact]
        public void HoldDetailSummaryCountsTheHoldings()
        {
            PlanDetailViewModel vm = new PlanDetailViewModel();
            decimal[] before = Totals(vm);
            int holdings = vm.RecordCount;
            Order("AU01", 460m, "0");

            decimal[] after = Totals(vm);
            Assert.Equal(before[0] + 1, after[0]);
            Assert.Equal(holdings + 1, vm.RecordCount);
        }

        [Fact]
        public void ArbitrageDetailsCountTheirPairDealsAndOrders()
        {
            // One pair order is placed first, so each count is above zero and the "> 0" conditions
            // of the loads below can be met.
            Order("AU01", 4850m, "1", far: "AG01");
            ArbitrageDealDetailViewModel deals = new ArbitrageDealDetailViewModel();
            ArbitragePlanDetailViewModel plans = new ArbitragePlanDetailViewModel();
            TestEnvironment.Loaded(deals, "SellRecordCount", () => deals.SellRecordCount > 0, deals.LoadPage);
            TestEnvironment.Loaded(plans, "RecordCount", () => plans.RecordCount > 0, plans.LoadPage);
            int sells = deals.SellRecordCount, orders = plans.RecordCount;
            Order("AU01", 4800m, "1", far: "AG01");

            TestEnvironment.Loaded(deals, "SellRecordCount", () => deals.SellRecordCount > 0, deals.LoadPage);
            TestEnvironment.Loaded(plans, "RecordCount", () => plans.RecordCount > 0, plans.LoadPage);
            Assert.Equal(sells + 1, deals.SellRecordCount);
            Assert.Equal(orders + 1, plans.RecordCount);
        }

        [Fact]
        public void BillListsAFundInAndIsExported()
        {
            string result;
            // The amount is sent as 32109 and shown as 321.09 in the grid, that is, divided by
            // 100.
            Assert.True(T2Operate.FundIn("01", 32109m, "pay123", "", out result), result);
            QueryBillViewModel vm = QueryBillViewModel.Current();
            TestEnvironment.Loaded(vm, "ListBill", () => true, vm.LoadPage);

            Assert.Contains(321.09m, vm.ListBill.Select(r => Convert.ToDecimal(vm.Adapter.GetField("OccurBalance", r))));
            List<string[]> sheet = TestEnvironment.Exported(f => vm.Export2Excel(f, out result));
            // The column is found by its header text, so its position in the export does not
            // matter. A missing header gives an index of -1, and reading it throws.
            int column = Array.IndexOf(sheet[0], "发生金额");
            Assert.Contains("321.09", sheet.Skip(1).Select(r => r[column]));
        }

        [Fact]
        public void RevokedOrdersListACancelledOrderAndAreExported()
        {
            string entrustNo = Order("AG01", 5000m, "0");
            string result;
            // The order placed just above is revoked, so the revoke list must contain its entrust
            // number.
            Assert.True(T2Operate.RevokeOrder("R20000001", entrustNo, "web", out result), result);
            QueryRevokeViewModel vm = QueryRevokeViewModel.Current();

            TestEnvironment.Loaded(vm, "ListRevoke", () => true, vm.LoadPage);
            Assert.Contains(entrustNo, Column(vm.ListRevoke, vm.Adapter, "EntrustNo"));
            List<string[]> sheet = TestEnvironment.Exported(f => vm.Export2Excel(f, out result));
            Assert.Contains(entrustNo, sheet.Skip(1).Select(r => r[Array.IndexOf(sheet[0], "委托号")]));
        }

        [Fact]
        public void HistoryListsTodaysDealsAndOrders()
        {
            string entrustNo = Order("AU01", 460m, "0");
            // Each of the four type names is created from the program assembly by reflection, and
            // each screen must list the new order among its buy data.
            foreach (string page in new[] { "QueryPage.QueryPageViewModel", "App.Trade.Query.TradeQueryViewModel", "TransactionQueryPage", "EntrustQueryPage" })
            {
                QueryBase vm = Create<QueryBase>(page);
                TestEnvironment.Loaded(vm, "LstBuyData", () => true, ((IEPage)vm).LoadPage);
                Assert.Contains(entrustNo, Column(vm.LstBuyData, vm.Adapter, "EntrustNo"));
            }
        }

        /// <summary>
        /// The balance lookup itself (BalanceQuery) names the message box's types, which the test
        /// host lacks; the sub-account lookup runs.
        /// </summary>
        [Fact]
        public void SubAccountOfAMarketIsLookedUp()
        {
            BalanceQueryViewModel vm = new BalanceQueryViewModel();

            // Market "01" is the one the login reaches, and the bank name and sub-account asserted
            // below are what the lookup fills in.
            TestEnvironment.Loaded(vm, "BankName", () => true, () => vm.SubsidiaryAccountQuery("01"));
            Assert.Equal("示范银行", vm.BankName);
            Assert.Equal("6222000000000001", vm.SubsidiaryAccount);
        }

        [Fact]
        public void PairOrderIsCancelledFromItsRow()
        {
            string entrustNo = Order("AU01", 4000m, "0", far: "AG01");
            QueryTwoViewModel vm = Create<QueryTwoViewModel>("ArbitrageCancel.ArbEntrustCancelQuery");
            DataTable orders = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // The order list is queried directly with the screen as sender, instead of through
                // LoadPage, so the test gets the raw table to build rows from.
                Assert.True(SendT2Msg.AsyncSendT2Adapter(T2FuncConts.IDQueryOrder, "", vm, (msg, dt) => { orders = dt; done.Set(); }));
                Assert.True(done.Wait(10000));
            }
            // Single fails if the new entrust number appears in no row or in more than one.
            DatagridViewModel row = vm.Adapter.GetList(orders).Single(r => Convert.ToString(vm.Adapter.GetField("EntrustNo", r)) == entrustNo);

            string result = string.Empty;
            Assert.True(T2Service.CancelArbEntrust(new GetFieldAdapter(row, vm.Adapter), ref result), result);
            // A second cancel of the same row must be refused once the first cancel has gone
            // through.
            Assert.False(T2Service.CancelArbEntrust(new GetFieldAdapter(row, vm.Adapter), ref result));
        }

        /// <summary>
        /// The force close reads its columns and request fields under hidden names, which are empty
        /// here: it stops at the column lookup, sending nothing.
        /// </summary>
        [Fact]
        public void ForceCloseStopsAtItsHiddenColumnNames()
        {
            QueryTwoViewModel vm = Create<QueryTwoViewModel>("EntrustCheck.EntrustCheckViewModel");
            // The second slot is the method's out parameter: Invoke writes the value back into the
            // array, so it can be read after the call.
            object[] args = { new DatagridViewModel(), null };

            Assert.False((bool)vm.GetType().GetMethod("CheckEntrustRow").Invoke(vm, args));
            Assert.Equal(string.Empty, args[1]);
        }
    }
}
