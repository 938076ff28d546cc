/*
 * Groups integer codes for configuration file node types as constants, kept in the ranges 0–1,
 * 10–11 and 20–21.
 */
using COM.Model;

namespace COM.XmlOperate
{
    /// <summary>
    /// 配置文件枚举
    /// </summary>
    public class XMLTag
    {
        #region 配置文件节点类型
        //行情插件配置文件
        public const int XML_PLUG_QUOTA = 0;
        public const int XML_PLUG_OPTIONAL = 1;
        public const int XML_FUNC_QUOTA = 10;
        public const int XML_FUNC_EXTEND=11;
        public const int XML_SS_ESA = 20;
        public const int XML_SZ_ESA = 21;
        #endregion 
      
    }
}
