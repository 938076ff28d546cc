/*
 * Plain data holders for notices, messages and news. List rows come back as NewsList and one full
 * notice as NewsInfo. Paging requests wrap a NewsListSnap in NewsListParam, and detail requests
 * wrap a NewsInfoSnap in NewsInfoParam. NewsRecordCntParam and MsgConfirmParam carry a session id
 * for counting messages and marking one as read. None of these types validate their values or
 * notify bindings of changes.
 */
using System;

namespace COM.Model
{
    /// <summary>
    /// One row of a notice list, without the content. GmtModify stays as text here as well, so no
    /// date parsing happens and its format is whatever the source supplied.
    /// </summary>
    public class NewsList
    {
        public long Id { get; set; }
        public string MarketId { get; set; }
        public string MarketName { get; set; }
        public string NoticeCode { get; set; }
        public string NoticeStatus { get; set; }
        public string NoticeTitle { get; set; }
        public string NoticeType { get; set; }
        public string GmtModify { get; set; }
        public string CreateOperator { get; set; }
    }
    /// <summary>
    /// The page request is nested under noticeInfoRequest and stays null until a NewsListSnap is
    /// assigned.
    /// </summary>
    public class NewsListParam
    {
        public NewsListSnap noticeInfoRequest { get; set; }
    }
    /// <summary>
    /// Both values are free strings that are not checked here. An empty or null noticeType is
    /// passed on unchanged.
    /// </summary>
    public class NewsRecordCntParam
    {

        /// <summary>
        /// 会话Id
        /// </summary>
        public string sessionId { get; set; }
        /// <summary>
        /// 消息类型
        /// </summary>
        public string noticeType { get; set; }
    }
    /// <summary>
    /// Page size and page number are kept as text, so callers format the numbers themselves: a size
    /// of 20 and page 1 become "20" and "1". Nothing here rejects empty or non-numeric text.
    /// </summary>
    public class NewsListSnap
    {

        /// <summary>
        /// 每页数量
        /// </summary>
        public string pageSize { get; set; }
        /// <summary>
        /// 页码
        /// </summary>
        public string pageNo { get; set; }
        /// <summary>
        /// 消息类型
        /// </summary>
        public string noticeType { get; set; }
    }

    /// <summary>
    /// 公告详细
    /// </summary>
    public class NewsInfo
    {
        /// <summary>
        /// Backing fields start at their language defaults: strings are null, _id is 0 and
        /// _gmtCreate is DateTime.MinValue until set.
        /// </summary>
        private string _createOperator;
        private System.DateTime _gmtCreate;
        private string _gmtModify;
        private long _id;
        private string _marketId;
        private string _noticeCode;
        private string _noticeContent;
        private string _noticeStatus;
        private string _noticeTitle;
        private string _noticeType;
        private string _userId;

        /// <summary>
        /// Each property only reads or writes its field. The class has no change notification, so a
        /// WPF binding does not see values set after it first reads them.
        /// </summary>
        public string CreateOperator
        {
            get
            {
                return _createOperator;
            }
            set
            {
                _createOperator = value;
            }
        }
        /// <summary>
        /// Only the creation time is a DateTime. GmtModify stays as a string, so the two cannot be
        /// compared without parsing.
        /// </summary>
        public System.DateTime GmtCreate
        {
            get
            {
                return _gmtCreate;
            }
            set
            {
                _gmtCreate = value;
            }
        }
        public string GmtModify
        {
            get
            {
                return _gmtModify;
            }
            set
            {
                _gmtModify = value;
            }
        }
        /// <summary>
        /// Id is a long, as in NewsList, while MsgConfirmParam.id is a string. Marking notice 42 as
        /// read therefore means passing "42".
        /// </summary>
        public long Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        public string MarketId
        {
            get
            {
                return _marketId;
            }
            set
            {
                _marketId = value;
            }
        }
        public string NoticeCode
        {
            get
            {
                return _noticeCode;
            }
            set
            {
                _noticeCode = value;
            }
        }
        /// <summary>
        /// This is the full text of the notice. NewsList has no such field, so a detail request is
        /// needed to get it.
        /// </summary>
        public string NoticeContent
        {
            get
            {
                return _noticeContent;
            }
            set
            {
                _noticeContent = value;
            }
        }
        public string NoticeStatus
        {
            get
            {
                return _noticeStatus;
            }
            set
            {
                _noticeStatus = value;
            }
        }
        public string NoticeTitle
        {
            get
            {
                return _noticeTitle;
            }
            set
            {
                _noticeTitle = value;
            }
        }
        public string NoticeType
        {
            get
            {
                return _noticeType;
            }
            set
            {
                _noticeType = value;
            }
        }
        public string UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                _userId = value;
            }
        }
    }

    /// <summary>
    /// 公告详细参数类
    /// </summary>
    public class NewsInfoParam
    {
        /// <summary>
        /// Holds the single detail request and stays null until a NewsInfoSnap is assigned.
        /// </summary>
        private NewsInfoSnap _noticeInfoRequest;

        /// <summary>
        /// noticeInfoRequest
        /// </summary>
        public NewsInfoSnap noticeInfoRequest
        {
            get
            {
                return _noticeInfoRequest;
            }
            set
            {
                _noticeInfoRequest = value;
            }
        }
    }

    /// <summary>
    /// 标记为已读消息类
    /// </summary>
    public class MsgConfirmParam
    {
        /// <summary>
        /// All three values are strings with no defaults, so any that is never set stays null.
        /// </summary>
        private string _sessionId;
        private string _id;
        private string _readStatus;

        /// <summary>
        /// 会话Id
        /// </summary>
        public string sessionId
        {
            get
            {
                return _sessionId;
            }
            set
            {
                _sessionId = value;
            }
        }

        /// <summary>
        /// 消息ID
        /// </summary>
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// 读取状态
        /// </summary>
        public string readStatus
        {
            // The read state is free text, and no allowed values are fixed here.
            get
            {
                return _readStatus;
            }
            set
            {
                _readStatus = value;
            }
        }
    }

    /// <summary>
    /// Carries only the notice code. NewsInfoParam wraps it the same way NewsListParam wraps the
    /// page request.
    /// </summary>
    public class NewsInfoSnap
    {
        private string _noticeCode;

        /// <summary>
        /// 消息代码
        /// </summary>
        public string noticeCode
        {
            get
            {
                return _noticeCode;
            }
            set
            {
                _noticeCode = value;
            }
        }
    }
}
