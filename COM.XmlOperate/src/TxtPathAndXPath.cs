/*
 * Defines only public string constants; no method in this file reads a file or evaluates a path.
 * The two file paths are verbatim, relative and backslash-separated. The node paths are
 * slash-separated with no leading slash, so in XPath each one is relative to whatever context node
 * the caller evaluates it from, and each one ends in a Display step, which means it selects the
 * Display elements themselves rather than their parents. The remaining constants are message keys,
 * page identifiers and field identifiers. These are matched by their text, and that text sometimes
 * differs from the field name.
 */
namespace COM.XmlOperate
{
    /// <summary>
    /// Every member is a const, which C# makes implicitly static and fixes at compile time. The
    /// text of each constant is copied into every assembly that references it, so changing a value
    /// only takes effect in projects that are rebuilt. An assembly that is not rebuilt keeps using
    /// the old string. Creating an instance of the class gives access to nothing extra. The values
    /// are independent of each other: PageDeliver is "Deliver" while the delivery node segment is
    /// "Delivery", so one cannot be built from the other by text.
    /// </summary>
    public class TxtPathAndXPath
    {
        #region xml文件路径
        /// <summary>
        /// The @ prefix keeps the backslashes literal, so no escape sequences apply. The path has
        /// no drive letter and no leading separator, so where it points depends on the base
        /// directory it is combined with when it is used. The folder segment "Dispaly" has to match
        /// the directory name on disk exactly as written here.
        /// </summary>
        public const string pathSpotSale = @"Config\sys\Dispaly\DisplayTrade.xml";
        /// <summary>
        /// This path sits in the same directory as pathSpotSale and differs only in its file name.
        /// Moving that directory therefore means changing both constants together.
        /// </summary>
        public const string pathMain = @"Config\sys\Dispaly\DisplayMain.xml";
        #endregion

        #region xml节点路径

        /// <summary>
        /// 登录界面
        /// </summary>
        public const string xpathLogin = @"MainDisplay/LoginWnd/Display";
        /// <summary>
        /// 通讯设置界面
        /// </summary>
        public const string xpathCommuniSet = @"MainDisplay/CommuniSet/Display";
        /// <summary>
        /// 交易tip界面
        /// </summary>
        public const string xpathTradeInfo = @"Trade/Info/Display";
        /// <summary>
        /// 行情信息列设置界面
        /// </summary>
        public const string xpathColSet = @"MainDisplay/MarketUc/ColSet/Display";
        /// <summary>
        /// 走势分析右键菜单
        /// </summary>
        public const string xpathAnalyseMenu = @"MainDisplay/MarketUc/AnalyseMenu/Display";
        /// <summary>
        /// 时间分时配置
        /// </summary>
        public const string xpathTimeLineBase = @"MainDisplay/MarketUc/TimeLine/Base/Display";
        /// <summary>
        /// 分时曲线悬浮提示界面
        /// </summary>
        public const string xpathTimeInfoPanel = @"MainDisplay/MarketUc/TimeLine/InfoPanel/Display";
        /// <summary>
        /// 分时日期类型
        /// </summary>
        public const string xpathDateTimeType = @"MainDisplay/MarketUc/TimeLine/Base/DateType/Display";
        /// <summary>
        /// 分时多股/单股模式
        /// </summary>
        public const string xpathMulteType = @"MainDisplay/MarketUc/TimeLine/Base/MulteType/Display";
        /// <summary>
        /// 分时图下载excel表格标题
        /// </summary>
        public const string xpathFenshiExcelTitle = @"MainDisplay/MarketUc/TimeLine/Base/ExcelFenshiTitle/Display";
        /// <summary>
        /// 分笔图下载excel表格标题
        /// </summary>
        public const string xpathFenbiExcelTitle = @"MainDisplay/MarketUc/TimeLine/Base/ExcelFenbiTitle/Display";
        /// <summary>
        /// K线基本配置路径
        /// </summary>
        public const string xpathKLineBase = @"MainDisplay/MarketUc/KLine/Base/Display";
        /// <summary>
        /// K线周期
        /// </summary>
        public const string xpathKLinePeriod = @"MainDisplay/MarketUc/KLine/Base/KLinePeriod/Display";
        /// <summary>
        /// K线图片导出地址
        /// </summary>
        public const string xpathKLinePic = @"MainDisplay/MarketUc/KLine/Base/KLinePic/Display";
        /// <summary>
        /// K线Excel导出地址
        /// </summary>
        public const string xpathKLineOutExcel = @"MainDisplay/MarketUc/KLine/Base/KLineOutExcel/Display";
        /// <summary>
        /// K线悬浮提示界面
        /// </summary>
        public const string xpathKLineInfoPanel = @"MainDisplay/MarketUc/KLine/InfoPanel/Display";
        /// <summary>
        /// 行情信息配置
        /// </summary>
        public const string xpathBaseInfo = @"MainDisplay/MarketUc/BaseInfo/Display";
        /// <summary>
        /// 走势时间阶梯
        /// </summary>
        public const string xpathPriceStep = @"MainDisplay/MarketUc/PriceStep/Display";
        /// <summary>
        /// 多股同列堆积图配置
        /// </summary>
        public const string xpathMultePeriod = @"MainDisplay/MarketUc/MultePeriodPic/Display";
        /// <summary>
        /// 买5档
        /// </summary>
        public const string xpathFiveBuy = @"MainDisplay/MarketUc/H5Connect/FiveBuy/Display";
        /// <summary>
        /// 卖5档
        /// </summary>
        public const string xpathFiveSell = @"MainDisplay/MarketUc/H5Connect/FiveSell/Display";
        /// <summary>
        /// 十档卖
        /// </summary>
        public const string xpathDelistFiveSell = @"MainDisplay/MarketUc/H5Connect/DelistFiveSell/Display";
        /// <summary>
        /// 十档买
        /// </summary>
        public const string xpathDelistFiveBuy = @"MainDisplay/MarketUc/H5Connect/DelistFiveBuy/Display";
        /// <summary>
        /// 买卖标志
        /// </summary>
        public const string xpathBuySellFlag = @"MainDisplay/MarketUc/H5Connect/BuyAndSell/Display";
        /// <summary>
        /// 商品铂银两队信息
        /// </summary>
        public const string xpathMarketCodeName = @"MainDisplay/MarketUc/H5Connect/MarketCodeName/Display";
        /// <summary>
        /// 交易状态
        /// </summary>
		public const string xpathMarketState = @"MainDisplay/MarketUc/H5Connect/MarketState/Display";
		/// <summary>
		/// 右侧指数
		/// </summary>
		public const string xpathIndexstock = @"MainDisplay/MarketUc/QuotePanel/IndexStock/Display";
        /// <summary>
        /// 专用交易界面
        /// </summary>
        public const string xpathTradeMain = @"Trade/SpotSale/Main/Display";
        /// <summary>
        /// 买入
        /// </summary>
        public const string xpathBuy = @"Trade/SpotSale/Buy/Display";
        /// <summary>
        /// 融资
        /// </summary>
        public const string xpathFinance = @"Trade/SpotSale/Finance/Display";
        /// <summary>
        /// 卖出
        /// </summary>
        public const string xpathSell = @"Trade/SpotSale/Sell/Display";
        /// <summary>
        /// 成交报备
        /// </summary>
        public const string xpathApply = @"Trade/SpotSale/Apply/Display";
        /// <summary>
        /// 撤报池申请
        /// </summary>
        public const string xpathCancel = @"Trade/SpotSale/Cancel/Display";
        /// <summary>
        /// 撤报池申请
        /// </summary>
        public const string xpathCancelApply = @"Trade/SpotSale/CancelApply/Display";
        /// <summary>
        /// 交收
        /// </summary>
        public const string xpathDelivery = @"Trade/SpotSale/Delivery/Display";
        /// <summary>
        /// 配股
        /// </summary>
        public const string xpathRation = @"Trade/SpotSale/Ration/Display";
        /// <summary>
        /// 历史成交查询
        /// </summary>
        public const string xpathHistoryDealQuery = @"Trade/SpotSale/HistoryDealQuery/Display";
        /// <summary>
        /// 配对信息查询
        /// </summary>
        public const string xpathMatchQuery = @"Trade/SpotSale/MatchQuery/Display";
        /// <summary>
        /// 中签信息查询
        /// </summary>
        public const string xpathLuckQuery = @"Trade/SpotSale/LuckQuery/Display";
        /// <summary>
        /// 历史交收查询
        /// </summary>
        public const string xpathDeliveryQuery = @"Trade/SpotSale/DeliveryQuery/Display"; 

        #endregion

        #region 提示信息内容获取
        /// <summary>
        /// T2连接中
        /// </summary>
        public const string strT2Connecting = "T2Connecting";
        /// <summary>
        /// T2已连接
        /// </summary>
        public const string strT2Connected = "T2Connected";
        /// <summary>
        /// T2连接失败
        /// </summary>
        public const string strT2ConnectFail = "T2ConnectFail";
        /// <summary>
        /// T2断开连接
        /// </summary>
        public const string strT2Disconnect = "T2Disconnect";
        /// <summary>
        /// 账户不能为空
        /// </summary>
        public const string strInfoEmptyAccount = "InfoEmptyAccount";
        /// <summary>
        /// 密码不能为空
        /// </summary>
        public const string strInfoEmptyPwd = "InfoEmptyPwd";
        /// <summary>
        /// 验证码不能为空
        /// </summary>
        public const string strInfoEmptyCaptche = "InfoEmptyCaptche";
        /// <summary>
        /// 验证码不正确
        /// </summary>
        public const string strInfoErrorCaptche = "InfoErrorCaptche";
        /// <summary>
        /// 账户已经登录
        /// </summary>
        public const string strInfoAccountLogined = "InfoAccountLogined";
        /// <summary>
        /// 账户校验中
        /// </summary>
        public const string strInfoCheckAccount = "InfoCheckAccount";
        /// <summary>
        /// 获取菜单失败
        /// </summary>
        public const string strInfoGetMenuFail = "InfoGetMenuFail";
        /// <summary>
        /// 退出登录
        /// </summary>
        public const string strInfoExitLogin = "InfoExitLogin";
        /// <summary>
        /// 点击头像,验证码不正确
        /// </summary>
        public const string strLoginErrorCaptche = "LoginErrorCaptche";
        /// <summary>
        /// T2登录成功
        /// </summary>
        public const string strT2LoginSuccess = "LoginSuccess";
        /// <summary>
        /// T2登录失败
        /// </summary>
        public const string strT2LoginFail = "LoginFail";
        /// <summary>
        /// 无交易账户
        /// </summary>
        public const string strT2GetTradeAccountFail = "NoAccount";
        /// <summary>
        /// 交易账户加载成功
        /// </summary>
        public const string strT2GetTradeAccountSuccess = "GetAccount";
        /// <summary>
        /// 至少保留一个文件
        /// </summary>
        public const string strNotRemoveLast = "NotRemoveLast";
        /// <summary>
        /// IP不正确
        /// </summary>
        public const string strIPNotCorrect = "IPNotCorrect";
        /// <summary>
        /// 端口不正确
        /// </summary>
        public const string strPointNotCorrect = "PointNotCorrect";
        /// <summary>
        /// 连接中
        /// </summary>
        public const string strConnected = "Connected";
        /// <summary>
        /// 测速结果
        /// </summary>
        public const string strSpeedResult = "SpeedResult";
        /// <summary>
        /// 重新启动
        /// </summary>
        public const string strRestart = "Restart";
        /// <summary>
        /// 添加成功
        /// </summary>
        public const string strAdded = "Added";
        /// <summary>
        /// 添加失败
        /// </summary>
        public const string strAddFail = "AddFail";
        /// <summary>
        /// 输入名称
        /// </summary>
        public const string strInputName = "InputName";
        /// <summary>
        /// 服务器地址清空成功
        /// </summary>
        public const string strRemoveOk = "RemoveOk";
        /// <summary>
        /// 服务器地址清空失败
        /// </summary>
        public const string strRemoveFail = "RemoveFail";
        /// <summary>
        /// 服务器不存在
        /// </summary>
        public const string strServerNotExist = "ServerNotExist";
        /// <summary>
        /// 超时
        /// </summary>
        public const string strTimeout = "Timeout";
        /// <summary>
        /// 相同值
        /// </summary>
        public const string strSameFile = "SameFile";
        /// <summary>
        /// 导出成功
        /// </summary>
        public const string strExportOk = "ExportOk";
        #endregion

        #region 交易常量
        /// <summary>
        /// 交收页面
        /// </summary>
        public const string PageDeliver = "Deliver";
        /// <summary>
        /// 买入页面
        /// </summary>
        public const string PageBuy = "Buy";
        /// <summary>
        /// 卖出页面
        /// </summary>
        public const string PageSell = "Sell";
        /// <summary>
        /// 申购页面
        /// </summary>
        public const string PageApply = "Apply";
        /// <summary>
        /// 当日成交查询表格
        /// </summary>
        public const string PageMain = "Main";
        /// <summary>
        /// 修改委托窗口
        /// </summary>
        public const string PageChangeOrder = "ChangeOrder";
        /// <summary>
        /// 委托查询窗口
        /// </summary>
        public const string PageSpanQueryBase = "SpanQueryBase";
        /// <summary>
        /// 融资页面
        /// </summary>
        public const string PageFinance = "Finance";
        /// <summary>
        /// 定制查询窗口
        /// </summary>
        public const string PageEntrustBase = "EntrustBase";
        /// <summary>
        /// 交易tip界面
        /// </summary>
        public const string TipBase = "TipBase";
        /// <summary>
        /// 批量买入页面
        /// </summary>
        public const string PageBatchBuy = "BatchBuy";
        /// <summary>
        /// 预买入页面
        /// </summary>
        public const string PagePreBuy = "PreBuy";
        /// <summary>
        /// 批量卖出页面
        /// </summary>
        public const string PageBatchSell = "BatchSell";
        /// <summary>
        /// 撤报池申请页面
        /// </summary>
        public const string PageCancelApply = "CancelApply";
        /// <summary>
        /// 撤单页面
        /// </summary>
        public const string PageCancelOrder = "CancelOrder";
        /// <summary>
        /// 预卖出页面
        /// </summary>
        public const string PagePreSell = "PreSell";
        /// <summary>
        /// 配股页面
        /// </summary>
        public const string PageRation = "Ration";
        /// <summary>
        /// 有效值
        /// </summary>
        public const string strTradeRefresh = "Refresh";
        /// <summary>
        /// 进入方式交易
        /// </summary>
        public const string strWay = "Way";
        /// <summary>
        /// 商品代码交易
        /// </summary>
        public const string strTradeCode = "Code"; 
        /// <summary>
        /// 商品名称交易
        /// </summary>
        public const string strTradeName = "Name";
        /// <summary>
        /// 购买账号交易
        /// </summary>
        public const string strTradeAccount = "Account"; 
        /// <summary>
        /// 价格交易
        /// </summary>
        public const string strTradePrice = "Price"; 
        /// <summary>
        /// 可用资金交易
        /// </summary>
        public const string strTradeCanUseBalance = "CanUseBalance"; 
        /// <summary>
        /// 数量交易
        /// </summary>
        public const string strTradeAmount = "Amount"; 
        /// <summary>
        /// 可委托交易
        /// </summary>
        public const string strTradeCanEntrustAmount = "CanEntrustAmount"; 
        /// <summary>
        /// 全部交易
        /// </summary>
        public const string strTradeBtnAmountAll = "BtnAmountAll"; 
        /// <summary>
        /// 个button1交易
        /// </summary>
        public const string strTradeBtnAmount2 = "BtnAmount2"; 
        /// <summary>
        /// 个button2交易
        /// </summary>
        public const string strTradeBtnAmount3 = "BtnAmount3"; 
        /// <summary>
        /// 个button3交易
        /// </summary>
        public const string strTradeBtnAmount4 = "BtnAmount4"; 
        /// <summary>
        /// 提交按钮交易
        /// </summary>
        public const string strTradeBtnSubmit = "BtnSubmit"; 
        /// <summary>
        /// 单位交易
        /// </summary>
        public const string strTradeUnit = "Unit"; 
        /// <summary>
        /// 日期
        /// </summary>
        public const string strTradeDate = "Date";
        /// <summary>
        /// 重置按钮
        /// </summary>
        public const string strTradeBtnReset = "BtnReset";
        /// <summary>
        /// 编号交易
        /// </summary>
        public const string strTradeNo = "No";
        /// <summary>
        /// 交易条件
        /// </summary>
        public const string strTradeCondition = "Condition";
        /// <summary>
        /// 开始日期
        /// </summary>
        public const string strTradeStartDate = "StartDate";
        /// <summary>
        /// 结束日期
        /// </summary>
        public const string strTradeEndDate = "EndDate";
        /// <summary>
        /// 查询按钮
        /// </summary>
        public const string strTradeBtnQuery = "BtnQuery";
        /// <summary>
        /// 停止
        /// </summary>
        public const string strStop = "BtnStop";
        /// <summary>
        /// 清空
        /// </summary>
        public const string strClear = "BtnClear";
        /// <summary>
        /// 合约
        /// </summary>
        public const string strGather = "Gather";
        /// <summary>
        /// 合约
        /// </summary>
        public const string strCancelGather = "CancelGather";
        /// <summary>
        /// 合约
        /// </summary>
        public const string strGatherCode = "GatherCodeOp";
        /// <summary>
        /// 合约
        /// </summary>
        public const string strGatherCodeDate="GatherDateOpCode";
        /// <summary>
        /// 合约
        /// </summary>
        public const string strPDF = "PDGContract";
        /// <summary>
        /// 委托成功
        /// </summary>
        public const string strEntrustOK = "EntrustOK";
        /// <summary>
        /// 委托失败
        /// </summary>
        public const string strEntrustFail = "EntrustFail";
        /// <summary>
        /// This key is undocumented. Its value is the field name without the str prefix, and it
        /// sits next to the EntrustOK and EntrustFail keys.
        /// </summary>
        public const string strConfirmEntrust = "ConfirmEntrust";
        /// <summary>
        /// The field name and the text differ here: the value is "FinancePriceNotRight", not
        /// "FinancePrice". Anything that matches on the string sees the full value, so a search by
        /// text has to use the value rather than the field name.
        /// </summary>
        public const string strFinancePrice = "FinancePriceNotRight";
        /// <summary>
        /// 商品代码不存在
        /// </summary>
        public const string strTradeCodeNotExist = "CodeNotExist";
        /// <summary>
        /// 未输入商品代码
        /// </summary>
        public const string strTradeCodeNotInput = "CodeNotInput";
        /// <summary>
        /// 商品名称不存在
        /// </summary>
        public const string strTradeNameNotExist = "NameNotExist";
        /// <summary>
        /// 账号不存在
        /// </summary>
        public const string strAccountNotExist = "AccountNotExist";
        /// <summary>
        /// This follows the same NotExist pattern as "CodeNotExist" and "AmountNotExist". Note that
        /// strTradeCodeNotExist drops the Trade part of its field name from its text, while this
        /// key's text matches its field name minus the str prefix.
        /// </summary>
        public const string strPriceNotExist = "PriceNotExist";
        /// <summary>
        /// 价格小于零
        /// </summary>
        public const string strPriceLT0 = "PriceLT0";
        /// <summary>
        /// 没有涨跌幅
        /// </summary>
        public const string strUpDownPriceNull = "UpDownPriceNull";
        /// <summary>
        /// This key pairs with strUpDownPriceNull just above it: "UpDownPriceNull" and
        /// "UpDownPriceNotRight" are two separate keys that share the UpDownPrice stem. Changing
        /// one leaves the other as it is.
        /// </summary>
        public const string strUpDownPriceNotRight = "UpDownPriceNotRight";
        /// <summary>
        /// The trailing 1 is part of the key text, so "PriceGTSell1" and a plain "PriceGTSell"
        /// would be different keys.
        /// </summary>
        public const string strPriceGTSell1 = "PriceGTSell1";
        /// <summary>
        /// This key is the counterpart of strPriceGTSell1, and it too includes the trailing 1 in
        /// its text.
        /// </summary>
        public const string strPriceLTBuy1 = "PriceLTBuy1";
        /// <summary>
        /// 数量不存在
        /// </summary>
        public const string strAmountNotExist = "AmountNotExist";
        /// <summary>
        /// 数量不合法
        /// </summary>
        public const string strAmountNotLegal = "AmountNotLegal";
        /// <summary>
        /// 数量小于零
        /// </summary>
        public const string strAmountLT0 = "AmountLT0";
        /// <summary>
        /// 数量不是整数倍
        /// </summary>
        public const string strAmountNotTimes = "AmountNotTimes";
        /// <summary>
        /// This key is distinct from strAmountNotLegal ("AmountNotLegal"), because the Apply prefix
        /// makes it a different string. Swapping the two constants changes which text a lookup
        /// finds.
        /// </summary>
        public const string strApplyAmountNotLegal = "ApplyAmountNotLegal";
        /// <summary>
        /// 数量大于最大值
        /// </summary>
        public const string strAmountGTMax = "AmountGTMax";
        /// <summary>
        /// 数量小于最小值
        /// </summary>
        public const string strAmountLTMin = "AmountLTMin";
        /// <summary>
        /// 日期为空
        /// </summary>
        public const string strTradeDateNull = "DateNull";
        /// <summary>
        /// 日期大于当日
        /// </summary>
        public const string strTradeDateMoreToday = "DateMoreToday";
        /// <summary>
        /// 交收成功
        /// </summary>
        public const string strDeliveryOk = "DeliverySuccess";
        /// <summary>
        /// 交收失败
        /// </summary>
        public const string strDeliveryFail = "DeliveryFail";
        /// <summary>
        /// 申请成功
        /// </summary>
        public const string strApplyOk = "ApplyOk";
        /// <summary>
        /// 申请失败
        /// </summary>
        public const string strApplyFail = "ApplyFail";
        /// <summary>
        /// 买入功能成功
        /// </summary>
        public const string strBuyOk = "BuyOk";
        /// <summary>
        /// 买入功能失败
        /// </summary>
        public const string strBuyFail = "BuyFail";
        /// <summary>
        /// 融资成功
        /// </summary>
        public const string strFinanceOk = "FinanceOk";
        /// <summary>
        /// 融资失败
        /// </summary>
        public const string strFinanceFail = "FinanceFail";
        /// <summary>
        /// 撤报池请求申请成功
        /// </summary>
        public const string strKillApplyOk = "KillApplyOk";
        /// <summary>
        /// 撤报池请求申请失败
        /// </summary>
        public const string strKillApplyFail = "KillApplyFail";
        /// <summary>
        /// 撤报成功
        /// </summary>
        public const string strKillOk = "KillOk";
        /// <summary>
        /// 撤报失败
        /// </summary>
        public const string strKillFail = "KillFail";
        /// <summary>
        /// 配股成功
        /// </summary>
        public const string strRationOk = "RationOk";
        /// <summary>
        /// 配股失败
        /// </summary>
        public const string strRationFail = "RationFail";
        /// <summary>
        /// 未选中配股记录
        /// </summary>
        public const string strRationNoNotSelect = "RationNoNotSelect";
        /// <summary>
        /// 融资信息
        /// </summary>
        public const string strFinanceReturn = "FinanceReturn";
        /// <summary>
        /// 交收信息
        /// </summary>
        public const string strDeliveryReturn = "DeliveryReturn";
        /// <summary>
        /// 委托信息
        /// </summary>
        public const string strEntrustReturn = "EntrustReturn";
        /// <summary>
        /// 申购信息
        /// </summary>
        public const string strApplyReturn = "ApplyReturn";
        /// <summary>
        /// 配股信息
        /// </summary>
        public const string strRationReturn = "RationReturn";
        /// <summary>
        /// 撤报池请求申请成功信息
        /// </summary>
        public const string strKillApplyReturn = "KillApplyReturn"; 
        #endregion


    }
}
