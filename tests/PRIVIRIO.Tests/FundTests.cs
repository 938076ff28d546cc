using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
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
        public FundTests()
        {
            TestEnvironment.Init();
            File.Copy(Path.Combine("Config", "sys", "DataConfig", "Function.xml"), Directory.GetCurrentDirectory() + "\\Function.xml", true);
            T2FuncPara.ReadT2Para("Function.xml");
            XMLForTxtHelper.SaveMainTxt();
            MyColumnLayout.CreateInstance().LoadLayout();
            TradeKeyValues.LoadTradeKeyValuesFromXml(Path.Combine("Config", "sys", "DataConfig", "TradeKeyValues.xml"));
            if (!UcfContext.T2.Connected)
            {
                UcfContext.T2.Init("THSSettleCrypt||Privirio002", true);
                UcfContext.T2.Connect(10000);
            }
            string result;
            Assert.True(MembershipBiz.CheckLogin("demo", "demo123", "", "", out result), result);
        }

        private static void Order(string code, decimal price, string bs)
        {
            EntrustModel order = new EntrustModel { StockCode = code, StockCodeFar = "", EntrustBS = bs, EntrustTS = "0", EntrustPro = "1", EntrustPrice = price, EntrustAmount = 1, CloseOrder = "0", UserTradeAccount = "", Brand = "", Level = "", DliveryPlace = "", Warehouse = "", EntrustStyle = "0" };
            string result, entrustNo;
            Assert.True(T2Service.SubmitEntrust(order, out result, out entrustNo), result);
        }

        /// <summary>
        /// Runs the load and waits until the property is set to a value the test accepts.
        /// </summary>
        private static void Loaded(INotifyPropertyChanged vm, string property, Func<bool> ready, Action load)
        {
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    if (e.PropertyName == property && ready())
                    {
                        done.Set();
                    }
                };
                vm.PropertyChanged += handler;
                load();
                Assert.True(done.Wait(10000), property);
                vm.PropertyChanged -= handler;
            }
        }

        private static string Field(DatagridViewModel row, int index)
        {
            return Convert.ToString(row.DatagridColFileds[index].Field, CultureInfo.InvariantCulture);
        }

        private static List<decimal> Amounts(IEnumerable<DatagridViewModel> rows, ItemsSourceAdapter adapter, string column)
        {
            return (rows ?? Enumerable.Empty<DatagridViewModel>()).Select(r => Convert.ToDecimal(adapter.GetField(column, r))).ToList();
        }

        [Fact]
        public void FundInShowsTheSubAccountAndListsTheTransfer()
        {
            FundInViewModel vm = FundInViewModel.Current();
            Loaded(vm, "BankName", () => true, vm.LoadPage);
            Assert.Equal("01", vm.MarketId);
            Assert.Equal("F20001", vm.SubsidiaryAccount);
            Assert.Equal("示范银行", vm.BankName);

            string result;
            Assert.True(T2Operate.FundIn(vm.MarketId, 12301m, "pay123", "", out result), result);
            Loaded(vm, "ListFundRecord", () => Amounts(vm.ListFundRecord, vm.Adapter, "OccurBalance").Contains(123.01m), vm.Refresh);
        }

        [Fact]
        public void FundOutLowersTheBalanceAndListsOnlyPaymentsOut()
        {
            string result;
            Assert.True(T2Operate.FundIn("01", 40404m, "pay123", "", out result), result);
            FundOutViewModel vm = FundOutViewModel.Current();
            Loaded(vm, "Balance", () => true, vm.LoadPage);
            decimal before = decimal.Parse(vm.Balance, NumberStyles.Any, CultureInfo.CurrentCulture);
            Loaded(vm, "BankName", () => true, () => vm.SubsidiaryAccountQuery(vm.MarketId));
            Assert.Equal("F20001", vm.SubsidiaryAccount);

            Assert.Equal(FunctionIDEnum.Result_Successful, T2Operate.FundOut(vm.MarketId, 5005m, "pay123", "", out result));
            Loaded(vm, "Balance", () => true, () => vm.BalanceQuery(vm.MarketId));
            Assert.Equal(before - 50.05m, decimal.Parse(vm.Balance, NumberStyles.Any, CultureInfo.CurrentCulture));
            Loaded(vm, "ListFundRecord", () => Amounts(vm.ListFundRecord, vm.Adapter, "OccurBalance").Contains(50.05m), vm.Refresh);
            Assert.DoesNotContain(404.04m, Amounts(vm.ListFundRecord, vm.Adapter, "OccurBalance"));
        }

        [Fact]
        public void WithdrawalIsListedAndAnEmptyAmountRefused()
        {
            WithdrawCashViewModel vm = new WithdrawCashViewModel();
            Loaded(vm, "BankNO", () => true, vm.LoadPage);
            Assert.Equal("01", vm.BankCode);
            Assert.Equal("6222000000000001", vm.BankNO);

            string error = string.Empty;
            Assert.True(T2Operate.WithdrawCash(vm.MarketId, vm.BankCode, 2002m, "pay123", "", ref error), error);
            Loaded(vm, "ListBankFlow", () => Amounts(vm.ListBankFlow, vm.Adapter, "OccurBalance").Contains(20.02m), vm.Refresh);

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
            Loaded(vm, "ListTransFlow", () => listed().Contains(303.03m) && listed().Contains(202.02m), vm.LoadPage);

            // The second type offered is the transfer out to the bank: the list keeps only those.
            string transType = TradeKeyValues.GetDictionKey(COM.C14.SpliteConst.C473BindTransTypeList_keyvalue_0, vm.ListTransType[1]);
            Loaded(vm, "ListTransFlow", () => listed().Contains(202.02m) && !listed().Contains(303.03m), () => vm.FundRecord(vm.MarketId, transType));
        }
    }
}
