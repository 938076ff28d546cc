/*
 * Process-wide mutable switch, off by default, for showing T+1/T+2 command buttons.
 */
namespace COM.Model
{
    public static class SystemConfig
    {
        /// <summary>
        /// 是否展示T+1T+2功能按钮
        /// </summary>
        public static bool IsShowT2Cmd = false;
    }
}
