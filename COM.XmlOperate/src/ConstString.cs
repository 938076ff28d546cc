/*
 * The column layout file and the names of its attributes and node paths: each group holds grids,
 * each grid holds its columns.
 */
using System.IO;

namespace COM.XmlOperate
{
    /// <summary>
    /// Holds the relative location of the column layout file and the node paths and attribute names
    /// used to read it. The paths select by position, not by name: XPATH_GROUP takes every element
    /// two levels below the document node, and the grid and cell paths take all child elements of
    /// the node they are applied to, so element names are never checked at any level.
    /// </summary>
    public static class ConstString
    {
        /// <summary>
        /// Path.Combine joins the parts with the platform's directory separator, and the result
        /// stays a relative path.
        /// </summary>
        public static readonly string LAYOUT_FILENAME = Path.Combine("Config", "sys", "DataConfig", "ColumnLayout.xml");

        public const string XPATH_GROUP = "/*/*";
        public const string XPATH_DATAGRID = "*";
        public const string XPATH_DATACELL = "*";

        public const string NAME = "NAME";
        public const string VALUE = "VALUE";
        public const string TITLE = "TITLE";
        public const string COLSNAME = "COLSNAME";
        public const string DATATYPE = "DATATYPE";
        public const string DISPLAYINDEX = "DISPLAYINDEX";
        public const string HEADER_VISIBLE = "HEADER_VISIBLE";
        public const string HEADER_TEXT = "HEADER_TEXT";
        public const string HEADER_FILTERING = "HEADER_FILTERING";
        public const string HEADER_ISUSEFILTER = "HEADER_ISUSEFILTER";
        public const string ISSAVEDATA = "ISSAVEDATA";
        public const string RATE = "RATE";
        public const string WIDTH = "WIDTH";
        public const string HEADER_ALIGN = "HEADER_ALIGN";
        public const string COMPUTEWAY = "COMPUTEWAY";
        public const string SUMMARYDISPLAYFORMAT = "SUMMARYDISPLAYFORMAT";
        public const string SUMMARYTYPE = "SUMMARYTYPE";
        public const string DISPLAYFORMAT = "DISPLAYFORMAT";
        public const string COVERTERPATH = "COVERTERPATH";
        public const string HEAER_SORTING = "HEAER_SORTING";
        public const string DATACELL = "DATACELL";
    }
}
