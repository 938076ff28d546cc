/*
 * Holds a static current menu item and a growing list of main menu IDs. Consecutive duplicate IDs
 * are skipped.
 */
using System.Collections.Generic;
using System.Linq;
namespace COM.Layout
{
    public static class MenuLinkage
    {
        static int curMenuItem;
        public static int CurMenuItem
        {
            get { return curMenuItem; }
            set { curMenuItem = value; }
        }

        static List<int> mainMenuItems = new List<int>();
        public static void AddMainMenuItem(int menuId)
        {
            // Only an ID that differs from the last one is appended, so adding 3, 3, 5 stores [3,
            // 5].
            if (mainMenuItems.Count == 0 || mainMenuItems.Last() != menuId)
            {
                mainMenuItems.Add(menuId);
            }
        }
    }
}
