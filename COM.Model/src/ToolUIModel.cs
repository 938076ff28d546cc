/*
 * Holds, as unvalidated strings, the plugin, control and assembly settings for running a tool on
 * its own.
 */
namespace COM.Model
{
    /// <summary>
    /// 工具的显示模型，目前用来保存独立运行所需要的参数
    /// </summary>
    public class ToolUIModel
    {
        public string PluginName { get; set; }

        /// <summary>UI的控件标识</summary>
        public string CtrlId { get; set; }
        public string PictrueComKey { get; set; }
        public string PictrueTrigKey { get; set; }
        /// <summary>
        /// Nothing here loads or checks DllName or ClassFullName.
        /// </summary>
        public string DllName { get; set; }
        public string ClassFullName { get; set; }
        public string InnerParams { get; set; }
    }
}
