/*
 * Represents one order row in a selectable list: market, account, contract, direction, price,
 * quantities, frozen margin and fees, status, numbers and times. Only Index and IsChecked go
 * through the base class's GetValue/SetValue. All other fields are plain auto-properties, so
 * changing them raises no notification from this class. IsChecked also raises this class's own
 * PropertyChanged event, which lets subscribers to it track selection.
 */
using System;
using System.ComponentModel;

namespace COM.Model
{
    public class EntrustInfoModel : HSUCF.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// EntrustInfoModel
        /// </summary>
        public EntrustInfoModel()
        {

        }
        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {
            // Index is a display position stored through the base class, separate from the order
            // number EntrustNo.
            get { return this.GetValue(() => Index); }
            set { this.SetValue(() => Index, value); }
        }
        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketID { get; set; }
        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount { get; set; }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string ProdCode { get; set; }
        /// <summary>
        /// 委托方向
        /// </summary>
        public string EntrustDirection { get; set; }
        /// <summary>
        /// 合约名称
        /// </summary>
        public string ProdName { get; set; }        
        /// <summary>
        /// 委托方式
        /// </summary>
        public string EntrustWay { get; set; }
        /// <summary>
        /// 委托价格
        /// </summary>
        public decimal EntrustPrice { get; set; }
        /// <summary>
        /// 委托数量
        /// </summary>
        public decimal EntrustAmount { get; set; }
        /// <summary>
        /// 成交数量
        /// </summary>
        public decimal BusinessAmount { get; set; }
        /// <summary>
        /// 冻结保证金
        /// </summary>
        public decimal SurplusFrozenBail { get; set; }
        /// <summary>
        /// 冻结手续费
        /// </summary>
        public decimal SurplusFrozenCommission { get; set; }
        /// <summary>
        /// 撤单数量
        /// </summary>
        public decimal WithdrawAmount { get; set; }
        /// <summary>
        /// 委托状态
        /// </summary>
        public string EntrustStatus { get; set; }
        /// <summary>
        /// 委托编号
        /// </summary>
        public decimal EntrustNo { get; set; }
        /// <summary>
        /// 上一次委托编号
        /// </summary>
        public string EntrustPreNo { get; set; }
        /// <summary>
        /// 委托日期
        /// </summary>
        public string EntrustDate { get; set; }
        /// <summary>
        /// 委托时间
        /// </summary>
        public string EntrustTime { get; set; }
        /// <summary>
        /// 撤单时间 
        /// </summary>
        public string WithdrawTime { get; set; }
        public bool IsChecked
        {
            get { return this.GetValue(() => IsChecked); }
            set
            {
                // The base store is updated before this class's own event fires, so handlers that
                // read IsChecked see the new value.
                this.SetValue(() => IsChecked, value);
                // The event fires on every set, including one that leaves the value unchanged, and
                // is skipped only when nobody has subscribed.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }
        /// <summary>
        /// Only the IsChecked setter raises this event, so listeners on it never hear about the
        /// other properties.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
