/*
 * Carries a numeric message id with a session id for a message query; id defaults to 0 and
 * sessionId to null.
 */
namespace COM.Model
{
    /// <summary>
    /// 消息查询parm
    /// </summary>
    public class MsgInfoParam
    {
        private long mid;

        public long id
        {
            get { return mid; }
            set { mid = value; }
        }

        private string msessionId;

        public string sessionId
        {
            get { return msessionId; }
            set { msessionId = value; }
        }
    }
}
