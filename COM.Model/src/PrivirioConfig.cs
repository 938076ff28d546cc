/*
 * Holds process-wide message texts, timer intervals, feature switches and paging limits as mutable
 * static fields. Any code can read or overwrite them at runtime, and every later reader sees the
 * change, because nothing here is const or readonly. Units and ranges are not enforced here; the
 * numeric values are plain defaults.
 */
namespace COM.Model
{
    /// <summary>
    /// Every field starts with the value assigned here when the class is first used.
    /// </summary>
    public static class PrivirioConfig
    {
        /// <summary>
        /// 提示消息内容
        /// </summary>
        public static string MsgInfo = "提示消息";
        /// <summary>
        /// 错误消息内容
        /// </summary>
        public static string MsgError = "错误消息";
        /// <summary>
        /// 调T2返回值为NULL
        /// </summary>
        public static string T2ReturnNull = "调T2接口返回值为NULL";
        /// <summary>
        /// T2连接中断
        /// </summary>
        public static string T2Disconnect = "T2连接异常，程序退出！";
        /// <summary>
        /// 未选择任何选项
        /// </summary>
        public static string NotSelect = "请选择合约";
        /// <summary>
        /// 持仓合约不能超过五个
        /// </summary>
        public static string FivePostionCount = "持仓合约不能超过5个";
        /// <summary>
        /// 应用服务器心跳时间间隔
        /// </summary>
        public static int H5ServerInterval = 5;

        //插件授权通过
        public static int licenseFlag = 0x00;

        //心跳时间间隔
        public static int HeartInterval = 3;

        //刷新持持仓、资金时间间隔
        public static int RefreshAriPrice = 1;

        //掉线时连续心跳次数 >=3
        public static int LoginClearCount = 3;

        public static bool ShowFollow = false;

        public static bool IsEncrypt = false;

        public static string StrEncrypt = string.Empty;

        public static bool PushSort = false;

        public static bool OffEnable = false;

        public static int SortSpan = 8;

        public static bool IsShowUpDown = false;

        /// <summary>
        /// At these defaults, MaxQueryAmount is ten times PageSize, i.e. 500 rows is ten pages of
        /// 50.
        /// </summary>
        public static int PageSize = 50;
        public static int MaxQueryAmount = 500;
        public static bool IsOffLine = false;
        public static bool IsRightPayWay = false;

        /// <summary>
        /// 价格格式
        /// </summary>
        public static string PRICE_FORMAT_STR = "0.00";
        public static string ZERO_INT_STR = "0";
        /// <summary>
        /// 交易服务器(T2日志说明)
        /// </summary>
        public static string T2Server = "交易服务器";
        /// <summary>
        /// 交易功能菜单
        /// </summary>
        public static string funcMenuXmlPath = "Config\\sys\\SystemFuncAll\\MeldaLiaMenu.xml";
        public static string T2NoAssetAndMarket = "没有可登录的资金账户和市场";
        /// <summary>
        /// 主界面文本中登录提示的键
        /// </summary>
        public static string CLoginAccountNode = "CLoginAccount";
        public static string CLoginMessageNode = "CLoginMessage";
    }
}
