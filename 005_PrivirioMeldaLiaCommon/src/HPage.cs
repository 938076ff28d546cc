/*
 * Defines one enum whose members identify the order page being shown, with no other logic.
 */
namespace Privirio.MeldaLia.Common
{
    /// <summary>
    /// No values are given, so members number from 0 in order, from NormalEntrust 0 to PreEntrust
    /// 5, and reordering them changes any cast or stored number.
    /// </summary>
    public enum HPage
    {
        /// <summary>
        /// 普通订单委托
        /// </summary>
        NormalEntrust,
        /// <summary>
        /// K3
        /// </summary>
        K3Entrust,
        /// <summary>
        /// 仲裁订单
        /// </summary>
        ArbitrEntrust,
        /// <summary>
        /// 市场行情买单
        /// </summary>
        MarkerBuy,
        /// <summary>
        /// 市场行情卖单
        /// </summary>
        MarkerSell,
        /// <summary>
        /// 预约交易单
        /// </summary>
        PreEntrust
    }
}
