/*
 * Constants the main window reads: resource keys of the skins, broadcast topics and columns, event
 * tokens, setting keys and config file paths.
 */
using System.IO;
using COM.Model;

namespace PRIVIRIO
{
    /// <summary>
    /// 资源键、消息主题与列名
    /// </summary>
    public static class ResourceConstants
    {
        /// <summary>
        /// 工具栏展开提示（皮肤资源键）
        /// </summary>
        public const string WND_EXTEND = "WND_EXTEND";

        /// <summary>
        /// 工具栏收起提示（皮肤资源键）
        /// </summary>
        public const string WND_SHRINK = "WND_SHRINK";

        /// <summary>
        /// 登录状态主题（异地登录强制退出）
        /// </summary>
        public const string INTER_F_INFO = "INTER_F_INFO";

        /// <summary>
        /// 资讯公告主题
        /// </summary>
        public const string INTER_F_ADVISE = "INTER_F_ADVISE";

        /// <summary>
        /// 跑马灯主题
        /// </summary>
        public const string INTER_MARQUEE = "INTER_MARQUEE";

        /// <summary>
        /// 登录状态消息中的IP列
        /// </summary>
        public const string IP = "IP";

        /// <summary>
        /// 登录状态消息中的账号列
        /// </summary>
        public const string ACCOUNT = "Account";

        /// <summary>
        /// 左侧菜单展开收缩的事件标识
        /// </summary>
        public const string TOGGLELEFTBUTTON = "TOGGLELEFTBUTTON";
    }

    /// <summary>
    /// 系统参数键
    /// </summary>
    public static class TNBConst
    {
        /// <summary>
        /// 空闲锁定时间（OperateSystem）
        /// </summary>
        public const string AFK_IDLETIME = "AutoLockTime";

        /// <summary>
        /// 交易设置组（OrdRansact）
        /// </summary>
        public const string ORDER_SSS = "ORDER_SSS";

        /// <summary>
        /// F1按钮是否显示（ORDER_SSS组）
        /// </summary>
        public const string STATUE_FLAG = "STATUE_FLAG";
    }

    /// <summary>
    /// 全局设置键
    /// </summary>
    public static class GlobalSet
    {
        /// <summary>
        /// 欢迎资讯显示方式（OperateSystem，"2"为显示）
        /// </summary>
        public const string TLSITE = "TLSITE";
    }

    /// <summary>
    /// 配置文件路径
    /// </summary>
    public static class SysConfigHelper
    {
        /// <summary>
        /// 主界面设置（功能区菜单）
        /// </summary>
        public static readonly string MainSetXml = Path.Combine("Config", "sys", "SystemFuncAll", "MainSet.xml");

        /// <summary>
        /// 通用设置（语言选择）
        /// </summary>
        public static readonly string GeneralSetChooseData = Path.Combine("Config", "user", "GeneralSet.xml");
    }

    /// <summary>
    /// 语言与消息常量
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// 英文区域名
        /// </summary>
        public const string GB_Reource_EN_US = "en-US";

        public static class HandleConstant
        {
            /// <summary>
            /// 语言切换消息标识
            /// </summary>
            public const string LanguageHandle_ID = "LanguageHandle";
        }
    }

    /// <summary>
    /// 预埋单列表名（与 LocalData 读取的一致）
    /// </summary>
    public static class CombineSpotSaleTreeNode
    {
        public const string Name_Preorderbuy = "1";
        public const string Name_Preordersell = "2";
    }

    /// <summary>
    /// 界面公共信息
    /// </summary>
    public static class UiPublic
    {
        /// <summary>
        /// 当前登录账户
        /// </summary>
        public static string Account
        {
            get { return GlobalData.Account; }
        }
    }
}
