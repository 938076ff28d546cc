/*
 * Declares plain data holders with no behaviour of their own. T2ParaModel carries a parameter
 * name, its value and a VSrouce source as public fields. StockColumns groups two integer type
 * codes, an XML file path, a node path and a GridHeader string-to-string map as settable
 * properties, and its GridHeader starts out null until something assigns it.
 */
using System.Collections.Generic;

namespace COM.XmlOperate
{
    /// <summary>
    /// T2参数
    /// </summary>
    public class T2ParaModel
    {
        /// <summary>
        /// 参数名字
        /// </summary>
        public string Name;
        /// <summary>
        /// 参数值
        /// </summary>
        public string Value;
        /// <summary>
        /// Xml种参数来源
        /// </summary>
        public VSrouce Source;
    }

    /// <summary>
    /// 功能列
    /// </summary>
    public class StockColumns
    {
        /// <summary>
        /// 前端插件的功能模块类型或排序
        /// </summary>
        public int PlugType { get; set; }
        /// <summary>
        /// T2功能分类
        /// </summary>
        public int FuncType { get; set; }
        /// <summary>
        /// T2xml文件地址
        /// </summary>
        public string XmlPath { get; set; }
        /// <summary>
        /// T2节点文件路径
        /// </summary>
        public string NodePath { get; set; }
        /// <summary>
        /// 前端界面列
        /// </summary>
        public Dictionary<string, string> GridHeader { get; set; }
    }

    public class DataBaseOperator 
    {
    }

}
