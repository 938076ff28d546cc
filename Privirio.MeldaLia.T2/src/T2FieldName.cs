/*
 * Two plain classes of string constants: thirteen field and column names whose text matches each
 * constant's name, and one log text.
 */
namespace Privirio.MeldaLia.T2
{
    /// <summary>
    /// T2应答字段名（合约信息）及汇总表格的列名
    /// </summary>
    public class T2FieldName
    {
        /// <summary>
        /// Each value is the exact column name text, so any spelling change alters which column is
        /// read.
        /// </summary>
        public const string StockCode = "StockCode";
        public const string StockName = "StockName";
        public const string GoodType = "GoodType";
        public const string MarketId = "MarketId";
        public const string MinLimitAmount = "MinLimitAmount";
        public const string PriceStep = "PriceStep";
        public const string ExchangeUnit = "ExchangeUnit";
        public const string UpLimitPrice = "UpLimitPrice";
        public const string DownLimitPrice = "DownLimitPrice";
        /// <summary>
        /// The four amount names form plain and Trans-prefixed buy and sell pairs, and each is a
        /// distinct column.
        /// </summary>
        public const string BuyAmount = "BuyAmount";
        public const string SellAmount = "SellAmount";
        public const string TransBuyAmount = "TransBuyAmount";
        public const string TransSellAmount = "TransSellAmount";
    }

    /// <summary>
    /// T2业务的日志说明
    /// </summary>
    public class T2OpType
    {
        /// <summary>
        /// 转让汇总查询
        /// </summary>
        public const string TransSummaryQueryText = "转让汇总查询";
    }
}
