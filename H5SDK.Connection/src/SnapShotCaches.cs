/*
 * Keeps one process-wide cache of market, stock, plate and basic-data collections, and turns H5
 * feed data into display models. Snapshot fields are written onto an existing Stock in place, with
 * prices rounded to a digit count taken from the instrument's price step. Trend points, five-level
 * order books and tick trades each become new collections, and the order-book copies also write
 * the new values back into the caller's previous collection. Tick-size and exchange-unit lookups
 * read T2StockInfoList, so that list should be filled before quotes are converted. Errors in the
 * conversions are logged and the partly built result is returned.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using COM.Model;
using COM.XmlOperate;
using HSUCF.WPF.Core;
using Hundsun.Framework.H5Common;

namespace H5SDK.Connection
{
    public class SnapShotCaches
    {
        /// <summary>
        /// Runs once per AppDomain before first use, so Instance is set before any caller reads it;
        /// the public constructor can still create separate, unshared instances.
        /// </summary>
        static SnapShotCaches()
        {
            Instance = new SnapShotCaches();
        }
        public static SnapShotCaches Instance { get; private set; }

        /// <summary>
        /// 离线库中的表名：品种、市场
        /// </summary>
        public const string TlMarketStock = "TlMarketStock";
        public const string TlAllMarket = "TlAllMarket";

        /// <summary>
        /// 全局缓存    key=marketcode  value=stockcode collection
        /// The m_* caches are the ones the market loads fill, under the names their readers use.
        /// </summary>
        public ConcurrentDictionary<string, ObservableCollection<Stock>> m_snapshotList { get { return AllsnapshotList; } }
        /// <summary>
        /// 全局缓存   key=marketcode  value=single stock context
        /// </summary>
        public ConcurrentDictionary<string, ObservableCollection<Stock>> m_marketStockList { get { return AllmarketStockList; } }
        /// <summary>
        /// 全局缓存  最新多市场合约列表
        /// </summary>
        public List<MarketInfo> m_marketList { get { return AllmarketList; } }
        /// <summary>
        /// 保存行业指数
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> m_plateDic { get { return AllplateDic; } }

        public List<string> MarketList;

        /// <summary>
        /// Source for GetOneRow; replacing it through T2BasicDataList after the row has been built
        /// has no effect on that row.
        /// </summary>
        private T2BasicData _t2BasicData;

        /// <summary>
        /// Built once and then cached, so it keeps whatever first entries the basic data lists held
        /// when it was first requested.
        /// </summary>
        private volatile Dictionary<string,object> _oneRow;

        private object _oneRowSync;

        private List<string> _t2MarketIdList;

        private List<T2StockInfo> _t2StockInfoList; 

        /// <summary>
        /// Every collection is created here and is never null afterwards, so ClearData and the
        /// lookups can run before any data has arrived.
        /// </summary>
        public SnapShotCaches()
        {
            AllsnapshotList = new ConcurrentDictionary<string, ObservableCollection<Stock>>();
            AllmarketStockList = new ConcurrentDictionary<string, ObservableCollection<Stock>>();
            AllmarketList = new List<MarketInfo>();
            AllplateDic = new Dictionary<string, Dictionary<string, string>>();
            ExpiredGoods = new Dictionary<string, string>();
            MarketList = new List<string>();
            _t2BasicData = new T2BasicData();
            _oneRowSync = new object();
            _t2MarketIdList = new List<string>();
            _t2StockInfoList = new List<T2StockInfo>();
        }

        public ConcurrentDictionary<string, ObservableCollection<Stock>> AllsnapshotList { get; set; }

        public ConcurrentDictionary<string, ObservableCollection<Stock>> AllmarketStockList { get; set; }

        public List<MarketInfo> AllmarketList { get; set; }

        public Dictionary<string, Dictionary<string, string>> AllplateDic { get; set; }

        public Dictionary<string, string> ExpiredGoods { get; set; }

        public T2BasicData T2BasicDataList
        {
            get { return _t2BasicData; }
            set { _t2BasicData = value; }
        }

        public Dictionary<string, object> GetOneRow()
        {
            // Double-checked locking: the unlocked check keeps later calls lock-free, and the
            // check inside the lock stops two threads from both building the row.
            if (null == _oneRow)
            {
                lock (_oneRowSync)
                {
                    if (null == _oneRow)
                    {
                        // Each key is added only when its list has at least one item, so the row
                        // may hold anywhere from zero to four entries.
                        var row = new Dictionary<string, object>(4);
                        if (_t2BasicData.BrandList != null && _t2BasicData.BrandList.Count > 0)
                        {
                            row.Add(T2Basic.Brand, _t2BasicData.BrandList[0]);
                        }

                        if (_t2BasicData.DeliveryPlaceList != null && _t2BasicData.DeliveryPlaceList.Count > 0)
                        {
                            row.Add(T2Basic.DeliveryPlace, _t2BasicData.DeliveryPlaceList[0]);
                        }

                        if (_t2BasicData.GradeList != null && _t2BasicData.GradeList.Count > 0)
                        {
                            row.Add(T2Basic.Grade, _t2BasicData.GradeList[0]);
                        }

                        if (_t2BasicData.WarehouseList != null && _t2BasicData.WarehouseList.Count > 0)
                        {
                            row.Add(T2Basic.Warehouse, _t2BasicData.WarehouseList[0]);
                        }
                        _oneRow = row;
                    }
                }
            }

            return _oneRow;
        }

        public List<string> T2MarketIdList
        {
            // Holds market ids; nothing in this class reads it.
            get { return _t2MarketIdList; }
            set { _t2MarketIdList = value; }
        }

        public List<T2StockInfo> T2StockInfoList
        {
            // CopyStock looks up the price step here by ProdCode, and CopyTrends looks up the
            // exchange unit the same way; an empty list makes both fall back to their defaults.
            get { return _t2StockInfoList; }
            set { _t2StockInfoList = value; }
        }

        /// <summary>
        /// 判断市场初始化是否成功
        /// </summary>
        public bool GetMarketInitFlag()
        {
            bool result = false;
            // Only the snapshot dictionary counts, so markets that have loaded stock lists but no
            // snapshots still report false.
            if (AllsnapshotList.Count > 0)
                result = true;
            return result;
        }

        public string TradeStatue { get; set; }


        public void ClearData()
        {
            // The All* collections, which the m_* names show, are emptied, but ExpiredGoods,
            // MarketList, the T2 lists and the cached row are kept.
            AllplateDic.Clear();
            AllsnapshotList.Clear();
            AllmarketStockList.Clear();
            AllmarketList.Clear();
            DB.Database.Database.AllStockList.Clear();
        }


        /// <summary>
        /// 根据快照数据复制Stock对象
        /// 注意：此方法并不是替换stock对象
        /// 可能是历史问题，每次重新加载stock对象引起列表中最高，最低价闪动
        /// </summary>
        /// <param name="spotdata">spotdata是最新的快照，直接覆盖复制stock，不用考虑null</param>
        public Stock CopyStock(Stock stock, SpotData spotdata)
        {
            // No copy is made: the caller's Stock is updated field by field and returned, so bound
            // views see changes without the object being replaced.
            Stock newStock = stock;
            try
            {
                // Percentage fields from the feed are divided by this, e.g. an amplitude of 350
                // becomes 3.5.
                int dbunit = 100;
                // Linear scan on every snapshot; the first entry with a matching code wins.
                var stockInfo =
                    T2StockInfoList.FirstOrDefault(q => q.StockCode == newStock.ProdCode);
                if (stockInfo != null)
                {
                    newStock.PriceStep = stockInfo.PriceStep;
                }
                else
                {
                    // Default price step when the instrument is not in T2StockInfoList.
                    newStock.PriceStep = 100;
                }

                // The price step divided by 1000 gives the tick, and its decimal places set the
                // rounding for every price below.
                int numlenth = DecimalDigits(newStock.PriceStep / 1000);

                newStock.OpenPrice = Math.Round(spotdata.open, numlenth);//开盘价
                newStock.HighPrice = Math.Round(spotdata.high, numlenth);//最高价
                newStock.LowPrice = Math.Round(spotdata.low, numlenth);//最低价
                newStock.PreclosePrice = Math.Round(spotdata.preClose, numlenth);//昨收
                newStock.WavgPx = Math.Round(spotdata.SettleMent, numlenth);//该价格用于分时图显示
                newStock.SettleMent = Math.Round(spotdata.SettleMent, numlenth);//结算价

                // Field order matters only for ChangeCor, which needs the old LastPx; everything
                // else is overwritten directly.
                newStock.Amplitude = spotdata.amplitude / dbunit;
                //力量对比
                newStock.BusinessAmount = spotdata.vol;//成交数量
                newStock.BusinessAmountIn = spotdata.invol;
                newStock.BusinessAmountOut = spotdata.outvol;
                newStock.BusinessBalance = spotdata.turnover;//成交金额
                newStock.tradeStatus = spotdata.tradeStatus;
                //涨跌
                if (newStock.LastPx == 0 || newStock.LastPx == spotdata.last || spotdata.last == 0)
                {
                    newStock.ChangeCor = 0;
                }
                else if (newStock.LastPx < spotdata.last)
                {
                    newStock.ChangeCor = 1;
                }
                else
                {
                    newStock.ChangeCor = -1;
                }
                // ChangeCor above was set from the LastPx still held from the previous snapshot,
                // so this overwrite must come after it. For example, LastPx 10.50 and a new last
                // of 10.60 give 1, and 10.40 gives -1. A zero on either side, or no change, gives
                // 0.
                newStock.LastPx = Math.Round(spotdata.last, numlenth);//最新价
                newStock.CirculationValue = spotdata.circulationValue;
                newStock.CirculationShares = spotdata.circulationShares;
                newStock.TotalShares = spotdata.totalShares;
                newStock.Date = spotdata.dataTimeStamp;
                newStock.CurrenytAmount = spotdata.lastVol;//BusinessAmount
                newStock.DownPrice = Math.Round(spotdata.downpx, numlenth);//跌停价

                newStock.DynPbRate = spotdata.dynPb;//动态市净率 
                newStock.EntrustDiff = spotdata.orderDiff;//委比差值
                newStock.EntrustRate = spotdata.orderPct / dbunit;//委比
                newStock.MarketValue = spotdata.marketValue;//总市值

                // The current group is passed as the previous one, so it also gets the new prices
                // and amounts before it is replaced by the returned collection.
                newStock.OfferGroup = CopyEntrustGroup(spotdata.offerInfos, newStock.OfferGroup);
                newStock.BidGroup = CopyEntrustGroup(spotdata.bidInfos, newStock.BidGroup);
                newStock.TolBuyAmount = spotdata.tolBuyAmount;//委托买入总量
                newStock.TolSellAmount = spotdata.tolSellAmount;//委托卖出总量
                newStock.FallCount = spotdata.fallCount;//下跌家数
                newStock.RiseCount = spotdata.riseCount;//上涨家数
                // Members that neither rose nor fell, e.g. 50 members with 20 falling and 18
                // rising leaves 12 flat.
                newStock.FlatCount = spotdata.memberCount - spotdata.fallCount - spotdata.riseCount;
                newStock.Amount = spotdata.Amount;
                newStock.AmountDelta = spotdata.AmountDelta;
                newStock.PrevSettle = spotdata.PrevSettle;
                newStock.PeRate = spotdata.pe;//市盈率
                newStock.PxChange = spotdata.chg;//涨跌额
                newStock.PxChangeRate = spotdata.chgPct / dbunit;//（指数）涨跌幅
                newStock.SharesPerHand = spotdata.sharesPerHand;//每手数量
                newStock.TurnOverRatio = spotdata.turnoverRatio / dbunit;//换手率
                newStock.UpPrice = Math.Round(spotdata.uppx, numlenth);//涨停价
                newStock.VolRatio = spotdata.volRatio;//量比
                newStock.TradeMins = spotdata.mins;//交易分钟数,已经过的交易分钟数
                newStock.ClosePrice = Math.Round(spotdata.close, numlenth);//收盘价

                //买入五档行情
                if (newStock.BidGroup != null && newStock.BidGroup.Count == 5)
                {
                    // The per-level fields are only refreshed when exactly five levels arrive; any
                    // other count leaves the earlier values in place.
                    newStock.BuyPic = Math.Round(newStock.BidGroup[0].EntrustPx, numlenth);//买入价
                    newStock.BuyAmount = newStock.BidGroup[0].EntrustAmount;//买入量

                    newStock.BuyOnePic = Math.Round(newStock.BidGroup[0].EntrustPx, numlenth);//买一价
                    newStock.BuyOneAmount = newStock.BidGroup[0].EntrustAmount;

                    newStock.BuyTwoPic = Math.Round(newStock.BidGroup[1].EntrustPx, numlenth);
                    newStock.BuyTwoAmount = newStock.BidGroup[1].EntrustAmount;

                    newStock.BuyThreePic = Math.Round(newStock.BidGroup[2].EntrustPx, numlenth);
                    newStock.BuyThreeAmount = newStock.BidGroup[2].EntrustAmount;

                    newStock.BuyFourPic = Math.Round(newStock.BidGroup[3].EntrustPx, numlenth);
                    newStock.BuyFourAmount = newStock.BidGroup[3].EntrustAmount;

                    newStock.BuyFivePic = Math.Round(newStock.BidGroup[4].EntrustPx, numlenth);//买五价
                    newStock.BuyFiveAmount = newStock.BidGroup[4].EntrustAmount;//买入量
                }
                //卖出五档行情
                if (newStock.OfferGroup != null && newStock.OfferGroup.Count == 5)
                {
                    // Level 1 is index 0 here because CopyEntrustGroup keeps the feed order;
                    // unlike CopyEntrustGroupWithTag, it does not reverse the sell side.
                    newStock.SellPic = Math.Round(newStock.OfferGroup[0].EntrustPx, numlenth);//卖出价
                    newStock.SellAmount = newStock.OfferGroup[0].EntrustAmount;//卖出量


                    newStock.SellOnePic = Math.Round(newStock.OfferGroup[0].EntrustPx, numlenth);//卖一价
                    newStock.SellOneAmount = newStock.OfferGroup[0].EntrustAmount;

                    newStock.SellTwoPic =
                        Math.Round(newStock.OfferGroup[1].EntrustPx, numlenth);
                    newStock.SellTwoAmount = newStock.OfferGroup[1].EntrustAmount;

                    newStock.SellThreePic =
                        Math.Round(newStock.OfferGroup[2].EntrustPx, numlenth);
                    newStock.SellThreeAmount = newStock.OfferGroup[2].EntrustAmount;

                    newStock.SellFourPic =
                        Math.Round(newStock.OfferGroup[3].EntrustPx, numlenth);
                    newStock.SellFourAmount = newStock.OfferGroup[3].EntrustAmount;

                    newStock.SellFivePic =
                        Math.Round(newStock.OfferGroup[4].EntrustPx, numlenth);
                    newStock.SellFiveAmount = newStock.OfferGroup[4].EntrustAmount;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and the stock is returned with whatever fields were
                // updated before it.
                UcfContext.LogError(ex.ToString());
            }
            return newStock;
        }

        /// <summary>
        /// CopyStock under the name its callers use.
        /// </summary>
        public Stock copy(Stock stock, SpotData spotdata)
        {
            return CopyStock(stock, spotdata);
        }

        public int DecimalDigits(decimal number)
        {

            // Counts the characters after the first '.' in the default string form. For example,
            // 0.005m gives "0.005", point at index 1, and 5 - 1 - 1 = 3. A decimal keeps its
            // scale, so 0.10m counts 2, and a whole number counts 0.
            string numstr = number.ToString();
            if (numstr.IndexOf('.') == -1)
            {
                return 0;
            }
            int pointindex = numstr.IndexOf('.');
            return numstr.Length - pointindex - 1;
        }

        /// <summary>
        /// 根据增量快照生成TrendInfoList
        /// 
        /// 1、分时线
        ///  （1）	“均价”为上一笔交易时间点到当前交易时间点内，成交总金额除以成交总数量；
        ///（2）	第一笔交易的均价成交金额/成交数量；
        ///2、成交量、成交额
        ///（1） 分时线图成交量在初始化时候取trend.hqPx数据，正常刷新时取增量数据中成交量与昨日成交量之差；
        ////（2）分时线图成交额在初始化时候取trend.hqPx数据，正常刷新时取增量数据中成交额与昨日成交额之差;当前分时点成交额cgAmt(t) = hqAmt(t) – hqAmt(t – 1)；
        /// </summary>
        public List<TrendInfo> CopyTrends(List<Hundsun.Framework.H5Common.Trend> trendList, Stock curStock)
        {
            // Returns an empty list for null input; on an exception it returns the points
            // converted before the failure.
            List<TrendInfo> tiList = new List<TrendInfo>();
            try
            {
                if (trendList == null)
                {
                    return tiList;
                }
                var stockInfo =
                    T2StockInfoList.FirstOrDefault(q => q.StockCode == curStock.ProdCode);
                // Divisor for the average price, taken from ExchangeUnit; it defaults to 1 when
                // the instrument is not listed.
                int exchangeStock = 1;
                if (stockInfo != null)
                {
                     exchangeStock = Convert.ToInt32(stockInfo.ExchangeUnit);
                }
                for (int i = 0; i < trendList.Count; i++)
                {
                    TrendInfo ti = new TrendInfo();

                    if (curStock.SharesPerHand != 0)
                    {
                        // Converts volume to hands, e.g. 2500 shares with 100 per hand gives 25;
                        // with a zero hand size the raw volume is kept.
                        ti.businessAmount = Convert.ToInt64(trendList[i].businessAmount / curStock.SharesPerHand);
                    }
                    else
                    {
                        ti.businessAmount = Convert.ToInt64(trendList[i].businessAmount / 1);
                    }

                    ti.businessBalance = trendList[i].businessBalance;
                    ti.prodName = trendList[i].prodName;
                    ti.hqPx = trendList[i].hqPx;//成交价
                    // With no previous close, the rate is set to 0 to avoid dividing by zero,
                    // while the change still equals the price itself.
                    if (curStock.PreclosePrice == 0)
                    {
                        ti.PxChange = ti.hqPx - curStock.PreclosePrice;
                        ti.PxChangeRate = 0;
                    }
                    else
                    {
                        ti.PxChange = ti.hqPx - curStock.PreclosePrice;
                        // Percentage against the previous close, e.g. a price of 10.5 against 10
                        // gives 5.
                        ti.PxChangeRate = (ti.hqPx - curStock.PreclosePrice) / curStock.PreclosePrice * 100;
                    }

                    ti.marketDate = trendList[i].marketDate;
                    ti.minTime = trendList[i].minTime;
                    // minTime is in HHMM form, e.g. 930 becomes 9*60 + 30 = 570 minutes, which is
                    // 09:30 once added to the date.
                    int mintime = trendList[i].minTime / 100 * 60 + trendList[i].minTime % 100;
                    if (trendList[i].marketDate == 0)
                    {
                        // A zero market date means today's local date is used.
                        ti.curDateTime = DateTime.Now.Date.AddMinutes(mintime);//交易时间
                    }
                    else
                    {
                        // The date integer is parsed with DateTimeFormat.SHORT_DATE; a value that
                        // does not match throws, which ends the loop through the catch below.
                        ti.curDateTime = DateTime.ParseExact(trendList[i].marketDate.ToString(), DateTimeFormat.SHORT_DATE, null).AddMinutes(mintime);//交易时间
                    }

                    if (trendList[i].wavgPx == 0)
                    {
                        // A zero average price is drawn at the previous close, so the average line
                        // starts level with it.
                        ti.wavgPx = curStock.PreclosePrice;//均价，
                    }
                    else
                    {
                        // Scales the feed's average price by the instrument's exchange unit; the
                        // default of 1 leaves it unchanged.
                        ti.wavgPx = trendList[i].wavgPx / exchangeStock;                        
                    }
                    tiList.Add(ti);
                }
            }
            catch (Exception ex)
            {
                // Logged only; the points added before the failure are still returned.
                UcfContext.LogError(ex.ToString());
            }
            return tiList;
        }

        /// <summary>
        /// 根据买卖五档数据返回ObservableCollection<EntrustInfo>列表 
        /// </summary>
        /// <param name="tag">1:买 0：卖</param>
        public ObservableCollection<T> CopyEntrustGroupWithTag<T>(List<BidOfferInfo> fiveInfos, int tag, ObservableCollection<T> PreFiveInfos, bool isfirst = false) where T : EntrustInfo, new()
        {
            // A null feed list gives an empty collection, and PreFiveInfos is then left untouched.
            ObservableCollection<T> bs = new ObservableCollection<T>();
            if (fiveInfos == null)
            {
                return bs;
            }
            if (fiveInfos.Count == 0)
            {
                // An empty feed list is filled in place with five blank levels, so the caller's
                // list is changed as well and a full book still shows.
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
            }
            for (int i = 0; i < fiveInfos.Count; i++)
            {
                T entrust = new T();
                entrust.EntrustPx = fiveInfos[i].Price;
                entrust.EntrustIndex = i;
                entrust.EntrustAmount = fiveInfos[i].Amount;
                if (tag == 1)
                {
                    entrust.HangFlag = false;
                    // Labels are taken from key i + 1, so levels map to keys 1 through 5.
                    entrust.EntrustStr = SdkConnection.Instance.IndexBuy[i + 1];

                    bs.Add(entrust);
                }
                else if (tag == 0)
                {
                    entrust.HangFlag = false;
                    entrust.EntrustStr = SdkConnection.Instance.IndexSell[i + 1];

                    // Sell levels are inserted at the front, which reverses them: level 5 ends at
                    // index 0 and the best ask at the last index, for display above the bids.
                    bs.Insert(0, entrust);
                }

            }
            if (PreFiveInfos == null || PreFiveInfos.Count == 0)
            {
                // Reassigning the parameter does not change the caller's reference. On a first
                // load the diffs below compare bs with itself and come out as 0.
                PreFiveInfos = bs;
            }
            // Diffs are only computed when both books have the same number of levels and isfirst
            // is false; otherwise AmountDiff and PriceDiff keep their defaults.
            if (PreFiveInfos.Count == bs.Count && !isfirst)
            {
                for (int i = 0; i < bs.Count; i++)
                {
                    if (bs[i].EntrustPx != PreFiveInfos[i].EntrustPx)
                    {
                        bs[i].AmountDiff = 0;
                    }
                    else
                    {
                        // Amount change only counts when the level's price is the same as before,
                        // e.g. 300 then 500 at 10.00 gives 200; a price move resets it to 0.
                        bs[i].AmountDiff = Convert.ToInt32(bs[i].EntrustAmount - PreFiveInfos[i].EntrustAmount);
                    }
                    if ((tag == 0 && i == 4) || (tag == 1 && i == 0))
                    {

                        // The price change is kept only for the best level (last index for sells,
                        // first for buys), e.g. 10.00 to 10.02 gives 0.02.
                        bs[i].PriceDiff = bs[i].EntrustPx - PreFiveInfos[i].EntrustPx;
                    }

                }
            }

            for (int i = 0; i < bs.Count && i < PreFiveInfos.Count; i++)
            {
                // Writes the new values into the caller's previous collection, for the levels both
                // collections have.
                PreFiveInfos[i].EntrustStr = bs[i].EntrustStr;
                PreFiveInfos[i].AmountDiff = bs[i].AmountDiff;
                PreFiveInfos[i].EntrustAmount = bs[i].EntrustAmount;
                PreFiveInfos[i].EntrustCount = bs[i].EntrustCount;
                PreFiveInfos[i].EntrustIndex = bs[i].EntrustIndex;
                PreFiveInfos[i].EntrustPx = bs[i].EntrustPx;
                PreFiveInfos[i].PriceDiff = bs[i].PriceDiff;
                PreFiveInfos[i].HangStr = bs[i].HangStr;
                PreFiveInfos[i].HangFlag = bs[i].HangFlag;
            }
            return bs;
        }

        /// <summary>
        /// 根据买卖五档数据返回ObservableCollection<EntrustInfo>列表 
        /// </summary>
        public ObservableCollection<T> CopyEntrustGroup<T>(List<BidOfferInfo> fiveInfos, ObservableCollection<T> PreFiveInfos) where T : EntrustInfo, new()
        {
            // Keeps the feed order with no labels or diffs; a null feed list gives an empty
            // collection.
            ObservableCollection<T> bs = new ObservableCollection<T>();
            if (fiveInfos == null)
            {
                return bs;
            }
            if (fiveInfos.Count == 0)
            {
                // As in the tagged version, an empty feed list is padded in place to five blank
                // levels.
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
            }
            for (int i = 0; i < fiveInfos.Count; i++)
            {
                T entrust = new T();
                entrust.EntrustPx = fiveInfos[i].Price;
                entrust.EntrustAmount = fiveInfos[i].Amount;
                bs.Add(entrust);
            }
            // Reassigning the parameter does not change the caller's reference; on a first load
            // the copy below writes bs onto itself.
            if (PreFiveInfos == null || PreFiveInfos.Count == 0)
            {
                PreFiveInfos = bs;
            }

            for (int i = 0; i < bs.Count && i < PreFiveInfos.Count; i++)
            {
                // Only price and amount are copied back, for the levels both collections have.
                PreFiveInfos[i].EntrustAmount = bs[i].EntrustAmount;
                PreFiveInfos[i].EntrustPx = bs[i].EntrustPx;
            }
            return bs;
        }

        /// <summary>
        /// 根据成分明细copy出TransactionInfoList
        /// </summary>
        public ObservableCollection<TransactionInfo> CopyTransactions(List<Transaction> transactions)
        {
            // A null input gives an empty collection.
            ObservableCollection<TransactionInfo> tiList = new ObservableCollection<TransactionInfo>();
            if (transactions == null)
            {
                return tiList;
            }
            for (int i = 0; i < transactions.Count; i++)
            {
                Transaction tran = transactions[i];
                // Trades with zero volume are dropped before they reach the list or the
                // price-change flags.
                if (tran.businessAmount == 0)
                {
                    continue;
                }
                TransactionInfo ti = new TransactionInfo();
                ti.BusinessAmount = tran.businessAmount;
                ti.BusinessDirection = tran.businessDirection;
                ti.BusinessTime = tran.businessTime;
                ti.HqPrice = tran.hqPx;
                // The date comes from the local clock at conversion time, not from the trade.
                ti.TrendDate = DateTime.Now.ToLongDateString();
                if (tran.businessDirection == ((int)ArbitrageEntrustDirection.Arb_buy_position))
                {
                    // Only the two arbitrage position directions get a label; any other direction
                    // leaves BusinessDictStr unset.
                    ti.BusinessDictStr = SdkConnection.Instance.BS_Dic[0];
                }
                else if (tran.businessDirection == ((int)ArbitrageEntrustDirection.Arb_sell_position))
                {
                    ti.BusinessDictStr = SdkConnection.Instance.BS_Dic[1];
                }

                // Inserting at the front reverses the input order, so the last trade in the input
                // ends at index 0.
                tiList.Insert(0, ti);
            }
            for (int i = 0; i < tiList.Count; i++)
            {
                TransactionInfo curTi = tiList[i];
                // The first row has nothing to compare with and always gets 0.
                curTi.PriceChgFlag = 0;
                if (i > 0)
                {
                    // Each row is compared with the row above it in the reversed list, e.g. 10.2
                    // under 10.1 gives 1, and 10.0 gives -1.
                    if (tiList[i].HqPrice > tiList[i - 1].HqPrice)
                    {
                        curTi.PriceChgFlag = 1;
                    }
                    else if (tiList[i].HqPrice < tiList[i - 1].HqPrice)
                    {
                        curTi.PriceChgFlag = -1;
                    }
                    else
                    {
                        curTi.PriceChgFlag = 0;
                    }
                }
            }
            return tiList;
        }

        /// <summary>
        /// 获取市场名称
        /// </summary>
        public string GetMarketName(string MarketCode)
        {
            // Returns the first matching FinanceName, or null when no market has that code.
            return (from q in AllmarketList where q.FinanceMic == MarketCode select q.FinanceName).FirstOrDefault();
        }

        public List<int> GetMainMenuList()
        {
            // Collects distinct menu ids in first-seen order; Contains is a linear check, so each
            // id is kept once.
            List<int> mainMenus = new List<int>();
            foreach (MarketBelong marketBelong in XmlGrobal.marketBelongList)
            {
                if (!mainMenus.Contains(marketBelong.MenuID))
                {
                    mainMenus.Add(marketBelong.MenuID);
                }
            }
            return mainMenus;
        }
    }
}
