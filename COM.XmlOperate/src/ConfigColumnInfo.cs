/*
 * Plain data holder describing how one configured column is shown, covering its ordering, size,
 * value conversion, formatting and data type.
 */
using System;
using COM.Model;

namespace COM.XmlOperate
{
    public class ConfigColumnInfo
    {
        public string Name { get; set; }
        public int DisplayIndex { get; set; }
        public double Width { get; set; }
        public string Converter { get; set; }
        public string CvtPara { get; set; }
        public string StrFormat { get; set; }
        public DataType DataType {get; set;}
    }
}
