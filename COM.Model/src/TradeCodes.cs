/*
 * Order field codes as strings: direction texts of a hold row, buy/sell, open/offset, which
 * position an offset closes, and the price property of an order.
 */
namespace COM.Model
{
    /// <summary>
    /// 持仓方向(买持仓"3"，卖持仓"4")
    /// </summary>
    public class TradeDirection
    {
        public const string cBuyText = "3";
        public const string cSellText = "4";
    }

    /// <summary>
    /// 买卖方向
    /// </summary>
    public class BuySell
    {
        public const string cBuy = "0";
        public const string cSell = "1";
    }

    /// <summary>
    /// 开平标志
    /// </summary>
    public class TransType
    {
        public const string cOffset = "1";
    }

    /// <summary>
    /// 平仓方式(不指定平今平老)
    /// </summary>
    public class WhereClose
    {
        public const string cCloseNO = "3";
    }

    /// <summary>
    /// 委托属性
    /// </summary>
    public class ApplyPricetype
    {
        public const string cOption_Limit = "1";
    }
}
