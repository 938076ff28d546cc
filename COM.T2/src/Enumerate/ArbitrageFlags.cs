/*
 * Order codes of the arbitrage order window: open ("0") or close ("1") for EntrustTS, add (buy
 * "0") or subtract (sell "1") for EntrustBS, and the close-order code of a delivery order; the
 * lock query grid's layout name.
 */
namespace COM.T2.Enumerate
{
    public static class ProdMortiseFlag
    {
        /// <summary>
        /// 开仓
        /// </summary>
        public const string ManualMortise = "0";
        /// <summary>
        /// 平仓
        /// </summary>
        public const string T0 = "1";
    }

    public static class ProdAddSubtractFlag
    {
        public const string Add = "0";
        public const string Subtract = "1";
    }

    public static class CloseOrderFlag
    {
        /// <summary>
        /// 交割
        /// </summary>
        public const string CloseProd = "2";
    }
}

namespace COM.T2
{
    /// <summary>
    /// 表格设置名
    /// </summary>
    public static class T2ID
    {
        /// <summary>
        /// 锁仓查询表格
        /// </summary>
        public const string T22316 = "T22316";
    }
}
