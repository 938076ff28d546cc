/*
 * Holds one unsigned or unaccepted investment agreement: market, trade account and agreement
 * number as public properties with get methods, plus a sign-or-send time and a version code kept
 * in private fields that are written only through set methods.
 */
namespace Trading
{
    /// <summary>
    /// 未签署或未接受的投资协议
    /// </summary>
    public class AgreementItem
    {
        private string signOrSendTime;
        private string agreeVerCode;

        /// <summary>
        /// 市场编号
        /// </summary>
        public string MarketID { get; set; }

        /// <summary>
        /// 证券账户
        /// </summary>
        public string TradeAccount { get; set; }

        /// <summary>
        /// 协议编号
        /// </summary>
        public string AgreeNo { get; set; }

        /// <summary>
        /// Returns the AgreeNo property, so both ways of reading give one value.
        /// </summary>
        public string getAgreeNo()
        {
            return AgreeNo;
        }

        public string getMarketID()
        {
            return MarketID;
        }

        /// <summary>
        /// 签署或发送时间
        /// </summary>
        public void setSignOrSendTime(string value)
        {
            signOrSendTime = value;
        }

        /// <summary>
        /// 协议版本号
        /// </summary>
        public void setAgreeVerCode(string value)
        {
            agreeVerCode = value;
        }
    }
}
