/*
 * Holds the saved settings for one grid column: its name, two positions, width, data path, a
 * reflected property and formatting strings. Every member is a plain field-backed property with no
 * validation or cross-checks, so a null name, a negative width or clashing indexes are stored as
 * given.
 */
using System;
using System.Reflection;

namespace COM.Model
{
    public class ColumnInfo
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// DisplayIndex and Index are kept separately, and nothing here ties one to the other, so
        /// moving a column on screen can leave Index unchanged.
        /// </summary>
        private int displayIndex;
        public int DisplayIndex
        {
            get { return displayIndex; }
            set { displayIndex = value; }
        }

        private int index;
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        private double width;
        public double Width
        {
            get { return width; }
            set { width = value; }
        }
       
        private string dataPath;
        public string DataPath
        {
            get { return dataPath; }
            set { dataPath = value; }
        }

        /// <summary>
        /// Holds a reflection handle, the only reason System.Reflection is imported; nothing here
        /// derives it from DataPath.
        /// </summary>
        private PropertyInfo property;
        public PropertyInfo Property
        {
            get { return property; }
            set { property = value; }
        }

        private string cvt;
        public string Cvt
        {
            get { return cvt; }
            set { cvt = value; }
        }

        private bool useFormat;
        public bool UseFormat
        {
            get { return useFormat; }
            set { useFormat = value; }
        }

        private string cvtPara;
        public string CvtPara
        {
            get { return cvtPara; }
            set { cvtPara = value; }
        }

        private string strFormat;
        public string StrFormat
        {
            get { return strFormat; }
            set { strFormat = value; }
        }
    }
}
