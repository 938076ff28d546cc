/*
 * Names of the fund screens: the transfer-out view model's notified property names and default
 * export file, and the withdraw screen's flow code and display keys.
 */
namespace Privirio.MeldaLia.EntrustTrade
{
    public static class EntrustStrings
    {
        public const string Property_Balance = "Balance";
        public const string Property_BankName = "BankName";
        public const string Property_SubsidiaryAccount = "SubsidiaryAccount";
        public const string Property_Amount = "Amount";
        public const string Property_IsShow = "IsShow";
        public const string Property_ListFundRecord = "ListFundRecord";
        public const string Export_Excel_FundOut = "资金转出.xls";
    }
}

namespace Privirio.MeldaLia.BusinessModel
{
    public static class Constant
    {
        /// <summary>
        /// 取款的流水类别
        /// </summary>
        public const string FundRecordCode = "期取银";
        public const string MagInList = "MagInList";
        public const string MagKeyListIDIsNull = "MagKeyListIDIsNull";
        public const string MagKeyListIDIsNullClew = "MagKeyListIDIsNullClew";
        public const string MagKeyWithdrawSuc = "MagKeyWithdrawSuc";
        public const string MagKeyWithdrawFai = "MagKeyWithdrawFai";
    }
}
