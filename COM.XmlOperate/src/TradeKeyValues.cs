/*
 * Keeps one process-wide, static, sorted map from a usage name (the userFor attribute) to an
 * ordered list of key/value pairs. The map is filled from an XML document returned by
 * DESCryptoService.GetDocument, or directly through Add2Ex, and both write into the same tree.
 * Each lookup first finds the list by name and then scans it in order, so the first matching pair
 * wins. Loading has to happen before any lookup; until then every lookup takes its fallback, which
 * is the key, an empty string or the value, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using HSUCF.Tools;

namespace COM.XmlOperate
{
    public class TradeKeyValues
    {
        /// <summary>
        /// 持仓买卖方向字典及其键，持仓表格和导出文件名
        /// </summary>
        public const string Key_Hold_BS = "HoldBs";
        public const string Key_Hold_BS_Purchase = "0";
        public const string Key_Hold_BS_Sale = "1";
        public const string Key_Hold_Template = "HoldGrid";
        public const string Key_Hold_FileName = "持仓查询.xls";

        /// <summary>
        /// The comparer uses string.CompareTo, which is a culture-sensitive comparison, and calling
        /// it on a null name throws NullReferenceException.
        /// </summary>
        private static LeftLeaningRedBlackTree<string, List<Tuple<string, string>>> keyValues = new LeftLeaningRedBlackTree<string, List<Tuple<string, string>>>(delegate(string a, string b) { return a.CompareTo(b); });

        /// <summary>
        /// 添加字典
        /// </summary>
        /// <param name="userFor">使用场景</param>
        /// <param name="lst">字典</param>
        public static void Add2Ex(string userFor, List<Tuple<string, string>> lst)
        {
            keyValues.Add(userFor, lst);
        }

        /// <summary>
        /// 加载字典
        /// </summary>
        /// <param name="xmlPath">字典路径</param>
        public static void LoadTradeKeyValuesFromXml(string xmlPath)
        {
            HSXmlReader xmlReader = new HSXmlReader();
            // When GetDocument returns null, the method returns quietly and leaves the map as it
            // was.
            XmlDocument doc = DESCryptoService.GetDocument(xmlPath);
            if (doc == null)
                return;
            xmlReader.Document = doc;
            XmlNodeList childrenNodes = xmlReader.GetXmlNodeList("Lst");
            foreach (XmlNode childNode in childrenNodes)
            {
                // Attributes["userFor"] yields null when the attribute is absent, and .Value then
                // throws; any Lst nodes already added stay loaded.
                string userFor = childNode.Attributes["userFor"].Value;
                List<Tuple<string, string>> lst = new List<Tuple<string, string>>(childNode.ChildNodes.Count);
                // Every child node is read as a pair, so each one must be an element that has both
                // k and v; a comment node has no attributes and would throw.
                foreach (XmlNode subChild in childNode.ChildNodes)
                {
                    string key = subChild.Attributes["k"].Value;
                    string value = subChild.Attributes["v"].Value;
                    // Document order is kept here, and that order decides which duplicate key a
                    // lookup returns.
                    lst.Add(new Tuple<string, string>(key, value));
                }
                keyValues.Add(userFor, lst);
            }
        }

        /// <summary>
        /// 获取字典值
        /// </summary>
        /// <param name="name">字典类型</param>
        /// <param name="key">字典键名</param>
        /// <returns>字典键值，如果没有则返回键名</returns>
        public static string GetDictionValue(string name, string key)
        {
            List<Tuple<string, string>> lst = null;
            lst = keyValues.GetValueFromKey(name);
            if (lst == null)
                return key;
            // String == is an ordinal, case-sensitive match, so for [("1","Buy"),("1","Sell")],
            // key "1" gives "Buy", while key "2" falls back to "2".
            Tuple<string, string> tuple = lst.FirstOrDefault(a => a.Item1 == key);
            if (tuple == null)
                return key;
            return tuple.Item2;
        }

        /// <summary>
        /// 获取字典值
        /// </summary>
        /// <param name="name">字典类型</param>
        /// <param name="key">字典键名</param>
        /// <returns>字典键值，如果没有则返回空字符串</returns>
        public static string GetDictionryValue(string name, string key)
        {
            List<Tuple<string, string>> lst = null;
            lst = keyValues.GetValueFromKey(name);
            // Unlike GetDictionValue, a missing name or key here yields "" rather than the key.
            var value = "";
            if (lst != null)
            {
                Tuple<string, string> tuple = lst.FirstOrDefault(a => a.Item1 == key);
                if (tuple == null)
                    return value;
                return tuple.Item2;
            }
            return value;

        }

        /// <summary>
        /// 获取字典键名
        /// </summary>
        /// <param name="name">字典类型</param>
        /// <param name="value">字典键值</param>
        /// <returns>字典键名，如果没有则返回键值</returns>
        public static string GetDictionKey(string name, string value)
        {
            List<Tuple<string, string>> lst = null;
            lst = keyValues.GetValueFromKey(name);
            if (lst == null)
                return value;
            // This is the reverse search: it matches on Item2, so when two keys share a value, the
            // first key in the list is returned.
            Tuple<string, string> tuple = lst.FirstOrDefault(a => a.Item2 == value);
            if (tuple == null)
                return value;
            return tuple.Item1;
        }
    }
}
