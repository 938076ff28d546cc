/*
 * Checks the quote side of the program in the order the login window follows. Prepare copies the
 * dictionary file and reads the XML configuration. LoadOnline then logs in to the quote and
 * trading servers, reads the settings and loads the market catalogue. The catalogue fills the
 * SnapShotCaches singleton, which the other tests read through StockOf. The snapshot tests copy a
 * fetched or pushed SpotData onto a cached Stock and check the price levels that copy derives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using H5SDK.Connection;
using HSUCF.Cache;
using HSUCF.WPF.Core;
using Hundsun.Framework.H5Common;
using Hundsun.Framework.H5Service;
using Hundsun.Service.H5Sdk;
using Xunit;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The quote jobs of H5SDK.Connection against the quote and trading server stand-ins, in the
    /// login window's order: config files, quote login, T2 login, the user's settings, the market
    /// catalogue.
    /// </summary>
    [Collection("config files")]
    public class QuoteTests
    {
        /// <summary>
        /// Each test starts from Prepare, and ShellTests calls it too, so the copy and the XML load
        /// run before any login.
        /// </summary>
        public QuoteTests()
        {
            Prepare();
        }

        /// <summary>
        /// The login window's steps before the quote login.
        /// </summary>
        internal static void Prepare()
        {
            TestEnvironment.Init();
            TestEnvironment.LoadFunctionMap();
            // The MIC map is read from the program folder joined with backslashes: on this system
            // that names a file beside the folder.
            ToolCustomize.AssemblyLocationPath = Path.Combine(AppContext.BaseDirectory, "h5");
            // The true flag overwrites a copy left by an earlier test.
            File.Copy(Path.Combine("音频", "H5_dic.xml"), ToolCustomize.AssemblyLocationPath + "\\音频\\H5_dic.xml", true);
            XmlGrobal.InitialXml();
        }

        internal static void LoadOnline()
        {
            Assert.True(H5ServiceCaller.H5LoginIn("127.0.0.1", "00-00-00-00-00-00"));
            TestEnvironment.LogIn();
            XMLOperate.Instance.ReadSystemSetting();
            // GetMarketList returns an error text, so an empty string means every market loaded.
            Assert.Equal("", SdkConnection.Instance.GetMarketList(true));
        }

        private static Stock StockOf(string group, string code)
        {
            // Single fails if the group lacks the code or holds it twice.
            return SnapShotCaches.Instance.AllsnapshotList[group].Single(s => s.ProdCode == code);
        }

        [Fact]
        public void MarketCatalogueLoadsOnline()
        {
            LoadOnline();

            Assert.Equal(new[] { "XSPT", "XBLK" }, SnapShotCaches.Instance.AllmarketList.Select(m => m.FinanceMic));
            // Groups are keyed by market code and type joined with a dot, and they are sorted here
            // because the dictionary does not fix an order.
            Assert.Equal(new[] { "XBLK.STEEL", "XSPT.AGRI", "XSPT.METAL" }, SnapShotCaches.Instance.AllsnapshotList.Keys.OrderBy(k => k));
            Assert.Equal(3, SnapShotCaches.Instance.m_marketStockList["XSPT"].Count);
            Assert.Equal("农产品", SnapShotCaches.Instance.AllplateDic["XSPT"]["XSPT.AGRI"]);
            Stock silver = StockOf("XSPT.METAL", "AG01");
            Assert.Equal("XSPT.METAL", silver.HqTypeCode);
            Assert.Equal("现货挂牌市场", silver.MarketName);
            Assert.Equal(new[] { "BY" }, silver.FirstPinyin);
            Assert.Equal(5300m, silver.PrevSettle);
            Assert.Equal(1m, silver.PriceStep);
            Assert.Equal("国标", silver.Brand);
            Assert.Equal("20261231", silver.DeliveryDate);
            // A product the server gives no previous settlement price for reads as 0.
            Assert.Equal(0m, StockOf("XSPT.AGRI", "TEA01").PrevSettle);
            Assert.Equal(new[] { "01" }, SnapShotCaches.Instance.T2MarketIdList);
            Assert.Contains("国标", SnapShotCaches.Instance.T2BasicDataList.BrandList);
            // The market number is looked up by the part before the dot: "XSPT.METAL" gives
            // "XSPT", which maps to 1.
            Assert.Equal(1, H5CommonData.MicMarketNoDic[silver.HqTypeCode.Split('.').First()]);
            Assert.Equal(1500, GlobalData.CloseTime);
            Assert.True(XmlGrobal.H5InitSuccess);
            Assert.True(SnapShotCaches.Instance.GetMarketInitFlag());
            Assert.Equal(SdkConnection.Instance.d_TradeStatus[3], SdkConnection.Instance.TradeStatus["CONTINUOUSTransactionPeriod"]);
        }

        [Fact]
        public void AMarketTheServerLacksEndsTheLoadWithItsMessage()
        {
            LoadOnline();
            // Adding a session that asks for a market the server lacks, and clearing the success
            // flag, makes the next load fail.
            XmlGrobal.H5_Server.Add(new H5Session { Markets = new List<Market> { new Market { Mic = "XNONE" } } });
            XmlGrobal.H5InitSuccess = false;

            // The failure text names the market, the caches stay empty and the flag stays false.
            Assert.Contains("XNONE", SdkConnection.Instance.GetMarketList(true));
            Assert.Empty(SnapShotCaches.Instance.AllsnapshotList);
            Assert.False(XmlGrobal.H5InitSuccess);
        }

        [Fact]
        public void CatalogueIsSavedAndLoadedOffline()
        {
            LoadOnline();
            // A fresh folder means the offline load reads only what this test saves.
            Config_Build.BaseLocalPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            SdkConnection.Instance.SavesStockToDataBase();
            // Clearing the caches before the offline load makes every assertion below depend on
            // what was read back from disk.
            SnapShotCaches.Instance.ClearData();

            SdkConnection.Instance.GetMarketListOffLine();

            Assert.Equal(2, SnapShotCaches.Instance.AllmarketList.Count);
            // XBLK's first type group comes back with both of its trading sections.
            Assert.Equal(2, SnapShotCaches.Instance.AllmarketList.Single(m => m.FinanceMic == "XBLK").HQTypeGroup[0].TradeSectionGroup.Count);
            Assert.Equal(new[] { "XBLK.STEEL", "XSPT.AGRI", "XSPT.METAL" }, SnapShotCaches.Instance.AllsnapshotList.Keys.OrderBy(k => k));
            Stock tea = Assert.Single(SnapShotCaches.Instance.m_snapshotList["XSPT.AGRI"]);
            Assert.Equal("TEA01", tea.ProdCode);
            Assert.Equal(new[] { "PEC" }, tea.FirstPinyin);
            Assert.Equal(3, SnapShotCaches.Instance.AllmarketStockList["XSPT"].Count);
            Assert.Equal(5300m, StockOf("XSPT.METAL", "AG01").PrevSettle);
        }

        [Fact]
        public void SnapshotBecomesStockWithFiveLevelBook()
        {
            LoadOnline();
            Stock gold = StockOf("XSPT.METAL", "AU01");
            int marketNo = H5CommonData.MicMarketNoDic[gold.HqTypeCode.Split('.').First()];

            SpotData spot = H5ServiceCaller.GetSpotQuoteOne(gold.ProdCode, marketNo);
            // An earlier snapshot held a two-level bid book.
            gold.BidGroup = new System.Collections.ObjectModel.ObservableCollection<EntrustInfo> { new EntrustInfo(), new EntrustInfo() };
            // copy must replace the two-level bid book with five levels, not keep the old count.
            SnapShotCaches.Instance.copy(gold, spot);

            Assert.Equal(5, gold.BidGroup.Count);
            Assert.Equal(5, gold.OfferGroup.Count);
            Assert.Equal(spot.last, gold.LastPx);
            Assert.Equal(gold.LastPx, gold.BuyOnePic);
            // Levels step by 0.05 from buy one: sell one is 0.05 above it, and buy five is four
            // steps, 0.2, below.
            Assert.Equal(gold.BuyOnePic + 0.05m, gold.SellOnePic);
            Assert.Equal(gold.BuyOnePic - 0.2m, gold.BuyFivePic);
            Assert.Equal(spot.offerInfos[4].Amount, gold.SellFiveAmount);
            // The limits are 10% either side of the 450 previous close: 450 × 1.1 = 495 and 450 ×
            // 0.9 = 405.
            Assert.Equal(495m, gold.UpPrice);
            Assert.Equal(405m, gold.DownPrice);
            Assert.Equal(450m, gold.PreclosePrice);
            // An unknown code gives null, not an empty snapshot.
            Assert.Null(H5ServiceCaller.GetSpotQuoteOne("NONE", marketNo));
        }

        [Fact]
        public void SnapshotPushReachesSubscribedCache()
        {
            LoadOnline();
            Stock tea = StockOf("XSPT.AGRI", "TEA01");
            int marketNo = H5CommonData.MicMarketNoDic[tea.HqTypeCode.Split('.').First()];
            ManualResetEventSlim pushed = new ManualResetEventSlim();
            long stamp = 0;
            // What a trade view does with a push: find the product in the cache of its group and
            // copy the snapshot onto it.
            Action<SpotData> onPush = t =>
            {
                // The push carries its group and code, which pick the cached Stock to update.
                Stock cached = SnapShotCaches.Instance.m_snapshotList[t.HqTypeCode].FirstOrDefault(s => s.ProdCode == t.ProdCode);
                SnapShotCaches.Instance.copy(cached, t);
                stamp = t.dataTimeStamp;
                pushed.Set();
            };

            H5ServiceCaller.AddSpotSubOne(marketNo, tea.ProdCode, onPush);
            // Without a push within 5 seconds the test fails, and the same delegate is then passed
            // to cancel the subscription.
            Assert.True(pushed.Wait(5000));
            H5ServiceCaller.CancelSpotSubOne(marketNo, tea.ProdCode, onPush);

            // copy writes the push's timestamp into Date.
            Assert.Equal(stamp, tea.Date);
            Assert.Equal(5, tea.OfferGroup.Count);
            // The tea product's sell one is 0.5 above its last price, unlike gold's 0.05 step.
            Assert.Equal(tea.LastPx + 0.5m, tea.SellOnePic);
        }
    }
}
