/*
 * What the message centre shows: with a notice code, that notice from the trading server's notice
 * detail; without one, the first page of the user's messages. Load runs the T2 query and maps its
 * rows; a missing reply leaves the list empty.
 */
using System.Collections.Generic;
using System.Data;
using COM.Model;
using COM.T2;
using HSUCF.WPF.Core;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// Its properties are stored through ViewModelBase's GetValue and SetValue, keyed by the
    /// property expression.
    /// </summary>
    public class MsgCenterViewModel : ViewModelBase
    {
        /// <summary>
        /// 每页消息数
        /// </summary>
        public const int PageSize = 20;

        /// <summary>
        /// Both come from the constructor. noticeCode decides which query Load runs, and noticeType
        /// labels every row of a notice detail.
        /// </summary>
        private readonly string noticeType;
        private readonly string noticeCode;

        public MsgCenterViewModel(string noticeType, string noticeCode)
        {
            this.noticeType = noticeType;
            this.noticeCode = noticeCode;
        }

        /// <summary>
        /// 消息列表
        /// </summary>
        public List<MsgInfo> Messages
        {
            get { return GetValue(() => Messages); }
            private set { SetValue(() => Messages, value); }
        }

        /// <summary>
        /// 消息总数
        /// </summary>
        public int TotalAmount
        {
            get { return GetValue(() => TotalAmount); }
            private set { SetValue(() => TotalAmount, value); }
        }

        public MsgInfo SelectedMessage
        {
            get { return GetValue(() => SelectedMessage); }
            set { SetValue(() => SelectedMessage, value); }
        }

        /// <summary>
        /// 查询消息：有公告编码时查该公告明细，否则查用户消息第一页
        /// </summary>
        public void Load()
        {
            List<MsgInfo> messages = new List<MsgInfo>();
            if (!string.IsNullOrEmpty(noticeCode))
            {
                // Notice detail rows use lower-case column names. Each row becomes one message
                // tagged with the noticeType passed in, and the total is just the row count.
                DataTable dt = T2Operate.GetNoticeDetail(noticeCode);
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        messages.Add(new MsgInfo
                        {
                            Title = dr["title"].ToString(),
                            Content = dr["content"].ToString(),
                            SenderName = dr["sender"].ToString(),
                            GmtCreate = dr["gmtcreate"].ToString(),
                            MsgType = noticeType
                        });
                    }
                }
                TotalAmount = messages.Count;
            }
            else
            {
                int total = 0;
                // Asks for page 1, passing PageSize twice. total is filled through ref by the call
                // and shown as TotalAmount, so it can differ from the at most twenty rows listed.
                DataTable dt = T2Operate.GetNotice(PageSize, PageSize, 1, ref total);
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // User message rows use upper-case column names and take MsgType from each
                        // row. Every column named here must be in the reply, since the DataRow
                        // indexer throws on an unknown name. A DBNull cell becomes an empty string
                        // through ToString.
                        messages.Add(new MsgInfo
                        {
                            SenderName = dr["SENDERNAME"].ToString(),
                            Title = dr["TITLE"].ToString(),
                            Message = dr["MESSAGE"].ToString(),
                            GmtCreate = dr["GMTCREATE"].ToString(),
                            MsgType = dr["MSGTYPE"].ToString(),
                            Content = dr["CONTENT"].ToString()
                        });
                    }
                }
                // With a null table the list stays empty, and TotalAmount shows whatever the call
                // left in total, which is 0 if the call did not set it.
                TotalAmount = total;
            }
            // Messages is replaced as a whole new list rather than filled in place. The first
            // message is selected; an empty result selects nothing.
            Messages = messages;
            SelectedMessage = messages.Count > 0 ? messages[0] : null;
        }
    }
}
