/*
 * Constants of the fund and delivery screens: the today-delivery grid layout, the transfer-out
 * flow code, the transfer results the server answers ("10" done, "7" still being confirmed), the
 * fund record export layout, the bank transfer display section, the bank flow dictionary, date
 * format, export layout and file name, and the lock screen's display section, keys, hold columns
 * and settings keys.
 */
namespace COM.Common
{
    public static class ConstDefined
    {
        public const string TodayDelivery = "TodayDelivery";
    }

    public static class FuncTypeEnum
    {
        /// <summary>
        /// 资金转出的流水类别
        /// </summary>
        public const string 资金转出 = "1";
    }

    public static class FunctionIDEnum
    {
        public const string Result_Successful = "10";
        public const string Result_OvertimeConfirmation = "7";
    }

    public static class GlobalString
    {
        /// <summary>
        /// 资金转出流水的表格
        /// </summary>
        public const string T2_4 = "EntrustTrade.FundOut.dgInstructionRecord";
    }
}

namespace COM.Misc
{
    public static class DisplayType
    {
        public const string C_BankTransfer = "C_BankTransfer";
    }
}

namespace COM.C14
{
    public static class SpliteConst
    {
        /// <summary>
        /// 转账类别字典
        /// </summary>
        public const string C473BindTransTypeList_keyvalue_0 = "EntrustTrade.F63002ResultTransType";
        public const string C473BindTransTypeList_keyvalue_1 = "yyyyMMdd";
        public const string C473BindTransTypeList_keyvalue_2 = "EntrustTrade.FundRecord.dgTransFlow";
        public const string C473BindTransTypeList_keyvalue_3 = "银行流水查询.xls";
    }
}

namespace COM
{
    public static class DisplaySettingType
    {
        public const string LockHoldFlag = "LockHoldFlag";
    }

    public static class InputControl
    {
        public const string lockPurchasePlanNO = "lockPurchasePlanNO";
        public const string lockSalePlanNO = "lockSalePlanNO";
        public const string LockHoldInputNoEqual = "LockHoldInputNoEqual";
        public const string lockAmountZero = "lockAmountZero";
        public const string lockAmountEqual = "lockAmountEqual";
        public const string LockHold = "LockHold";
        public const string BuyPlanNO = "BuyPlanNO";
        public const string SellPlanNO = "SellPlanNO";
        public const string TranNum = "TranNum";
        public const string LockHoldCofirm = "LockHoldCofirm";
        public const string LockHoldOver = "LockHoldOver";
    }

    public static class DisplayConst
    {
        public const string ZERO = "0";
        public const string ENTER = "\n";
        public const string LETTER_B = "0";
        public const string LETTER_S = "1";
        public const string OrdernArr = "OrdernArr";
    }

    /// <summary>
    /// 持仓表格的列名
    /// </summary>
    public static class BusinessField
    {
        public const string MASTER_BUYORSALE = "MASTER_BUYORSALE";
        public const string MASTER_BGDEFORMAT = "MASTER_BGDEFORMAT";
        public const string MASTER_PIVOTLINE = "MASTER_PIVOTLINE";
        public const string MASTER_CONDECLARENO = "MASTER_CONDECLARENO";
        public const string MASTER_BUSINESSCHARACTER = "MASTER_BUSINESSCHARACTER";
        public const string MASTER_CATEGORYCODE = "MASTER_CATEGORYCODE";
    }

    public static class DictionType
    {
        public const string TO_B_S = "HoldBs";
    }

    public static class OrdStatusInt
    {
        public const string TradeKeyboardKP = "TradeKeyboardKP";
    }

    public static class LockHoldModel
    {
        /// <summary>
        /// 锁仓持仓表格（与持仓导出同一表格设置 TradeKeyValues.Key_Hold_Template）
        /// </summary>
        public static string GetFieldColumn()
        {
            return "HoldGrid";
        }
    }
}
