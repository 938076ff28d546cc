/*
 * Turns a DataTable of notice rows into NewsList entries, one per row in row order. Each field is
 * copied only when the table has a column of that name, and a default is used otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace COM.Model
{
    /// <summary>
    /// DataTable 转成List 
    /// </summary>
    public class ConvertResult
    {
        /// <summary>
        /// 通知公告转化为List
        /// </summary>
        public static List<NewsList> ToNoticeInfoList(System.Data.DataTable dt)
        {
            List<NewsList> list = new List<NewsList>();

            // A null or empty table gives an empty list, never null.
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    NewsList info = new NewsList();

                    // With no id column the id becomes -1. A DBNull in an id column that exists
                    // makes Convert.ToInt64 throw.
                    info.Id = dt.Columns.Contains("id") ? Convert.ToInt64(dr["id"]) : -1;
                    // Text fields use ToString, so a DBNull cell gives an empty string, the same
                    // result as a missing column.
                    info.MarketId = dt.Columns.Contains("marketId") ? dr["marketId"].ToString() : string.Empty;
                    info.MarketName = dt.Columns.Contains("marketName") ? dr["marketName"].ToString() : string.Empty;
                    info.NoticeCode = dt.Columns.Contains("noticeCode") ? dr["noticeCode"].ToString() : string.Empty;
                    info.NoticeStatus = dt.Columns.Contains("noticeStatus") ? dr["noticeStatus"].ToString() : string.Empty;
                    info.NoticeTitle = dt.Columns.Contains("noticeTitle") ? dr["noticeTitle"].ToString() : string.Empty;
                    info.NoticeType = dt.Columns.Contains("noticeType") ? dr["noticeType"].ToString() : string.Empty;
                    info.GmtModify = dt.Columns.Contains("gmtModify") ? dr["gmtModify"].ToString() : string.Empty;

                    list.Add(info);
                }
            }

            return list;
        }
    }
}
