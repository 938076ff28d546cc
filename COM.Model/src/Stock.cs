/*
 * Holds one quote as a set of properties and either overwrites it from another record with Copy or
 * zeroes its market data with Clear. Most properties read and write through the base class's
 * GetValue and SetValue, keyed by a lambda that names the property. A few are plain
 * auto-properties that never pass through that base-class path. Copy and Clear each run inside a
 * try block that logs any exception through UcfContext.LogError instead of passing it to the
 * caller. When either method fails partway, the fields set before the failure keep their new
 * values.
 */
using System;
using System.Collections.Generic;
using HSUCF.WPF.Core;
using System.Collections.ObjectModel;
using Hundsun.Framework.H5Common;

namespace COM.Model
{
    /// <summary>
    /// Two storage styles are mixed here. GetValue/SetValue properties go through ViewModelBase on
    /// every read and write. The auto-properties HqTypeCode, MarketName, IsSubScribe, FirstPinyin,
    /// Date and PriceStep store their values directly, so whatever SetValue does on a write does
    /// not happen for them.
    /// </summary>
    public class Stock : ViewModelBase
    {
        /// <summary>
        /// Builds a new record and fills it through Copy. Properties that Copy does not touch keep
        /// the values a new instance starts with. A null source makes Copy throw on its first read,
        /// and that exception is only logged, so the caller still gets an instance back.
        /// </summary>
        public Stock(Stock source)
        {

            Copy(source);
        }

        /// <summary>
        /// Sets nothing. Every property starts at whatever the base class or the auto-property
        /// default gives it until a caller assigns it or calls Copy.
        /// </summary>
        public Stock()
        { }

        /// <summary>
        /// Overwrites this record from source, property by property, through the public setters.
        /// The two book sides are decided separately. The buy levels are copied only when
        /// source.BidGroup holds exactly five entries, and the sell levels only when
        /// source.OfferGroup does. Otherwise that side's twelve fields are set to zero. Order,
        /// MarketName, IsSubScribe, FirstPinyin and StockChangFlag are never assigned here, so they
        /// keep this record's own values.
        /// </summary>
        public void Copy(Stock source)
        {
            // A null source throws at the first read of source.ProdCode, before any field changes.
            // An exception from a later setter leaves the earlier fields already overwritten from
            // source and the later ones unchanged.
            try
            {
                // Identity fields are copied first. Among them, HqTypeCode is an auto-property, so
                // its assignment does not go through SetValue.
                this.ProdCode = source.ProdCode;
                this.ProdName = source.ProdName;
                this.HqTypeCode = source.HqTypeCode;
              

                this.OpenPrice = source.OpenPrice;
                this.HighPrice = source.HighPrice;
                this.LowPrice = source.LowPrice;
                this.PreclosePrice = source.PreclosePrice;
                this.WavgPx = source.WavgPx;
                this.Amplitude = source.Amplitude;
                this.BusinessAmount = source.BusinessAmount;
                this.BusinessAmountIn = source.BusinessAmountIn;
                this.BusinessAmountOut = source.BusinessAmountOut;
                this.BusinessBalance = source.BusinessBalance;
                // The status is copied through the lower-case property tradeStatus, which is the
                // only TradeStatus property on this type.
                this.tradeStatus = source.tradeStatus;
                this.ChangeCor = source.ChangeCor;
                this.LastPx = source.LastPx;
                this.CirculationValue = source.CirculationValue;
                this.CirculationShares = source.CirculationShares;
                this.TotalShares = source.TotalShares;
                // Date is a plain long auto-property, so this assignment bypasses the base class.
                this.Date = source.Date;
                this.CurrenytAmount = source.CurrenytAmount;
                this.DownPrice = source.DownPrice;
                this.DynPbRate = source.DynPbRate;
                this.EntrustDiff = source.EntrustDiff;
                this.EntrustRate = source.EntrustRate;
                this.MarketValue = source.MarketValue;
                // Both group properties receive the source's collection references rather than new
                // collections. After the copy, this record and source share the same
                // ObservableCollection instances, so adding to or removing from one shows in the
                // other.
                this.OfferGroup = source.OfferGroup;
                this.BidGroup = source.BidGroup;
                this.TolBuyAmount = source.TolBuyAmount;
                this.TolSellAmount = source.TolSellAmount;
                this.FallCount = source.FallCount;
                this.RiseCount = source.RiseCount;
                this.FlatCount = source.FlatCount;
                this.Amount = source.Amount;
                this.AmountDelta = source.AmountDelta;
                this.SettleMent = source.SettleMent;
                this.PrevSettle = source.PrevSettle;
                this.PeRate = source.PeRate;
                this.PxChange = source.PxChange;
                this.PxChangeRate=source.PxChangeRate;
                this.SharesPerHand = source.SharesPerHand;
                this.TurnOverRatio = source.TurnOverRatio;
                this.UpPrice = source.UpPrice;
                this.VolRatio = source.VolRatio;
                this.TradeMins = source.TradeMins;
                this.ClosePrice = source.ClosePrice;

                // The fields in the 定制推送 region are copied as they stand, with no check. A null
                // string in source becomes null here.
                this.DeliveryDate = source.DeliveryDate;
                this.Brand = source.Brand;
                this.Grade = source.Grade;
                this.DeliveryPlace = source.DeliveryPlace;
                this.Warehouse = source.Warehouse;
                this.Company = source.Company;
                // PriceStep is an auto-property and is copied directly, without SetValue.
                this.PriceStep = source.PriceStep;

                // The count must be exactly five. For example, a source whose BidGroup holds three
                // entries takes the else branch, so every buy price and amount here becomes 0 even
                // if source.BuyOnePic is non-zero. A null BidGroup is caught by the first test
                // before Count is read.
                if (source.BidGroup != null && source.BidGroup.Count == 5)
                {
                    // BuyPic and BuyAmount move together with the five numbered levels. All twelve
                    // are taken from source in one step, so they always come from the same source.
                    this.BuyPic = source.BuyPic;
                    this.BuyAmount = source.BuyAmount;
                    this.BuyOnePic = source.BuyOnePic;
                    this.BuyOneAmount = source.BuyOneAmount;
                    this.BuyTwoPic = source.BuyTwoPic;
                    this.BuyTwoAmount = source.BuyTwoAmount;
                    this.BuyThreePic = source.BuyThreePic;
                    this.BuyThreeAmount = source.BuyThreeAmount;
                    this.BuyFourPic = source.BuyFourPic;
                    this.BuyFourAmount = source.BuyFourAmount;
                    this.BuyFivePic = source.BuyFivePic;
                    this.BuyFiveAmount = source.BuyFiveAmount;
                }
                else
                {
                    // This branch leaves no stale levels from an earlier quote. All twelve buy
                    // fields are zeroed, not just the ones the source might lack.
                    this.BuyPic = 0;
                    this.BuyAmount = 0;
                    this.BuyOnePic = 0;
                    this.BuyOneAmount = 0;
                    this.BuyTwoPic = 0;
                    this.BuyTwoAmount = 0;
                    this.BuyThreePic = 0;
                    this.BuyThreeAmount = 0;
                    this.BuyFourPic = 0;
                    this.BuyFourAmount = 0;
                    this.BuyFivePic = 0;
                    this.BuyFiveAmount = 0;
                }

                // This test looks only at OfferGroup, independent of the buy side. A source with
                // five bid entries and four offer entries therefore copies the buy book and zeroes
                // the sell book.
                if (source.OfferGroup != null && source.OfferGroup.Count == 5)
                {
                    // Only the twelve Sell properties are copied. The entries inside OfferGroup
                    // are not read, so the numbered fields and the collection can disagree if
                    // source set them separately.
                    this.SellPic = source.SellPic;
                    this.SellAmount = source.SellAmount;
                    this.SellOnePic = source.SellOnePic;
                    this.SellOneAmount = source.SellOneAmount;
                    this.SellTwoPic = source.SellTwoPic;
                    this.SellTwoAmount = source.SellTwoAmount;
                    this.SellThreePic = source.SellThreePic;
                    this.SellThreeAmount = source.SellThreeAmount;
                    this.SellFourPic = source.SellFourPic;
                    this.SellFourAmount = source.SellFourAmount;
                    this.SellFivePic = source.SellFivePic;
                    this.SellFiveAmount = source.SellFiveAmount;
                }
                else
                {
                    // This mirrors the buy-side reset. All twelve sell fields become 0 when
                    // source.OfferGroup is null or its count is anything other than five.
                    this.SellPic = 0;
                    this.SellAmount = 0;
                    this.SellOnePic = 0;
                    this.SellOneAmount = 0;
                    this.SellTwoPic = 0;
                    this.SellTwoAmount = 0;
                    this.SellThreePic = 0;
                    this.SellThreeAmount = 0;
                    this.SellFourPic = 0;
                    this.SellFourAmount = 0;
                    this.SellFivePic = 0;
                    this.SellFiveAmount = 0;
                }
            }
            catch (Exception ex)
            {
                // The exception's full text is logged and then swallowed. The caller cannot tell a
                // failed copy from a successful one, and any fields set before the failure stay
                // changed.
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Resets the market data of this record while keeping what identifies it. ProdCode,
        /// ProdName, HqTypeCode, MarketName, Order, IsSubScribe, FirstPinyin, StockChangFlag,
        /// BidGroup, OfferGroup, the delivery fields and PriceStep are all left as they are.
        /// </summary>
        public void Clear()
        {
            try
            {
                // The price, volume and ratio fields are zeroed through their setters. Each one
                // therefore goes through SetValue exactly as an ordinary assignment would.
                this.OpenPrice = 0;
                this.HighPrice = 0;
                this.LowPrice = 0;
                this.PreclosePrice = 0;
                this.WavgPx = 0;
                this.Amplitude = 0;
                this.BusinessAmount = 0;
                this.BusinessAmountIn = 0;
                this.BusinessAmountOut = 0;
                this.BusinessBalance = 0;
                // The status returns to TradeStatus.START rather than to the enum's zero value.
                // Code that checks for a cleared record should compare against START.
                this.tradeStatus = TradeStatus.START;
                this.ChangeCor = 0;
                this.LastPx = 0;
                this.CirculationValue = 0;
                this.CirculationShares = 0;
                this.TotalShares = 0;
                // Date is reset even though it is a plain auto-property, so this write bypasses
                // the base class as well.
                this.Date = 0;
                this.CurrenytAmount = 0;
                this.DownPrice = 0;
                this.DynPbRate = 0;
                this.EntrustDiff = 0;
                this.EntrustRate = 0;
                this.MarketValue = 0;
                this.TolBuyAmount = 0;
                this.TolSellAmount = 0;
                this.FallCount = 0;
                this.RiseCount = 0;
                this.FlatCount = 0;
                this.Amount = 0;
                this.AmountDelta = 0;
                this.SettleMent = 0;
                this.PrevSettle = 0;
                this.PeRate = 0;
                this.PxChange = 0;
               this.PxChangeRate=0;
                this.SharesPerHand = 0;
                this.TurnOverRatio = 0;
                this.UpPrice = 0;
                this.VolRatio = 0;
                this.TradeMins = 0;
                this.ClosePrice = 0;
                // All twenty-four book fields become 0, but BidGroup and OfferGroup keep their
                // collections and entries. A later Copy from this record will still copy these
                // zeros whenever those collections hold exactly five entries.
                this.BuyPic = 0;
                this.BuyAmount = 0;
                this.BuyOnePic = 0;
                this.BuyOneAmount = 0;
                this.BuyTwoPic = 0;
                this.BuyTwoAmount = 0;
                this.BuyThreePic = 0;
                this.BuyThreeAmount = 0;
                this.BuyFourPic = 0;
                this.BuyFourAmount = 0;
                this.BuyFivePic = 0;
                this.BuyFiveAmount = 0;
                this.SellPic = 0;
                this.SellAmount = 0;
                this.SellOnePic = 0;
                this.SellOneAmount = 0;
                this.SellTwoPic = 0;
                this.SellTwoAmount = 0;
                this.SellThreePic = 0;
                this.SellThreeAmount = 0;
                this.SellFourPic = 0;
                this.SellFourAmount = 0;
                this.SellFivePic = 0;
                this.SellFiveAmount = 0;
            }
            catch (Exception ex)
            {
                // As in Copy, failures are only logged. A partial reset leaves the fields after
                // the failing setter at their previous values.
                UcfContext.LogError(ex.ToString());
            }
        }
        /// <summary>
        /// Neither Copy nor Clear touches Order. Whatever a caller assigns stays until the caller
        /// assigns it again.
        /// </summary>
        public int Order
        {
            get { return GetValue(() => Order); }
            set { SetValue(() => Order, value); }
        }
        /// <summary>
        /// ProdCode survives Clear and is overwritten only by Copy or by direct assignment.
        /// </summary>
        public string ProdCode
        {
            get { return GetValue(() => ProdCode); }
            set { SetValue(() => ProdCode, value); }
        }

        public string ProdName
        {
            get { return GetValue(() => ProdName); }
            set { SetValue(() => ProdName, value); }
        }

        /// <summary>
        /// This is an auto-property, so reads and writes skip the base class. Copy assigns it, but
        /// Clear leaves it unchanged.
        /// </summary>
        public string HqTypeCode
        {
            get;
            set;
        }

        /// <summary>
        /// This is never assigned by Copy or Clear. Copying into an existing record keeps that
        /// record's own MarketName.
        /// </summary>
        public string MarketName
        {
            get;
            set;
        }

        /// <summary>
        /// This is a plain flag that Copy and Clear never change, so it belongs to this instance
        /// alone.
        /// </summary>
        public bool IsSubScribe {get;set;}

        /// <summary>
        /// The list is null until a caller assigns one. Copy does not share or copy it, and Clear
        /// does not empty it.
        /// </summary>
        public List<string> FirstPinyin{get;set;}


        public decimal PxChangeRate
        {
            get { return GetValue(() => PxChangeRate); }
            set { SetValue(() => PxChangeRate, value); }
        }

        public decimal LastPx
        {
            get { return GetValue(() => LastPx); }
            set { SetValue(() => LastPx, value); }
        }

        public decimal PxChange
        {
            get { return GetValue(() => PxChange); }
            set { SetValue(() => PxChange, value); }
        }

        public decimal TurnOverRatio
        {
            get { return GetValue(() => TurnOverRatio); }
            set { SetValue(() => TurnOverRatio, value); }
        }

        public decimal VolRatio
        {
            get { return GetValue(() => VolRatio); }
            set { SetValue(() => VolRatio, value); }
        }
        /// <summary>
        /// This is the only floating-point price or volume field. Assigning it from any of the
        /// decimal properties needs an explicit conversion.
        /// </summary>
        public double AmountDelta
        {
            get { return GetValue(() => AmountDelta); }
            set { SetValue(() => AmountDelta, value); }
        }
         public decimal Amount
        {
            get { return GetValue(() => Amount); }
            set { SetValue(() => Amount, value); }
        }
          public decimal SettleMent
        {
            get { return GetValue(() => SettleMent); }
            set { SetValue(() => SettleMent, value); }
        }
        
        public decimal PrevSettle
        {
            get { return GetValue(() => PrevSettle); }
            set { SetValue(() => PrevSettle, value); }
        }

        public decimal Amplitude
        {
            get { return GetValue(() => Amplitude); }
            set { SetValue(() => Amplitude, value); }
        }

        public decimal BusinessAmount
        {
            get { return GetValue(() => BusinessAmount); }
            set { SetValue(() => BusinessAmount, value); }
        }

        public decimal CurrenytAmount
        {
            get { return GetValue(() => CurrenytAmount); }
            set { SetValue(() => CurrenytAmount, value); }
        }
        public decimal BusinessBalance
        {
            get { return GetValue(() => BusinessBalance); }
            set { SetValue(() => BusinessBalance, value); }
        }

        public decimal PeRate
        {
            get { return GetValue(() => PeRate); }
            set { SetValue(() => PeRate, value); }
        }

        public decimal EntrustRate
        {
            get { return GetValue(() => EntrustRate); }
            set { SetValue(() => EntrustRate, value); }
        }
        public decimal EntrustDiff
        {
            get { return GetValue(() => EntrustDiff); }
            set { SetValue(() => EntrustDiff, value); }
        }
        public decimal WavgPx
        {
            get { return GetValue(() => WavgPx); }
            set { SetValue(() => WavgPx, value); }
        }

        public decimal BusinessAmountIn
        {
            get { return GetValue(() => BusinessAmountIn); }
            set { SetValue(() => BusinessAmountIn, value); }
        }

        public decimal BusinessAmountOut
        {
            get { return GetValue(() => BusinessAmountOut); }
            set { SetValue(() => BusinessAmountOut, value); }
        }

        public int ChangeCor
        {
            get { return GetValue(() => ChangeCor); }
            set { SetValue(() => ChangeCor, value); }
        }
        /// <summary>
        /// Copy tests this collection's count to decide whether to take the buy levels. Replacing
        /// it with a collection of another size changes what the next Copy into another record
        /// does.
        /// </summary>
        public ObservableCollection<EntrustInfo> BidGroup
        {
            get { return GetValue(() => BidGroup); }
            set { SetValue(() => BidGroup, value); }
        }
        /// <summary>
        /// Copy tests this collection's count in the same way, but for the sell levels.
        /// </summary>
        public ObservableCollection<EntrustInfo> OfferGroup
        {
            get { return GetValue(() => OfferGroup); }
            set { SetValue(() => OfferGroup, value); }
        }

        /// <summary>
        /// SharesPerHand is an int, while most of its neighbours are decimal. Clear resets it to 0.
        /// </summary>
        public int SharesPerHand
        {
            get { return GetValue(() => SharesPerHand); }
            set { SetValue(() => SharesPerHand, value); }
        }

        public decimal HighPrice
        {
            get { return GetValue(() => HighPrice); }
            set { SetValue(() => HighPrice, value); }
        }

        public decimal LowPrice
        {
            get { return GetValue(() => LowPrice); }
            set { SetValue(() => LowPrice, value); }
        }

        public decimal UpPrice
        {
            get { return GetValue(() => UpPrice); }
            set { SetValue(() => UpPrice, value); }
        }

        public decimal DownPrice
        {
            get { return GetValue(() => DownPrice); }
            set { SetValue(() => DownPrice, value); }
        }

        public decimal PreclosePrice
        {
            get { return GetValue(() => PreclosePrice); }
            set { SetValue(() => PreclosePrice, value); }
        }

        public decimal OpenPrice
        {
            get { return GetValue(() => OpenPrice); }
            set { SetValue(() => OpenPrice, value); }
        }

        public decimal MarketValue
        {
            get { return GetValue(() => MarketValue); }
            set { SetValue(() => MarketValue, value); }
        }

        public decimal CirculationValue
        {
            get { return GetValue(() => CirculationValue); }
            set { SetValue(() => CirculationValue, value); }
        }

        public decimal CirculationShares
        {
            get { return GetValue(() => CirculationShares); }
            set { SetValue(() => CirculationShares, value); }
        }
        /// <summary>
        /// TradeMins is an int, reset to 0 by Clear and copied as is by Copy.
        /// </summary>
        public int TradeMins
        {
            get { return GetValue(() => TradeMins); }
            set { SetValue(() => TradeMins, value); }
        }
        public decimal ClosePrice
        {
            get { return GetValue(() => ClosePrice); }
            set { SetValue(() => ClosePrice, value); }
        }
        public decimal TotalShares
        {
            get { return GetValue(() => TotalShares); }
            set { SetValue(() => TotalShares, value); }
        }
        public decimal DynPbRate
        {
            get { return GetValue(() => DynPbRate); }
            set { SetValue(() => DynPbRate, value); }
        }
        public decimal TolBuyAmount
        {
            get { return GetValue(() => TolBuyAmount); }
            set { SetValue(() => TolBuyAmount, value); }
        }
        public decimal TolSellAmount
        {
            get { return GetValue(() => TolSellAmount); }
            set { SetValue(() => TolSellAmount, value); }
        }
        /// <summary>
        /// FallCount, RiseCount and FlatCount are stored as decimal, although they are counts.
        /// </summary>
        public decimal FallCount
        {
            get { return GetValue(() => FallCount); }
            set { SetValue(() => FallCount, value); }
        }
        public decimal RiseCount
        {
            get { return GetValue(() => RiseCount); }
            set { SetValue(() => RiseCount, value); }
        }
        public decimal FlatCount
        {
            get { return GetValue(() => FlatCount); }
            set { SetValue(() => FlatCount, value); }
        }

        /// <summary>
        /// Date is a long auto-property, outside GetValue/SetValue, yet Copy and Clear both write
        /// it.
        /// </summary>
        public long Date
        {
            get;
            set;
        }

        /// <summary>
        /// tradeStatus keeps this lower-case name. Copy and Clear refer to it by that name, so
        /// renaming it means changing both methods.
        /// </summary>
        public TradeStatus tradeStatus
        {
            get { return GetValue(() => tradeStatus); }
            set { SetValue(() => tradeStatus, value); }
        }
        /// <summary>
        /// BuyPic is separate from BuyOnePic through BuyFivePic. It is assigned and reset in the
        /// same group as those five, never on its own.
        /// </summary>
        public decimal BuyPic
        {
            get { return GetValue(() => BuyPic); }
             set { SetValue(() => BuyPic, value); }
        }
        public decimal SellPic
        {
            get { return GetValue(() => SellPic); }
            set { SetValue(() => SellPic, value); }
        }
        public decimal BuyAmount
        {
            get { return GetValue(() => BuyAmount); }
            set { SetValue(() => BuyAmount, value); }
        }
        public decimal SellAmount
        {
            get { return GetValue(() => SellAmount); }
            set { SetValue(() => SellAmount, value); }
        }

        public decimal BuyOnePic
        {
            get { return GetValue(() => BuyOnePic); }
            set { SetValue(() => BuyOnePic, value); }
        }
        public decimal BuyTwoPic
        {
            get { return GetValue(() => BuyTwoPic); }
            set { SetValue(() => BuyTwoPic, value); }
        }
        public decimal BuyThreePic
        {
            get { return GetValue(() => BuyThreePic); }
            set { SetValue(() => BuyThreePic, value); }
        }
        public decimal BuyFourPic
        {
            get { return GetValue(() => BuyFourPic); }
            set { SetValue(() => BuyFourPic, value); }
        }
        public decimal BuyFivePic
        {
            get { return GetValue(() => BuyFivePic); }
            set { SetValue(() => BuyFivePic, value); }
        }

        public decimal BuyOneAmount
        {
            get { return GetValue(() => BuyOneAmount); }
            set { SetValue(() => BuyOneAmount, value); }
        }
        public decimal BuyTwoAmount
        {
            get { return GetValue(() => BuyTwoAmount); }
            set { SetValue(() => BuyTwoAmount, value); }
        }
        public decimal BuyThreeAmount
        {
            get { return GetValue(() => BuyThreeAmount); }
            set { SetValue(() => BuyThreeAmount, value); }
        }
        public decimal BuyFourAmount
        {
            get { return GetValue(() => BuyFourAmount); }
            set { SetValue(() => BuyFourAmount, value); }
        }
        public decimal BuyFiveAmount
        {
            get { return GetValue(() => BuyFiveAmount); }
            set { SetValue(() => BuyFiveAmount, value); }
        }

        /// <summary>
        /// The five sell price levels follow the buy side's layout. Each pairs with the
        /// SellOneAmount to SellFiveAmount field of the same number.
        /// </summary>
        public decimal SellOnePic
        {
            get { return GetValue(() => SellOnePic); }
            set { SetValue(() => SellOnePic, value); }
        }
        public decimal SellTwoPic
        {
            get { return GetValue(() => SellTwoPic); }
            set { SetValue(() => SellTwoPic, value); }
        }
        public decimal SellThreePic
        {
            get { return GetValue(() => SellThreePic); }
            set { SetValue(() => SellThreePic, value); }
        }
        public decimal SellFourPic
        {
            get { return GetValue(() => SellFourPic); }
            set { SetValue(() => SellFourPic, value); }
        }
        public decimal SellFivePic
        {
            get { return GetValue(() => SellFivePic); }
            set { SetValue(() => SellFivePic, value); }
        }
        public decimal SellOneAmount
        {
            get { return GetValue(() => SellOneAmount); }
            set { SetValue(() => SellOneAmount, value); }
        }
        public decimal SellTwoAmount
        {
            get { return GetValue(() => SellTwoAmount); }
            set { SetValue(() => SellTwoAmount, value); }
        }
        public decimal SellThreeAmount
        {
            get { return GetValue(() => SellThreeAmount); }
            set { SetValue(() => SellThreeAmount, value); }
        }
        public decimal SellFourAmount
        {
            get { return GetValue(() => SellFourAmount); }
            set { SetValue(() => SellFourAmount, value); }
        }
        public decimal SellFiveAmount
        {
            get { return GetValue(() => SellFiveAmount); }
            set { SetValue(() => SellFiveAmount, value); }
        }

        /// <summary>
        /// Copy and Clear both leave StockChangFlag alone. It keeps whatever value a caller last
        /// gave this instance.
        /// </summary>
        public StockChangSource StockChangFlag
        {
            get { return GetValue(() => StockChangFlag); }
            set { SetValue(() => StockChangFlag, value); }
        }

        #region 定制推送

        /// <summary>
        /// The fields in this region are copied by Copy but kept by Clear. A cleared record still
        /// shows the last delivery details it held.
        /// </summary>
        public string DeliveryDate
        {
            get { return GetValue(() => DeliveryDate); }
            set { SetValue(() => DeliveryDate, value); }
        }

        public string Brand
        {
            get { return GetValue(() => Brand); }
            set { SetValue(() => Brand, value); }
        }

        public string Grade
        {
            get { return GetValue(() => Grade); }
            set { SetValue(() => Grade, value); }
        }

        public string DeliveryPlace
        {
            get { return GetValue(() => DeliveryPlace); }
            set { SetValue(() => DeliveryPlace, value); }
        }

        public string Warehouse
        {
            get { return GetValue(() => Warehouse); }
            set { SetValue(() => Warehouse, value); }
        }

        public string Company
        {
            get { return GetValue(() => Company); }
            set { SetValue(() => Company, value); }
        }

        /// <summary>
        /// PriceStep is an auto-property, outside GetValue/SetValue. Copy takes it from source, and
        /// Clear keeps it.
        /// </summary>
        public decimal PriceStep
        {
            get; set;
        }

        #endregion
    }
}
