/*
 * Display-setting sections and keys of the delivery and lock screens: the goods-code section of the
 * delivery query, its grid layout name, and the unlock screen's groups and keys.
 */
namespace Privirio.MeldaLia.T2
{
    /// <summary>
    /// Each key in this file is a public const string whose value repeats its name, so the text is
    /// compiled into every caller; changing a value means rebuilding each assembly that reads it.
    /// </summary>
    public static class SessionIni
    {
        public const string SecGoodsCode = "SecGoodsCode";
    }

    /// <summary>
    /// FunctionIds has no members of its own, only the nested header class.
    /// </summary>
    public static class FunctionIds
    {
        /// <summary>
        /// Because the class is nested, callers reach the name as
        /// FunctionIds.FunctionIdHeader.HisDeliveryQuery.
        /// </summary>
        public static class FunctionIdHeader
        {
            /// <summary>
            /// 交割查询表格
            /// </summary>
            public const string HisDeliveryQuery = "HisDeliveryQuery";
        }
    }

    /// <summary>
    /// Fifteen keys; three end in _GROUP, and the error-message keys come in purchase and sale
    /// pairs for AMOUNT_EXIST and UNLOCK.
    /// </summary>
    public static class DispCode
    {
        /// <summary>
        /// The keys are listed in alphabetical order only; no constant depends on another's value.
        /// </summary>
        public const string SYS_SETTING_CONTENT_GROUP = "SYS_SETTING_CONTENT_GROUP";
        public const string SYS_SETTING_EFFECTIVE_WEIGHT_NUMBER_EXIST = "SYS_SETTING_EFFECTIVE_WEIGHT_NUMBER_EXIST";
        public const string SYS_SETTING_ERRORMSG_AMOUNT_NOT_EQUAL = "SYS_SETTING_ERRORMSG_AMOUNT_NOT_EQUAL";
        public const string SYS_SETTING_ERRORMSG_GROUP = "SYS_SETTING_ERRORMSG_GROUP";
        public const string SYS_SETTING_ERRORMSG_PURCHASE_AMOUNT_EXIST = "SYS_SETTING_ERRORMSG_PURCHASE_AMOUNT_EXIST";
        public const string SYS_SETTING_ERRORMSG_PURCHASE_UNLOCK = "SYS_SETTING_ERRORMSG_PURCHASE_UNLOCK";
        public const string SYS_SETTING_ERRORMSG_SALE_AMOUNT_EXIST = "SYS_SETTING_ERRORMSG_SALE_AMOUNT_EXIST";
        public const string SYS_SETTING_ERRORMSG_SALE_UNLOCK = "SYS_SETTING_ERRORMSG_SALE_UNLOCK";
        public const string SYS_SETTING_FUNCTION_GROUP = "SYS_SETTING_FUNCTION_GROUP";
        public const string SYS_SETTING_TRADE_CONTENT_CONTRACT_AMOUNT_ALIAS = "SYS_SETTING_TRADE_CONTENT_CONTRACT_AMOUNT_ALIAS";
        public const string SYS_SETTING_TRADE_CONTENT_SHIP_TO = "SYS_SETTING_TRADE_CONTENT_SHIP_TO";
        public const string SYS_SETTING_TRADE_CONTENT_TOTAL = "SYS_SETTING_TRADE_CONTENT_TOTAL";
        public const string SYS_SETTING_TRADE_CONTENT_UNLOCKING = "SYS_SETTING_TRADE_CONTENT_UNLOCKING";
        /// <summary>
        /// This key and the next differ only by the _STR suffix, so they are two separate entries,
        /// not aliases.
        /// </summary>
        public const string SYS_SETTING_TRADE_FUNCTION_ITEM_UNLOCKING = "SYS_SETTING_TRADE_FUNCTION_ITEM_UNLOCKING";
        public const string SYS_SETTING_TRADE_FUNCTION_ITEM_UNLOCKING_STR = "SYS_SETTING_TRADE_FUNCTION_ITEM_UNLOCKING_STR";
    }
}
