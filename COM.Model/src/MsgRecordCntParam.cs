/*
 * Carries the session id and recipient account for a message count request, and both stay null
 * until set.
 */
namespace COM.Model
{
    public class MsgRecordCntParam
    {
        private string msessionId;

        public string sessionId
        {
            get { return msessionId; }
            set { msessionId = value; }
        }

        private string mreciver;

        public string reciver
        {
            get { return mreciver; }
            set { mreciver = value; }
        }
    }
}
