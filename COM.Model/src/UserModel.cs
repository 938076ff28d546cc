/*
 * Holds one user's identity: account, id, parent id and account, password and token. ToString
 * shows the account, and IsOperate compares the user with its parent.
 */
using System;

namespace COM.Model
{
    public class UserModel
    {
        /// <summary>
        /// 用户账户
        /// </summary>
        public String Account { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public String UserID { get; set; }

        /// <summary>
        /// 父级用户Id
        /// </summary>
        public String RootUserId { get; set; }

        /// <summary>
        /// 父级用户账户
        /// </summary>
        public String RootUserAccount { get; set; }

        /// <summary>
        /// 用户密码
        /// </summary>
        public String SecretPwd { get; set; }

        /// <summary>
        /// Token
        /// </summary>
        public String Token { get; set; }

        /// <summary>
        /// 字符串重载
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.Account;
        }

        /// <summary>
        /// 重写AA账户判断
        /// </summary>
        /// <returns></returns>
        public Boolean IsOperate()
        {
            // Plain string equality: UserID "7" with RootUserId "7" gives true, "7" with "3" gives
            // false, and two nulls also give true.
            return this.UserID == this.RootUserId;
        }
    }
}
