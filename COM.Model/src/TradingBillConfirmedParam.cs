/*
 * Carries the session id and trade account as request parameters for confirming a bill, a subset
 * of the fields in TradingBillListParam.
 */
namespace COM.Model
{
    public class TradingBillConfirmedParam
    {
        private string _SessionId;

        public string sessionId
        {
            get { return _SessionId; }
            set { _SessionId = value; }
        }
        private string _Trade_Account;

        public string trade_account
        {
            get { return _Trade_Account; }
            set { _Trade_Account = value; }
        } 
    }
}
