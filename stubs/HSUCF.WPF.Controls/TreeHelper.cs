// Stand-in for the outside UI framework's visual-tree helper (HSUCF.WPF.Controls): finds a named
// element of a type below a parent.
using System.Windows;
using System.Windows.Media;

namespace HSUCF.WPF.Controls
{
    public static class TreeHelper
    {
        /// <summary>
        /// 按类型和名称查找子元素，找不到为 null
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                FrameworkElement element = child as FrameworkElement;
                if (child is T && (string.IsNullOrEmpty(childName) || (element != null && element.Name == childName)))
                {
                    return (T)child;
                }
                T found = FindChild<T>(child, childName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
