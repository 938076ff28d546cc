/*
 * Holds one menu entry as plain data: a numeric id, a group type and a parent id, plus a group
 * code, a group name and an index URL. No property validates itself or links to another, so all
 * ints default to 0 and all strings to null.
 */
namespace COM.Model
{
    public class MainMenu
    {
        private int menuId;
        public int MenuId
        {
            get { return menuId; }
            set { menuId = value; }
        }

        private int groupType;
        public int GroupType
        {
            get { return groupType; }
            set { groupType = value; }
        }

        /// <summary>
        /// ParentId is not checked against any MenuId here.
        /// </summary>
        private int parentId;
        public int ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }

        private string groupCode;
        public string GroupCode
        {
            get { return groupCode; }
            set { groupCode = value; }
        }

        private string groupName;
        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }

        private string indexURL;
        public string IndexURL
        {
            get { return indexURL; }
            set { indexURL = value; }
        }
    }
}
