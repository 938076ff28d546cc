namespace COM.XmlOperate
{
    /// <summary>
    /// xml节点信息
    /// </summary>
    public class MyColumn
    {
        /// <summary>
        /// 列名
        /// </summary>
        public string colName;

        /// <summary>
        /// 列值
        /// </summary>
        public string colValue;
    }
}
