/*
 * Single Chinese characters and short phrases under their pinyin, from which the query screens
 * build their captions and messages.
 */
namespace COM.Model
{
    /// <summary>
    /// Every member is a const string, so its value is copied into each compiled caller, and a text
    /// changed here takes effect only after those callers are rebuilt.
    /// </summary>
    public static class Chinese
    {
        /// <summary>
        /// Constants join into phrases with +, and a join of consts is folded at compile time: QING
        /// + XUAN + ZE gives "请选择".
        /// </summary>
        public const string BU = "部";
        public const string CE = "策";
        public const string CHENG = "成";
        public const string DAN = "单";
        public const string DAO = "导";
        public const string DE = "的";
        public const string FU = "复";
        public const string GONG = "功";
        public const string HE = "合";
        public const string JIE = "结";
        public const string JU = "据";
        public const string KE = "可";
        public const string KONG = "空";
        public const string LIANG = "量";
        public const string LUE = "略";
        public const string MA = "码";
        public const string MAO = "毛";
        public const string MI = "密";
        public const string MU = "目";
        public const string NENG = "能";
        public const string QI = "其";
        public const string QING = "请";
        public const string QIU = "求";
        public const string QU = "取";
        public const string QUAN = "全";
        public const string REN = "任";
        public const string SHU = "数";
        public const string SUAN = "算";
        public const string SUO = "所";
        public const string TIAO = "条";
        public const string WEI = "为";
        public const string WU = "无";
        public const string XIAO = "消";
        public const string XU = "需";
        public const string XUAN = "选";
        public const string YAO = "要";
        public const string YI = "意";
        public const string YING = "应";
        public const string YUE = "约";
        public const string ZAI = "在";
        public const string ZE = "择";
        public const string ZHI = "指";
        public const string ZHONG = "中";

        /// <summary>
        /// Holds the two words 确定 and 取消 with no separator between them.
        /// </summary>
        public const string SURE_CANCEL = "确定取消";
        public const string KE_HU = "客户";
        /// <summary>
        /// A full-width comma (U+FF0C), not the ASCII comma.
        /// </summary>
        public const string DU_HAO = "，";
        public const string CANCEL_HEDGE_FAILD = "取消套利单失败";
        /// <summary>
        /// Starts with 的 and ends with a full-width question mark, so it reads as the rest of a
        /// sentence placed after a preceding subject such as a name.
        /// </summary>
        public const string CANCEL_HEDGE_ERROR_ARE_YOU_CONTINUE = "的套利单取消失败，是否继续？";
    }
}
