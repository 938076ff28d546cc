/*
 * Describes one settlement bill for a trading account. It holds the market, user, internal user
 * and account numbers, the settlement report as HTML text, the trade date, the operator, the
 * creation and modification times, and a flag that marks temporary bills. Every field is a string
 * over a private field, with no parsing or checks, so dates and the flag keep whatever text they
 * are given.
 */
namespace COM.Model
{
    public class TradingBillEntity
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
        private string _UserId;
        /// <summary>
        /// 用户编号(自然人资金账号)
        /// </summary>
        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
        private string _TradeUserId;
        /// <summary>
        /// 内部用户号
        /// </summary>
        public string TradeUserId
        {
            get { return _TradeUserId; }
            set { _TradeUserId = value; }
        }
        private string _TradeUserAccount;
        /// <summary>
        /// 交易账户
        /// </summary>
        public string TradeUserAccount
        {
            get { return _TradeUserAccount; }
            set { _TradeUserAccount = value; }
        }
        /// <summary>
        /// Holds the report markup as one string; nothing here escapes or parses it.
        /// </summary>
        private string _ContentHtml;
        /// <summary>
        /// 结算报告内容
        /// </summary>
        public string ContentHtml
        {
            get { return _ContentHtml; }
            set { _ContentHtml = value; }
        }
        /// <summary>
        /// The date is kept as text, so its format is whatever the source supplies, and comparing
        /// two dates compares strings.
        /// </summary>
        private string _TradeDate;
        /// <summary>
        /// 交易日期
        /// </summary>
        public string TradeDate
        {
            get { return _TradeDate; }
            set { _TradeDate = value; }
        }
        private string _SettlementAccount;
        /// <summary>
        /// 资金账户
        /// </summary>
        public string SettlementAccount
        {
            get { return _SettlementAccount; }
            set { _SettlementAccount = value; }
        }
        private string _Operator;
        /// <summary>
        /// 操作员Id
        /// </summary>
        public string Operator
        {
            get { return _Operator; }
            set { _Operator = value; }
        }
        private string _GmtModefy;
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public string GmtModefy
        {
            get { return _GmtModefy; }
            set { _GmtModefy = value; }
        }
        private string _GmtCreate;
        /// <summary>
        /// 添加时间
        /// </summary>
        public string GmtCreate
        {
            get { return _GmtCreate; }
            set { _GmtCreate = value; }
        }
        /// <summary>
        /// "0" marks a regular bill and "1" a temporary one; because this is a string, any other
        /// text is accepted as well.
        /// </summary>
        private string _HtmlFlag;
        /// <summary>
        /// 临时账单标识 0:非临时账单 1:临时账单
        /// </summary>
        public string HtmlFlag
        {
            get { return _HtmlFlag; }
            set { _HtmlFlag = value; }
        } 
    }
}
