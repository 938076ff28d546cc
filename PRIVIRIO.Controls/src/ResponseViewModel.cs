/*
 * What the response pane lists, newest first: the quote connection's status lines and one line per
 * row of each pushed response table (its StreamID and RiskIndicate), each with its time and its
 * source (quote, exchange or risk control). Pushes arrive on other threads: the list is changed
 * under its own lock.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using HSUCF.WPF.Core;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 响应消息来源
    /// </summary>
    public enum ResponseMsgType
    {
        /// <summary>
        /// 行情
        /// </summary>
        HQ,
        /// <summary>
        /// 交易所
        /// </summary>
        ES,
        /// <summary>
        /// 风控
        /// </summary>
        RW
    }

    /// <summary>
    /// 一条响应消息
    /// </summary>
    public class ResponseItem
    {
        public DateTime Time { get; set; }
        public ResponseMsgType MsgType { get; set; }
        public string StreamID { get; set; }
        public string Message { get; set; }
        public bool IsOk { get; set; }
    }

    public class ResponseViewModel : ViewModelBase
    {
        public ObservableCollection<ResponseItem> Items { get; } = new ObservableCollection<ResponseItem>();

        /// <summary>
        /// H5 状态信息
        /// </summary>
        public void AddResponseHQInfo(string info, bool isOk)
        {
            lock (Items)
            {
                Items.Insert(0, new ResponseItem { Time = DateTime.Now, MsgType = ResponseMsgType.HQ, StreamID = string.Empty, Message = info, IsOk = isOk });
            }
        }

        /// <summary>
        /// 推送的响应表，每行一条
        /// </summary>
        public void Add(DataTable dt, ResponseMsgType type)
        {
            lock (Items)
            {
                foreach (DataRow row in dt.Rows)
                {
                    Items.Insert(0, new ResponseItem { Time = DateTime.Now, MsgType = type, StreamID = row["StreamID"].ToString(), Message = row["RiskIndicate"].ToString(), IsOk = true });
                }
            }
        }

        public void ClearAll()
        {
            lock (Items)
            {
                Items.Clear();
            }
        }
    }
}
