/*
 * Holds process-wide quotation settings as public static fields and starts their loading.
 * InitialXml loads the user column layout first, then runs the XMLOperate readers in a fixed
 * order. It reads block.json only when the file exists under Qh_PluginLin, and finally takes the
 * H5 server list from H5SdkConfigManager. Most fields stay null until their reader fills them, so
 * InitialXml must run before they are used.
 */
using System;
using System.Collections.Generic;
using COM.Model;

using HSUCF.Tools;
namespace COM.XmlOperate
{
    public static partial class XmlGrobal
    {
        //右键菜单项
        public static Dictionary<string, string> GB_RightMenuCell = null;
        /// <summary>
        /// 退市代码表
        /// </summary>
        public static Dictionary<string, string> GB_DelistRightMenuCell = null;
        /// <summary>
        /// 自选菜单
        /// </summary>
        public static Dictionary<string, string> GB_OptionalMenuCell = null;
        //右键菜单表头 
        public static List<string> GB_RightMenuHeader = null;
        //市场菜单XMl相关
        public static Dictionary<string, string> GB_MarketMenus = null;
        //期权合约列percedure名，vsBus_name
        public static Dictionary<string, string> GB_OptionExcelFile = null;
        //行情列定义Xml配置文件资源
        public static Dictionary<string, string> GB_MarQuotField = null;
        //字段排序仿真定义Xml
        public static List<FiendRank> GB_FieldRankList = null;
        //插件自选股
        public static Dictionary<string, List<StockXMLIn>> GB_OptionalPlate = null;
        //沪深股票所有列Xml
        public static List<StockColumns> User_StockColumn = null;
        //行情表头列配置文件资源--单例
        public static DatagridColHelper HqDatagridHelper = new DatagridColHelper();

        /// <summary>
        /// Created empty rather than null, like SystemMenuList, HangPlateList, GB_BlockDic and
        /// H5_Server, so they can be enumerated before loading.
        /// </summary>
        public static List<ToolUIModel> GB_ToolUIList = new List<ToolUIModel>();//工具栏列表
        public static Dictionary<string, string> GB_MessageBoxDic = null;//MessageBox告警文本
        public static Dictionary<string, string> OperateSystem = null;//操作系统
        public static List<ShortcutKeySet> ShortcutKeySets = null;//快键键
        public static Dictionary<string, Dictionary<string, bool>> OrdRansact = null;//用来判断是不是已经是第二次点击单T免
        public static List<MenuInfo> SystemMenuList = new List<MenuInfo>();//顶部菜单
        public static Dictionary<string, List<HangConfig>> HangPlateList = new Dictionary<string, List<HangConfig>>();
        public static Dictionary<string, BlockInfo> GB_BlockDic = new Dictionary<string, BlockInfo>();
        public static List<MarketBelong> marketBelongList = null;
        public static List<MenuInfo> GB_menuInfoList = null;//在顶部菜单带了M的  在这个文件里面会定义  F10
        public static Dictionary<string, int> H5_Mic = null;
        public static bool NeverShowWelcome = false;
        public static string InfoType = null;//显示哪个类型的新闻
        public static Dictionary<string, string> StatusStockList = null;//这个是停牌的begin判断的状态列表
        //T2授权，0：初始值，1：worker1回写的，2：对照，3：以上都完成
        public static int IsT2LisenceFromLocal = 0;

        /// <summary>
        /// Replaced as a whole at the end of InitialXml; until then, or when an earlier step
        /// throws, it keeps the empty list or its previous value.
        /// </summary>
        public static List<Hundsun.Service.H5Sdk.H5Session> H5_Server = new List<Hundsun.Service.H5Sdk.H5Session>();
        /// <summary>
        /// Starts false, and InitialXml does not set it.
        /// </summary>
        public static bool H5InitSuccess = false;

        /// <summary>
        /// 插件目录
        /// </summary>
        public static string Qh_PluginLin = ToolCustomize.CustomizeProductSoluteDirectiory + "\\Plugins\\";
        /// <summary>
        /// 系统提示文本的节点
        /// </summary>
        public static string sysName = "System";
        /// <summary>
        /// 主页菜单节点及其属性名
        /// </summary>
        public static string GB_MainPageMenuID = "/MainSet/MainPageMenu";
        public static string GB_MainMenu_FunctionPageID = "ID";
        public static string GB_MainMenu_FunctionPageName = "Name";
        public static string GB_MainMenu_MenuIcon = "IconResourceKey";
        public static string GB_MainPage_MenuToolTip = "ToolTip";
        public static string GB_MainPage_MenuHeadIcon = "HeadIcon";
        /// <summary>
        /// 语言选择节点
        /// </summary>
        public static string GB_XmlParas_Language_Choose = "/GeneralSet/Language/Choose";
        /// <summary>
        /// 加载所有行情Xml配置文件
        /// </summary>
        public static void InitialXml()
        {
            try
            {
                //加载用户列布局配置 县加载后面才能正常操作
                COM.XmlOperate.MyColumnLayout.CreateInstance().LoadLayout();
                // All readers below share this one instance and run in this order; an exception in
                // any step skips every later step, including the H5 server list, and is only
                // logged.
                XMLOperate xmlOper = new XMLOperate();
                xmlOper.ReadMarketSetting();
                xmlOper.ReadSysTemParam();
                xmlOper.LoadDic2No();
                xmlOper.GetNeverShowWelcome();
                xmlOper.GetInfoType();
                xmlOper.GetStatusStockList();
                xmlOper.GetOptionExcelFileDic();
                xmlOper.ReadDelistSettingXml();
                xmlOper.GetToolCell();
                //如果文件存在则读取
                if (System.IO.File.Exists(Qh_PluginLin + "block.json"))
                {
                    // When block.json is absent, ReadBlock is not called and nothing is logged.
                    xmlOper.ReadBlock();
                }
                H5_Server = Hundsun.Service.H5Sdk.H5SdkConfigManager.GetH5Server();
            }
            catch (Exception e)
            {
                HSUCF.WPF.Core.UcfContext.LogError(e.ToString());
            }
        }

    }
}
