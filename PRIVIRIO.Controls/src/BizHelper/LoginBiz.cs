/*
 * Runs the login window's trade login, asset-management login and check-code request through
 * MembershipBiz, all under one session token made when the instance is created. A check-code
 * request and the login that follows should go through the same LoginBiz so that they carry the
 * same token. A failed login returns false and puts the reason in err. A failed check-code request
 * is reported through the showMessage callback when one was given.
 */
using System;
using COM.Model;
using COM.T2;

namespace PRIVIRIO.Controls.BizHelper
{
    /// <summary>
    /// 登录方式：SP 交易登录，YW 资管登录
    /// </summary>
    public enum LoginMode
    {
        SP = 0,
        YW
    }

    /// <summary>
    /// 登录窗口的登录业务：经 T2 登录交易服务器，成功后由 MembershipBiz 填充当前用户、市场和交易账户
    /// </summary>
    public class LoginBiz
    {
        /// <summary>
        /// 会话令牌，校验码与登录请求共用
        /// </summary>
        private readonly string token = Guid.NewGuid().ToString("N");

        private readonly Action<string> showMessage;

        private LoginBiz(Action<string> showMessage)
        {
            this.showMessage = showMessage;
        }

        /// <summary>
        /// 创建登录业务
        /// </summary>
        /// <param name="owner">调用方</param>
        /// <param name="showMessage">提示信息的显示方法</param>
        public static LoginBiz GetLoginBiz(object owner, Action<string> showMessage)
        {
            // Each call builds a new instance, so each one gets its own token.
            return new LoginBiz(showMessage);
        }

        /// <summary>
        /// 交易登录
        /// </summary>
        /// <returns>true：登录成功；否则 err 为失败原因</returns>
        public bool CheckLogin(string user, string pwd, string checkCode, ref string err)
        {
            string result;
            bool success = MembershipBiz.CheckLogin(user, pwd, checkCode, token, out result);
            if (!success)
            {
                // On success err is not touched, so the caller keeps whatever value it passed in.
                err = result;
            }
            return success;
        }

        /// <summary>
        /// 资管登录
        /// </summary>
        /// <returns>true：登录成功；否则 err 为失败原因</returns>
        public bool AssetLogin(string user, string pwd, string checkCode, ref string err)
        {
            string result;
            bool success = MembershipBiz.AssetLogin(user, pwd, checkCode, token, out result);
            if (!success)
            {
                err = result;
            }
            return success;
        }

        /// <summary>
        /// 获取登录校验码，请求发不出时经 showMessage 提示
        /// </summary>
        public void GetCheckCode(string account)
        {
            // The request carries only the token. When showMessage is null, a failed request shows
            // nothing.
            if (!MembershipBiz.GetLoginCheckCode(token, null) && showMessage != null)
            {
                showMessage(PrivirioConfig.T2Disconnect);
            }
        }
    }
}
