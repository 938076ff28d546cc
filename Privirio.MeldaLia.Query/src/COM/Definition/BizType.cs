/*
 * Business labels the query screens hand to the T2 sender as the request's log text.
 */
namespace COM.Definition
{
    /// <summary>
    /// 业务类型（日志说明）
    /// </summary>
    public static class BizType
    {
        /// <summary>
        /// 成交记录
        /// </summary>
        public const string BIZ_DealRecord = "成交记录";
    }
}
