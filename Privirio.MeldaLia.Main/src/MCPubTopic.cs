/*
 * Topics of the trading server's published messages that the trade host page subscribes to.
 */
namespace Privirio.MeldaLia.Main
{
    public static class MCPubTopic
    {
        /// <summary>
        /// 委托、成交、撤单回报
        /// </summary>
        public const string TRADE_INFO_PUBLISH_TANSACTOR = "TRADE_INFO_PUBLISH_TANSACTOR";
    }
}
