/*
 * Finds a visual state group on a control's template root, which is where the groups of a control
 * template are declared. TransitionControl uses this to locate its transition storyboards.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Runtime.CompilerServices;

namespace EControl.Util
{
    public static class VisualTreeHelperEx
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static VisualStateGroup TryGetVisualStateGroup(this DependencyObject dependencyObject, string groupName)
        {
            FrameworkElement root = GetImplementationRoot(dependencyObject);
            if (root == null)
            {
                return null;
            }
            // Group names are compared by ordinal, so case must match; a missing name returns
            // null.
            return VisualStateManager.GetVisualStateGroups(root)
                .OfType<VisualStateGroup>()
                .Where(group => string.CompareOrdinal(groupName, group.Name) == 0)
                .FirstOrDefault();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FrameworkElement GetImplementationRoot(this DependencyObject dependencyObject)
        {
            // The template root is taken to be the only visual child. No children, several
            // children, or a child that is not a FrameworkElement all give null.
            if (VisualTreeHelper.GetChildrenCount(dependencyObject) != 1)
            {
                return null;
            }
            return VisualTreeHelper.GetChild(dependencyObject, 0) as FrameworkElement;
        }
    }

}
