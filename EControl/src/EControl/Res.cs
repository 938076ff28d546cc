/*
 * A single constant: the property name "FPS" used in change notifications.
 */
namespace EControl
{
    /// <summary>
    /// 属性变更通知所用的属性名。
    /// </summary>
    internal static class Res
    {
        public const string CurrentFPS = "FPS";
    }
}
