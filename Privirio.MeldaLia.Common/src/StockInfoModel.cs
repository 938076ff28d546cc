/*
 * Cached product details for one tradable item: market, goods type, code and name, order size,
 * price step, delivery unit and the upper and lower price limits. LocalData keeps a list of these
 * in LstStockInfo, and GetCurStockInfo finds one by StockCode. All values live in the
 * ViewModelBase base class, reached through GetValue and SetValue with a lambda that names each
 * property.
 */
using System.Runtime.CompilerServices;
using HSUCF.WPF.Core;

namespace Privirio.MeldaLia.Common
{
    public class StockInfoModel : ViewModelBase
    {
        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => MarketId); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => MarketId, value); }
        }
        /// <summary>
        /// 市场名称
        /// </summary>
        public string MarketName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => MarketName); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => MarketName, value); }
        }
        /// <summary>
        /// 货物类型
        /// </summary>
        public string GoodType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => GoodType); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => GoodType, value); }
        }
        /// <summary>
        /// 股票代码
        /// </summary>
        public string StockCode
        {
            // LocalData.GetCurStockInfo compares this key with ==, so codes must match exactly,
            // case included; nothing here stops two items from sharing one code, and in that case
            // the first in the list is returned.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => StockCode); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => StockCode, value); }
        }
        /// <summary>
        /// 股票名称
        /// </summary>
        public string StockName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => StockName); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => StockName, value); }
        }
        /// <summary>
        /// 单笔下单量
        /// </summary>
        public decimal MinLimitAmount
        {
            // Plain decimal with no range check; zero or negative values are stored as given.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => MinLimitAmount); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => MinLimitAmount, value); }
        }
        /// <summary>
        /// 变动价位
        /// </summary>
        public decimal PriceStep
        {
            // ComHelper.setNumberFormat turns a step like this into a display pattern: 0.05 gives
            // ###0.00, 0.5 gives ###0.0 and 5 gives ###.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => PriceStep); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => PriceStep, value); }
        }
        /// <summary>
        /// 交割单位
        /// </summary>
        public decimal ExchangeUnit
        {
            // Stored as given; no unit conversion happens in this class.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => ExchangeUnit); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => ExchangeUnit, value); }
        }
        /// <summary>
        /// 价格限制上限
        /// </summary>
        public decimal UpLimitPrice
        {
            // No check here keeps UpLimitPrice at or above DownLimitPrice; both are stored as set.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => UpLimitPrice); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => UpLimitPrice, value); }
        }
        /// <summary>
        /// 价格限制下限
        /// </summary>
        public decimal DownLimitPrice
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => DownLimitPrice); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => DownLimitPrice, value); }
        }

    }
}
