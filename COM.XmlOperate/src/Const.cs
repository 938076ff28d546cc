/*
 * Gathers compile-time constants for the client: relative paths to XML, XAML, INI and database
 * files, XPath node paths into those files, chart period keys, table and service names, and
 * integer plugin, control, trade and goods-detail ids. Being const, each value is copied into
 * calling assemblies when they compile, so a change reaches them only after they are rebuilt. Some
 * names share one value, such as SYSTEM_SETTING_PATH and SYSTEMPARAM_PATH, or CACHE_PATH and
 * QUOTATION_DB_PATH, so editing one does not move the other.
 */
namespace COM.XmlOperate
{
    //系统配置表，文件路径的一些配置
    public  class Const
    {
        /// <summary>
        /// 委托查询页面
        /// </summary>
        public const string MODULE_T2_CONTRACTENTRUST = "SelectEntrust";

        #region 配置文件（xml）的文件路径
        /// <summary>
        /// 系统配置文件的路径
        /// </summary>
        public const string SYSTEM_SETTING_PATH = "Config\\user\\UserSettings.xml";
        /// <summary>
        /// 选择板块
        /// </summary>
        public const string OPTIONAL_PLATE_NODE = "UserSettings/OptionalPlate";
        /// <summary>
        /// 系统主页路径
        /// </summary>
        public const string SYSTEM_DISPLAYMAIN_PATH = "Config\\sys\\Dispaly\\DisplayMain.xml";
        /// <summary>
        /// 消息提示框节点
        /// </summary>
        public const string MSGBOXSHOW_NODE = "MainDisplay/MessageBoxShow";
        /// <summary>
        /// 系统设置文件的路径
        /// </summary>
        public const string SYS_Info_Path = "Config\\sys\\Resources\\SystemSettings.xml";
        /// <summary>
        /// 氢信息列表
        /// </summary>
        public const string INFOTYPE_NODE = "SystemSetting/InfoType";
        /// <summary>
        /// 查询状态下的场内商品列表
        /// </summary>
        public const string STATUSSTOCKLIST_NODE = "SystemSetting/StatusStockList";
        /// <summary>
        /// 挂牌画面列头显示简称
        /// </summary>
        public const string USE_GetONE_PRICE = "SystemSetting/IsGetOnePrice";
         

        /// <summary>
        /// Like the other SystemSetting entries, this is an XPath with no leading slash, so it
        /// resolves relative to the node it is applied to.
        /// </summary>
        public const string CAN_NO_NAME = "SystemSetting/CanNoName";

        /// <summary>
        /// 行情报价配置文件的路径
        /// </summary>
        public const string MARKET_SETTING_PATH = "Config\\sys\\SystemFuncAll\\MarketSetting.xml";
        /// <summary>
        /// 选择行情字段节点
        /// </summary>
        public const string QUOTATFIELD_NODE = "Market/QuotationField";

        /// <summary>
        /// 行情画面右键菜单
        /// </summary>
        public const string MAR_CELL_NODE = "Market/RightMenu/Cell";
        /// <summary>
        /// 已摘牌
        /// </summary>
        public const string MAR_DELIST_NODE = "Market/RightMenu/DelistCell";

        /// <summary>
        /// 右键列
        /// </summary>
        public const string MAR_RM_HEADER_NODE = "Market/RightMenu/Header";

        /// <summary>
        /// 分享圈菜单
        /// </summary>
        public const string MAR_MARMENU_NODE = "Market/MarketMenus";
        /// <summary>
        /// 分享圈菜单
        /// </summary>
        public const string MAR_MULTS_NODE = "Market/Mults";

        /// <summary>
        /// 系统配置文件的路径
        /// </summary>
        public const string MARKET_MIC_PATH = "HSUCF\\H5\\MarketMic.xml";

        /// <summary>
        /// 行情服务配置文件
        /// </summary>
        public const string H5SERVER_INI_PATH = "HSUCF\\H5\\h5server.ini";

        /// <summary>
        /// The only node path here rooted at an element named root rather than at a settings root
        /// such as UserSettings, SystemSetting or Market.
        /// </summary>
        public const string DIC2NO_NODE = "root/DicToNo";
        /// <summary>
        /// 块路径
        /// </summary>
        public const string BLOCK_PATH = "Config\\user\\block.xml";

        /// <summary>
        /// 系统设置文件
        /// </summary>
        public const string SYSTEMPARAM_PATH = "Config\\user\\UserSettings.xml";


         


        /// <summary>
        /// 系统设置-->操作设置
        /// </summary>
        public const string OPERATE_SYSTEM_NODE = "UserSettings/Operatesetting/System";
        /// <summary>
        /// 操作设置-->快捷键
        /// </summary>
        public const string OPERATE_SHORTCUT_NODE = "UserSettings/Operatesetting/ShortcutKeys";
        /// <summary>
        /// 操作设置-->下单事务
        /// </summary>
        public const string OPERATE_ORDRANSACT_NODE = "UserSettings/Operatesetting/Trade/ComSet/TradeSetting";
        /// <summary>
        /// 系统设置->操作设置->交易->通用设置
        /// </summary>
        public const string OPERATE_TRADE = "UserSettings/Operatesetting/Trade/ComSet";
        /// <summary>
        /// 系统设置->操作设置->交易->快捷键设置
        /// </summary>
        public const string OPERATE_TRADEKEY = "UserSettings/Operatesetting/Trade/ShortcutKeySet";
         /// <summary>
        /// 系统设置->操作设置->交易->快捷键设置
        /// </summary>
        public const string SpotKey = "UserSettings/Operatesetting/Trade/ShortcutKeySet/TradeSetting";
 
        /// <summary>
        /// 保存配置下
        /// </summary>
        public const string TradeUI = "UserSettings/TradeUI/ShutKeys";

        /// <summary>
        /// 交易界面配置项
        /// </summary>
        public const string TradeSaveUI = "UserSettings/TradeUI";

        /// <summary>
        /// 系统功能路径
        /// </summary>
        public const string SYSTEMMENU_PATH = "Config\\sys\\SystemFuncAll\\SystemMenu.xml";
        /// <summary>
        /// 挂牌设置配置文件
        /// </summary>
        public const string DELISTSET_PATH = "Config\\sys\\SystemFuncAll\\DelistSetting.xml";
        /// <summary>
        /// 农产品网站
        /// </summary>
        public const string MeldaLia_PATH = "Config\\sys\\SystemFuncAll\\MeldaLiaMenu.xml";
      
     
        /// <summary>
        /// 第四版报价列设置的节点
        /// </summary>
        public const string FOURTHPLATE_NODE = "HangDelist/QuotePanel/FourthPlate";
        /// <summary>
        /// 第五版报价列设置的节点
        /// </summary>
        public const string FIVETHPLATE_NODE = "HangDelist/QuotePanel/FivePlate";
        /// <summary>
        /// 第六版报价列设置的节点
        /// </summary>
        public const string SIXPLATE_NODE = "HangDelist/QuotePanel/SixPlate";

        /// <summary>
        /// 报价配置的节点
        /// </summary>
        public const string QUOTEPANEL_NODE = "HangDelist/QuotePanel";



        /// <summary>
        /// 蓝色风格路径
        /// </summary>
        public const string RESOURCEBLUE_PATH = "Style\\BlueStyle.xaml";
        /// <summary>
        /// 白色风格路径
        /// </summary>
        public const string RESOURCEWHITE_PATH = "Style\\WhiteStyle.xaml";
        /// <summary>
        /// 默认蓝色风格路径
        /// </summary>
        public const string DEFAULTRESOURCEBLUE_PATH = "DefaultStyle\\BlueStyle.xaml";
        /// <summary>
        /// 默认白色风格路径
        /// </summary>
        public const string DEFAULTRESOURCEWHITE_PATH = "DefaultStyle\\WhiteStyle.xaml";

        /// <summary>
        /// 工具功能路径
        /// </summary>
        public const string TOOLCELLSETTING_PATH = "Config\\sys\\SystemFuncAll\\ToolCellSetting.xml";
        /// <summary>
        /// 工作区布局名
        /// </summary>
        public const string PLUGINLAYOUT_NAME = "PluginLayout";
        /// <summary>
        /// 工作区布局
        /// </summary>
        public const string PLUGINLAYOUT_PATH = "Biz\\Layouts\\PluginLayout.xml";


        #endregion
		         
        /// <summary>
		/// 缓存的文件路径
		/// </summary>
        public const string CACHE_PATH = "Config\\sys\\DataBase";
        /// <summary>
        /// 完整数据库文件路径
        /// </summary>
        public const string OFFLINESTOCK_PATH = "Config\\sys\\DataBase\\QT_STOCK_NAME.db";

        /// <summary>
        /// 摘牌的标识
        /// </summary>
        public const string STR_PICK = "摘";
        /// <summary>
        /// 查询的标识
        /// </summary>
        public const string STR_CHECK = "查";
        /// <summary>
        /// 本地缓存库文件存放目录
        /// </summary>
        public const string QUOTATION_DB_PATH = "Config\\sys\\DataBase";
        /// <summary>
        /// 分时
        /// </summary>
        public const string CONST_TRENDCHART = "TRENDCHART";
        /// <summary>
        /// 1分钟K线
        /// </summary>
        public const string K_ONE_MINUTE = "K_ONE_M";
        /// <summary>
        /// 5分钟K线
        /// </summary>
        public const string K_FIVE_MINUTE = "K_FIVE_M";
        /// <summary>
        /// 15分钟K线
        /// </summary>
        public const string K_FIFTEEN_MINUTE = "K_FIF_M";
        /// <summary>
        /// 30分钟K线
        /// </summary>
        public const string K_THIRTY_MINUTE = "K_THR_M";
        /// <summary>
        /// 60分钟K线
        /// </summary>
        public const string K_SIXTY_MINUTE = "K_SIXT_M";
        /// <summary>
        /// 日K线
        /// </summary>
        public const string K_DAY = "K_DAY";
        /// <summary>
        /// 周K线
        /// </summary>
        public const string K_WEEK = "K_WEEK";
        /// <summary>
        /// 月K线
        /// </summary>
        public const string K_MONTH = "K_MONTH";
        /// <summary>
        /// 年K线
        /// </summary>
        public const string K_YEAR = "K_YEAR";
        /// <summary>
        /// 本地缓存数据表
        /// </summary>
        public const string QT_STOCK_NAME = "QT_STOCK_NAME";
        /// <summary>
        /// 市场上的所有服务
        /// </summary>
        public const string S_ALLSTOCKS = "S_ALLSTOCKS";
        /// <summary>
        /// 系统信息
        /// </summary>
        public const string S_MARKETINFO = "S_MARKETINFO";

        /// <summary>
        /// 历史分笔
        /// </summary>
        public const string FENBI_DEAL = "FENBI_DEAL";

        #region 菜单ID

        /// <summary>
        /// 行情插件ID
        /// </summary>
        public const int QUOTATION_PLUGIN_ID = 1000;
        /// <summary>
        /// 交易插件ID
        /// </summary>
        public const int TRADE_PLUGIN_ID = 1001;
        /// <summary>
        /// 自选股插件ID
        /// </summary>
        public const int OPTIONAL_PLUGIN_ID = 1002;
        /// <summary>
        /// 分析插件ID
        /// </summary>
        public const int ANALYSE_PLUGIN_ID = 1003;

        /// <summary>
        /// 多股同列用的是那个插件
        /// </summary>
        public const int MULTLECODE_PLUGIN_ID = 1004;

        /// <summary>
        /// 多周期联动用的是哪个插件
        /// </summary>
        public const int MULTLEPERIOD_PLUGIN_ID = 1005;
        /// <summary>
        /// 多股联动用的是哪个插件
        /// </summary>
        public const int MULTLESCREAN_PLUGIN_ID = 1006;


        /// <summary>
        /// k线图的id
        /// </summary>
        public const int KLineChart_CTRL_ID = 2001;

        /// <summary>
        /// 分时图id
        /// </summary>
        public const int TrendChart_CTRL_ID = 2002;


        /// <summary>
        /// 盘口图id
        /// </summary>
        public const int FOneControl_CTRL_ID = 2003;
        /// <summary>
        /// 挂牌的内容
        /// </summary>
        public const int SepratePrice_CTRL_ID = 2004;
        /// <summary>
        /// 多股同列控件
        /// </summary>
        public const int MulteChart_CTRL_ID = 2005;
        /// <summary>
        /// 多周期控件
        /// </summary>
        public const int MultePeriod_CTRL_ID = 2006;

        /// <summary>
        /// 简版行情控件
        /// </summary>
        public const int LiteQuota_CTRL_ID = 2007;
        #endregion

        #region 交易相关
        /// <summary>
        /// 持续交易
        /// </summary>
        public const int CONTINUE_MAIN = 11110;
        /// <summary>
        /// 持续挂卖
        /// </summary>
        public const int CONTINU_SALE = 11111;

        /// <summary>
        /// Grouped with the trade values; no other constant in this class uses 11116, so it stays
        /// distinct from the 1000-range plugin ids and the 2000-range control ids.
        /// </summary>
        public const int BROWSE_QUOTE= 11116;
        #endregion 

        /// <summary>
        /// A relative path with backslash separators like the other _PATH values, naming a file in
        /// the same DataConfig folder as T2Config_Path.
        /// </summary>
        public const string DataGridConfig_Path = "Config\\sys\\DataConfig\\ColumnLayout.xml";

        public const string T2Config_Path = "Config\\sys\\DataConfig\\Function.xml";


        #region 商品详情中相关常量
     

        /// <summary>
        /// Ids in this block are not declared in numeric order: BRAND 301292, DELIPLACE 301293,
        /// WAREHOUSE 301294 and GRADE 301295 form one consecutive run.
        /// </summary>
        public const int BRAND_ID = 301292;
        public const int GRADE_ID = 301295;
        public const int WAREHOUSE_ID = 301294;
        public const int DELIPLACE_ID = 301293;
        /// <summary>
        /// 橄榄绿商品详情
        /// </summary>
        public const int STOCK_INFO_ID = 305630;

        /// <summary>
        /// 橄榄绿商品详情2
        /// </summary>
        public const int Quote_STOCK_INFO_ID = 305546;

        #endregion

    }
}
