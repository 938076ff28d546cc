/*
 * Holds one const field name whose text equals its own identifier.
 */
namespace COM.T2
{
    /// <summary>
    /// 历史查询应答中打包结果集的字段名
    /// </summary>
    public class BfOutData
    {
        public const string F00000 = "F00000";
    }
}
