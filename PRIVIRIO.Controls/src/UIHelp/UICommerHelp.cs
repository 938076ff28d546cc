/*
 * Finds things around an element: whether it sits in a popup, its nearest ancestor of a type and
 * name, a descendant of a type by its Tag, and the top-level menu that holds a menu id.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using COM.Model;

namespace PRIVIRIO.Controls.UIHelp
{
    public static class UICommerHelp
    {
        /// <summary>
        /// 元素是否在弹出层中
        /// </summary>
        public static bool GetPopupParent(FrameworkElement element)
        {
            DependencyObject parent = element;
            // The element itself counts. Walking through visual and logical parents lets the
            // search climb from popup content up to its Popup.
            while (parent != null)
            {
                if (parent is Popup)
                {
                    return true;
                }
                parent = Parent(parent);
            }
            return false;
        }

        /// <summary>
        /// 按类型和名称查找上级元素，找不到为 null
        /// </summary>
        public static T GetParentObject<T>(FrameworkElement element, string name) where T : FrameworkElement
        {
            // Starts above the element, so the element itself never matches; a null element gives
            // null.
            DependencyObject parent = element == null ? null : Parent(element);
            while (parent != null)
            {
                T found = parent as T;
                // A null or empty name accepts the first ancestor of type T.
                if (found != null && (string.IsNullOrEmpty(name) || found.Name == name))
                {
                    return found;
                }
                parent = Parent(parent);
            }
            return null;
        }

        /// <summary>
        /// 菜单编号所在的一级菜单的下标，没有为 -1
        /// </summary>
        public static int IndexOfParent(List<MenuInfoStrID> menus, string id, ref MenuInfoStrID parent)
        {
            if (menus == null)
            {
                return -1;
            }
            for (int i = 0; i < menus.Count; i++)
            {
                // Checks only a top-level ID and its direct children's IDs, and the first match
                // wins. On -1, parent is left as it was.
                if (menus[i].ID == id || menus[i].Children.Exists(c => c.ID == id))
                {
                    parent = menus[i];
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 按类型和 Tag 查找下级元素，找不到为 null
        /// </summary>
        public static T GetChildObjectByTag<T>(DependencyObject parent, string tag) where T : FrameworkElement
        {
            // Depth-first over the visual tree only: each child is tested before its descendants,
            // and an earlier sibling's subtree before later siblings. The parent itself is never
            // tested.
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T;
                // Tag is compared through ToString, so an integer Tag 3 matches "3".
                if (found != null && found.Tag != null && found.Tag.ToString() == tag)
                {
                    return found;
                }
                found = GetChildObjectByTag<T>(child, tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static DependencyObject Parent(DependencyObject element)
        {
            // The visual parent is asked only of a Visual. When it is missing or null, the logical
            // parent is used instead, as for content elements or a popup's child.
            DependencyObject parent = element is Visual ? VisualTreeHelper.GetParent(element) : null;
            return parent ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
