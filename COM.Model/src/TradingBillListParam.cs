/*
 * Carries request parameters for listing bills: session id, market id, user id, trade user id and
 * trade account. The properties use lowercase snake-case names over Pascal-case fields, and all
 * are strings that are null until set.
 */
namespace COM.Model
{
    public class TradingBillListParam
    {
        private string _SessionId;

        public string sessionId
        {
            get { return _SessionId; }
            set { _SessionId = value; }
        }
        private string _Market_Id;

        public string market_id
        {
            get { return _Market_Id; }
            set { _Market_Id = value; }
        }
        private string _User_Id;

        public string user_id
        {
            get { return _User_Id; }
            set { _User_Id = value; }
        }
        private string _Trade_User_Id;

        public string trade_user_id
        {
            get { return _Trade_User_Id; }
            set { _Trade_User_Id = value; }
        }
        /// <summary>
        /// Has the same property name as in TradingBillConfirmedParam.
        /// </summary>
        private string _Trade_Account;

        public string trade_account
        {
            get { return _Trade_Account; }
            set { _Trade_Account = value; }
        } 
    }
}
