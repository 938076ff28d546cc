namespace COM.Model
{
    /// <summary>
    /// 委托参数类型
    /// </summary>
    public enum EntrustParaType
    {
        /// <summary>
        /// 委托价格
        /// </summary>
        Price = 0,

        /// <summary>
        /// 委托数量
        /// </summary>
        Number = 1
    }
}
