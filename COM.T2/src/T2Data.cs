/*
 * Collects the fixed strings, and one number, used with the T2 service. These are code values such
 * as NoName, HasName and the entrust ways, field names for request parameters and reply columns,
 * descriptive texts for operations, and names of pushed topics. Most field names equal their
 * constant names, so the value shows the wire name directly. Every member is const except
 * OnceQueryAmount, a static int that code can change at run time and that is read at each use.
 * Const values are copied into referencing code when it is compiled, so changing one takes effect
 * there only after a rebuild. RemarkCanUseBalance and RemarkAvailableFund carry the same text, so
 * output using either reads alike.
 */
namespace COM.T2
{
    /// <summary>
    /// Every member is const or static, so nothing here depends on an instance.
    /// </summary>
    public class T2Data
    {

        /// <summary>
        /// 表示无
        /// </summary>
        public const string NoName = "2";

        /// <summary>
        /// 表示有
        /// </summary>
        public const string HasName = "1";

        /// <summary>
        /// 交易所代码
        /// </summary>
        public const string ExchangeID = "0";

        /// <summary>
        /// 业务类型
        /// </summary>
        public const string BizType = "pcClient";


        /// <summary>
        /// 一次查询的数量， 0为全部查询
        /// </summary>
        public static int OnceQueryAmount = 500;



        /// <summary>
        /// 委托方式，7,营业部委托
        /// </summary>      
        public const string OpEntrustWay = "7";

        /// <summary>
        /// 委托方式，电话委托
        /// </summary>
        public const string EntrustWay_dhq = "1";

        /// <summary>
        /// 申请方式（赎回方式）
        /// </summary>
        public const string ApplyWay = "ApplyWay";


        /// <summary>
        /// 返回字段：商品配号
        /// </summary>
        public const string Choice = "Choice";

        /// <summary>
        /// 返回字段:商品代码
        /// </summary>       
        public const string StockCode = "StockCode";

        /// <summary>
        /// 返回字段：商品名称
        /// </summary>
        public const string StockName = "StockName";

        /// <summary>
        /// 成交性质
        /// </summary>
        public const string EntrustProp = "EntrustProp";

        /// <summary>
        /// 返回字段：已成交数量
        /// </summary>
        public const string DealAmount = "DealAmount";

        /// <summary>
        /// 返回字段：已成交金额
        /// </summary>
        public const string DealBalance = "DealBalance";

        /// <summary>
        /// 返回字段：委托序号
        /// </summary>
        public const string OrderNo = "OrderNo";

        /// <summary>
        /// 返回字段：订单单价
        /// </summary>
        public const string OrderPrice = "OrderPrice";

        /// <summary>
        /// 返回字段：订单数量
        /// </summary>
        public const string OrderAmount = "OrderAmount";

        /// <summary>
        /// 返回字段：资金账号
        /// </summary>
        public const string FundAccount = "FundAccount";

        /// <summary>
        /// 返回字段：申购成交序号
        /// </summary>
        public const string ApplyNo = "ApplyNo";

        /// <summary>
        /// 返回字段：已申购数量
        /// </summary>
        public const string ApplyAmount = "ApplyAmount";

        /// <summary>
        /// 返回字段：已申购金额
        /// </summary>
        public const string ApplyMoney = "ApplyMoney";

        /// <summary>
        /// 仓单号
        /// </summary>
        public const string ReceiptNo = "receiptNo";

        /// <summary>
        /// Distinct from ReceiptNo, whose value "receiptNo" starts with a lower-case letter. This
        /// value is "ReceiptNum", so the two name different fields.
        /// </summary>
        public const string ReceiptNum = "ReceiptNum";

        /// <summary>
        /// The value repeats the constant's name with the same casing, as most field names here do.
        /// </summary>
        public const string RequestNum = "RequestNum";

        /// <summary>
        /// 成交表中的字段，成交性质的英文
        /// </summary>
        public const string Postion = "Postion";

        /// <summary>
        /// 申请提交
        /// </summary>
        public const string ActionIn = "ActionIn";

        /// <summary>
        ///  价格
        /// </summary>
        public const string Price = "Price";

        /// <summary>
        /// A separate name from Price; a value stored under one is not found under the other.
        /// </summary>
        public const string FenPrice = "FenPrice";

        /// <summary>
        /// A generic name. OrderAmount, DealAmount and ApplyAmount above are separate fields, not
        /// aliases of it.
        /// </summary>
        public const string Amount = "Amount";

        /// <summary>
        /// Separate from FundAccount and SettlementAccount; each constant is its own field name.
        /// </summary>
        public const string Account = "Account";

        /// <summary>
        /// Renaming the constant without its value keeps the wire name the same, because only the
        /// string is sent.
        /// </summary>
        public const string SettlementAccount = "SettlementAccount";

        /// <summary>
        /// 开始日期
        /// </summary>
        public const string StartDate = "StartDate";

        /// <summary>
        /// 结束日期
        /// </summary>
        public const string EndDate = "EndDate";

        /// <summary>
        /// A single-day name, separate from StartDate and EndDate. The range check in SendT2Msg
        /// searches for the literal texts "StartDate" and "EndDate", not for these constants, so
        /// editing them here does not change that check.
        /// </summary>
        public const string Date = "Date";

        /// <summary>
        /// 交收方式
        /// </summary>
        public const string Mode = "Mode";

        /// <summary>
        /// QueryBs and Bs are two different names, so a field set under one is not read under the
        /// other.
        /// </summary>
        public const string QueryBs = "QueryBs";

        /// <summary>
        /// Differs from EntrustBS below in case as well as in text.
        /// </summary>
        public const string Bs = "Bs";

        /// <summary>
        /// The value repeats the constant's name, as for its neighbours.
        /// </summary>
        public const string ListingDirection = "ListingDirection";

        /// <summary>
        /// Separate from NewPwd below; both are plain string field names.
        /// </summary>
        public const string OldPwd = "OldPwd";

        /// <summary>
        /// Paired with OldPwd above and PwdType below; each is an independent name.
        /// </summary>
        public const string NewPwd = "NewPwd";

        /// <summary>
        /// The value repeats the constant's name.
        /// </summary>
        public const string PwdType = "PwdType";

        /// <summary>
        /// A name of its own, not a variant of OrderNo above.
        /// </summary>
        public const string TransOutOrderNo = "TransOutOrderNo";

        /// <summary>
        /// The value repeats the constant's name.
        /// </summary>
        public const string MoneyType = "MoneyType";

        /// <summary>
        /// A field name. The Remark-prefixed constants below are different: their values are
        /// descriptive texts, not field names.
        /// </summary>
        public const string Remark = "Remark";

        //对手方委托编号
        public const string OppEntrustNo = "OppEntrustNo";

        /// <summary>
        /// NoName and HasName above hold the text codes "2" and "1", not numbers or booleans.
        /// </summary>
        public const string NameFlag = "NameFlag";

        /// <summary>
        /// Like OppEntrustNo above, this is a name separate from the plain Account and OrderNo
        /// fields.
        /// </summary>
        public const string OppTradeAccount = "OppTradeAccount";

        /// <summary>
        /// This is the field name. OpEntrustWay and EntrustWay_dhq above are values for a field,
        /// "7" and "1", not names.
        /// </summary>
        public const string EntrustWay = "EntrustWay";

        /// <summary>
        /// Written with an upper-case "BS", unlike Bs and QueryBs above.
        /// </summary>
        public const string EntrustBS = "EntrustBS";

        /// <summary>
        /// A field name. ExchangeID above holds the code "0", not a name.
        /// </summary>
        public const string MarketID = "MarketID";
 
        /// <summary>
        /// The last field name. The constants after it are descriptive texts, then names of pushed
        /// topics written in two styles: upper case with underscores, and dotted lower case.
        /// </summary>
        public const string EnableSellAmount = "EnableSellAmount";


        /// <summary>
        /// 委托下单
        /// </summary>
        public const string RemarkHangEntrust = "点选下单";

        /// <summary>
        /// 摘牌
        /// </summary>
        public const string RemarkDelistTrade = "摘牌";

        /// <summary>
        /// 买入挂牌
        /// </summary>
        public const string RemarkHangTradeBuy = "买入挂牌";

        /// <summary>
        /// 卖出挂牌
        /// </summary>
        public const string RemarkHangTradeSell = "卖出挂牌";


        //*------------- 委托交易-----------//
        /// <summary>
        /// 可用资金查询
        /// </summary>
        public const string RemarkCanUseBalance = "可用资金查询";

        /// <summary>
        /// 普通委托
        /// </summary>
        public const string RemarkBuy = "普通委托";

        /// <summary>
        /// 发售委托
        /// </summary>
        public const string RemarkBuyfs = "发售委托";

        /// <summary>
        /// 即期申购委托
        /// </summary>
        public const string RemarkIntime = "即期委托";

        /// <summary>
        /// 委托商品信息查询
        /// </summary>
        public const string RemarkQueryGoodInfo = "委托商品信息查询";

        /// <summary>
        /// 用户最大交易量查询
        /// </summary>
        public const string RemarkQueryInfo = "用户最大交易量查询";


        ///融资评估
        public const string RemarkFinanceEvaluate = "融资评估";

        //融资匹配
        public const string RemarkFinanceMatch = "融资匹配";

        //保存融资订单号
        public const string RemarkSaveFinanceOrder = "融资下单";
        //*-------------增发申购委托---------------*//

        //申购
        public const string RamrkApply = "申购操作";

        //市场查询
        public const string RemarkCanApply = "市场查询";

        //*--------------增发申购撤单操作--------------*//

        /// <summary>
        /// 撤单操作
        /// </summary>
        public const string RemarkCancel = "撤单操作";

        /// <summary>
        /// 撤单查询
        /// </summary>
        public const string RemarkQueryCancel = "撤单查询";

        /// <summary>
        /// 申购撤单
        /// </summary>
        public const string RamrkCancelApply = "申购撤单操作";

        /// <summary>
        /// 申购撤单查询
        /// </summary>
        public const string RemarkQueryCancelApply = "申购撤单查询";

        //*--------------增发配售-----------------------*//

        /// <summary>
        /// 增发停股配售委托及用户配售额度查询
        /// </summary>
        public const string RemarkSubmitRation = "确认增发配售操作";

        /// <summary>
        /// 增发配售查询
        /// </summary>
        public const string RemarkRation = "增发配售查询";

        /// <summary>
        /// 交收操作
        /// </summary>
        public const string RamrkDelivery = "交收操作";

        /// <summary>
        /// 持仓查询
        /// </summary>
        public const string RemarkHold = "持仓查询";

        /// <summary>
        /// 资金查询
        /// </summary>
        public const string RemarkAsset = "资金查询";

        /// <summary>
        /// 当日委托查询
        /// </summary>
        public const string RemarkTodayEntrust = "当日委托查询";

        /// <summary>
        /// 当日成交查询
        /// </summary>
        public const string RemarkTodayDeal = "当日成交查询";

        /// <summary>
        /// 历史委托查询
        /// </summary>
        public const string RemarkHistoryEntrust = "历史委托查询";

        /// <summary>
        /// 历史成交查询
        /// </summary>
        public const string RemarkHistoryDeal = "历史成交查询";

        /// <summary>
        /// 商品配号查询
        /// </summary>
        public const string RemarkMatch = "商品配号查询";

        /// <summary>
        /// 中签查询
        /// </summary>
        public const string RemarkLuck = "中签查询";

        /// <summary>
        /// 交收查询
        /// </summary>
        public const string RemarkDeliveryQuery = "交收查询";

        /// <summary>
        /// 融资成交信息查询
        /// </summary>
        public const string RemarkQueryFinance = "融资成交信息查询";

        /// <summary>
        /// 仓单查询
        /// </summary>
        public const string RemarkQueryReceipt = "仓单查询";

        /// <summary>
        /// 融资匹配取消
        /// </summary>
        public const string RemarkFinanceMatchCancel = "融资匹配取消";

        /// <summary>
        /// 根据仓单查询可份额化数量
        /// </summary>
        public const string RemarkWhreceiptToStockAmount = "根据仓单查询可份额化数量";

        /// <summary>
        /// 资金账户查询
        /// </summary>
        public const string RemarkFundAccount = "资金账户查询";

        /// <summary>
        /// 结算账户查询
        /// </summary>
        public const string RemarkSettlementAccount = "结算账户查询";

        /// <summary>
        /// 可用资金查询
        /// </summary>
        public const string RemarkAvailableFund = "可用资金查询";

        /// <summary>
        /// 绑卡信息查询
        /// </summary>
        public const string RemarkBankAccountListByFundAccount = "绑卡信息查询";

        /// <summary>
        /// 资金账户转结算账户
        /// </summary>
        public const string RemarkFundAccountTransToSettAccount = "资金账户转结算账户";

        /// <summary>
        /// 结算账户转资金账户
        /// </summary>
        public const string RemarkSettAccountTransToFundAccount = "结算账户转资金账户";

        /// <summary>
        /// 资金出金
        /// </summary>
        public const string RemarkFundOut = "资金出金";

        /// <summary>
        /// 资金流水查询
        /// </summary>
        public const string RemarkFunds = "资金流水查询";


        /// <summary>
        /// 交易账户推送完成主题
        /// </summary>
        public const string ExchageAccontInfo = "EXCH_ACCOUC_STATE_NOTICE";

        /// <summary>
        /// 公告信息推送主题
        /// </summary>
        public const string NoticeInfo = "NOTICE_INFO";

        /// <summary>
        /// 交易状态推送主题
        /// </summary>
        public const string TradeStatus = "exchange.uft.market.status";

        /// <summary>
        /// 委托状态推送主题
        /// </summary>
        public const string EntrustStatusInfo = "exchange.uft.entrust.status";

        /// <summary>
        /// 买入挂牌委托成交完成推送完成主题
        /// </summary>
        public const string DealFinishInfo = "exchange.uft.entrust.finish";

        /// <summary>
        /// 成交信息推送主题
        /// </summary>
        public const string DealStatusInfo = "exchange.uft.report.lx.match";
    }
}
