/*
 * Exposes each back-office function number as a read-only static int property, grouped in regions
 * by service area: login, basic info, funds, positions, delivery, locking, statements and
 * arbitrage. Every getter forwards to the same-named member of T2FuncPara. The class therefore
 * holds no state of its own, and nothing has to be initialized or called in any order before a
 * property is read. Callers write T2FunctionID.Login and get whatever number T2FuncPara supplies
 * at that moment.
 */
using COM.XmlOperate;

namespace COM.T2
{
    /// <summary>
    /// T2中的功能ID
    /// </summary>
    public class T2FunctionID
    {
        #region 1.20.1基础及登录
        /// <summary>
        /// 用户登录
        /// </summary>
        public static int Login
        {
            // No setter is declared, so callers can read a function number through this class but
            // never reassign it.
            get
            {
                // The value is read through on every access rather than copied into a field here,
                // so it always matches what T2FuncPara currently returns.
                return T2FuncPara.Login;
            }
        }

        /// <summary>
        /// 联动账号登陆
        /// </summary>
        public static int AssetLogin
        {
            get
            {
                // Kept separate from Login because the two read different T2FuncPara members, so
                // each can carry its own function number.
                return T2FuncPara.AssetLogin;
            }
        }

        /// <summary>
        /// 用户注销
        /// </summary>
        public static int Exit
        {
            get
            {
                return T2FuncPara.Exit;
            }
        }

        /// <summary>
        /// 心跳信息
        /// </summary>
        public static int HeartBeat
        {
            get
            {
                // Like every getter here, this does no validation: if T2FuncPara yields zero or a
                // number already used by another function, callers receive it unchanged.
                return T2FuncPara.HeartBeat;
            }
        }

        /// <summary>
        /// 操作员资金账户及银行账户查询
        /// </summary>
        public static int QueryOperatorList
        {
            get
            {
                // One number covers both fund and bank accounts of the operator, unlike
                // GetFundAccount and GetBankAccount below, which each read their own member.
                return T2FuncPara.QueryOperatorList;
            }
        }

        /// <summary>
        /// 获取公告列表
        /// </summary>
        public static int GetNoticeInfoList
        {
            get
            {
                return T2FuncPara.GetNoticeInfoList;
            }
        }

        /// <summary>
        /// 获取公告
        /// </summary>
        public static int GetNoticeInfoByCode
        {
            get
            {
                // Shares its summary text with GetNotice below, but the two read different
                // T2FuncPara members, so choose by property name rather than by description.
                return T2FuncPara.GetNoticeInfoByCode;
            }
        }

        /// <summary>
        /// 取得市场信息
        /// </summary>
        public static int GetMarketInfo
        {
            get
            {
                return T2FuncPara.GetMarketInfo;
            }
        }
        #endregion

        #region 1.30.1基本信息
        /// <summary>
        /// 获取公告
        /// </summary>
        public static int GetNotice
        {
            get
            {
                // Distinct from GetNoticeInfoList and GetNoticeInfoByCode in the login region;
                // each of the three reads its own T2FuncPara member.
                return T2FuncPara.GetNotice;
            }
        }

        /// <summary>
        /// 业务角色查询
        /// </summary>
        public static int GetBizRole
        {
            get
            {
                return T2FuncPara.GetBizRole;
            }
        }

        /// <summary>
        /// 资金账户查询
        /// </summary>
        public static int GetFundAccount
        {
            get
            {
                return T2FuncPara.GetFundAccount;
            }
        }

        /// <summary>
        /// 结算账户查询
        /// </summary>
        public static int GetSettlementAccount
        {
            get
            {
                return T2FuncPara.GetSettlementAccount;
            }
        }

        /// <summary>
        /// 子账户查询
        /// </summary>
        public static int GetSubsidiaryAccount
        {
            get
            {
                return T2FuncPara.GetSubsidiaryAccount;
            }
        }

        /// <summary>
        /// 银行账户查询
        /// </summary>
        public static int GetBankAccount
        {
            get
            {
                return T2FuncPara.GetBankAccount;
            }
        }

        /// <summary>
        /// 银行余额查询
        /// </summary>
        public static int BankQuery
        {
            get
            {
                // Separate from GetBankAccount: that one reads the bank account record, while this
                // reads the number for the bank balance query.
                return T2FuncPara.BankQuery;
            }
        }
        #endregion

        #region 1.30.3资金操作查询
        /// <summary>
        /// 资金转入
        /// </summary>
        public static int FundIn
        {
            get
            {
                // FundIn and FundOut read separate members, so the direction of a transfer is
                // fixed by which property the caller picks, not by any argument.
                return T2FuncPara.FundIn;
            }
        }

        /// <summary>
        /// 资金转出
        /// </summary>
        public static int FundOut
        {
            get
            {
                return T2FuncPara.FundOut;
            }
        }

        /// <summary>
        /// 银行取款
        /// </summary>
        public static int WithdrawCash
        {
            get
            {
                return T2FuncPara.WithdrawCash;
            }
        }

        /// <summary>
        /// 资金账户余额查询
        /// </summary>
        public static int FundAccountBanlaceQuery
        {
            get
            {
                // The three balance queries (fund, settlement, subsidiary account) each map to
                // their own number and pair with the three account queries in the basic info
                // region.
                return T2FuncPara.FundAccountBanlaceQuery;
            }
        }

        /// <summary>
        /// 结算账户余额查询
        /// </summary>
        public static int SettlementAccountBanlaceQuery
        {
            get
            {
                return T2FuncPara.SettlementAccountBanlaceQuery;
            }
        }

        /// <summary>
        /// 子账户余额查询
        /// </summary>
        public static int SubsidiaryAccountBanlaceQuery
        {
            get
            {
                return T2FuncPara.SubsidiaryAccountBanlaceQuery;
            }
        }

        /// <summary>
        /// 可撤查询
        /// </summary>
        public static int QueryRevoke
        {
            get
            {
                return T2FuncPara.QueryRevoke;
            }
        }

        /// <summary>
        /// 撤单
        /// </summary>
        public static int RevokeOrder
        {
            get
            {
                // Sits with the funds operations and is distinct from DeliveryRevoke in the
                // delivery region, which reads its own member.
                return T2FuncPara.RevokeOrder;
            }
        }

        /// <summary>
        /// 资金密码修改
        /// </summary>
        public static int ChangePayPwd
        {
            get
            {
                return T2FuncPara.ChangePayPwd;
            }
        }

        /// <summary>
        /// 资金记录查询
        /// </summary>
        public static int FundRecordQuery
        {
            get
            {
                return T2FuncPara.FundRecordQuery;
            }
        }

        /// <summary>
        /// 银行流水查询
        /// </summary>
        public static int BankFlowQuery
        {
            get
            {
                return T2FuncPara.BankFlowQuery;
            }
        }
        #endregion

        #region 1.3.4.1持仓查询
        /// <summary>
        /// 持仓查询
        /// </summary>
        public static int HoldQuery
        {
            get
            {
                return T2FuncPara.HoldQuery;
            }
        }

        /// <summary>
        /// 持仓明细查询
        /// </summary>
        public static int HoldDetailQuery
        {
            get
            {
                return T2FuncPara.HoldDetailQuery;
            }
        }

        /// <summary>
        /// 锁定查询
        /// </summary>
        public static int LockQuery
        {
            get
            {
                // Only the query for locked positions; the functions that change a lock are
                // LockPosition and UnLockPosition further down.
                return T2FuncPara.LockQuery;
            }
        }
        #endregion

        #region 3.5.1.1交收申报
        /// <summary>
        /// 交收申报
        /// </summary>
        public static int DeliveryApply
        {
            get
            {
                return T2FuncPara.DeliveryApply;
            }
        }

        /// <summary>
        /// 交收撤单
        /// </summary>
        public static int DeliveryRevoke
        {
            get
            {
                return T2FuncPara.DeliveryRevoke;
            }
        }

        /// <summary>
        /// 交收查询
        /// </summary>
        public static int TodayDeliveryQuery
        {
            get
            {
                // Today's and historical deliveries are read from separate members, so each has
                // its own function number.
                return T2FuncPara.TodayDeliveryQuery;
            }
        }

        /// <summary>
        /// 历史交收查询
        /// </summary>
        public static int HisDeliveryQuery
        {
            get
            {
                return T2FuncPara.HisDeliveryQuery;
            }
        }
        #endregion

        #region 3.5.2.1锁定解锁
        /// <summary>
        /// 锁定
        /// </summary>
        public static int LockPosition
        {
            get
            {
                // LockPosition and UnLockPosition are two numbers, not one function with a flag,
                // so undoing a lock uses the other property.
                return T2FuncPara.LockPosition;
            }
        }

        /// <summary>
        /// 解锁
        /// </summary>
        public static int UnLockPosition
        {
            get
            {
                return T2FuncPara.UnLockPosition;
            }
        }
        #endregion

        #region 3.5.3.1账单及统计查询
        /// <summary>
        /// 账单查询
        /// </summary>
        public static int BillQuery
        {
            get
            {
                return T2FuncPara.BillQuery;
            }
        }

        /// <summary>
        /// 成交统计
        /// </summary>
        public static int DealSummaryQuery
        {
            get
            {
                // Its summary text matches ArbitrageDealSummaryQuery, yet the two read different
                // members; only the Arbitrage prefix tells them apart.
                return T2FuncPara.DealSummaryQuery;
            }
        }

        /// <summary>
        /// 转账统计
        /// </summary>
        public static int TransSummaryQuery
        {
            get
            {
                return T2FuncPara.TransSummaryQuery;
            }
        }

        /// <summary>
        /// 持仓统计
        /// </summary>
        public static int HoldSummaryQuery
        {
            get
            {
                return T2FuncPara.HoldSummaryQuery;
            }
        }

        /// <summary>
        /// 计划统计
        /// </summary>
        public static int PlanSummaryQuery
        {
            get
            {
                return T2FuncPara.PlanSummaryQuery;
            }
        }

        /// <summary>
        /// 计划明细
        /// </summary>
        public static int PlanDetailQuery
        {
            get
            {
                return T2FuncPara.PlanDetailQuery;
            }
        }


        /// <summary>
        /// 成交查询
        /// </summary>
        public static int ArbitrageDealQuery
        {
            get
            {
                // Begins the arbitrage set. It shares a region with the statement queries but
                // takes each number from its own Arbitrage-prefixed T2FuncPara member.
                return T2FuncPara.ArbitrageDealQuery;
            }
        }

        /// <summary>
        /// 成交统计
        /// </summary>
        public static int ArbitrageDealSummaryQuery
        {
            get
            {
                return T2FuncPara.ArbitrageDealSummaryQuery;
            }
        }

        /// <summary>
        /// 成交明细
        /// </summary>
        public static int ArbitrageDealDetailQuery
        {
            get
            {
                return T2FuncPara.ArbitrageDealDetailQuery;
            }
        }

        /// <summary>
        /// 持仓统计
        /// </summary>
        public static int ArbitrageHoldSummaryQuery
        {
            get
            {
                return T2FuncPara.ArbitrageHoldSummaryQuery;
            }
        }

        /// <summary>
        /// 计划统计
        /// </summary>
        public static int ArbitragePlanSummaryQuery
        {
            get
            {
                return T2FuncPara.ArbitragePlanSummaryQuery;
            }
        }

        /// <summary>
        /// 计划明细
        /// </summary>
        public static int ArbitragePlanDetailQuery
        {
            get
            {
                // A new function needs a matching member in T2FuncPara and a getter here that
                // forwards to it in the same way.
                return T2FuncPara.ArbitragePlanDetailQuery;
            }
        }
        #endregion

        /// <summary>
        /// 套利下单
        /// </summary>
        public static int ArbitrageEntrust
        {
            get
            {
                return T2FuncPara.ArbitrageEntrust;
            }
        }

        /// <summary>
        /// 套利撤单
        /// </summary>
        public static int ArbitrageEntrustCancel
        {
            get
            {
                return T2FuncPara.ArbitrageEntrustCancel;
            }
        }

        /// <summary>
        /// 实时持仓
        /// </summary>
        public static int RealTimePosition
        {
            get
            {
                return T2FuncPara.RealTimePosition;
            }
        }

        /// <summary>
        /// 分离结算过程查询
        /// </summary>
        public static int SettlementProcessQuery
        {
            get
            {
                return T2FuncPara.SettlementProcessQuery;
            }
        }

        /// <summary>
        /// 合并结算过程查询
        /// </summary>
        public static int SettlementProcessQueryDetail
        {
            get
            {
                return T2FuncPara.SettlementProcessQueryDetail;
            }
        }

        /// <summary>
        /// 行情数据
        /// </summary>
        public static int MarketData
        {
            get
            {
                return T2FuncPara.MarketData;
            }
        }

        /// <summary>
        /// 持仓比例
        /// </summary>
        public static int HoldPositionPortion
        {
            get
            {
                return T2FuncPara.HoldPositionPortion;
            }
        }

        /// <summary>
        /// 交易手续费查询
        /// </summary>
        public static int TradePoundageQuery
        {
            get
            {
                return T2FuncPara.TradePoundageQuery;
            }
        }

        /// <summary>
        /// 录入方式（下单设置 OrdRansact 中的分组名）
        /// </summary>
        public const string InputMethod = "InputMethod";
    }
}
