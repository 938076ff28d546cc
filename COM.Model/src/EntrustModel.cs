/*
 * Represents one order entry as a bindable object. Every property is read and written through the
 * GetValue and SetValue helpers of ViewModelBase, with no backing fields; these include the
 * selection checkbox, the accounts, the instrument, quantity, price and side, the delivery
 * details, and the time, way, status and type. Quantity, price and balance are decimal values.
 * Side, category, status, dates and times are strings kept exactly as supplied, with no parsing or
 * validation here. No property reads or sets another, so values can be assigned in any order.
 */
using HSUCF.WPF.Core;
using System;

namespace COM.Model
{
    /// <summary>
    /// ViewModelBase supplies GetValue and SetValue. This class declares no fields of its own.
    /// </summary>
    public class EntrustModel : ViewModelBase
    {
        public Boolean IsChecked
        {
            // The explicit type argument matches the property type. The other getters let the
            // compiler infer it from the lambda.
            get { return GetValue<Boolean>(() => IsChecked); }
            // The getter and setter must name the same property in their lambdas, because the
            // lambda is the only argument that tells the base class which value is meant.
            set { SetValue(() => IsChecked, value); }
        } 
        public string EntrustNo
        {
            get { return GetValue(() => EntrustNo); }
            set { SetValue(() => EntrustNo, value); }
        }
        public string PreEntrustNO
        {
            // PreEntrustNO is kept apart from EntrustNo. Nothing here derives one from the other.
            get { return GetValue(() => PreEntrustNO); }
            set { SetValue(() => PreEntrustNO, value); }
        }
        public string UserAccount
        {
            get { return GetValue(() => UserAccount); }
            set { SetValue(() => UserAccount, value); }
        } 
        /// <summary>
        /// 用户子账户
        /// </summary>
        public string UserChildAccount
        {
            get { return GetValue(() => UserChildAccount); }
            set { SetValue(() => UserChildAccount, value); }
        }
        /// <summary>
        /// 用户交易品种账user code
        /// </summary>
        public string UserTradeAccount
        {
            get { return GetValue(() => UserTradeAccount); }
            set { SetValue(() => UserTradeAccount, value); }
        } 
        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount
        {
            get { return GetValue(() => TradeAccount); }
            set { SetValue(() => TradeAccount, value); }
        } 
        /// <summary>
        /// 品种代码
        /// </summary>
        public string StockCode
        {
            get { return GetValue(() => StockCode); }
            set { SetValue(() => StockCode, value); }
        } 
        /// <summary>
        /// 远期品种代码
        /// </summary>
        public string StockCodeFar
        {
            get { return GetValue(() => StockCodeFar); }
            // StockCodeFar is stored separately from StockCode, and nothing here copies or
            // compares the two codes.
            set { SetValue(() => StockCodeFar, value); }
        }
        /// <summary>
        /// 品种名称
        /// </summary>
        public string StockName
        {
            get { return GetValue(() => StockName); }
            set { SetValue(() => StockName, value); }
        } 
        /// <summary>
        /// 委托数量
        /// </summary>
        public decimal EntrustAmount
        {
            get { return GetValue(() => EntrustAmount); }
            // Any decimal is accepted, including zero or negative amounts.
            set { SetValue(() => EntrustAmount, value); }
        }
        /// <summary>
        /// 委托价格
        /// </summary>
        public decimal EntrustPrice
        {
            get { return GetValue(() => EntrustPrice); }
            set { SetValue(() => EntrustPrice, value); }
        }
        /// <summary>
        /// 买卖方向
        /// </summary>
        public string EntrustBS
        {
            get { return GetValue(() => EntrustBS); }
            // The side is free text. No set of allowed values is enforced here.
            set { SetValue(() => EntrustBS, value); }
        }
        /// <summary>
        /// TransferType
        /// </summary>
        public string TransferType
        {
            get { return GetValue(() => TransferType); }
            set { SetValue(() => TransferType, value); }
        } 
        /// <summary>
        /// 委托类别
        /// </summary>
        public string EntrustTS
        {
            get { return GetValue(() => EntrustTS); }
            set { SetValue(() => EntrustTS, value); }
        } 
        /// <summary>
        /// 委托余额
        /// </summary>
        public decimal EntrustBalance
        {
            get { return GetValue(() => EntrustBalance); }
            // The balance is stored as given, not computed. For example, an amount of 10 at a
            // price of 3.5 does not make it 35 unless the caller sets 35.
            set { SetValue(() => EntrustBalance, value); }
        }
        /// <summary>
        /// 交割品牌
        /// </summary>
        public string Brand
        {
            get { return GetValue(() => Brand); }
            set { SetValue(() => Brand, value); }
        }
        /// <summary>
        /// 交割级别
        /// </summary>
        public string Level
        {
            get { return GetValue(() => Level); }
            set { SetValue(() => Level, value); }
        }
        /// <summary>
        /// 交收地点
        /// </summary>
        public string DliveryPlace
        {
            get { return GetValue(() => DliveryPlace); }
            // Bindings must use this property name exactly as spelled here.
            set { SetValue(() => DliveryPlace, value); }
        }
        /// <summary>
        /// 交割仓库
        /// </summary>
        public string Warehouse
        {
            get { return GetValue(() => Warehouse); }
            set { SetValue(() => Warehouse, value); }
        }
        /// <summary>
        /// 交割商
        /// </summary>
        public string Company
        {
            get { return GetValue(() => Company); }
            set { SetValue(() => Company, value); }
        }
        /// <summary>
        /// 交收日期
        /// </summary>
        public string DeliveryDate
        {
            get { return GetValue(() => DeliveryDate); }
            // The delivery date is kept as a string and is never parsed, so its format is whatever
            // the caller supplies.
            set { SetValue(() => DeliveryDate, value); }
        }
        /// <summary>
        /// 平仓委托
        /// </summary>
        public string CloseOrder
        {
            get { return GetValue(() => CloseOrder); }
            set { SetValue(() => CloseOrder, value); }
        }
        /// <summary>
        /// 平仓委托描述
        /// </summary>
        public string CloseOrderDes
        {
            get { return GetValue(() => CloseOrderDes); }
            // The description is not derived from CloseOrder. A caller changing one must set the
            // other as well.
            set { SetValue(() => CloseOrderDes, value); }
        }
        /// <summary>
        /// 委托时间
        /// </summary>
        public string EntrustTime
        {
            get { return GetValue(() => EntrustTime); }
            set { SetValue(() => EntrustTime, value); }
        }
        /// <summary>
        /// 委托方式
        /// </summary>
        public string EntrustWay
        {
            get { return GetValue(() => EntrustWay); }
            set { SetValue(() => EntrustWay, value); }
        }
        /// <summary>
        /// 委托状态
        /// </summary>
        public string EntrustPro
        {
            get { return GetValue(() => EntrustPro); }
            // The status string is updated on its own and leaves the other fields unchanged.
            set { SetValue(() => EntrustPro, value); }
        }
        /// <summary>
        /// 委托类型
        /// </summary>
        public string EntrustStyle
        {
            get { return GetValue(() => EntrustStyle); }
            set { SetValue(() => EntrustStyle, value); }
        }
    }

}
