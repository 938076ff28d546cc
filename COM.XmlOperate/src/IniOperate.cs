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
        /// <summary>
        /// 主界面用到的表格名和字典名
        /// </summary>
        public static class Main
        {
            public const string SystemCode = "HoldDetailGrid";
            public const string HoldBs = "HoldBs";
        }

        public static string GetDisplaySetting(string Section, string Key,enumBizType bizType)
        {
            return XMLForTxtHelper.GetTradeItemValue(bizType, Section, Key);
        }

        /// <summary>
        /// 不分业务类型的显示内容，在默认业务类型下查找
        /// </summary>
        public static string GetDisplaySetting(string Section, string Key)
        {
            return GetDisplaySetting(Section, Key, default(enumBizType));
        }

        /// <summary>
        /// 业务类型下的公共显示内容
        /// </summary>
        public static string GetDisplaySetting(enumBizType bizType, string Key)
        {
            return GetDisplaySetting(bizType.ToString(), Key, bizType);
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
