/*
 * Pairs a plugin ID with a panel ID as plain auto-properties without change notification.
 */
using HSUCF.WPF.Core;

namespace COM.Model
{
    public class FallBack
    {
        /// <summary>
        /// 插件ID
        /// </summary>
        public int PluginId { get; set; }
        /// <summary>
        /// 菜单ID
        /// </summary>
        public int PanelId { get; set; }
    }
}
