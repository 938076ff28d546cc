/*
 * Keeps per-user order-entry defaults in static fields shared by the whole process. The setters
 * clamp or repair their input instead of rejecting it. DefaultUserIndex reads the stored
 * DefaultUser, so it depends on whatever account was set before it.
 */
using System.Text.RegularExpressions;

namespace COM.Model
{
    public static class Userdata
    {
        /// <summary>
        /// 默认2位（0:预收款，1:信用，2:保兑仓,100:金标授信，）
        /// </summary>
        private static int way;

        public static int DefaultWay
        {
            get { return way; }
            // Negative input is clamped, e.g. -1 stores 0. Zero and positive values are stored
            // unchanged.
            set { way = value < 0 ? 0 : value; }
        }

        private static int amount;

        public static int DefaultAmount
        {
            get { return amount; }
            set { amount = value < 0 ? 0 : value; }
        }

        private static string userAccount;
        /// <summary>
        /// 默认3位
        /// </summary>
        private static int userIndex;

        public static int DefaultUserIndex
        {
            get { return userIndex; }
            set
            {
                // Because of the short-circuit, a non-negative value is stored without consulting
                // the account. For -1 with account "12345", the index becomes 0 and the account
                // becomes the current user's. For -1 with account "123", the pattern matches and
                // -1 is stored.
                if (value < 0 && !Regex.IsMatch(userAccount, Matcher))
                {
                    userIndex = 0;
                    userAccount = GlobalData.CurrentUser.Account;
                }
                else
                    userIndex = value;
            }
        }

        public static string DefaultUser
        {
            get { return userAccount; }
            set { userAccount = value; }
        }

        /// <summary>
        /// 默认3位
        /// </summary>
        public const string Matcher = "^[0-9]{3}$";
    }
}
