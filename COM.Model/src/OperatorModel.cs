/*
 * Holds one operator's account details as plain strings. Each is kept in its own private field,
 * returned exactly as last set and left null when never set.
 */
namespace COM.Model
{
    public class OperatorModel
    {
        private string mAccount;

        /// <summary>
        /// 账户账号
        /// </summary>
        public string Account
        {
            get { return mAccount; }
            set { mAccount = value; }
        }

        /// <summary>
        /// The password is stored as given, in the same way as the other fields, and nothing here
        /// changes it.
        /// </summary>
        private string mPassword;
        public string Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }

        /// <summary>
        /// FundAccount is set on its own, and nothing here ties it to Account.
        /// </summary>
        private string mFundAccount;

        /// <summary>
        /// 资金帐户
        /// </summary>
        public string FundAccount
        {
            get { return mFundAccount; }
            set { mFundAccount = value; }
        }

        private string mHolderName;
        public string HolderName
        {
            get { return mHolderName; }
            set { mHolderName = value; }
        }

 
        /// <summary>
        /// OtcAccount is also independent, so setting it never changes the other accounts.
        /// </summary>
        private string mOtcAccount;

        public string OtcAccount
        {
            get
            {
                return mOtcAccount;
            }
            set
            {
                mOtcAccount = value;
            }
        }
    }
}
