namespace COM.Model
{
    /// <summary>
    /// 股票变更类型
    /// </summary>
    public enum StockChangSource
    {
        /// <summary>
        /// 行情
        /// </summary>
        QUOTATION,

        /// <summary>
        /// 分析
        /// </summary>
        ANALYSE
    }
}
