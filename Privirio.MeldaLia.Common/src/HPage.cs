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
        PreEntrust,
        /// <summary>
        /// 买入委托
        /// </summary>
        Buy,
        /// <summary>
        /// 委托查询
        /// </summary>
        EntrustQuery,
        /// <summary>
        /// 自主下单
        /// </summary>
        OwnOrderTrader,
        /// <summary>
        /// 横向套利委托
        /// </summary>
        HArbitage,
        /// <summary>
        /// 横向委托
        /// </summary>
        HTrade,
        /// <summary>
        /// 横向委托（展开）
        /// </summary>
        HTradeExpend,
        /// <summary>
        /// 普通
        /// </summary>
        Normal,
        /// <summary>
        /// 按品种
        /// </summary>
        Variety,
        /// <summary>
        /// 按品种排序
        /// </summary>
        VarietySort,
        /// <summary>
        /// 快捷委托
        /// </summary>
        QuickEntrust,
        /// <summary>
        /// 价差（跨期）委托
        /// </summary>
        Rejected,
        /// <summary>
        /// 仲裁订单（ArbitrEntrust 的另一写法）
        /// </summary>
        ArbitEntrust = ArbitrEntrust
    }
}
