/*
 * Setting keys of the embedded order panel: its group in the order settings with the lock,
 * price-limit and keyboard-wizard flags, and its automatic amounts in the system settings.
 */
namespace Privirio.MeldaLia.AutoReq
{
    public static class ordransactXmlOperate
    {
        public const string Layout = "Layout";
        public const string CustomerLock = "CustomerLock";
        public const string StockCodeLock = "StockCodeLock";
        public const string PriceTypeLock = "PriceTypeLock";
        public const string AmountSetLock = "AmountSetLock";
        public const string LimitCheck = "LimitCheck";
        public const string isShowKeyboard = "isShowKeyboard";
    }

    public static class systemXmlOperate
    {
        public const string AutoAmount = "AutoAmount";
        public const string AutoLockAmount = "AutoLockAmount";
        public const string AutoAmountNumber = "AutoAmountNumber";
    }
}
