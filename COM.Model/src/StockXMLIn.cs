/*
 * Holds the stock code and HqTypeCode strings read from data returned by the front end, each a
 * plain get and set over a private field.
 */
namespace COM.Model
{
    /// <summary>
    /// 接收前置返回数据对需要的字段名称所作的类
    /// </summary>
    public class StockXMLIn
    {
        /// <summary>
        /// Starts as null; nothing here enforces that a required field is set.
        /// </summary>
        string _ProdCode;
        /// <summary>
        /// 股票代码,必输字段
        /// </summary>
        public string ProdCode
        {
            get { return _ProdCode; }
            set { _ProdCode = value; }
        }
        string _HqTypeCode;
        /// <summary>
        /// 必输字段
        /// </summary>
        public string HqTypeCode
        {
            get { return _HqTypeCode; }
            set { _HqTypeCode = value; }
        } 
    }
}
