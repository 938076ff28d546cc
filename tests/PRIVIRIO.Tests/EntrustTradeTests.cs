using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using HSUCF.WPF.Core;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.EntrustTrade;
using Privirio.MeldaLia.T2;
using Privirio.MeldaLia.VMBase.Query;
using Xunit;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The order-entry and cancel view models of Privirio.MeldaLia.EntrustTrade against the trading
    /// server stand-in, logged in as the login window does, with the user settings, layouts and
    /// dictionaries the program loads.
    /// </summary>
    [Collection("config files")]
    public class EntrustTradeTests
    {
        public EntrustTradeTests()
        {
            TestEnvironment.Init();
            TestEnvironment.LoadFunctionMap();
            MyColumnLayout.CreateInstance().LoadLayout();
            TradeKeyValues.LoadTradeKeyValuesFromXml(Path.Combine("Config", "sys", "DataConfig", "TradeKeyValues.xml"));
            ToolCustomize.UserConfigPath = TestEnvironment.CopyOf(Path.Combine("Config", "user", "UserSettings.xml"));
            new XMLOperate().ReadSysTemParam();
            TestEnvironment.LogIn();
            LocalData.curHoriPage = HPage.HTrade;
        }

        /// <summary>
        /// The order form with the product list loaded, a product, a side and an opening trade.
        /// </summary>
        private static HorizontalTradeViewModel Form(string code, string bs, decimal price, decimal amount)
        {
            HorizontalTradeViewModel vm = new HorizontalTradeViewModel();
            Assert.True(SpinWait.SpinUntil(() => LocalData.LstStockInfo != null, 10000));
            vm.EntrustBS = bs;
            vm.EntrustTS = "0";
            vm.StockCode = code;
            vm.EntrustPrice = price;
            vm.EntrustAmount = amount;
            return vm;
        }

        /// <summary>
        /// The user's orders that can still be cancelled, as the cancel list asks for them.
        /// </summary>
        private static DataTable OpenOrders()
        {
            DataTable table = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Assert.True(T2Operate.RevokeQuery(1, (m, t) => { table = t; done.Set(); }));
                Assert.True(done.Wait(10000));
            }
            return table;
        }

        private static DataRow OpenOrder(string entrustNo)
        {
            return OpenOrders().Rows.Cast<DataRow>().SingleOrDefault(r => Convert.ToString(r["entrust_no"]) == entrustNo);
        }

        private static string RestingOrder(string code, decimal price, string far = "")
        {
            EntrustModel order = new EntrustModel { StockCode = code, StockCodeFar = far, EntrustBS = "0", EntrustTS = "0", EntrustPro = "1", EntrustPrice = price, EntrustAmount = 1, CloseOrder = "0", UserTradeAccount = "", Brand = "", Level = "", DliveryPlace = "", Warehouse = "", EntrustStyle = "1" };
            string result, entrustNo;
            Assert.True(T2Service.SubmitEntrust(order, out result, out entrustNo), result);
            return entrustNo;
        }

        /// <summary>
        /// An accepted order is announced in a notice window, whose type the test host lacks: the
        /// order is checked on the server.
        /// </summary>
        [Fact]
        public void LimitOrderFromTheFormReachesTheServer()
        {
            HorizontalTradeViewModel vm = Form("AG01", "0", 5001m, 2);
            string result = null, entrustNo = null;

            Exception notice = Record.Exception(() => vm.DoEntrust(out result, out entrustNo));

            Assert.Contains("System.Windows.Application", Assert.IsType<TypeLoadException>(notice).Message);
            DataRow order = OpenOrder(vm.entrustInfo.EntrustNo);
            Assert.Equal(500100m, Convert.ToDecimal(order["entrust_price"]));
            Assert.Equal(2m, Convert.ToDecimal(order["entrust_amount"]));
            Assert.Equal("0", order["close_order"]);
            Assert.Equal(vm.entrustInfo.EntrustNo, vm.EntrustQueryViewModel.CurLightNo);

            // A price pushed into the form is rounded to the product's decimal places.
            vm.DecimalCount = 2;
            vm.BuyPrice = 5001.456m;
            Assert.Equal(5001.46m, vm.BuyPrice);
        }

        [Fact]
        public void OrderWithoutAmountIsRefused()
        {
            HorizontalTradeViewModel vm = Form("AG01", "0", 5002m, 0);
            int before = OpenOrders().Rows.Count;
            string result, entrustNo;

            Assert.False(vm.DoEntrust(out result, out entrustNo));
            Assert.Contains("委托数量无效", result);
            Assert.Equal(before, OpenOrders().Rows.Count);
        }

        /// <summary>
        /// On the spread page the order carries the chosen far leg and is priced as the spread.
        /// </summary>
        [Fact]
        public void ArbitrageOrderCarriesTheFarLeg()
        {
            LocalData.curHoriPage = HPage.Rejected;
            HorizontalTradeViewModel vm = Form("AU01", "0", 4000m, 1);
            vm.StockInfoQueryViewModel.StockFarItem = LocalData.GetCurStockInfo("AG01");
            string result = null, entrustNo = null;

            Assert.IsType<TypeLoadException>(Record.Exception(() => vm.DoEntrust(out result, out entrustNo)));

            DataRow order = OpenOrder(vm.entrustInfo.EntrustNo);
            Assert.Equal("AG01", order["stock_code_1"]);
            Assert.Equal(400000m, Convert.ToDecimal(order["entrust_price"]));
        }

        /// <summary>
        /// A resting buy freezes the funds of exactly one more lot at its price.
        /// </summary>
        [Fact]
        public void EnabledAmountFallsByARestingBuy()
        {
            HorizontalTradeViewModel vm = Form("AG01", "0", 5003m, 1);
            TestEnvironment.Loaded(vm, "EnMarkerAmount", () => vm.EnMarkerAmount > 0, vm.GetEnableAmount);
            decimal before = vm.EnMarkerAmount;
            RestingOrder("AG01", 5003m);

            TestEnvironment.Loaded(vm, "EnMarkerAmount", () => vm.EnMarkerAmount > 0, vm.GetEnableAmount);
            Assert.Equal(before - 1, vm.EnMarkerAmount);
            Assert.Equal(5830m, vm.UpperLimitPrice);
        }

        /// <summary>
        /// The cancel list, also exported, sends a row's account, number and way; a second cancel
        /// fails with the number and the reason, which the list shows apart.
        /// </summary>
        [Fact]
        public void OrderIsCancelledFromTheExportedCancelList()
        {
            string entrustNo = RestingOrder("AG01", 5004m);
            RevokeViewModel vm = RevokeViewModel.Current();
            TestEnvironment.Loaded(vm, "ListRevoke", () => vm.ListRevoke != null, vm.LoadPage);
            DatagridViewModel row = vm.ListRevoke.Single(r => Convert.ToString(vm.Adapter.GetField(CommonConstant.ContractNo, r)) == entrustNo);
            string seat = Convert.ToString(vm.Adapter.GetField(CommonConstant.SeatNo, row));
            string way = Convert.ToString(vm.Adapter.GetField(CommonConstant.BourseCode, row));
            string msg;
            List<string[]> sheet = TestEnvironment.Exported(f => vm.Export2Excel(f, out msg));
            Assert.Contains(entrustNo, sheet.Skip(1).Select(r => r[Array.IndexOf(sheet[0], "委托号")]));

            Assert.True(vm.RevokeOrder(seat, entrustNo, way, out msg), msg);
            Assert.Null(OpenOrder(entrustNo));
            Assert.False(vm.RevokeOrder(seat, entrustNo, way, out msg));
            Assert.Equal(entrustNo, msg.Split('|')[0]);
            Assert.Contains("委托已成交或已撤单", msg.Split('|')[1]);
        }

        /// <summary>
        /// The quick order form (the main window's buy price button) sends side B with the chosen
        /// way as B/N; the order is placed and handed to the host by its number.
        /// </summary>
        [Fact]
        public void QuickBuyIsPlaced()
        {
            Userdata.DefaultUser = string.Empty;
            Userdata.DefaultAmount = 1;
            Userdata.DefaultWay = 0;
            string placed = null;
            TradeContext.Current.framer = (id, data) => placed = Convert.ToString(data);
            object vm = Activator.CreateInstance(typeof(HorizontalTradeViewModel).Assembly.GetType("Privirio.MeldaLia.EntrustTrade.QuickTrade.EntrustViewModel", true), null, Privirio.MeldaLia.EntrustTrade.Trade.EntrustType.Buy, 440m);
            vm.GetType().GetProperty("StockCode").SetValue(vm, "AU01");
            // With no account typed, the form still checks its amount (the refusal's message box is
            // WPF, so the check is called as _Submit calls it).
            vm.GetType().GetProperty("EntrustAmount").SetValue(vm, 0m);
            object[] refusal = { null };
            Assert.False((bool)vm.GetType().GetMethod("checkValue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(vm, refusal));
            Assert.Equal("委托数量必须大于0", refusal[0]);
            vm.GetType().GetProperty("EntrustAmount").SetValue(vm, 1m);

            vm.GetType().GetMethod("_Submit").Invoke(vm, null);
            DataRow order = OpenOrder(placed);
            Assert.Equal("0", order["entrust_bs"]);
            Assert.Equal("N", order["close_order"]);
        }

        /// <summary>
        /// The batch cancel list shows each open order with its kind (pair or single), which its
        /// cancel-by-kind buttons tick by, and its selection buttons tick and invert the rows. The
        /// cancels themselves run on a task that names the UI dispatcher, which the test host lacks.
        /// </summary>
        [Fact]
        public void BatchCancelListTicksItsOpenOrders()
        {
            string single = RestingOrder("AG01", 5005m), pair = RestingOrder("AU01", 4002m, "AG01");
            object page = Activator.CreateInstance(typeof(HorizontalTradeViewModel).Assembly.GetType("PRIVIRIO.MeldaLia.EntrustTrade._01_EntrustPlace.PageBatCancelOrd", true), true);
            Func<List<DatagridViewModel>> rows = () => (List<DatagridViewModel>)page.GetType().GetProperty("LstData").GetValue(page);
            TestEnvironment.Loaded((INotifyPropertyChanged)page, "LstData", () => rows() != null, ((IEPage)page).LoadPage);
            ItemsSourceAdapter adapter = (ItemsSourceAdapter)page.GetType().GetMethod("GetItemsSourceAdapter").Invoke(page, null);
            Func<string, DatagridViewModel> row = no => rows().Single(r => Convert.ToString(adapter.GetField("EntrustNo", r)) == no);
            System.Windows.Input.ICommand select = (System.Windows.Input.ICommand)page.GetType().GetProperty("CmdSelect").GetValue(page);

            Assert.Equal("1", adapter.GetField("entrust_flag", row(single)));
            Assert.Equal("2", adapter.GetField("entrust_flag", row(pair)));
            select.Execute(1);
            Assert.All(rows(), r => Assert.Equal(true, r.DatagridColFileds[0].Field));
            row(pair).DatagridColFileds[0].Field = false;
            select.Execute(10);
            Assert.Equal(new object[] { false, true }, new[] { row(single), row(pair) }.Select(r => r.DatagridColFileds[0].Field));
        }

        [Fact]
        public void ArbitrageOrderIsCancelledFromItsList()
        {
            string pair = RestingOrder("AU01", 4001m, "AG01");
            ArbCancelOrderVM vm = new ArbCancelOrderVM();
            Assert.True(SpinWait.SpinUntil(() => vm.LstData != null && vm.LstData.Any(r => Convert.ToString(vm.GetPageCode().GetField("EntrustNo", r)) == pair), 10000));
            DatagridViewModel row = vm.LstData.Single(r => Convert.ToString(vm.GetPageCode().GetField("EntrustNo", r)) == pair);
            string error = string.Empty;

            Assert.True(T2Service.CancelArbEntrust(new GetFieldAdapter(row, vm.GetPageCode()), ref error), error);
            Assert.Null(OpenOrder(pair));
        }

        /// <summary>
        /// A pre-set order is kept in the day's list, saved for the user as the main window does on
        /// closing, and read back on the next start.
        /// </summary>
        [Fact]
        public void PresetOrderIsKeptAndReloaded()
        {
            string original = File.ReadAllText("PreLst.xml");
            try
            {
                SpotSaleXmlHelper.LoadPreXml();
                LocalData.getLocalPreEntrustInfo();
                HorizontalTradeViewModel vm = Form("AG01", "0", 5008m, 3);
                // The delivery terms the quote and basic-data lists fill in, here none.
                vm.Brand = vm.Level = vm.DliveryPlace = vm.Warehouse = vm.Company = vm.DeliveryDate = "";
                vm.IsPreBuy = true;
                string result, entrustNo;

                Assert.True(vm.DoEntrust(out result, out entrustNo));
                Assert.Equal("", entrustNo);
                SpotSaleXmlHelper.SavePreXml();
                SpotSaleXmlHelper.LoadPreXml();
                LocalData.getLocalPreEntrustInfo();

                EntrustModel kept = Assert.Single(LocalData.lstPreBuy);
                Assert.Equal("AG01", kept.StockCode);
                Assert.Equal(3m, kept.EntrustAmount);
                Assert.Equal(5008m, kept.EntrustPrice);

                // After the first one is sent (and so taken off the list), a new one gets a
                // number of its own.
                Assert.True(vm.DoEntrust(out result, out entrustNo));
                LocalData.lstPreBuy.Remove(kept);
                Assert.True(vm.DoEntrust(out result, out entrustNo));
                Assert.Equal(2, LocalData.lstPreBuy.Select(p => p.PreEntrustNO).Distinct().Count());
            }
            finally
            {
                File.WriteAllText("PreLst.xml", original);
            }
        }
    }
}
