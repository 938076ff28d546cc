/*
 * Holds the values shown and edited on an order-entry panel: price, amount, lot count, display
 * index and text, amount and price differences, and a floating profit-or-loss string with its sign
 * flag. Every property reads and writes through the base class's GetValue/SetValue, keyed by the
 * property expression, and none has a backing field here. Nothing in this class computes one value
 * from another, so callers must keep related values in step.
 */
namespace COM.Model
{
    /// <summary>
    /// The class adds no validation, so any value, including negatives or null strings, is stored
    /// as given.
    /// </summary>
    public class EntrustInfo : HSUCF.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// 委托价格
        /// </summary>
        public decimal EntrustPx
        {
            // Price is a decimal, while the lot count below is a double. Conversions between them
            // happen outside this class.
            get { return this.GetValue(() => EntrustPx); }
            set { this.SetValue(() => EntrustPx, value); }
        }
        /// <summary>
        /// 委托数量
        /// </summary>
        public long EntrustAmount
        {
            get { return this.GetValue(() => EntrustAmount); }
            set { this.SetValue(() => EntrustAmount, value); }
        }
        /// <summary>
        /// 委托手数
        /// </summary>
        public double EntrustCount
        {
            // EntrustCount is a double, but EntrustAmount is a long and EntrustIndex is an int.
            // Each is stored on its own, and setting one never updates the others.
            get { return this.GetValue(() => EntrustCount); }
            set { this.SetValue(() => EntrustCount, value); }
        }
        /// <summary>
        /// 显示委托手数
        /// </summary>
        public int EntrustIndex
        {
            get { return this.GetValue(() => EntrustIndex); }
            set { this.SetValue(() => EntrustIndex, value); }
        }
        /// <summary>
        /// 显示委托手数
        /// </summary>
        public string EntrustStr
        {
            get { return this.GetValue(() => EntrustStr); }
            set { this.SetValue(() => EntrustStr, value); }
        }
        /// <summary>
        /// 数量差
        /// </summary>
        public int AmountDiff
        {
            // AmountDiff and PriceDiff are assigned by callers. They are not derived here from
            // EntrustAmount or EntrustPx.
            get { return this.GetValue(() => AmountDiff); }
            set { this.SetValue(() => AmountDiff, value); }
        }
        /// <summary>
        /// 价格差
        /// </summary>
        public decimal PriceDiff
        {
            get { return this.GetValue(() => PriceDiff); }
            set { this.SetValue(() => PriceDiff, value); }
        }
        /// <summary>
        /// 显示浮动盈亏
        /// </summary>
        public string HangStr
        {
            // HangStr and HangFlag are independent. Setting the text does not update the positive
            // flag, so callers must set both together.
            get { return this.GetValue(() => HangStr); }
            set { this.SetValue(() => HangStr, value); }
        }
        /// <summary>
        /// 浮动盈亏为正值
        /// </summary>
        public bool HangFlag
        {
            get { return this.GetValue(() => HangFlag); }
            set { this.SetValue(() => HangFlag, value); }
        }
    }
}
