/*
 * Holds one message or notice as a set of string properties, each kept in its own private field
 * and returned exactly as last set. Nothing here checks or converts a value, and unset fields stay
 * null. Sender, recipient, text, type, market and timestamp are all treated as free text.
 */
namespace COM.Model
{
    /// <summary>
    /// 消息实体
    /// </summary>
    public class MsgInfo
    {
        private string mSenderName;

        /// <summary>
        /// 发送者姓名
        /// </summary>
        public string SenderName
        {
            get { return mSenderName; }
            set { mSenderName = value; }
        }

        /// <summary>
        /// The account and the display name are set on their own, so nothing keeps Reciver and
        /// ReciverName in step.
        /// </summary>
        private string mReciver;

        /// <summary>
        /// 接受者账户
        /// </summary>
        public string Reciver
        {
            get { return mReciver; }
            set { mReciver = value; }
        }

        private string mReciverName;

        /// <summary>
        /// 接受者姓名
        /// </summary>
        public string ReciverName
        {
            get { return mReciverName; }
            set { mReciverName = value; }
        }

        /// <summary>
        /// The read status is free text, and no set of allowed values is enforced.
        /// </summary>
        private string mReadStatus;

        /// <summary>
        /// 消息阅读状态
        /// </summary>
        public string ReadStatus
        {
            get { return mReadStatus; }
            set { mReadStatus = value; }
        }

        private string mTitle;

        /// <summary>
        /// 消息标题
        /// </summary>
        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

        private string mMessage;

        /// <summary>
        /// 消息的具体内容
        /// </summary>
        public string Message
        {
            get { return mMessage; }
            set { mMessage = value; }
        }

        private string mClient;

        /// <summary>
        /// 客户端
        /// </summary>
        public string Client
        {
            get { return mClient; }
            set { mClient = value; }
        }

        /// <summary>
        /// The creation time is stored unparsed, so its format is whatever the caller supplies.
        /// </summary>
        private string mGmtCreate;

        /// <summary>
        /// 消息的创建时间
        /// </summary>
        public string GmtCreate
        {
            get { return mGmtCreate; }
            set { mGmtCreate = value; }
        }

        /// <summary>
        /// The type code is held as text, and nothing here limits it to the codes in the summary.
        /// </summary>
        private string mMsgType;

        /// <summary>
        /// 消息类型（全市场：0，单市场：1，个人：2）
        /// </summary>
        public string MsgType
        {
            get { return mMsgType; }
            set { mMsgType = value; }
        }

        /// <summary>
        /// ExchangeId is set on its own, and MsgType does not require a value for it.
        /// </summary>
        private string mExchangeId;

        /// <summary>
        /// 市场ID
        /// </summary>
        public string ExchangeId
        {
            get { return mExchangeId; }
            set { mExchangeId = value; }
        }



        /// <summary>
        /// The rich text or JSON is stored as one string and never decoded here.
        /// </summary>
        private string mContent;

        /// <summary>
        /// 公告内容（富文本+JSON）
        /// </summary>
        public string Content
        {
            get { return mContent; }
            set { mContent = value; }
        }

        /// <summary>
        /// The extra data is kept as a single opaque string.
        /// </summary>
        private string mMap;
        /// <summary>
        /// 附加内容（M）
        /// </summary>
        public string Map
        {
            get { return mMap; }
            set { mMap = value; }
        }
    }
}
