/*
 * Holds one trading account record: its status, the root user, the second-level user and the
 * account string. Only Account affects how the record is displayed.
 */
using System;

namespace COM.Model
{
    public class TradeAccountModel
    {
        /// <summary>
        /// 状态
        /// </summary>
        public String Status { get; set; }
        /// <summary>
        /// 主用户账户
        /// </summary>
        public String RootUserID { get; set; }
        /// <summary>
        /// 二级账户
        /// </summary>
        public String UserID { get; set; }
        /// <summary>
        /// 用户账户
        /// </summary>
        public String Account { get; set; }
        /// <summary>
        /// Controls without a template that show this object display only the account text, and a
        /// null Account makes that text null.
        /// </summary>
        public override string ToString()
        {
            return Account;
        }
    }
}
