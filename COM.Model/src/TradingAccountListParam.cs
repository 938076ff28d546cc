/*
 * Carries a session id and a trade user id as request parameters, with lowercase property names
 * over Pascal-case fields.
 */
namespace COM.Model
{
    public class TradingAccountListParam
    {
        private string _SessionId;

        public string sessionId
        {
            get { return _SessionId; }
            set { _SessionId = value; }
        }
        private string _Trade_User_Id;

        public string trade_user_id
        {
            get { return _Trade_User_Id; }
            set { _Trade_User_Id = value; }
        } 
    }
}
