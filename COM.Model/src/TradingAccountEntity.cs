/*
 * Describes one trading account: its market code, user number, trading account, full name,
 * property, settlement account and default flag. All of these are strings behind plain getters and
 * setters with no checks. The market, user and settlement fields have the same names as those in
 * TradingBillEntity.
 */
namespace COM.Model
{
    public class TradingAccountEntity
    {
        private string _MarketId;
        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketId
        {
            get { return _MarketId; }
            set { _MarketId = value; }
        }
        /// <summary>
        /// Stored as text, so any leading zeros in an account number are kept.
        /// </summary>
        private string _UserId;
        /// <summary>
        /// 用户编号(自然人资金账号)
        /// </summary>
        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
        private string _TradeAccount;
        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount
        {
            get { return _TradeAccount; }
            set { _TradeAccount = value; }
        }
        private string _AccountName;
        /// <summary>
        /// 账户全称
        /// </summary>
        public string AccountName
        {
            get { return _AccountName; }
            set { _AccountName = value; }
        }
        private string _AccountProperty;
        /// <summary>
        /// 账户属性
        /// </summary>
        public string AccountProperty
        {
            get { return _AccountProperty; }
            set { _AccountProperty = value; }
        }
        private string _SettlementAccount;
        /// <summary>
        /// 资金账号
        /// </summary>
        public string SettlementAccount
        {
            get { return _SettlementAccount; }
            set { _SettlementAccount = value; }
        }
        /// <summary>
        /// Kept as a string and never turned into a boolean here, so callers must compare the raw
        /// text.
        /// </summary>
        private string _DefaultAccountFlagT;
        /// <summary>
        /// 默认账户标志T
        /// </summary>
        public string DefaultAccountFlagT
        {
            get { return _DefaultAccountFlagT; }
            set { _DefaultAccountFlagT = value; }
        } 
    }
}
