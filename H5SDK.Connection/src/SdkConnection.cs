/*
 * Builds the in-memory market catalogue that the trading screens read. GetMarketList registers the
 * market numbers, loads product, fee and margin rows from T2, and asks the H5 service for each
 * market's groups and snapshot items. It merges each item with its T2 row into a Stock and files
 * the results in the SnapShotCaches singleton, keyed by market MIC and by "MIC.type" group code.
 * GetMarketListOffLine rebuilds the same layout from the tables that SavesStockToDataBase writes,
 * so an online load and a save must happen before an offline start finds data. Both paths end by
 * rebuilding the users' saved lists in Database.OptionStockList from the fresh caches.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using DB.Database;
using Hundsun.Framework.H5Service;
using HSUCF.WPF.Core;
using COM.QuotationDataBase;
using Hundsun.Service.H5Sdk;
using HSUCF.Communication;
using System.Configuration;
using Hundsun.Framework.H5Common;

namespace H5SDK.Connection
{
    /// <summary>
    /// Keeps the lookup tables and the load routines. Every load writes into SnapShotCaches and
    /// Database instead of returning data, so callers read those caches after a load call
    /// completes.
    /// </summary>
    public class SdkConnection
    {
        #region 定义变量

        /// <summary>
        /// Built the first time the type is used, so the constructor's XML reads run then. An
        /// exception there surfaces as a type initialisation failure on that first use.
        /// </summary>
        public static SdkConnection Instance = new SdkConnection();

        /// <summary>
        /// 买委托数列值字典
        /// </summary>
        public Dictionary<int, string> IndexBuy = new Dictionary<int, string>();

        /// <summary>
        /// 买委托数量
        /// </summary>
        public Dictionary<int, string> DelistIndexBuy = new Dictionary<int, string>();

        /// <summary>
        /// 买卖标识字典
        /// </summary>
        public Dictionary<int, string> BS_Dic = new Dictionary<int, string>();

        /// <summary>
        /// 买卖五档
        /// </summary>
        public Dictionary<int, string> QuotaFiveIndexLite = new Dictionary<int, string>();

        /// <summary>
        /// 卖委托数列值字典
        /// </summary>
        public Dictionary<int, string> IndexSell = new Dictionary<int, string>();

        /// <summary>
        /// 卖委托数量
        /// </summary>
        public Dictionary<int, string> DelistIndexSell = new Dictionary<int, string>();

        /// <summary>
        /// 快照信息的返回字典
        /// </summary>
        public Dictionary<string, string> m_MarketCodeName = new Dictionary<string, string>();

        /// <summary>
        /// 快照中的交易状态字典
        /// </summary>
        public Dictionary<int, string> d_TradeStatus = new Dictionary<int, string>();

        /// <summary>
        /// 快照中的交易状态字典
        /// </summary>
        public Dictionary<string, string> TradeStatus = new Dictionary<string, string>();


        /// <summary>
        /// Keys are numeric tags held as strings, so a lookup must pass the string form, such as
        /// "400" rather than 400. Two tags, "400" and "716", map to the same label.
        /// </summary>
        public Dictionary<string, string> fieldNameDic = new Dictionary<string, string>()
        {
            { "4", "消息类型" },
            { "54", "买委托数列值" },
            { "102", "买委托数量" },
            { "126", "卖委托数列值" },
            { "148", "卖委托数量" },
            { "194", "买卖标识" },
            { "234", "合计委托余量" },
            { "258", "委托价位大小" },
            { "280", "买卖方向" },
            { "358", "品种代码" },
            { "400", "证券代码" },
            { "442", "前收盘价（调整）" },
            { "482", "开盘价" },
            { "522", "最低价" },
            { "558", "收盘价" },
            { "614", "总成交量" },
            { "656", "交易阶段代码" },
            { "716", "证券代码" },
            { "750", "买量" },
            { "794", "卖价" },
            { "848", "本次卖量" },
            { "902", "最近成交时间" },
            { "936", "成交量" },
            { "1012", "行情摘要" },
            { "1092", "买入揭示的通知时间" },
            { "1146", "卖出揭示通知时间" },
            { "1200", "加权平均委托买入价格" },
            { "1274", "委托判断条件" },
            { "1336", "买入申报订单队列的总数量" },
            { "1370", "买入订单的数量" },
            { "1418", "每笔订单的明细数量" },
            { "1460", "卖出申报订单队列的总数量" },
            { "1526", "卖出订单的数量" },
            { "1596", "订单明细的个数" },
            { "1660", "订单明细及个数" },
            { "1718", "参考汇率 " },
            { "1750", "成交类别" },
            { "1790", "本地证券代码 " },
        };

        /// <summary>
        /// 放置字段和id的键值对
        /// </summary>
        public Dictionary<string, int> FieldIdDic = new Dictionary<string, int>()
        {
            { "买量", 46 },
            { "合计委托余量", 20038 },
            { "行情摘要", 31 },
            { "本次买量", 99 },
            { "成交量", 34 },
            { "订单明细的个数", 8504 },
            { "opt00027", 47 },
        };

        /// <summary>
        /// 买委托列表
        /// </summary>
        public List<string> DlistBuyNoVty = new List<string>()
        {
            "买卖标识",
            "买委托数量",
            "委托价位",
            "买委托数列值1",
            "买委托数列值2",
            "买委托数列值3",
            "买委托数列值4",
            "4",
            "买委托数列值5",
            "买委托数列值6",
            "买委托数列值7",
            "买委托数列值8"
        };

        /// <summary>
        /// 卖委托列表
        /// </summary>
        public List<string> DlistSellNoVty = new List<string>()
        {
            "买卖标识",
            "卖委托数量",
            "委托价位",
            "卖委托数列值1",
            "卖委托数列值2",
            "卖委托数列值3",
            "卖委托数列值4",
            "买卖方向",
            "卖委托数列值5",
            "卖委托数列值6",
            "卖委托数列值7",
            "卖委托数列值8"
        };

        /// <summary>
        /// T2基础信息字典
        /// </summary>
        public Dictionary<int, string> T2BasicDic = new Dictionary<int, string>()
        {
            { Const.WAREHOUSE_ID, "查询商品规格接口" },
            { Const.DELIPLACE_ID, "查询交割区域接口" },
            { Const.GRADE_ID, "查询商品等级接口" },
            { Const.BRAND_ID, "查询商品品牌接口" }
        };
        #endregion

        #region 构造方法

        /// <summary>
        /// 初始化行情列表值字典
        /// </summary>
        public SdkConnection()
        {
            //获取买卖五档
            this.QuotaFiveIndexLite.Add(1, "0");
            // Continues the 1-based level to 0-based index mapping: level 2 gives "1" and level 5
            // gives "4".
            this.QuotaFiveIndexLite.Add(2, "1");
            this.QuotaFiveIndexLite.Add(3, "2");
            this.QuotaFiveIndexLite.Add(4, "3");
            this.QuotaFiveIndexLite.Add(5, "4");

            // Trading-phase codes keyed by string. Several codes share one label, so the map
            // cannot be turned around to go from text back to a single code. STATUS_KEY_UNKNOWN is
            // an ordinary key and matches only when that exact string is looked up.
            this.TradeStatus.Add("5", "盘中集合竞价");
            this.TradeStatus.Add("0", "开盘前");
            this.TradeStatus.Add("1", "集合竞价");
            this.TradeStatus.Add("2", "升水报价");
            this.TradeStatus.Add("3", "连续竞价");
            this.TradeStatus.Add("4", "中场休息");
            this.TradeStatus.Add("6", "中场休息");
            this.TradeStatus.Add("7", "开盘前");
            this.TradeStatus.Add("8", "开盘前");
            this.TradeStatus.Add("9", "中场休息");
            this.TradeStatus.Add("STATUS_KEY_UNKNOWN", "中场休息");
            // The continuous-trading label under its name, as the pre-entrust check looks it up.
            this.TradeStatus.Add("CONTINUOUSTransactionPeriod", "连续竞价");

            //获取买委托数列值
            foreach (var item in XMLForTxtHelper.GetMainDictionary("XMLMainDictionary/IndexBuy"))
            {
                // XML keys arrive as strings and are parsed with Convert.ToInt32. A non-numeric
                // key throws FormatException, and a repeated key throws from Add. Either one stops
                // construction of the instance.
                this.IndexBuy.Add(Convert.ToInt32(item.Key), item.Value);
            }

            //获取买卖数量值
            foreach (var item in XMLForTxtHelper.GetMainDictionary("XMLMainDictionary/DelistIndexBuy"))
            {
                // Same parsing rules as above: every key must be an integer and must not repeat.
                this.DelistIndexBuy.Add(Convert.ToInt32(item.Key), item.Value);
            }

            //获取买卖标识
            foreach (var item in XMLForTxtHelper.GetMainDictionary("XMLMainDictionary/BS_Dic"))
            {
                // Buy/sell flags keyed by integer, loaded with the same parse-and-add rules.
                this.BS_Dic.Add(Convert.ToInt32(item.Key), item.Value);
            }

            //获取卖委托数列值
            foreach (var item in XMLForTxtHelper.GetMainDictionary("XMLMainDictionary/IndexSell"))
            {
                // Sell-side values mirror IndexBuy and are keyed the same way, so a level number
                // looks up both sides alike.
                this.IndexSell.Add(Convert.ToInt32(item.Key), item.Value);
            }

            //获取卖委托数量值
            foreach (var item in XMLForTxtHelper.GetMainDictionary("XMLMainDictionary/DelistIndexSell"))
            {
                // Sell quantities mirror DelistIndexBuy, with the same integer keys.
                this.DelistIndexSell.Add(Convert.ToInt32(item.Key), item.Value);
            }

            // This table keeps the string keys as they come and replaces the empty dictionary
            // created in the field initialiser.
            this.m_MarketCodeName = XMLForTxtHelper.GetMainDictionary("XMLMainDictionary/MarketCodeName");

            //获取交易阶段代码
            foreach (var item in XMLForTxtHelper.GetMainDictionary("XMLMainDictionary/d_TradeStatus"))
            {
                // Trading-phase codes read from XML and keyed by int. TradeStatus above is keyed
                // by string, so the two tables need different key types.
                this.d_TradeStatus.Add(Convert.ToInt32(item.Key), item.Value);
            }

            //其他
            new XMLOperate().GetMarketMenuList();
        }
        #endregion

        #region 获取快照列表

        /// <summary>
        /// 获取快照列表
        /// </summary>
        /// <param name="isonlineOP"></param>
        public String GetMarketList(bool isonlineOP = true)
        {
            // ClearData runs before any loading, because the steps below only add entries to the
            // caches and never remove earlier ones.
            SnapShotCaches.Instance.ClearData();

            // Stays empty on success. Any text in it, from the H5 call or from an exception, is
            // the error that goes back to the caller.
            String tempReturn = String.Empty;

            // Registers each configured MIC with its market number in H5CommonData before any H5
            // request. AddMicToH5Common skips pairs whose MIC or number is already present.
            if (XmlGrobal.H5_Mic != null)
            {
                foreach (KeyValuePair<string, int> tempH5Mic in XmlGrobal.H5_Mic)
                {
                    AddMicToH5Common(tempH5Mic.Key, tempH5Mic.Value);
                }
            }

            // MICs come from every configured server in configuration order. If two servers list
            // the same market, the MIC appears twice.
            List<string> lstMic = GetH5ServerMic();
            // T2 product rows must be loaded before GetSnapList runs, because each snapshot item
            // looks up its T2 row by code. If T2 returns no rows, every Stock is built without
            // delivery, brand or price-step details.
            try
            {
                //得到t2货品信息
                GetQueryStockInfo();

                //查询市场所有组合快照-行情列表
                SnapShotCaches.Instance.AllmarketList = H5ServiceCaller.GetFinanceGroup(lstMic, out tempReturn);
                // The MIC list is stored even when the group query reports an error just below.
                SnapShotCaches.Instance.MarketList = lstMic;
                // A non-empty message from GetFinanceGroup ends the load early. No group lists, T2
                // basic data or saved lists are built, and H5InitSuccess is not set.
                if (!string.IsNullOrEmpty(tempReturn))
                {
                    return tempReturn;
                }
                else
                {

                    // ExpiredGoods is rebuilt on every successful group query. It maps product
                    // code to name for products whose delivery date equals their market's date.
                    SnapShotCaches.Instance.ExpiredGoods.Clear();
                    foreach (MarketInfo tempMarket in SnapShotCaches.Instance.AllmarketList)
                    {
                        // FinanceMic is the key for the per-market stock list and plate map, and
                        // the prefix of every group key in that market.
                        string strspotmark = tempMarket.FinanceMic;
                        Dictionary<string, string> tempSpotDic = new Dictionary<string, string>();
                        ObservableCollection<Stock> ocStockGroup = new ObservableCollection<Stock>();
                        if (tempMarket.HQTypeGroup != null)
                        {
                            foreach (HQType tempType in tempMarket.HQTypeGroup)
                            {
                                // Group keys join MIC and type code with ".": MIC "MKT" and type
                                // "A1" give "MKT.A1", the HqTypeCode of the group's items, whose
                                // part before the "." callers take as the MIC. The offline load
                                // matches Stock.HqTypeCode against this same form.
                                string strHqcode = strspotmark + "." + tempType.HQTypeCode;

                                // One H5 request per group. This is where the T2 rows loaded above
                                // are merged into the Stock objects.
                                ObservableCollection<Stock> ocStockSub = GetSnapList(strHqcode);
                                // Groups with no items go into no cache, so the plate map lists
                                // only groups that have products.
                                if (ocStockSub.Count > 0)
                                {
                                    tempSpotDic.Add(strHqcode, tempType.HQTypeName);
                                    // If the group key is already present, GetOrAdd keeps the
                                    // stored list and ignores the new one, so a repeated group
                                    // code keeps its first list.
                                    SnapShotCaches.Instance.AllsnapshotList.GetOrAdd(strHqcode, ocStockSub);

                                    foreach (var temp in ocStockSub)
                                    {
                                        ocStockGroup.Add(temp);

                                        // Compares text forms: the Stock's DeliveryDate string,
                                        // taken raw from T2, against MarketDate.ToString(). Both
                                        // must be written in the same format for a product to
                                        // count as expiring.
                                        if (temp.DeliveryDate == tempMarket.MarketDate.ToString())
                                        {
                                            SnapShotCaches.Instance.ExpiredGoods.Add(temp.ProdCode, temp.ProdName);
                                        }
                                    }

                                    // CloseTime comes from the second trade section of the
                                    // market's first group. Every non-empty group writes it again,
                                    // so the last market processed sets the final value.
                                    GlobalData.CloseTime = tempMarket.HQTypeGroup[0].TradeSectionGroup[1].CloseTime;
                                }

                            }
                            // Stored after all groups, even when every group was empty. Every
                            // market whose group list is not null therefore gets an entry,
                            // possibly an empty collection.
                            SnapShotCaches.Instance.AllmarketStockList.GetOrAdd(strspotmark, ocStockGroup);
                            DB.Database.Database.AllStockList.AddRange(ocStockGroup);
                            // Maps the market MIC to a dictionary of its non-empty group keys and
                            // their display names.
                            SnapShotCaches.Instance.AllplateDic.Add(strspotmark, tempSpotDic);
                        }
                    }

                    //T2基础信息
                    GetBasicDataByT2();

                    //调整现货数据完毕，再获取期权数据
                    GetOptionListOutLine();
                    // Set only after T2 basic data and the saved lists are rebuilt. An exception
                    // at any earlier step leaves it unchanged.
                    XmlGrobal.H5InitSuccess = true;
                    UcfContext.LogInfo("快照初始化成功", null);
                }
            }
            catch (Exception ex)
            {
                // Exceptions become the returned text instead of propagating, so callers must
                // check the string to learn whether the load worked.
                tempReturn = ex.ToString();
                UcfContext.LogError(ex.ToString(), null);
            }

            return tempReturn;
        }


        /// <summary>
        /// Queries T2 for each reference table listed in T2BasicDic and keeps one column from each.
        /// T2BasicDataList is replaced only if every query completes; an exception skips the
        /// assignment and is only logged.
        /// </summary>
        public void GetBasicDataByT2()
        {
            try
            {
                // A new object on each call, so lists from an earlier call are not carried over.
                // Its four lists are used without null checks, so they must exist once the object
                // is built.
                T2BasicData tempBasicData = new T2BasicData();

                foreach (var item in T2BasicDic)
                {
                    // The key and description from T2BasicDic are passed as the query's arguments,
                    // so adding a pair to that dictionary adds a query here. A new key also needs
                    // a case in the switch, or its rows are ignored.
                    DataTable valueTable = T2Operate.GetQueryBrandData(item.Key, string.Empty, item.Value);

                    // A query that returns nothing leaves its list empty, and the remaining
                    // queries still run.
                    if (valueTable == null || valueTable.Rows == null
                        || valueTable.Rows.Count == 0)
                    {
                        continue;
                    }

                    // Each function number fills its own list from one named column. If T2 does
                    // not return that column, the row indexer throws ArgumentException and the
                    // whole method stops.
                    switch (item.Key)
                    {
                        case Const.BRAND_ID:
                            List<string> brandsList = tempBasicData.BrandList;
                            foreach (DataRow tempRow in valueTable.Rows)
                            {
                                string tempBrand = tempRow["BRAND"].ToString();
                                brandsList.Add(tempBrand);
                            }
                            break;
                        case Const.GRADE_ID:
                            List<string> gradeList = tempBasicData.GradeList;
                            foreach (DataRow tempRow in valueTable.Rows)
                            {
                                string tempGrade = tempRow["GRADEID"].ToString();
                                gradeList.Add(tempGrade);
                            }
                            break;
                        case Const.WAREHOUSE_ID:
                            // Warehouse names are read from the licenseplatename column.
                            List<string> warehouseList = tempBasicData.WarehouseList;
                            foreach (DataRow tempRow in valueTable.Rows)
                            {
                                string tempWarehouse = tempRow["licenseplatename"].ToString();
                                warehouseList.Add(tempWarehouse);
                            }
                            break;
                        case Const.DELIPLACE_ID:

                            // Delivery places are read from the RAFTORID column.
                            List<string> placeList = tempBasicData.DeliveryPlaceList;
                            foreach (DataRow tempRow in valueTable.Rows)
                            {
                                string tempPlace = tempRow["RAFTORID"].ToString();
                                placeList.Add(tempPlace);
                            }
                            break;
                    }
                }


                //赋值
                SnapShotCaches.Instance.T2BasicDataList = tempBasicData;   
            }
            catch(Exception ex)
            {
                // Errors are only logged, and T2BasicDataList keeps whatever value it had before.
                UcfContext.LogError(ex.ToString(), null);
            }
        }


        /// <summary>
        /// 获取品种信息
        /// </summary>
        public void GetQueryStockInfo()
        {
            // The base product query drives this method. With no rows it returns before
            // T2StockInfoList is cleared, so product rows from an earlier call stay in place.
            DataTable valueT2StockBaseInfo = T2Operate.QueryStockInfo();

            if (valueT2StockBaseInfo == null || valueT2StockBaseInfo.Rows == null
                || valueT2StockBaseInfo.Rows.Count == 0)
            {
                return;
            }

            // Previous-settle prices are fetched once, for the market id of the first product row
            // only. Products from other markets get a price only if that one result happens to
            // include them.
            DataTable valueT2QuanteInfo = T2Operate.QueryQuanteStockInfo(valueT2StockBaseInfo.Rows[0]["marketid"].ToString());


            //清掉数据
            SnapShotCaches.Instance.T2StockInfoList.Clear();

            // One T2StockInfo is built per base row and appended to the list that was cleared
            // above.
            foreach (DataRow tempRow in valueT2StockBaseInfo.Rows)
            {
                T2StockInfo tempStockInfo = new T2StockInfo();
                // Market ids are collected without duplicates. T2MarketIdList is not cleared in
                // this method, so ids from earlier calls remain.
                string marketId = tempRow["marketid"].ToString();
                tempStockInfo.MarketId = marketId;
                if (!SnapShotCaches.Instance.T2MarketIdList.Contains(marketId))
                {
                    SnapShotCaches.Instance.T2MarketIdList.Add(marketId);
                }
                tempStockInfo.StockCode = FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "stockid");
                tempStockInfo.StockName = FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "stockname");
                // MarketId is set a second time, here through the helper, and this is the value
                // that is kept.
                tempStockInfo.MarketId = FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "marketid");
                tempStockInfo.MinLimitAmount = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "minlimitaount");
                tempStockInfo.PriceStep = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "pricestep");//变动幅度
                tempStockInfo.PriceStept = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "pricestep");//变动幅度
                tempStockInfo.ExchangeUnit = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "exchangeunit");
                tempStockInfo.UpLimitPrice = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "uplimitprice");
                tempStockInfo.DownLimitPrice = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "downlimitprice");
                // The delivery end date is stored twice. DeliveryEndDate passes through DealDate,
                // while DeliveryDate below keeps the raw column text. GetSnapList copies the raw
                // one into Stock.
                tempStockInfo.DeliveryEndDate = FormatterHelper.DealDate(FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "deliveryenddate"));
                tempStockInfo.DeliveryBeginDate = FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "deliverybegindate");
                tempStockInfo.DeliveryPlace = FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "deliveryplace");
                tempStockInfo.Brand = FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "brand");
                tempStockInfo.Grade = FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "grade");
                tempStockInfo.DeliveryDate = FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "deliveryenddate");
                tempStockInfo.Warehouse = FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "warehouse");
                tempStockInfo.Company = FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "company");
                // Opening, closing, margin and delivery-fee settings are read as fixed-amount and
                // ratio pairs, all through the decimal helper.
                tempStockInfo.OpenFeeFixing = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "openfeefixing");
                tempStockInfo.OpenFeeRatio = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "openfeeratio");
                tempStockInfo.CloseCurrFeeFixing = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "closecurrfeefixing");
                tempStockInfo.CloseCurrFeeRatio = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "closecurrfeeratio");
                tempStockInfo.CloseHisFeeFixing = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "closehisfeefixing");
                tempStockInfo.CloseHisFeeRatio = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "closehisfeeratio");
                tempStockInfo.LongMarginRatio = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "longmarginratio");
                tempStockInfo.LongMarginFixing = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "longmarginfixing");
                tempStockInfo.LongDeliveryFeeFixing = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "longdeliveryfeefixing");
                tempStockInfo.LongDeliveryFeeRatio = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "longdeliveryfeeratio");
                tempStockInfo.ShortMarginRatio = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "shortmarginratio");
                tempStockInfo.ShortMarginFixing = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "shortmarginfixing");
                tempStockInfo.ShortDeliveryFeeRatio = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "shortdeliveryfeeratio");
                tempStockInfo.ShortDeliveryFeeFixing = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "shortdeliveryfeefixing");
                tempStockInfo.MarketDate = FormatterHelper.DealDate(FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "marketdate"));
                tempStockInfo.InvalidDate = FormatterHelper.DealDate(FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "invaliddate"));
                tempStockInfo.GoodsStatus = FormatterHelper.GetColStringValue(valueT2StockBaseInfo, tempRow, "goodsstatus");
                tempStockInfo.IssuePrice = FormatterHelper.GetColDecimalValue(valueT2StockBaseInfo, tempRow, "issueprice");
                // The previous-settle lookup runs only when the quote table exists and has both
                // columns. Otherwise PreSettlePrice keeps its default.
                if (valueT2QuanteInfo != null && valueT2QuanteInfo.Columns.Contains("stockid") && valueT2QuanteInfo.Columns.Contains("presettleprice"))
                {
                    // Single quotes in the code are doubled so the value stays one literal inside
                    // the DataTable filter. A null code is treated as empty.
                    string strWhere = "stockid='" + (tempStockInfo.StockCode ?? string.Empty).Replace("'", "''") + "'";
                    DataRow[] valueRow = valueT2QuanteInfo.Select(strWhere);
                    // Only the first matching row is used.
                    if (valueRow.Length > 0)
                    {
                        // The stored value is divided by 100, so 345600 becomes 3456.00. A DBNull
                        // value throws InvalidCastException, which ends GetQueryStockInfo.
                        tempStockInfo.PreSettlePrice = Convert.ToDecimal(valueRow[0]["presettleprice"]) / 100;
                    }
                }

                SnapShotCaches.Instance.T2StockInfoList.Add(tempStockInfo);
            }
        }


        private void tcpClient_Received(IT2ESBMessage tcpMsg, DataTable t2Table)
        {
            if (t2Table != null)
            {
                int int_Num = t2Table.Rows.Count;
            }
        }

        /// <summary>
        /// For each T2 product, finds the first Stock with the same code across the per-market
        /// lists and copies its delivery end date and price step. Brand, grade, place and warehouse
        /// are set to the first entry of each basic-data list, not to values tied to that product.
        /// </summary>
        private void GetT2BasicInfo4Stock()
        {
            foreach (T2StockInfo item in SnapShotCaches.Instance.T2StockInfoList)
            {
                foreach (ObservableCollection<Stock> ocStock in SnapShotCaches.Instance.AllmarketStockList.Values)
                {
                    Stock szStock = ocStock.FirstOrDefault(q => q.ProdCode == item.StockCode);
                    if (szStock != null)
                    {
                        szStock.DeliveryDate = item.DeliveryEndDate;
                        szStock.PriceStep = item.PriceStept;
                        T2BasicData tempBasicData = SnapShotCaches.Instance.T2BasicDataList;
                        if (tempBasicData == null)
                        {
                            // Without basic data, this product's search ends after the date and
                            // price step are set.
                            break;
                        }
                        szStock.Brand       = tempBasicData.BrandList.Count > 0 ? tempBasicData.BrandList[0] : string.Empty;
                        szStock.Grade       = tempBasicData.GradeList.Count > 0 ? tempBasicData.GradeList[0] : string.Empty;
                        szStock.DeliveryPlace = tempBasicData.DeliveryPlaceList.Count > 0 ? tempBasicData.DeliveryPlaceList[0] : string.Empty;
                        szStock.Warehouse     = tempBasicData.WarehouseList.Count > 0 ? tempBasicData.WarehouseList[0] : string.Empty;
                        // Stops at the first market where the code is found, so only one Stock per
                        // code is updated.
                        break;
                    }
                }
            }
        }

        #endregion


        #region 期权列表的获取与存储


        /// <summary>
        /// T2在线取公共
        /// </summary>
        /// <param name="options"></param>
        public void GetOptionListOnLine(DataTable options)
        {
            // Rebuilds the saved list named by the OptionOptID setting from a T2 result, then
            // writes every saved list out through SaveOptionalStock.
            try
            {
                string csKey = ConfigurationManager.AppSettings["OptionOptID"];
                // The list is created or emptied before the input table is checked. A null or
                // empty table therefore leaves it empty and skips the save.
                if (!Database.OptionStockList.ContainsKey(csKey))
                {
                    Database.OptionStockList.Add(csKey, new ObservableCollection<Stock>());
                }
                else
                {
                    Database.OptionStockList[csKey].Clear();
                }
                

                if (options == null || options.Rows.Count <= 0)
                {
                    return;
                }
                //将T2返回的 数据转为list<StockXMLIn>
                List<StockXMLIn> T2Stocks = new List<StockXMLIn>();
                //内测版本，特殊处理
                if (options.Columns.Contains("BuyPrice")
                     || options.Rows[0]["BuyPrice"].ToString() == "5")
                {

                    // The empty catch stops the loop quietly at the first failing row. Codes read
                    // before that row are still used.
                    try
                    {
                        foreach (DataRow row in options.Rows)
                        {
                            StockXMLIn sb = new StockXMLIn();
                            // Here HqTypeCode holds the market code and is used as the key into
                            // AllmarketStockList, which is keyed by MIC.
                            sb.HqTypeCode = row["m_MarketCode"].ToString();
                            sb.ProdCode = row["m_ProdCode"].ToString();
                            T2Stocks.Add(sb);
                        }
                    }
                    catch
                    {
                    }

                }


                //由市场快照根据返回的品种ID 市场ID 来对应获得OptionList,执行保存
                foreach (var sb in T2Stocks)
                {
                    // Entries whose market or product is not cached are dropped without notice.
                    if (SnapShotCaches.Instance.AllmarketStockList.ContainsKey(sb.HqTypeCode))
                    {
                        Stock stck = SnapShotCaches.Instance.AllmarketStockList[sb.HqTypeCode].FirstOrDefault(q => q.ProdCode == sb.ProdCode);
                        if (stck != null)
                        {
                            Database.OptionStockList[csKey].Add(stck);
                        }
                    }
                }


                // Saves all saved lists in Database.OptionStockList, not only the one rebuilt
                // here.
                XMLOperate.Instance.SaveOptionalStock(Database.OptionStockList);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString(), null);
            }
        }

        /// <summary>
        /// 离线来取硬盘的期权列表
        /// </summary>
        public void GetOptionListOutLine()
        {
            // Rebuilds every saved list held in XmlGrobal.GB_OptionalPlate from the snapshot
            // cache, so it must run after AllsnapshotList is filled. Entries whose group or
            // product is no longer cached are dropped.
            foreach (var key in XmlGrobal.GB_OptionalPlate)
            {
                string optKey = key.Key;
                ObservableCollection<Stock> optValue = new ObservableCollection<Stock>();
                foreach (StockXMLIn stockxml in key.Value)
                {
                    // Saved entries carry the full "MIC.type" group key, unlike the online path,
                    // which looks up by market key.
                    if (SnapShotCaches.Instance.AllsnapshotList.ContainsKey(stockxml.HqTypeCode))
                    {
                        Stock stkKey = SnapShotCaches.Instance.AllsnapshotList[stockxml.HqTypeCode].Where(
                                                     q => q.ProdCode == stockxml.ProdCode).FirstOrDefault();
                        if (stkKey != null)
                        {
                            optValue.Add(stkKey);
                        }
                    }
                }

                // The old collection is replaced, not cleared, so a reference taken to it earlier
                // still holds the previous items.
                if (!Database.OptionStockList.ContainsKey(optKey))
                {
                    Database.OptionStockList.Add(optKey, optValue);
                }
                else
                {
                    Database.OptionStockList[optKey] = optValue;
                }
            }
        }
        #endregion

        #region 将数据存储至数据库，提供给离线使用

        /// <summary>
        /// Flattens every per-market stock list into one list and hands it to ReloadTable. When no
        /// stocks are cached nothing is written, so the tables keep their earlier contents.
        /// </summary>
        public void SavesStockToDataBase()
        {
            var tempDicStocks = SnapShotCaches.Instance.AllmarketStockList.Values;
            List<Stock> tempValue = new List<Stock>();
            foreach (var item in tempDicStocks)
            {
                foreach (var sItem in item)
                {
                    tempValue.Add(sItem);
                }
            }
            if (tempValue.Count > 0)
            {
                OprateDataBase.Instance.ReloadTable<Stock>(tempValue, DBClass.DbPath, SnapShotCaches.TlMarketStock);
                // The market list is saved only together with the stocks, so both tables always
                // come from the same load.
                OprateDataBase.Instance.ReloadTable<MarketInfo>(SnapShotCaches.Instance.AllmarketList, DBClass.DbPath, SnapShotCaches.TlAllMarket);
            }
        }

        /// <summary>
        /// 离线由数据库读取全局市场
        /// </summary>
        public void GetMarketListOffLine()
        {
            // Same reset and MIC registration as the online load, so both start from the same
            // cache state.
            SnapShotCaches.Instance.ClearData();

            // This method returns nothing, so exception text is only logged and never reaches the
            // caller.
            string tempReturn = string.Empty;

            if (XmlGrobal.H5_Mic != null)
            {
                foreach (KeyValuePair<string, int> tempH5Mic in XmlGrobal.H5_Mic)
                {
                    AddMicToH5Common(tempH5Mic.Key, tempH5Mic.Value);
                }
            }
            try
            {
                //查询市场所有组合快照-行情列表
                SnapShotCaches.Instance.AllmarketList = OprateDataBase.Instance.FindByTable<MarketInfo>(
                           DBClass.DbPath, SnapShotCaches.TlAllMarket).ToList();
                //将所有的现货存入ALLStocks中
                List<Stock> tempAllStocks = OprateDataBase.Instance.FindByTable<Stock>(DBClass.DbPath, SnapShotCaches.TlMarketStock);

                // Rebuilds the online cache layout, but groups stored stocks by their saved
                // HqTypeCode instead of querying H5. It fetches no T2 basic data and builds no
                // expired-goods list.
                foreach (MarketInfo tempMarket in SnapShotCaches.Instance.AllmarketList)
                {
                    string strspotmark = tempMarket.FinanceMic;
                    Dictionary<string, string> tempSpotDic = new Dictionary<string, string>();
                    ObservableCollection<Stock> ocStockGroup = new ObservableCollection<Stock>();
                    if (tempMarket.HQTypeGroup != null)
                    {
                        foreach (HQType tempType in tempMarket.HQTypeGroup)
                        {
                            string strHqcode = strspotmark + "." + tempType.HQTypeCode;
                            // Each group scans the full stock list, so the cost grows with groups
                            // times stocks.
                            var stocks = tempAllStocks.Where(q => q.HqTypeCode == strHqcode).ToList();
                            if (stocks != null && stocks.Count > 0)
                            {
                                tempSpotDic.Add(strHqcode, tempType.HQTypeName);
                                // A new collection wraps the filtered stocks, so the group cache
                                // and the market-wide list are separate collections.
                                SnapShotCaches.Instance.AllsnapshotList.GetOrAdd(strHqcode, new ObservableCollection<Stock>(stocks));
                                foreach (var temp in stocks)
                                {
                                    ocStockGroup.Add(temp);
                                }
                            }
                        }
                        SnapShotCaches.Instance.AllmarketStockList.GetOrAdd(strspotmark, ocStockGroup);
                        DB.Database.Database.AllStockList.AddRange(ocStockGroup);
                        SnapShotCaches.Instance.AllplateDic.Add(strspotmark, tempSpotDic);
                    }
                }
                // Saved lists are rebuilt only after the group cache exists, as in the online
                // path.
                GetOptionListOutLine();
                XmlGrobal.H5InitSuccess = true;
                UcfContext.LogInfo("快照offline初始化成功", null);
            }
            catch (Exception ex)
            {
                tempReturn = ex.ToString();
                UcfContext.LogError(ex.ToString(), null);
            }
        }


        #endregion

        #region T2必调局部方法

        /// <summary>
        /// 获取市场服务端的市场MIC
        /// </summary>
        /// <returns></returns>
        public List<string> GetH5ServerMic()
        {
            // Appends every market MIC of every configured server in order. Nothing is removed, so
            // repeated markets stay repeated.
            List<string> returnList = new List<string>();
            foreach (var item in XmlGrobal.H5_Server)
            {
                foreach (Market tempMarket in item.Markets)
                {
                    returnList.Add(tempMarket.Mic);
                }
            }

            return returnList;
        }

        /// <summary>
        /// 添加市场MIC到H5Common命名空间内
        /// </summary>
        /// <param name="mic"></param>
        /// <param name="num"></param>
        public void AddMicToH5Common(string mic, int num)
        {
            // Adds the pair only when neither the MIC nor the number is known yet, so the two maps
            // stay exact inverses. With ("MKT", 1) stored, both ("MKT", 2) and ("OTH", 1) are
            // skipped.
            if (!H5CommonData.MicMarketNoDic.ContainsKey(mic) &&
                !H5CommonData.MarketNoMicDic.ContainsKey(num))
            {
                H5CommonData.MarketNoMicDic.Add(num, mic);
                H5CommonData.MicMarketNoDic.Add(mic, num);
            }
        }

        #endregion

        #region 将查询的快照组装成Ocsstock
        /// <summary>
        /// 将查询的现货转成界面的现货model
        /// </summary>
        /// <param name="strHqCode"></param>
        /// <returns></returns>
        private ObservableCollection<Stock> GetSnapList(string strHqCode)
        {
            // Fetches one group's snapshot items and turns each into a Stock, merging in the T2
            // row with the same code when there is one.
            List<SpotSecu> tempsecu = H5ServiceCaller.GetMarketDataList(strHqCode);
            //转化成
            int tiaoshu = 1;
            // Order starts at 1 in every group and counts every item, matched or not, so three
            // items get 1, 2 and 3.
            List<Stock> tempstck = new List<Stock>();
            foreach (var item in tempsecu)
            {
                //取t2的信息
                T2StockInfo tempT2Secu = SnapShotCaches.Instance.T2StockInfoList.FirstOrDefault(q => q.StockCode == item.SecuCode);
                // Matching uses the product code alone with FirstOrDefault. If two markets share a
                // code, the first T2 row in the list wins.
                if (tempT2Secu != null)
                {
                    // The market display name comes from the group list loaded before this call.
                    // With no matching MIC it is null.
                    var tempFinance = SnapShotCaches.Instance.AllmarketList.Where(q => q.FinanceMic == item.MarketMic).Select(q => q.FinanceName).FirstOrDefault();
                    //快照加T2的信息
                    tempstck.Add(new Stock
                    {
                        Order = tiaoshu++,
                        PriceStep = tempT2Secu.PriceStept,
                        ProdCode = item.SecuCode,
                        ProdName = item.ProdName,
                        HqTypeCode = item.HqTypeCode,
                        MarketName = tempFinance,
                        DeliveryDate = tempT2Secu.DeliveryDate,
                        Brand = tempT2Secu.Brand,
                        Grade = tempT2Secu.Grade,
                        DeliveryPlace = tempT2Secu.DeliveryPlace,
                        Warehouse = tempT2Secu.Warehouse,
                        Company = tempT2Secu.Company,
                        PrevSettle = tempT2Secu.PreSettlePrice,
                        FirstPinyin = SetFirstPinyin(item.ChiSpellingGroup),
                    });
                }
                else
                {
                    // Without a T2 row, text fields are set to empty strings, while PriceStep and
                    // PrevSettle keep their defaults.
                    var tempFinance = SnapShotCaches.Instance.AllmarketList.Where(q => q.FinanceMic == item.MarketMic).Select(q => q.FinanceName).FirstOrDefault();
                    tempstck.Add(new Stock
                    {
                        Order = tiaoshu++,
                        ProdCode = item.SecuCode,
                        ProdName = item.ProdName,
                        HqTypeCode = item.HqTypeCode,
                        MarketName = tempFinance,
                        DeliveryDate = "",
                        Brand = "",
                        Grade = "",
                        DeliveryPlace = "",
                        Warehouse = "",
                        Company = "",
                        FirstPinyin = SetFirstPinyin(item.ChiSpellingGroup),
                    });
                }
            }
            return new ObservableCollection<Stock>(tempstck);
        }


        /// <summary>
        /// 设置品种的拼音简码
        /// </summary>
        /// <param name="chispelGrop"></param>
        public List<string> SetFirstPinyin(List<ChiSpelling> chispelGrop)
        {
            // Copies each spelling in the given order. An empty group gives an empty list; a null
            // group throws when the loop starts.
            List<string> Alisting = new List<string>();
            foreach (ChiSpelling item in chispelGrop)
            {
                Alisting.Add(item.chiSpelling);
            }
            return Alisting;
        }
        #endregion
    }
}
