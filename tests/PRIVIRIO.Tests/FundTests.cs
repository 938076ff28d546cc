/*
 * Exercises transfers in and out, bank withdrawal, transfer records, delivery apply, cancel and
 * history, hold lock and unlock, and both password changes. Each test sends its request through
 * T2Operate or a view-model method, then uses TestEnvironment.Loaded to fire a screen's load or
 * query and wait on the named list property until a condition holds. Server state persists between
 * tests, so checks look for a specific amount, number or before/after difference, not absolute
 * totals. Order, ApplyDelivery and Lock first place the orders a test needs. Amounts are sent in
 * hundredths: 12301 is listed as 123.01.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using COM;
using COM.Common;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using HSUCF.WPF.Core;
using Privirio.MeldaLia.EntrustTrade;
using Privirio.MeldaLia.T2;
using Xunit;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The fund, delivery, lock and password screens of the order library against the trading
    /// server stand-in, logged in as the login window does. Each screen asks for a confirmation in
    /// a message box before it sends a transfer, an application, a lock or a password change; the
    /// test host has no message box, so those tests send what the screen sends after the OK
    /// (through its view model where it has the method) and read the screen's lists back.
    /// </summary>
    [Collection("config files")]
    public class FundTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so this setup and the login run again
        /// before each one; the dictionaries and layouts are loaded before LogIn and before any
        /// view model is created.
        /// </summary>
        public FundTests()
        {
            TestEnvironment.Init();
            TestEnvironment.LoadFunctionMap();
            MyColumnLayout.CreateInstance().LoadLayout();
            TradeKeyValues.LoadTradeKeyValuesFromXml(Path.Combine("Config", "sys", "DataConfig", "TradeKeyValues.xml"));
            TestEnvironment.LogIn();
        }

        /// <summary>
        /// Places one lot at the given price on side bs ("0" buy, "1" sell, as Lock uses it) and
        /// fails the test with the server's message if it is refused.
        /// </summary>
        private static void Order(string code, decimal price, string bs)
        {
            EntrustModel order = new EntrustModel { StockCode = code, StockCodeFar = "", EntrustBS = bs, EntrustTS = "0", EntrustPro = "1", EntrustPrice = price, EntrustAmount = 1, CloseOrder = "0", UserTradeAccount = "", Brand = "", Level = "", DliveryPlace = "", Warehouse = "", EntrustStyle = "0" };
            string result, entrustNo;
            Assert.True(T2Service.SubmitEntrust(order, out result, out entrustNo), result);
        }

        /// <summary>
        /// Reads a grid cell by column position; the invariant culture keeps numeric cells
        /// comparable as text whatever the current culture.
        /// </summary>
        private static string Field(DatagridViewModel row, int index)
        {
            return Convert.ToString(row.DatagridColFileds[index].Field, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A null list becomes empty, so a wait condition can be checked before the page has filled
        /// its list.
        /// </summary>
        private static List<decimal> Amounts(IEnumerable<DatagridViewModel> rows, ItemsSourceAdapter adapter, string column)
        {
            return (rows ?? Enumerable.Empty<DatagridViewModel>()).Select(r => Convert.ToDecimal(adapter.GetField(column, r))).ToList();
        }

        [Fact]
        public void FundInShowsTheSubAccountAndListsTheTransfer()
        {
            FundInViewModel vm = FundInViewModel.Current();
            // The condition is always true, so the wait ends at the BankName change that LoadPage
            // brings.
            TestEnvironment.Loaded(vm, "BankName", () => true, vm.LoadPage);
            Assert.Equal("01", vm.MarketId);
            Assert.Equal("F20001", vm.SubsidiaryAccount);
            Assert.Equal("示范银行", vm.BankName);

            string result;
            // 12301 is sent here and 123.01 is what the record list must show.
            Assert.True(T2Operate.FundIn(vm.MarketId, 12301m, "pay123", "", out result), result);
            TestEnvironment.Loaded(vm, "ListFundRecord", () => Amounts(vm.ListFundRecord, vm.Adapter, "OccurBalance").Contains(123.01m), vm.Refresh);
        }

        [Fact]
        public void FundOutLowersTheBalanceAndListsOnlyPaymentsOut()
        {
            string result;
            Assert.True(T2Operate.FundIn("01", 40404m, "pay123", "", out result), result);
            FundOutViewModel vm = FundOutViewModel.Current();
            TestEnvironment.Loaded(vm, "Balance", () => true, vm.LoadPage);
            // Balance is formatted text; NumberStyles.Any in the current culture accepts its group
            // separators and sign.
            decimal before = decimal.Parse(vm.Balance, NumberStyles.Any, CultureInfo.CurrentCulture);
            // The sub-account query is a separate call whose completion shows as a BankName
            // change.
            TestEnvironment.Loaded(vm, "BankName", () => true, () => vm.SubsidiaryAccountQuery(vm.MarketId));
            Assert.Equal("F20001", vm.SubsidiaryAccount);

            // FundOut answers with a result code, not a bool, so it is compared with
            // Result_Successful.
            Assert.Equal(FunctionIDEnum.Result_Successful, T2Operate.FundOut(vm.MarketId, 5005m, "pay123", "", out result));
            TestEnvironment.Loaded(vm, "Balance", () => true, () => vm.BalanceQuery(vm.MarketId));
            // 5005 sent lowers the balance by 50.05.
            Assert.Equal(before - 50.05m, decimal.Parse(vm.Balance, NumberStyles.Any, CultureInfo.CurrentCulture));
            TestEnvironment.Loaded(vm, "ListFundRecord", () => Amounts(vm.ListFundRecord, vm.Adapter, "OccurBalance").Contains(50.05m), vm.Refresh);
            // The 40404 transfer in (404.04) above must not appear: this list holds only money
            // going out.
            Assert.DoesNotContain(404.04m, Amounts(vm.ListFundRecord, vm.Adapter, "OccurBalance"));
        }

        [Fact]
        public void WithdrawalIsListedAndAnEmptyAmountRefused()
        {
            WithdrawCashViewModel vm = new WithdrawCashViewModel();
            TestEnvironment.Loaded(vm, "BankNO", () => true, vm.LoadPage);
            Assert.Equal("01", vm.BankCode);
            // The bank card and code come from the page load, and the withdrawal below uses that
            // code.
            Assert.Equal("6222000000000001", vm.BankNO);

            string error = string.Empty;
            // 2002 sent is expected as 20.02 in the bank flow list.
            Assert.True(T2Operate.WithdrawCash(vm.MarketId, vm.BankCode, 2002m, "pay123", "", ref error), error);
            TestEnvironment.Loaded(vm, "ListBankFlow", () => Amounts(vm.ListBankFlow, vm.Adapter, "OccurBalance").Contains(20.02m), vm.Refresh);

            // A zero amount is refused, with the reason in error.
            Assert.False(T2Operate.WithdrawCash(vm.MarketId, vm.BankCode, 0m, "pay123", "", ref error));
            Assert.Contains("金额无效", error);
        }

        [Fact]
        public void TransferRecordsAreListedAndFilteredByType()
        {
            string result;
            Assert.True(T2Operate.FundIn("01", 30303m, "pay123", "", out result), result);
            Assert.Equal(FunctionIDEnum.Result_Successful, T2Operate.FundOut("01", 20202m, "pay123", "", out result));
            FundRecordViewModel vm = FundRecordViewModel.Current();
            Func<List<decimal>> listed = () => Amounts(vm.ListTransFlow, vm.Adapter, "OccurBalance");
            // Both amounts must be listed first, so the filtered wait below proves one was
            // removed.
            TestEnvironment.Loaded(vm, "ListTransFlow", () => listed().Contains(303.03m) && listed().Contains(202.02m), vm.LoadPage);

            // The second type offered is the transfer out to the bank: the list keeps only those.
            string transType = TradeKeyValues.GetDictionKey(COM.C14.SpliteConst.C473BindTransTypeList_keyvalue_0, vm.ListTransType[1]);
            // The offered type's text is turned back into its dictionary key; filtering by it
            // keeps 202.02 and drops 303.03.
            TestEnvironment.Loaded(vm, "ListTransFlow", () => listed().Contains(202.02m) && !listed().Contains(303.03m), () => vm.FundRecord(vm.MarketId, transType));
        }

        /// <summary>
        /// Applies for delivery of one lot of the newest buy holding of AU01 as the delivery screen
        /// does from the holding picked in its grid, and returns the application's number.
        /// </summary>
        private static string ApplyDelivery()
        {
            // The buy order makes sure an AU01 buy holding exists to deliver from.
            Order("AU01", 460m, "0");
            DeliveryViewModel vm = DeliveryViewModel.Current();
            // Column 1 is the product and column 2 the side; a null list gives no rows.
            Func<IEnumerable<DatagridViewModel>> holds = () => (vm.ListHold ?? Enumerable.Empty<DatagridViewModel>()).Where(r => Field(r, 1) == "AU01" && Field(r, 2) == "0");
            TestEnvironment.Loaded(vm, "ListHold", () => holds().Any(), vm.LoadPage);
            // The last matching row is the one the application is made from.
            DatagridViewModel row = holds().Last();
            // The free amount in column 3, summed over all AU01 buy rows, is kept to check the lot
            // taken below.
            decimal available = holds().Sum(r => Convert.ToDecimal(r.DatagridColFileds[3].Field));

            string message;
            // The row's columns 8, 6, 7, 1 and 2 are passed in that order, with one lot.
            Assert.True(vm.DeliveryApply(Field(row, 8), Field(row, 6), Field(row, 7), Field(row, 1), Field(row, 2), 1, out message), message);
            // The wait ends only when the summed free amount has fallen by exactly one.
            TestEnvironment.Loaded(vm, "ListHold", () => holds().Sum(r => Convert.ToDecimal(r.DatagridColFileds[3].Field)) == available - 1, () => vm.HoldQuery("0", "AU01"));
            // Today's applications are filtered by the first status offered, turned into its key.
            TestEnvironment.Loaded(vm, "ListDeliver", () => vm.ListDeliver != null, () => vm.TodayDeliveryQuery("AU01", TradeKeyValues.GetDictionKey("StkAPPLResStat", vm.ListDeliverStatus[0])));
            // Earlier tests' applications stay listed, so the greatest number is taken as the one
            // just made.
            return vm.ListDeliver.Select(r => Convert.ToString(new ItemsSourceAdapter(T2FunctionID.TodayDeliveryQuery, "DataGrid").GetField("DeliveryNo", r))).Max();
        }

        [Fact]
        public void DeliveryApplicationSetsTheHoldingAside()
        {
            string deliveryNo = ApplyDelivery();

            Assert.False(string.IsNullOrEmpty(deliveryNo));
        }

        [Fact]
        public void DeliveryIsCancelledFromItsRowAndASecondCancelNamesIt()
        {
            string deliveryNo = ApplyDelivery();
            DeliverRevokeViewModel vm = DeliverRevokeViewModel.Current();
            // Column 3 holds the delivery number; null means the row is not (or no longer) listed.
            Func<DatagridViewModel> row = () => (vm.ListDeliverRevoke ?? Enumerable.Empty<DatagridViewModel>()).FirstOrDefault(r => Field(r, 3) == deliveryNo);
            TestEnvironment.Loaded(vm, "ListDeliverRevoke", () => row() != null, vm.LoadPage);
            DatagridViewModel found = row();
            // Column 13 shows the side as text.
            Assert.Equal("买", Field(found, 13));

            string message;
            // The second call sends the same fields; it is refused, and the message carries the
            // number and the reason split by '|'.
            Assert.True(vm.DeliveryRevoke(Field(found, 2), Field(found, 4), Field(found, 5), Field(found, 8), Field(found, 6), Field(found, 3), out message), message);
            Assert.False(vm.DeliveryRevoke(Field(found, 2), Field(found, 4), Field(found, 5), Field(found, 8), Field(found, 6), Field(found, 3), out message));
            Assert.Equal(deliveryNo, message.Split('|')[0]);
            Assert.Contains("已撤销", message.Split('|')[1]);
            // After the cancel, refreshing must drop the row from the cancellable list.
            TestEnvironment.Loaded(vm, "ListDeliverRevoke", () => row() == null, vm.Refresh);
        }

        [Fact]
        public void DeliveryHistoryListsTheApplicationsOfTheLastWeek()
        {
            string deliveryNo = ApplyDelivery();
            DeliverQueryViewModel vm = DeliverQueryViewModel.Current();

            TestEnvironment.Loaded(vm, "ListHisDeliver", () => vm.ListHisDeliver != null && vm.ListHisDeliver.Any(r => Convert.ToString(vm.Adapter.GetField("DeliveryNo", r)) == deliveryNo), vm.LoadPage);
            // Six statuses are offered; the sixth is used below as the cancelled one.
            Assert.Equal(6, vm.ListDeliverStatus.Count);
            string cancelled = TradeKeyValues.GetDictionKey("DeliverStatus", vm.ListDeliverStatus[5]);
            // The fresh application is not cancelled, so filtering by that status must leave it
            // out; a null list also passes.
            TestEnvironment.Loaded(vm, "ListHisDeliver", () => vm.ListHisDeliver == null || vm.ListHisDeliver.All(r => Convert.ToString(vm.Adapter.GetField("DeliveryNo", r)) != deliveryNo), () => vm.DeliveryQuery("AU01", cancelled));
        }

        /// <summary>
        /// Locks one lot of an AU01 buy holding against a sell holding as the lock screen does from
        /// the rows picked in its grid; returns the free buy and sell amounts before the lock.
        /// </summary>
        private static decimal[] Lock(LockHoldViewModel vm)
        {
            // A buy and a sell order give both sides a holding to lock against each other.
            Order("AU01", 460m, "0");
            Order("AU01", 440m, "1");
            // Takes the last row on side bs, or null while none is listed.
            Func<string, DatagridViewModel> pick = bs => (vm.ListHold ?? Enumerable.Empty<DatagridViewModel>()).LastOrDefault(r => Convert.ToString(vm.Adapter.GetField(BusinessField.MASTER_BUYORSALE, r)) == bs);
            // Free amount of one side: that column summed over the AU01 rows on side bs.
            Func<string, decimal> free = bs => vm.ListHold.Where(r => Convert.ToString(vm.Adapter.GetField(BusinessField.MASTER_BUYORSALE, r)) == bs && Convert.ToString(vm.Adapter.GetField(BusinessField.MASTER_BGDEFORMAT, r)) == "AU01").Sum(r => Convert.ToDecimal(vm.Adapter.GetField(BusinessField.MASTER_PIVOTLINE, r)));
            // The wait needs a row on each side before the amounts are read.
            TestEnvironment.Loaded(vm, "ListHold", () => pick(DisplayConst.LETTER_B) != null && pick(DisplayConst.LETTER_S) != null, vm.LoadPage);
            decimal[] before = { free(DisplayConst.LETTER_B), free(DisplayConst.LETTER_S) };
            DatagridViewModel buy = pick(DisplayConst.LETTER_B);

            string message;
            // The lock is built from the buy row's fields, with AU01 for both sides and one lot.
            Assert.True(vm.LockHold(Convert.ToString(vm.Adapter.GetField(BusinessField.MASTER_CONDECLARENO, buy)), Convert.ToString(vm.Adapter.GetField(BusinessField.MASTER_BUSINESSCHARACTER, buy)),
                Convert.ToString(vm.Adapter.GetField(BusinessField.MASTER_CATEGORYCODE, buy)), "AU01", "AU01", 1, out message), message);
            // Success means each side's free amount fell by one.
            TestEnvironment.Loaded(vm, "ListHold", () => free(DisplayConst.LETTER_B) == before[0] - 1 && free(DisplayConst.LETTER_S) == before[1] - 1, () => vm.HoldQuery("", "AU01"));
            return before;
        }

        [Fact]
        public void LockTakesALotFromEachSide()
        {
            LockHoldViewModel vm = LockHoldViewModel.Current();

            decimal[] before = Lock(vm);
            // Each side had at least the one lot to lock.
            Assert.True(before[0] >= 1 && before[1] >= 1);
        }

        /// <summary>
        /// The record list's property names are hidden strings (empty here), so its change is
        /// waited for under the empty name.
        /// </summary>
        [Fact]
        public void UnlockFreesTheLockedLots()
        {
            LockHoldViewModel locks = LockHoldViewModel.Current();
            decimal[] before = Lock(locks);
            LockRecordViewModel vm = LockRecordViewModel.Current();
            // Among rows with a positive amount in that column, the last by the numeric order of
            // the other column is taken as the lock just made.
            Func<DatagridViewModel> newest = () => (vm.ListLock ?? Enumerable.Empty<DatagridViewModel>()).Where(r => Convert.ToDecimal(vm.Adapter.GetField("H03404", r)) > 0).OrderBy(r => Convert.ToInt64(vm.Adapter.GetField("H75508", r))).LastOrDefault();
            TestEnvironment.Loaded(vm, string.Empty, () => newest() != null, vm.LoadPage);
            DatagridViewModel row = newest();

            string message;
            // Sends the chosen record's fields back with its full amount.
            Assert.True(vm.UnLockHold(Convert.ToString(vm.Adapter.GetField("H75506", row)), Convert.ToString(vm.Adapter.GetField("USER_CODE", row)), Convert.ToString(vm.Adapter.GetField("H01325", row)),
                Convert.ToDecimal(vm.Adapter.GetField("H03404", row)), Convert.ToString(vm.Adapter.GetField("H75508", row)), out message), message);
            // Unlocking the same record again with empty fields is refused.
            Assert.False(vm.UnLockHold("", "", "", 1, Convert.ToString(vm.Adapter.GetField("H75508", row)), out message));
            // Reads the same free amounts as Lock, from the lock screen's list.
            Func<string, decimal> free = bs => locks.ListHold.Where(r => Convert.ToString(locks.Adapter.GetField(BusinessField.MASTER_BUYORSALE, r)) == bs && Convert.ToString(locks.Adapter.GetField(BusinessField.MASTER_BGDEFORMAT, r)) == "AU01").Sum(r => Convert.ToDecimal(locks.Adapter.GetField(BusinessField.MASTER_PIVOTLINE, r)));
            // After the unlock both sides must be back at the amounts Lock read before locking.
            TestEnvironment.Loaded(locks, "ListHold", () => free(DisplayConst.LETTER_B) == before[0] && free(DisplayConst.LETTER_S) == before[1], () => locks.HoldQuery("", "AU01"));
        }

        /// <summary>
        /// Both password screens send ChangePayPwd after their checks and confirmation: type "0"
        /// the pay password, type "1" the login password.
        /// </summary>
        [Fact]
        public void PasswordsAreChangedAndAWrongOldOneRefused()
        {
            string message = string.Empty, result;
            // A wrong old pay password is refused before any change.
            Assert.False(T2Operate.ChangePayPwd("wrong", "pay456", "0", ref message));
            Assert.True(T2Operate.ChangePayPwd("pay123", "pay456", "0", ref message), message);
            try
            {
                // Transfers now need the new pay password and refuse the old one.
                Assert.False(T2Operate.FundIn("01", 100m, "pay123", "", out result));
                Assert.True(T2Operate.FundIn("01", 100m, "pay456", "", out result), result);
            }
            finally
            {
                // The old password is put back even on failure, since every other test sends
                // "pay123".
                Assert.True(T2Operate.ChangePayPwd("pay456", "pay123", "0", ref message), message);
            }

            Assert.True(T2Operate.ChangePayPwd("demo123", "demo456", "1", ref message), message);
            try
            {
                // The login check proves the new login password took effect.
                Assert.False(MembershipBiz.CheckLogin("demo", "demo123", "", "", out result));
                Assert.True(MembershipBiz.CheckLogin("demo", "demo456", "", "", out result), result);
            }
            finally
            {
                // Restored in finally so later logins with "demo123" still work.
                Assert.True(T2Operate.ChangePayPwd("demo456", "demo123", "1", ref message), message);
            }
        }
    }
}
