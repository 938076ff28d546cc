/*
 * Tests the configuration and storage helpers: system settings saved to and read back from the
 * user settings file, grid column groups, watch list tabs, the T2 function map, a grid's column
 * layout, the trade code dictionaries, the offline stock store and the preset orders. Most of
 * these helpers hold their data in static members. Tests that change that data restore it
 * themselves, either in finally blocks or by reloading the source file. The constructor loads the
 * shared environment and the dictionaries again before every test.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using COM.Model;
using COM.QuotationDataBase;
using COM.XmlOperate;
using HSUCF.Cache;
using HSUCF.Tools;
using Xunit;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, which matters because these tests
    /// share static settings and files.
    /// </summary>
    [Collection("config files")]
    public class BaseLibraryTests
    {
        public BaseLibraryTests()
        {
            TestEnvironment.Init();
            // Reloaded for each test, since one test below overwrites an entry of the static
            // dictionaries.
            TradeKeyValues.LoadTradeKeyValuesFromXml(Path.Combine("Config", "sys", "DataConfig", "TradeKeyValues.xml"));
        }

        [Fact]
        public void SystemSettingsAreSavedAndReadBack()
        {
            // Settings are read from and saved to the path CopyOf returns.
            ToolCustomize.UserConfigPath = TestEnvironment.CopyOf(Path.Combine("Config", "user", "UserSettings.xml"));
            XMLOperate operate = new XMLOperate();
            operate.ReadSysTemParam();
            // The file starts with TopN at 10, so the saved 20 below can only come from the save.
            Assert.Equal("10", XmlGrobal.OperateSystem["TopN"]);
            Assert.True(XmlGrobal.OperateSystem.ContainsKey("WinLeft"));
            XmlGrobal.OperateSystem["TopN"] = "20";
            XmlGrobal.OrdRansact["Setting"]["LockPrice"] = true;
            // The main window stores the toolbar flag as a bool's text.
            XmlGrobal.OperateSystem["IsShowToolBar"] = true.ToString();

            // The save goes through the shared Instance, while the fresh read uses the local
            // XMLOperate.
            XMLOperate.Instance.SaveTemParam();
            operate.ReadSysTemParam();

            Assert.Equal("20", XmlGrobal.OperateSystem["TopN"]);
            // The text "True" written above must come back as a true IsShowToolBar.
            Assert.True(GlobalData.IsShowToolBar);
            Assert.True(XmlGrobal.OrdRansact["Setting"]["LockPrice"]);
            // This flag is not set by the test, so it must come back true from the file itself.
            Assert.True(XmlGrobal.OrdRansact["Common"]["IsShowHorizontalExpEntrust"]);
            Assert.Equal(3, XmlGrobal.ShortcutKeySets.Count);

            // Grid column groups are saved where they are read from.
            XmlDocument doc = DESCryptoService.GetDocument(ToolCustomize.UserConfigPath);
            XmlNode groups = doc.SelectSingleNode("//UserSettings/DatagridGroup");
            // Replaces whatever groups the file had with one group holding one Price column 60
            // wide.
            groups.InnerXml = "<Group Name=\"Hq\"><Datagrid Name=\"dg\"><Col Name=\"Price\" Order=\"1\" DefaultOrder=\"1\" Complex=\"True\" Basic=\"True\" Header=\"价格\" Width=\"60\" Vis=\"True\" /></Datagrid></Group>";
            DatagridColHelper layouts = new DatagridColHelper();
            layouts.ReadConfigXml(new HSXmlReader { Document = doc });
            // Emptying the node means that the second reader sees only what SaveConfigXml writes
            // back.
            groups.RemoveAll();
            layouts.SaveConfigXml(doc);
            DatagridColHelper reread = new DatagridColHelper();
            reread.ReadConfigXml(new HSXmlReader { Document = doc });
            // Assert.Single fails unless the groups read back number exactly one.
            Assert.Equal(60d, Assert.Single(reread.LstGroup).GetDatagrid("dg").GetCol("Price").Width);

            // Every watch list tab of the logged-in account is read with its stocks.
            UserModel user = GlobalData.CurrentUser;
            // CurrentUser is static, so the original user is put back in finally even if an assert
            // fails.
            try
            {
                GlobalData.CurrentUser = new UserModel { Account = "A1" };
                // Two tabs for account A1, each holding one stock.
                doc.SelectSingleNode("/SystemConfig/OptionalStockList").InnerXml += "<Tab Name=\"金属\" Account=\"A1\"><Info ProdCode=\"AG01\" HqTypeCode=\"X\" /></Tab><Tab Name=\"贵金属\" Account=\"A1\"><Info ProdCode=\"AU01\" HqTypeCode=\"X\" /></Tab>";
                // ReadSystemSetting is given no document, so the edited one is written to
                // UserConfigPath first.
                XMLOperate.SaveFile(doc, ToolCustomize.UserConfigPath);
                operate.ReadSystemSetting();
                // Each tab is found by its Name and must hold just its one stock.
                Assert.Equal("AG01", Assert.Single(XmlGrobal.GB_OptionalPlate["金属"]).ProdCode);
                Assert.Equal("AU01", Assert.Single(XmlGrobal.GB_OptionalPlate["贵金属"]).ProdCode);
            }
            finally
            {
                GlobalData.CurrentUser = user;
            }
        }

        [Fact]
        public void FunctionMapGivesIdsAndRequestFields()
        {
            // The map is read from the working folder joined with a backslash: on this system that
            // names a file beside the folder.
            File.Copy(Path.Combine("Config", "sys", "DataConfig", "Function.xml"), Directory.GetCurrentDirectory() + "\\Function.xml", true);
            T2FuncPara.ReadT2Para("Function.xml");

            // The login and asset login function ids as read from the map.
            Assert.Equal(305416, T2FuncPara.Login);
            Assert.Equal(314398, T2FuncPara.AssetLogin);
            List<string> fields = T2FuncPara.GetT2Para(T2FuncPara.Login);
            // The login request has 8 fields, with login_account first.
            Assert.Equal(8, fields.Count);
            Assert.Equal("login_account", fields[0]);
            // GetT2ParaList gives the same fields as objects; here the first one's Name is
            // Account.
            Assert.Equal("Account", T2FuncPara.GetT2ParaList(T2FuncPara.Login)[0].Name);
            // For an id the map lacks, GetT2Para gives an empty list but GetT2ParaList gives null.
            Assert.Empty(T2FuncPara.GetT2Para(1));
            Assert.Null(T2FuncPara.GetT2ParaList(1));
        }

        [Fact]
        public void ColumnLayoutOfAGridIsRead()
        {
            // LoadLayout must report success before any group is looked up.
            Assert.True(MyColumnLayout.CreateInstance().LoadLayout());
            MyGrid grid = MyColumnLayout.CreateInstance().FindGroupByName("305640").FindGridByName("ent_batchord_req");

            // The grid has 9 columns; entrust_price is a decimal column with a rate of 0.01.
            Assert.Equal(9, grid.ColumnList.Count);
            MyGrid.Column price = grid.ColumnList.Single(c => c.ColValue == "entrust_price");
            Assert.Equal(DataType.Decimal, price.DataType);
            Assert.Equal(0.01m, price.Rate);
            Assert.Equal("委托价", price.HeaderText);
            Assert.Equal("SellBuy", grid.ColumnList.Single(c => c.ColValue == "entrust_bs").CoverterPara);
            // wt_no is hidden but still keeps its data.
            MyGrid.Column hidden = grid.ColumnList.Single(c => c.ColValue == "wt_no");
            Assert.False(hidden.Visible);
            Assert.True(hidden.IsSaveData);
            // The first column is a check box column.
            Assert.Equal(ColType.CheckBox, grid.ColumnList[0].ColumnType);
        }

        [Fact]
        public void TradeDictionariesMapCodesAndTexts()
        {
            // GetDictionValue maps a code to its text, and GetDictionKey maps a text back to its
            // code.
            Assert.Equal("卖出", TradeKeyValues.GetDictionValue("SellBuy", "1"));
            Assert.Equal("0", TradeKeyValues.GetDictionKey("SellBuy", "买入"));
            // For an unknown code GetDictionValue returns the code itself, while GetDictionryValue
            // returns an empty string.
            Assert.Equal("9", TradeKeyValues.GetDictionValue("SellBuy", "9"));
            Assert.Equal("", TradeKeyValues.GetDictionryValue("SellBuy", "9"));
            // An unknown list also gives back the key unchanged.
            Assert.Equal("x", TradeKeyValues.GetDictionValue("NoSuchList", "x"));

            // Add2Ex replaces the text of the existing code 1.
            TradeKeyValues.Add2Ex("SellBuy", new List<Tuple<string, string>> { Tuple.Create("1", "Sell") });
            Assert.Equal("Sell", TradeKeyValues.GetDictionValue("SellBuy", "1"));
            // Reloading the file puts back the original texts for later tests.
            TradeKeyValues.LoadTradeKeyValuesFromXml(Path.Combine("Config", "sys", "DataConfig", "TradeKeyValues.xml"));
        }

        [Fact]
        public void OfflineStoreSavesAndReloadsStocks()
        {
            // A new folder named by a Guid, so the store is empty at first, as the next assert
            // checks.
            Config_Build.BaseLocalPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            List<Stock> stocks = new List<Stock>
            {
                new Stock { ProdCode = "AG01", ProdName = "白银", LastPx = 5.5m },
                new Stock { ProdCode = "AU01", ProdName = "黄金", LastPx = 400m }
            };

            Assert.Empty(OprateDataBase.Instance.FindByTable<Stock>("QuoteCache", "TlMarketStock"));
            OprateDataBase.Instance.ReloadTable(stocks, "QuoteCache", "TlMarketStock");
            // ReloadTable replaces the table's rows: after the second call one stock remains, not
            // three.
            OprateDataBase.Instance.ReloadTable(stocks.Take(1).ToList(), "QuoteCache", "TlMarketStock");

            List<Stock> reloaded = OprateDataBase.Instance.FindByTable<Stock>("QuoteCache", "TlMarketStock");
            Stock stock = Assert.Single(reloaded);
            Assert.Equal("AG01", stock.ProdCode);
            // The decimal price comes back unchanged.
            Assert.Equal(5.5m, stock.LastPx);
        }

        [Fact]
        public void PresetOrdersAreSavedForTheUserAndReloaded()
        {
            // The preset file is shared, so its text is restored in finally.
            string original = File.ReadAllText("PreLst.xml");
            try
            {
                // Presets are kept per user; switching to u2 below must show none of u1's.
                GlobalData.UserId = "u1";
                SpotSaleXmlHelper.LoadPreXml();
                Assert.Empty(SpotSaleXmlHelper.GetPreLst("prebuy"));
                // Every text field is set to an empty string rather than left null.
                EntrustModel order = new EntrustModel { StockCode = "AG01", StockName = "白银", UserTradeAccount = "T1", EntrustAmount = 3, EntrustPrice = 5.5m, EntrustBS = "0", EntrustTS = "0", CloseOrder = "0", PreEntrustNO = "", Brand = "", Level = "", DliveryPlace = "", Warehouse = "", DeliveryDate = "", Company = "" };
                SpotSaleXmlHelper.SetPreLst("prebuy", new ObservableCollection<EntrustModel> { order });
                // An amount that carries decimal places (2.00) is written as such.
                EntrustModel sell = new EntrustModel { StockCode = "AG01", StockName = "白银", UserTradeAccount = "T1", EntrustAmount = 2.00m, EntrustPrice = 5.6m, EntrustBS = "1", EntrustTS = "0", CloseOrder = "0", PreEntrustNO = "", Brand = "", Level = "", DliveryPlace = "", Warehouse = "", DeliveryDate = "", Company = "" };
                SpotSaleXmlHelper.SetPreLst("presell", new ObservableCollection<EntrustModel> { sell });
                SpotSaleXmlHelper.SavePreXml();

                SpotSaleXmlHelper.LoadPreXml();
                // 2.00m equals 2m because decimal equality ignores trailing zeros.
                Assert.Equal(2m, Assert.Single(SpotSaleXmlHelper.GetPreLst("presell")).EntrustAmount);
                EntrustModel reloaded = Assert.Single(SpotSaleXmlHelper.GetPreLst("prebuy"));
                Assert.Equal("AG01", reloaded.StockCode);
                Assert.Equal(3, reloaded.EntrustAmount);
                // CloseOrder 0 is reloaded with its description text.
                Assert.Equal("优先平今", reloaded.CloseOrderDes);

                GlobalData.UserId = "u2";
                SpotSaleXmlHelper.LoadPreXml();
                Assert.Empty(SpotSaleXmlHelper.GetPreLst("prebuy"));
            }
            finally
            {
                File.WriteAllText("PreLst.xml", original);
            }
        }
    }
}
