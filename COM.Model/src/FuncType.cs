namespace COM.Model
{
    /// <summary>
    /// 功能类型
    /// </summary>
    public enum FuncType
    {
        /// <summary>
        /// 本地功能
        /// </summary>
        Local = 0,

        /// <summary>
        /// 本地URL
        /// </summary>
        LocalURL = 1,

        /// <summary>
        /// H5 URL地址
        /// </summary>
        OutsideURL = 2,

        /// <summary>
        /// 其他
        /// </summary>
        Other = 3
    }
}
