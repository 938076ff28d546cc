/*
 * Names the values that CacheDataManager supplies from session state; a Function.xml field with
 * Source="Cache" carries one of these names.
 */
namespace COM.T2
{
    /// <summary>
    /// 缓存字段名
    /// </summary>
    public static class CacheDataField
    {
        public const string UserId = "UserId";
        public const string ExchangeAccount = "ExchangeAccount";
        public const string FundAccount = "FundAccount";
        public const string IpAddress = "IpAddress";
        public const string Port = "Port";
        public const string RootUserAccount = "RootUserAccount";
        public const string Other = "Other";
        public const string String = "String";
        public const string Int = "Int";
        public const string MacAddress = "MacAddress";
    }
}
