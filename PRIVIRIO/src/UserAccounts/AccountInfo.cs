/*
 * Holds a user name and a display name behind paired set and get methods.
 */
namespace UserAccounts
{
    internal class AccountInfo
    {
        private string userName;
        private string displayName;
        public void SetUserName(string value) => userName = value;
        public string GetUserName() => userName;
        public void SetDisplayName(string value) => displayName = value;
        public string GetDisplayName() => displayName;
        /// <summary>
        /// Returns the display name, which stays null until SetDisplayName is called.
        /// </summary>
        public override string ToString()
        {
            return GetDisplayName();
        }
    }
}
