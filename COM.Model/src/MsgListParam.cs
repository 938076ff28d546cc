/*
 * Carries the session, recipient account and paging values for a message list request, and leaves
 * unset fields null.
 */
namespace COM.Model
{
    public class MsgListParam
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

        /// <summary>
        /// Page size and current page are strings, so nothing here checks that they are numeric or
        /// positive.
        /// </summary>
        private string mpageSize;

        public string pageSize
        {
            get { return mpageSize; }
            set { mpageSize = value; }
        }

        private string mcurrentPage;

        public string currentPage
        {
            get { return mcurrentPage; }
            set { mcurrentPage = value; }
        }
    }
}
