/*
 * Holds a module entry's function name, title, name and numeric type in plain fields. It derives
 * from no base class, so setting a value raises no change event.
 */
using System;
using HSUCF.WPF.Core;
using System.Xml.Serialization;

namespace COM.Model
{
    /// <summary>
    /// 模块数据实体类
    /// </summary>
    public class FiendRank
    {
        private string _funcName;

        public string FuncName
        {
            get { return _funcName; }
            set { _funcName = value; }
        }

        private string _titleName;

        public string TitleName
        {
            get { return _titleName; }
            set { _titleName = value; }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int _type;

        public int Type
        {
            // Any int is stored as given, with no range check.
            get { return _type; }
            set { _type = value; }
        }

    }
}
