/*
 * Loads the main-window texts and the per-business-type trade grid settings from encrypted XML
 * documents into static caches, then answers lookups from them. SaveMainTxt fills mainContentArr
 * with one Key/Value list per path in mainContentPath. GetMainContent and GetMainDictionary use
 * GetApplyIndex to find the list whose index matches the given path. ReadTradeContent builds
 * jsonDic once, as business type to grid code to ordered Key/Value pairs, and GetTradeItemValue
 * and GetTradeItemList search it. Loading has to come before lookups, and every caller shares the
 * same caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using COM.Model;
using HSUCF.Tools;
using HSUCF.WPF.Core;

namespace COM.XmlOperate
{
    public partial class XMLForTxtHelper
    {

        /// <summary>
        /// One list per entry of mainContentPath, in the same order, so index i holds the pairs
        /// read from mainContentPath[i]; null until SaveMainTxt runs.
        /// </summary>
        private static List<DisplayModel>[] mainContentArr = null;
        private static List<DisplayModel>[] SpotCodeArr = null;
        /// <summary>
        /// Business type to grid code to column pairs (Item1 from the Key attribute, Item2 from
        /// Value); null means ReadTradeContent has not run, and an empty dictionary means it ran
        /// but loaded nothing.
        /// </summary>
        private static Dictionary<enumBizType, Dictionary<string, List<Tuple<string, string>>>> jsonDic = null;

        /// <summary>
        /// 主界面显示内容的节点路径，每个节点带Key和Value
        /// </summary>
        private static string[] mainContentPath = new string[] { "RegistorWnd", "FORGETPWDWND", "PRIVIRIOMessage", "SystemConfig",
            "XMLMainDictionary/d_TradeStatus", "XMLMainDictionary/MarketCodeName", "XMLMainDictionary/IndexSell", "XMLMainDictionary/IndexBuy",
            "XMLMainDictionary/DelistIndexSell", "XMLMainDictionary/DelistIndexBuy", "XMLMainDictionary/BS_Dic" };

        /// <summary>
        /// 交易界面显示内容：Biz[@Code=业务类型]/*[@Code=界面]/*[@Key,@Value]
        /// </summary>
        private static string ContractPath = System.IO.Path.Combine("Config", "sys", "Dispaly", "DisplayTrade.xml");
        private static string ContractPath_Bizs = "Biz";

        /// <summary>
        /// 获取主界面 显示内容
        /// </summary>
        /// <param name="xpath"></param>
        /// <param name="apply"></param>
        /// <returns></returns>
        public static string GetMainContent(string xpath, string apply)
        {
            return GetContent(xpath, apply, mainContentPath, mainContentArr);
        }

        /// <summary>
        /// 获取主界面 字典数据
        /// </summary>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetMainDictionary(string xpath)
        {
            return GetDictionary(xpath, mainContentPath, mainContentArr);
        }

        /// <summary>
        /// 获取显示内容
        /// </summary>
        /// <param name="xpath"></param>
        /// <param name="apply"></param>
        /// <param name="loadPath"></param>
        /// <param name="dispArray"></param>
        /// <returns></returns>
        private static string GetContent(string xpath, string apply, string[] loadPath, List<DisplayModel>[] dispArray)
        {
            // Example: with loadPath {"A","B"} and xpath "B" the index is 1 and the list read from
            // "B" is searched; an unknown xpath gives -1 and the result is the empty string.
            int applyIndex = GetApplyIndex(loadPath, xpath);
            string tarStr = string.Empty;
            if (applyIndex > -1 && dispArray != null && dispArray[applyIndex] != null)
            {
                // The first entry whose Key equals apply wins, so later duplicates are never
                // returned, and no match leaves the empty string; a dispArray not yet filled
                // by SaveMainTxt, or a missing list, also leaves the empty string.
                DisplayModel model = dispArray[applyIndex].FirstOrDefault(p => p.Apply == apply);
                if (model != null)
                {
                    tarStr = model.Content;
                }
            }
            return tarStr;
        }

        private static Dictionary<string, string> GetDictionary(string xpath, string[] loadPath, List<DisplayModel>[] dispArray)
        {
            // A new dictionary is built on every call, so callers may change it without touching
            // the cache.
            Dictionary<string, string> tarDic = new Dictionary<string, string>();
            int applyIndex = GetApplyIndex(loadPath, xpath);
            if (applyIndex > -1 && dispArray != null && dispArray[applyIndex] != null)
            {
                foreach (DisplayModel q in dispArray[applyIndex])
                {
                    // Add throws ArgumentException when one list holds the same Key twice, unlike
                    // GetContent, which simply takes the first.
                    tarDic.Add(q.Apply, q.Content);
                }
            }
            return tarDic;
        }

        /// <summary>
        /// 保存现货竞价界面的描述
        /// </summary>
        public static void SaveSpotSaleTxt()
        {
            // Shares ReadTradeContent's load-once behaviour, so after the first call nothing is
            // read again.
            ReadTradeContent();
        }

        /// <summary>
        /// 保存主界面描述
        /// </summary>
        public static void SaveMainTxt()
        {
            // Replaces the whole cache, so a second call rereads the document; when the document
            // is missing, every list in the new array is null.
            mainContentArr = SaveTxtFile(YmlPath.GZYmlPath(), mainContentPath);
        }
        #region 读物数交易界面配置
        /// <summary>
        /// 查询预约交易EXCEL合约key值
        /// </summary>
        /// <param name="tradetype">交易类型</param>
        /// <param name="grid">grid名称</param>
        /// <param name="key">列名key</param>
        /// <returns>contract_code</returns>
        internal static string GetTradeItemValue(enumBizType tradetype, string grid, string key)
        {
            var rtnValue = "";
            if (jsonDic == null)
                return rtnValue;
            // The search stops at the first grid with the requested code even if the key is absent
            // there; example: with pairs (k1,v1) under grid g1, key k1 gives v1 and key k2 gives
            // "".
            foreach (var item1 in jsonDic)
            {
                if (item1.Key == tradetype)
                {
                    foreach (var item2 in item1.Value)
                    {
                        if (item2.Key == grid)
                        {
                            var temp = item2.Value.FirstOrDefault(p => p.Item1 == key);
                            if (temp != null)
                            {
                                rtnValue = temp.Item2;
                            }
                            return rtnValue;
                        }
                    }
                }
            }
            return rtnValue;
        }

        /// <summary>
        /// 查询EXCEL列信息
        /// </summary>
        /// <param name="tradetype">交易类型</param>
        /// <param name="grid">grid名称</param>
        /// <returns>列名ColumnName</returns>
        internal static List<Tuple<string, string>> GetTradeItemList(enumBizType tradetype, string grid)
        {
            List<Tuple<string, string>> rtnValue = null;
            if (jsonDic == null)
                return rtnValue;
            foreach (var item1 in jsonDic)
            {
                if (item1.Key == tradetype)
                {
                    foreach (var item2 in item1.Value)
                    {
                        if (item2.Key == grid)
                        {
                            // The cached list itself is returned, not a copy, so a caller's
                            // changes show up in later lookups; the result is null when the type
                            // or grid is not found.
                            return item2.Value;
                        }
                    }
                }
            }
            return rtnValue;
        }

        /// <summary>
        /// 读取通用交易界面配置
        /// </summary>
        public static void ReadTradeContent()
        {
            if (jsonDic == null)
            {
                // The dictionary is assigned before the document is read, so a missing document or
                // a failure while parsing leaves it empty or partly filled, and later calls do not
                // retry.
                jsonDic = new Dictionary<enumBizType, Dictionary<string, List<Tuple<string, string>>>>();
                HSUCF.Tools.HSXmlReader xmlOprxml = new HSUCF.Tools.HSXmlReader();
                System.Xml.XmlDocument xmlDoc = DESCryptoService.GetDocument(ContractPath);
                if (xmlDoc == null)
                {
                    return;
                }
                xmlOprxml.Document = xmlDoc;
                try
                {
                    var xmlBizTypeList = xmlOprxml.GetXmlNodeList(ContractPath_Bizs);
                    foreach (System.Xml.XmlNode xmlBizType in xmlBizTypeList)
                    {
                        // Enum.Parse throws for a Code that names no enumBizType member; the catch
                        // below then keeps the types added before it and drops the rest.
                        var bizType = (enumBizType)Enum.Parse(typeof(enumBizType), xmlBizType.Attributes["Code"].Value);
                        var gridDic = new Dictionary<string, List<Tuple<string, string>>>();
                        foreach (System.Xml.XmlNode gird in xmlBizType.ChildNodes)
                        {
                            var gridKey = gird.Attributes["Code"].Value;
                            var columnList = new List<Tuple<string, string>>();
                            foreach (System.Xml.XmlNode column in gird.ChildNodes)
                            {
                                // Each column node needs both Key and Value attributes; a missing
                                // one makes .Value throw NullReferenceException, which the same
                                // catch handles.
                                columnList.Add(new Tuple<string, string>(column.Attributes["Key"].Value, column.Attributes["Value"].Value));
                            }
                            // A repeated grid Code within one business type, or a repeated
                            // business Code at the Add below, also throws and ends the loading.
                            gridDic.Add(gridKey, columnList);
                        }
                        jsonDic.Add(bizType, gridDic);
                    }
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                }
            }
        }

        #endregion

        private static int GetApplyIndex(string[] loadPath, string xpath)
        {
            // The comparison is exact and case-sensitive, and the first matching position is
            // returned.
            for (int i = 0; i < loadPath.Length; i++)
            {
                if (xpath == loadPath[i])
                {
                    return i;
                }
            }
            return -1;
        }

        private static List<DisplayModel>[] SaveTxtFile(string path, string[] loadPath)
        {
            int contentCount = loadPath.Length;
            List<DisplayModel>[] dispArray = new List<DisplayModel>[contentCount];
            HSXmlReader xmlOprxml = new HSXmlReader();
            System.Xml.XmlDocument xmlDoc = DESCryptoService.GetDocument(path);
            if (xmlDoc == null)
            {
                return dispArray;
            }
            xmlOprxml.Document = xmlDoc;
            try
            {
                // An exception stops this loop, so earlier lists are kept while the list for the
                // failing path and all later ones stay null.
                for (int i = 0; i < contentCount; i++)
                {
                    List<DisplayModel> dispalyList = new List<DisplayModel>();
                    var xmlNodeList = xmlOprxml.GetXmlNodeList(loadPath[i]);
                    foreach (System.Xml.XmlNode xmlNode in xmlNodeList)
                    {
                        DisplayModel disModel = new DisplayModel();
                        disModel.Apply = xmlNode.Attributes["Key"].Value;
                        disModel.Content = xmlNode.Attributes["Value"].Value;
                        dispalyList.Add(disModel);
                    }
                    dispArray[i] = dispalyList;
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
            return dispArray;
        }
    }
}
