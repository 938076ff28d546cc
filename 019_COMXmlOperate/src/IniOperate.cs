/*
 * Looks up display settings and page parts by business type by passing straight through to
 * XMLForTxtHelper. It also picks a single value out of a returned list of pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace COM.XmlOperate
{
    /// <summary>
    /// INI配置文件节点内容获取类
    /// </summary>
    public class IniOperate
    {
        public static string GetDisplaySetting(string Section, string Key,enumBizType bizType)
        {
            return XMLForTxtHelper.GetTradeItemValue(bizType, Section, Key);
        }

        public static List<Tuple<string, string>> GetPagePartList(enumBizType bizType,string partName)
        {
            return XMLForTxtHelper.GetTradeItemList(bizType, partName);
        }

        public static string GetContentStr(IList<Tuple<string, string>> lst, string key)
        {
            if(lst==null)
            {
                return string.Empty;
            }
            // Returns the first pair whose Item1 equals key, using an ordinal string comparison.
            // Later duplicates are ignored. A null list or no match gives an empty string, never
            // null.
            var obj = lst.FirstOrDefault(a => a.Item1 == key);
            if (obj == null)
            {
                return string.Empty;
            }

            return obj.Item2;
        }
    }
}
