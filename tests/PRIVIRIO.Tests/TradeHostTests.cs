/*
 * Checks the trade host's function menu against its page table and follows server messages to the
 * page's handlers. The menu test reads the menu XML and compares its entry ids with the page table
 * keys. The message tests log in, subscribe a handler through the event aggregator or the trade
 * report topic, place one order and wait for it to arrive. Only the constructor's Init runs for
 * every test; Login loads the function map and connects when a test needs the server.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using HSUCF.WPF.Core;
using PRIVIRIO.Controls;
using Privirio.MeldaLia.Main;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.T2;
using Xunit;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The trade host page (Privirio.MeldaLia.Main) through its parts that touch no WPF type: its
    /// function menu and page table, and the messages it takes from the trading server stand-in.
    /// </summary>
    [Collection("config files")]
    public class TradeHostTests
    {
        public TradeHostTests()
        {
            TestEnvironment.Init();
        }

        private static void Login()
        {
            TestEnvironment.LoadFunctionMap();
            TestEnvironment.LogIn();
        }

        private static string PlaceOrder()
        {
            // Warehouse is set to a recognisable value so the handler test can check it is carried
            // through to the delivered model.
            EntrustModel order = new EntrustModel { StockCode = "AG01", StockCodeFar = "", EntrustBS = "0", EntrustTS = "0", EntrustPro = "1", EntrustPrice = 5200m, EntrustAmount = 1, CloseOrder = "0", UserTradeAccount = "", Brand = "", Level = "", DliveryPlace = "", Warehouse = "一号库", EntrustStyle = "0" };
            string result, entrustNo;
            Assert.True(T2Service.SubmitEntrust(order, out result, out entrustNo), result);
            return entrustNo;
        }

        [Fact]
        public void EveryMenuEntryOpensAPageAndEveryPageIsInTheMenu()
        {
            List<MenuInfoStrID> menu = XMLOperate.GetMenuInfoByXml(Path.Combine("Config", "sys", "SystemFuncAll", "MeldaLiaMenu.xml"), "Menus/Menu");
            List<string> ids = menu.SelectMany(g => g.Children).Select(m => m.ID).ToList();

            // Both lists are sorted and compared whole, so a duplicate id or a page missing from
            // either side fails the test.
            Assert.Equal(FuncMenuPages.Pages.Keys.OrderBy(k => k), ids.OrderBy(k => k));
            // The pages the summary screens open by id.
            Assert.Subset(new HashSet<string>(ids), new HashSet<string> { ShowSummaryType.Hold, ShowSummaryType.ArbitrageDeal, ShowSummaryType.ArbitragePlan, "Holder", "Deal", "Plan", "PlanDetail" });
        }

        /// <summary>
        /// Records the delivered order and signals the test thread; only the last delivery is kept.
        /// </summary>
        private class EntrustHandler : IHandle<EntrustModel>
        {
            public EntrustModel Received;
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();

            public void MsgHandle(EntrustModel value, string srcHandleID)
            {
                Received = value;
                Done.Set();
            }
        }

        [Fact]
        public void AcceptedOrderReachesTheEntrustHandlers()
        {
            Login();
            // The page subscribes itself this way in its constructor.
            EntrustHandler page = new EntrustHandler();
            UcfContext.EventAggregator.Subscribe(page);

            string entrustNo = PlaceOrder();

            Assert.True(page.Done.Wait(10000));
            // The delivered model must be the accepted order, identified by its entrust number.
            Assert.Equal(entrustNo, page.Received.EntrustNo);
            Assert.Equal("一号库", page.Received.Warehouse);
        }

        [Fact]
        public void OrderReportReachesTheResponsePane()
        {
            Login();
            ResponseViewModel pane = new ResponseViewModel();
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                MCHelper.InitMCSubscriber(MCPubTopic.TRADE_INFO_PUBLISH_TANSACTOR, (id, data, info) =>
                {
                    // Each report is added to the pane as an HQ message, the first one landing at
                    // Items[0].
                    pane.Add(MCHelper.GetPublishedMsg(id, data, info), ResponseMsgType.HQ);
                    done.Set();
                });
                string entrustNo = PlaceOrder();

                Assert.True(done.Wait(10000));
                // Subscriptions are cancelled before asserting so none stay active after the test.
                MCHelper.CancelAllTopic();
                Assert.Equal(entrustNo, pane.Items[0].StreamID);
                Assert.Equal(ResponseMsgType.HQ, pane.Items[0].MsgType);
            }
        }
    }
}
