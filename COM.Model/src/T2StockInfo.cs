/*
 * Carries one tradable contract's market, code, status, price limits and step, fee and margin
 * rates and delivery terms as plain settable properties, with no validation or computation, so
 * callers fill and read each value independently.
 */
namespace COM.Model
{
    /// <summary>
	///T2StockInfo
	/// </summary>
	public class T2StockInfo
    {
        public string MarketId { get; set; }
        public string MarketName { get; set; }
        public string StockCode { get; set; }
        public string StockName { get; set; }
        public string GoodsUnit { get; set; }
        public string GoodsStatus { get; set; }
        /// <summary>
        /// Decimal properties start at 0 and strings at null until set, so an unfilled contract
        /// reads as zero limits and fees rather than missing ones.
        /// </summary>
        public decimal MinLimitAmount { get; set; }
        public decimal PreSettlePrice { get; set; }
        public decimal PriceStep { get; set; }
        public decimal PriceStept { get; set; }
        public decimal ExchangeUnit { get; set; }
        /// <summary>
        /// Nothing here keeps DownLimitPrice at or below UpLimitPrice, or ties either to
        /// PreSettlePrice.
        /// </summary>
        public decimal UpLimitPrice { get; set; }
        public decimal DownLimitPrice { get; set; }
        /// <summary>
        /// Delivery and market dates are unparsed strings, so their format is whatever the source
        /// supplied.
        /// </summary>
        public string DeliveryEndDate { get; set; }
        public string DeliveryBeginDate { get; set; }
        public string DeliveryDate { get; set; }
        public string Brand { get; set; }
        public string Grade { get; set; }
        public string DeliveryPlace { get; set; }
        public string Warehouse { get; set; }
        public string Company { get; set; }
        /// <summary>
        /// Each fee and margin comes as a separate Fixing and Ratio value, and this class never
        /// combines them.
        /// </summary>
        public decimal OpenFeeFixing { get; set; }
        public decimal OpenFeeRatio { get; set; }
        public decimal IssuePrice { get; set; }
        public decimal CloseCurrFeeFixing { get; set; }
        public decimal CloseCurrFeeRatio { get; set; }
        public decimal CloseHisFeeFixing { get; set; }
        public decimal CloseHisFeeRatio { get; set; }
        public decimal LongMarginRatio { get; set; }
        public decimal LongMarginFixing { get; set; }
        public decimal ShortMarginRatio { get; set; }
        public decimal ShortMarginFixing { get; set; }
        public string MarketDate { get; set; }
        public string InvalidDate { get; set; }
        public decimal GradeName { get; set; }
        public decimal LongDeliveryFeeRatio { get; set; }
        public decimal LongDeliveryFeeFixing { get; set; }
        public decimal ShortDeliveryFeeRatio { get; set; }
        public decimal ShortDeliveryFeeFixing { get; set; }

    }
}
