/*
 * The side of a quick order, and the help windows of the order bars: each shows the help
 * document in the PgHelp viewer.
 */
namespace Privirio.MeldaLia.EntrustTrade.Trade
{
    /// <summary>
    /// 快捷委托的买卖方向
    /// </summary>
    public enum EntrustType
    {
        Buy,
        Sell
    }

    /// <summary>
    /// 横盘交易帮助
    /// </summary>
    public class tradeHelp : PgHelp
    {
    }

    /// <summary>
    /// F3 快捷下单帮助
    /// </summary>
    public class K3Help : PgHelp
    {
    }
}
