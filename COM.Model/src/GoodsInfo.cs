/*
 * Describes one tradable contract: code, name, unit, type, delivery and trade mode, price step,
 * trading unit, minimum delivery amount, up and down price limits, and market id, with Index as
 * its sequence number. GlobalData.goodInfoList holds these for the funds account.
 */
using System;
using HSUCF.WPF.Core;

namespace COM.Model
{
    /// <summary>
    /// 合约信息
    /// </summary>
    public class GoodsInfo : ViewModelBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {

            // Only Index goes through the ViewModelBase GetValue/SetValue pair, keyed by a lambda
            // that names this property; all other properties are plain auto-properties, so setting
            // them runs no base-class code.
            get { return GetValue(() => Index); }
            set { SetValue(() => Index, value); }
        }

        /// <summary>
        /// 合约代码
        /// </summary>
        public String GoodsCode { get; set; }

        /// <summary>
        /// 合约名称
        /// </summary>
        public String GoodsName { get; set; }

        /// <summary>
        /// 合约计量单位
        /// </summary>
        public String GoodsUnit { get; set; }

        /// <summary>
        /// 合约类型：1货物    2权利    3标准仓单
        /// </summary>
        public String GoodsType { get; set; }

        /// <summary>
        /// 交收模式：0分期付款 1一次付清  (处理规则：如果是期货和朋交易这里传0或是1都可以，如果携带的是现货-》期货加一个判断，因为期货需要根据这个判断才可以进行下一步处理)
        /// </summary>
        public decimal DeliveryMode { get; set; }

        /// <summary>
        /// 交易模式，双向，仅卖，仅买
        /// </summary>
        public decimal TradeMode { get; set; }

        /// <summary>
        /// 最小价差
        /// </summary>
        public decimal MinimumSpread { get; set; }

        /// <summary>
        /// 交易单位
        /// </summary>
        public decimal ExchangeUnit { get; set; }

        /// <summary>
        /// 最低交收数量
        /// </summary>
        public decimal MinDeliveryAmount { get; set; }

        /// <summary>
        /// 涨幅
        /// </summary>
        public decimal UpPrice { get; set; }

        /// <summary>
        /// 跌幅
        /// </summary>
        public decimal DownPrice { get; set; }

        /// <summary>
        /// 市场编号
        /// </summary>
        public String MarketId { get; set; }


    }
}
