/*
 * Holds one trade tick. Amount and price are decimals, the side is held as both a number and
 * display text, the time is a long, and there is a price-change flag, all going through GetValue
 * and SetValue. The exchange, the line flag and the date sit in plain fields that bypass SetValue.
 * Nothing here converts between the numeric and text forms.
 */
using HSUCF.WPF.Core;
using System;

namespace COM.Model
{
    /// <summary>
    /// 成交信息实体
    /// </summary>
    public class TransactionInfo : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// 交易所
        /// </summary>
        private string _strFiled;

        public string strFiled
        {
            // The exchange is kept in a plain field, and bindings must use the lowercase name
            // strFiled.
            get { return _strFiled; }
            set { _strFiled = value; }
        }
        /// <summary>
        /// 成交数量
        /// </summary>
        public decimal BusinessAmount
        {
            get { return GetValue(() => BusinessAmount); }
            set { SetValue(() => BusinessAmount, value); }
        }
        /// <summary>
        /// 买卖方向
        /// </summary>
        public Int32 BusinessDirection
        {
            // BusinessDictStr is not derived from this number, so a caller changing the direction
            // must set the text too.
            get { return GetValue(() => BusinessDirection); }
            set { SetValue(() => BusinessDirection, value); }
        }
        /// <summary>
        /// 买卖方向值
        /// </summary>
        public string BusinessDictStr
        {
            get { return GetValue(() => BusinessDictStr); }
            set { SetValue(() => BusinessDictStr, value); }
        }
        /// <summary>
        /// 成交时间
        /// </summary>
        public long BusinessTime
        {
            // BusinessTime is a long while TrendDate is a string, and nothing here combines or
            // checks them.
            get { return GetValue(() => BusinessTime); }
            set { SetValue(() => BusinessTime, value); }
        }
        /// <summary>
        /// 成交价格
        /// </summary>
        public decimal HqPrice
        {
            get { return GetValue(() => HqPrice); }
            set { SetValue(() => HqPrice, value); }
        }
        /// <summary>
        /// 涨跌标志
        /// </summary>
        public Int32 PriceChgFlag
        {
            get { return GetValue(() => PriceChgFlag); }
            set { SetValue(() => PriceChgFlag, value); }
        }
        /// <summary>
        /// 是否是线（多个哪个成交时显示线）
        /// </summary>
        private bool _LineFlag;

        public bool LineFlag
        {
            // Setting LineFlag does not pass through SetValue.
            get { return _LineFlag; }
            set { _LineFlag = value; }
        }
        /// <summary>
        /// 成交日期
        /// </summary>
        private string _TrendDate;
        /// <summary>
        /// 成交日期
        /// </summary>
        public string TrendDate
        {
            get { return _TrendDate; }
            set { _TrendDate = value; }
        }


        #endregion
    }
}
