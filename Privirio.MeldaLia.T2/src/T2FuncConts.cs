namespace Privirio.MeldaLia.T2
{
    /// <summary>
    /// 功能编号
    /// </summary>
    public class T2FuncConts
    {
        /// <summary>
        /// 常用报价
        /// </summary>
        public const string OpEntrustWay = "0";
        /// <summary>
        /// 常用报价
        /// </summary>
        public const string EntrustWay = "1";

        /// <summary>
        /// 交易下单
        /// </summary>
        public const int SubmitEntrust = 305600;
        /// <summary>
        /// 可用资金查询
        /// </summary>
        public const int EnabledAmount = 305632;
        /// <summary>
        /// 套利可用资金查询
        /// </summary>
        public const int ArbEnabledAmount = 305648;
        /// <summary>
        /// 库存查询
        /// </summary>
        public const int StockInfoQuery = 305630;
        /// <summary>
        /// 套利价差查询
        /// </summary>
        public const int ArbitragePriceQuery = 305532;
        /// <summary>
        /// 分账户查询
        /// </summary>
        public const int SubsidiaryAccountQuery = 0;


        //order query

        /// <summary>
        /// 普通委托查询（个人有效委托查询）
        /// </summary>
        public const int IDQueryOrder = 305633;
        /// <summary>
        /// 普通委托表
        /// </summary>
        public const string DGOrder = "Order";
        /// <summary>
        /// 对账面委托表
        /// </summary>
        public const string DGContactOrder = "ContactOrder";

        /// <summary>
        /// 普通成交查询（成交流水查询）
        /// </summary>
        public const int IDQueryDeal = 305634;
        /// <summary>
        /// 普通成交表
        /// </summary>
        public const string DGDeal = "Deal";

        /// <summary>
        /// 未触发查询（条件预约单）
        /// </summary>
        public const int IDQueryPlan = 305635;
        /// <summary>
        /// 预约单表
        /// </summary>
        public const string DGPlan = "Plan";

        /// <summary>
        /// 持仓汇总查询
        /// </summary>
        public const int IDQueryHoldDetailed = 307067;
        /// <summary>
        /// 持仓汇总表
        /// </summary>
        public const string DGHoldDetailed = "dgHoldDetail";

        /// <summary>
        /// 实时撤单查询
        /// </summary>
        public const int IDQueryCancel = 3;
        /// <summary>
        /// 实时撤单表
        /// </summary>
        public const string DGCancel = "Cancel";

        /// <summary>
        /// 预埋单查询
        /// </summary>
        public const int IDQueryPre = 4;
        /// <summary>
        /// 预埋单表
        /// </summary>
        public const string DGPre = "PreOrder";


        // HisOrder query

        /// <summary>
        /// 历史成交查询
        /// </summary>
        public const int IDHisOrder = 301636;
        /// <summary>
        /// 历史成交表
        /// </summary>
        public const string DGHisOrder = "DGHisOrder";
        /// <summary>
        /// 历史套利成交表
        /// </summary>
        public const string DGArbHisOrder = "DGArbHisOrder";

        /// <summary>
        /// 历史委托查询
        /// </summary>
        public const int IDHisDeal = 301635;
        /// <summary>
        /// 历史委托表
        /// </summary>
        public const string DGHisDeal = "DGHisDeal";
        /// <summary>
        /// 历史套利委托表
        /// </summary>
        public const string DGArbHisDeal = "DGArbHisDeal";

        //套利

        /// <summary>
        /// 套利有效委托查询
        /// </summary>
        public const int IDArbitrageOrder = 305640;
        /// <summary>
        /// 套利有效委托表
        /// </summary>
        public const string DGArbitrageOrder = "ArbitrageOrder";
        /// <summary>
        /// 套利成交流水查询
        /// </summary>
        public const int IDArbitrageDeal = 305641;
        /// <summary>
        /// 套利成交流水表
        /// </summary>
        public const string DGArbitrageDeal = "ArbitrageDeal";
        /// <summary>
        /// 套利预约单查询
        /// </summary>
        public const int IDArbitragePlan = 305642;
        /// <summary>
        /// 套利预约单表
        /// </summary>
        public const string DGArbitragePlan = "ArbitragePlan";
        /// <summary>
        /// 套利撤单查询
        /// </summary>
        public const int IDArbitrageCancel = 8;
        /// <summary>
        /// 套利撤单表
        /// </summary>
        public const string DGArbitrageCancel = "ArbitrageCancel";

        //资金

        /// <summary>
        /// 子账户一览查询
        /// </summary>
        public const int IDSubsidiaryAccountListQuery = 306285;

        /// <summary>
        /// 子账户查询
        /// </summary>
        public const int IDSubsidiaryAccountQuery = 306291;

        /// <summary>
        /// 资金账户一览查询
        /// </summary>
        public const int IDFundAccountListQuery = 306284;

        /// <summary>
        /// 结算账户一览查询
        /// </summary>
        public const int IDSettlementAccountListQuery = 306286;

        /// <summary>
        /// 资金账户可用余额查询
        /// </summary>
        public const int IDFundAccountCanUseBanlaceQuery = 306287;

        /// <summary>
        /// 结算账户可用余额查询
        /// </summary>
        public const int IDSettlementAccountCanUseBanlaceQuery = 306288;

        /// <summary>
        /// 出金查询
        /// </summary>
        public const int IDWithdrawCash = 306283;

        /// <summary>
        /// 锁仓
        /// </summary>
        public const int LockPosition = 307101;
    } 
}
