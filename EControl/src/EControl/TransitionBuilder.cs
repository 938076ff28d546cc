/*
 * String names of the transition visual state group and its two states; each must match the names
 * in the control template.
 */
namespace EControl
{
    /// <summary>
    /// TransitionControl 模板中的视觉状态组与状态名（Themes/Generic.xaml 中声明）。
    /// </summary>
    internal static class TransitionBuilder
    {
        public const string TransitionGroup = "TransitionGroup";
        public const string NormalContent = "NormalContent";
        public const string NormalTransition = "NormalTransition";
    }
}
