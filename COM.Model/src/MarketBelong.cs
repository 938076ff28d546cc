/*
 * Pairs a market code with a name and a menu id as three plain properties; nothing here checks
 * that the menu id exists or that the code is set.
 */
namespace COM.Model
{
    public class MarketBelong
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private int menuID;
        public int MenuID
        {
            get { return menuID; }
            set { menuID = value; }
        }

        private string marketCode;
        public string MarketCode
        {
            get { return marketCode; }
            set { marketCode = value; }
        }
    }
}
