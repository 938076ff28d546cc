/*
 * Keeps a static, browser-style history of menu pages in a linked list. The newest page is at the
 * head, and a cursor marks the page shown. Add puts a page at the head, drops any pages newer than
 * the cursor and trims the oldest once there are more than ten. Back and Go move the cursor toward
 * older or newer pages. Add must run before CurrentHistory, IsBack or IsGo are read, because they
 * read through the cursor, which is null until then.
 */
using System.Collections.Generic;

namespace COM.Layout
{
    /// <summary>
    /// 菜单历史菜单
    /// </summary>
    public class HistoryMenuAction
    {
        /// <summary>
        /// 当前的菜单
        /// </summary>
        static LinkedListNode<HistoryMenu> current = null;
        /// <summary>
        /// 历史菜单列表
        /// </summary>
        static LinkedList<HistoryMenu> historyMenus = new LinkedList<HistoryMenu>();
        /// <summary>
        /// 历史菜单最大数量
        /// </summary>
        static int maxNum = 10;
        /// <summary>
        /// 当前的菜单
        /// </summary>
        public static HistoryMenu CurrentHistory
        {
            get 
            {
                return current.Value;
            }
        }
        /// <summary>
        /// 是否返回
        /// </summary>
        public static bool IsBack
        {
            get
            {
                if(current.Next!=null)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 是否前进
        /// </summary>

        public static bool IsGo
        {
            get
            {
                if (current.Previous != null)
                {
                    return true;
                }
                return false;
            }
        }
      
        /// <summary>
        /// 添加历史菜单项
        /// </summary>
        /// <param name="h"></param>
        public static void Add(HistoryMenu h)
        {
            LinkedListNode<HistoryMenu> l = historyMenus.First;
            if (l != null)
            {
                // Re-adding the newest MenuID is ignored only while the cursor sits on the head.
                if (l == current && l.Value.MenuID == h.MenuID)
                {
                    return;
                }
            }
            if (current != null)
            {
                if (current.Previous != null)
                {
                    // After going back, adding a page drops the forward pages, as a browser does.
                    ReMoveBackList(current);
                }
            }
            if (maxNum > 0)
            {
                // Example: with 10 entries the oldest is removed, and the add brings the count
                // back to 10. A maxNum of 0 or less turns the cap off.
                if (historyMenus.Count + 1 > maxNum)
                {
                    historyMenus.RemoveLast();
                }
            }
            current = new LinkedListNode<HistoryMenu>(h);
            historyMenus.AddFirst(current);
        }
        public static void Back()
        {
            // Moves toward older pages. Call it only when IsBack is true, or current becomes null.
            current = current.Next;
        }
        public static void Go()
        {
            // Moves toward newer pages. Call it only when IsGo is true, or current becomes null.
            current = current.Previous;
        }
        static void ReMoveBackList(LinkedListNode<HistoryMenu> l)
        {
            // Removes every node ahead of l, which leaves l at the head.
            while (l.Previous != null)
            {
                historyMenus.Remove(l.Previous);
            }
        }
    }
    public class HistoryMenu
    {
        /// <summary>
        /// 页面名称
        /// </summary>
        string menuName;
        /// <summary>
        /// 页面名称
        /// </summary>
        public string MenuName { get { return menuName; } set { menuName = value; } }
        /// <summary>
        /// 菜单Id
        /// </summary>
        int menuId;
        /// <summary>
        /// 菜单Id
        /// </summary>
        public int MenuID { get { return menuId; } set { menuId = value; } }

        /// <summary>
        /// MenuID stays 0 here.
        /// </summary>
        public HistoryMenu()
        {
            menuName = string.Empty;
        }
        public HistoryMenu(int id)
        {
            menuName = string.Empty;
            menuId = id;
        }
        public HistoryMenu(string name, int id)
        {
            menuName = string.Empty;
            menuName = name;
            menuId = id;
        }
    }
}
