/*
 * Holds pre-booked entrust orders in a static dictionary keyed by usage type and moves them to and
 * from the document named PreLst.xml, whose Table node holds one Detial element per user with a
 * Time attribute and UsageType groups of Data rows. LoadPreXml rebuilds the dictionary from the
 * current user's entry for today, GetPreLst and SetPreLst read and replace groups in memory, and
 * SavePreXml writes the whole dictionary back over that user's entry. RemovePreXml empties the
 * current user's entries stamped with another day. Because saving rewrites the entry purely from
 * memory, loading must come first, or the stored groups are replaced by whatever the dictionary
 * holds. A separate helper finds which top-level menu entry contains a given menu ID.
 */
using COM.Model;
using HSUCF.Tools;
using HSUCF.WPF.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;

namespace COM.XmlOperate
{
    /// <summary>
    /// 保存预约客户现货实盘交易录入界面的数据
    /// </summary>
    public class SpotSaleXmlHelper
    {
        /// <summary>
        /// 保存预约客户数据集合
        /// </summary>
        private static Dictionary<string, ObservableCollection<EntrustModel>> preLst = new Dictionary<string, ObservableCollection<EntrustModel>>();
        /// <summary>
        /// 获取位置
        /// </summary>                
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int IndexOfParent(List<MenuInfo> dic, int id, out MenuInfo mi)
        {
            // The returned index counts only top-level entries, while mi is the node that matched
            // at any depth. For example, with [A(ID 1), B(ID 2, child C(ID 7))] and id 7, A fails,
            // B's children yield C, so the result is 1 with mi set to C.
            int index = 0;
            foreach (MenuInfo menudata in dic)
            {
                if (menudata.ID == id)
                {
                    mi = menudata;
                    return index;
                }
                // Each top-level entry's Children list is searched before moving on, so a
                // top-level match is checked first, then its whole subtree.
                if (menudata.Children != null && FindInChildren(menudata.Children, id, out mi))
                {
                    return index;
                }
                index++;
            }
            // -1 and a null mi together mean the ID was found nowhere in the tree.
            mi = null;
            return -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FindInChildren(List<MenuInfo> dic, int id, out MenuInfo mi)
        {
            // Depth-first search in list order: the first node carrying the ID wins, so with
            // duplicate IDs a deeper node in an earlier branch beats a shallower one in a later
            // branch.
            foreach (MenuInfo menudata in dic)
            {
                if (menudata.ID == id)
                {
                    mi = menudata;
                    return true;
                }
                // Leaf nodes may have null Children; the null check keeps the recursion from
                // stepping into them.
                if (menudata.Children != null && FindInChildren(menudata.Children, id, out mi))
                {
                    return true;
                }
            }
            mi = null;
            return false;
        }

        /// <summary>
        /// 获取预约客户信息集合
        /// </summary>
        /// <param name="usage"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObservableCollection<EntrustModel> GetPreLst(string usage)
        {
            // Keys are matched with ordinal string equality, the same comparison the dictionary
            // itself would use.
            foreach (KeyValuePair<string, ObservableCollection<EntrustModel>> pair in preLst)
            {
                if (pair.Key == usage)
                {
                    return pair.Value;
                }
            }
            // A missing usage type gets a new empty collection that is registered before being
            // returned, so items a caller adds to it are later written by SavePreXml.
            ObservableCollection<EntrustModel> lst = new ObservableCollection<EntrustModel>();
            preLst.Add(usage, lst);
            return lst;
        }
        /// <summary>
        /// 设置预约客户信息集合
        /// </summary>
        /// <param name="usage"></param>
        /// <param name="value"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetPreLst(string usage, ObservableCollection<EntrustModel> value)
        {
            // The caller's collection object itself becomes the stored group, so later changes to
            // it are seen by SavePreXml without another call here.
            if (preLst.ContainsKey(usage))
            {
                preLst[usage] = value;
                return;
            }
            preLst.Add(usage, value);
            return;
        }

        /// <summary>
        /// 读取预约文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadPreXml()
        {
            // Clearing first means groups from an earlier user or day never survive a reload; if
            // parsing fails midway, the dictionary keeps only the groups added before the failure.
            preLst.Clear();
            HSXmlReader RecordXml = new HSXmlReader();
            try
            {
                var document = DESCryptoService.GetDocument("PreLst.xml");
                if (document == null)
                    return;
                RecordXml.Document = document;
                XmlNodeList nodeList = RecordXml.GetXmlNodeList("//Table/Detial");
                if (nodeList == null || nodeList.Count < 1)
                {
                    return;
                }
                foreach (XmlNode item in nodeList)
                {
                    // Entries emptied by RemovePreXml have no attributes left and are skipped by
                    // this check.
                    if (item.Attributes["User"] != null)
                    {
                        string user = (item.Attributes["User"]).Value;
                        string time = (item.Attributes["Time"]).Value;
                        // Time is compared as text against today's date in eight-digit year,
                        // month, day form, so only an entry stamped today in exactly that form
                        // matches.
                        string day = DateTime.Today.ToString("yyyyMMdd");
                        if (user == GlobalData.UserId && day == time)
                        {
                            foreach (XmlNode item1 in item.ChildNodes)
                            {
                                // Every Data row must carry all the attributes read below; a
                                // missing one throws, is logged, and ends the load with only
                                // earlier groups in place.
                                string key = item1.Attributes["UsageType"].Value;
                                ObservableCollection<EntrustModel> lst = new ObservableCollection<EntrustModel>();
                                foreach (XmlNode item2 in item1.ChildNodes)
                                {
                                    EntrustModel entrust = new EntrustModel();
                                    entrust.UserTradeAccount = Convert.ToString(item2.Attributes["UserTradeAccount"].Value);
                                    entrust.StockCode = item2.Attributes["StockCode"].Value;
                                    entrust.StockName = item2.Attributes["StockName"].Value;
                                    // The stored amount text is parsed directly as a decimal, so
                                    // a fractional part or trailing decimal places are kept.
                                    entrust.EntrustAmount = Convert.ToDecimal(item2.Attributes["EntrustAmount"].Value);
                                    entrust.EntrustPrice = Convert.ToDecimal(item2.Attributes["EntrustPrice"].Value);
                                    entrust.EntrustBS = Convert.ToString(item2.Attributes["EntrustBS"].Value);
                                    entrust.EntrustTS = Convert.ToString(item2.Attributes["EntrustTS"].Value);
                                    entrust.PreEntrustNO = (item2.Attributes["PreEntrustNO"].Value == null) ? "" : Convert.ToString(item2.Attributes["PreEntrustNO"].Value);
                                    entrust.Brand = Convert.ToString(item2.Attributes["Brand"].Value);
                                    entrust.Level = Convert.ToString(item2.Attributes["Level"].Value);
                                    entrust.DliveryPlace = Convert.ToString(item2.Attributes["DliveryPlace"].Value);
                                    entrust.Warehouse = Convert.ToString((item2.Attributes["Warehouse"].Value == null) ? "" : item2.Attributes["Warehouse"].Value);
                                    entrust.DeliveryDate = Convert.ToString(item2.Attributes["DeliveryDate"].Value);
                                    entrust.CloseOrder = Convert.ToString(item2.Attributes["CloseOrder"].Value);
                                    // The close-order description is not stored in the file; it is
                                    // looked up again from the CloseOrder code on every load.
                                    entrust.CloseOrderDes = TradeKeyValues.GetDictionryValue("CloseOrderType", entrust.CloseOrder);
                                    entrust.Company = Convert.ToString(item2.Attributes["Company"].Value);
                                    lst.Add(entrust);
                                }
                                // A usage type repeated within one entry makes Add throw, so the
                                // load stops with the first copy kept.
                                preLst.Add(key, lst);
                            }
                            // Only the first entry matching user and day is loaded; any later
                            // matching entries are ignored.
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so callers cannot tell an empty day from a failed
                // load.
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 存储预约文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SavePreXml()
        {
            // Without a user ID there is no entry to match, so nothing is written.
            if (string.IsNullOrEmpty(GlobalData.UserId))
                return;
            // Saving updates the existing document only; if none is returned, nothing is created
            // or saved.
            var document = DESCryptoService.GetDocument("PreLst.xml");
            if (document == null)
                return;
            try
            {
                // When a Table node exists, the user's entry is rewritten in place or a new one is
                // appended; otherwise a Table is built under PreTable.
                XmlNode root = document.SelectSingleNode("//Table");
                if (root != null)
                {
                    foreach (XmlNode item in root.ChildNodes)
                    {
                        if (item.Attributes["User"] != null)
                        {
                            string user = (item.Attributes["User"]).Value;
                            string time = (item.Attributes["Time"]).Value;
                            string day = DateTime.Today.ToString("yyyyMMdd");
                            // Only the first entry for this user is rewritten, whatever day it
                            // carries.
                            if (user == GlobalData.UserId)
                            {
                                if (day == time || day != time)
                                {
                                    // An entry from an earlier day is restamped with today, so it
                                    // is reused instead of a second entry being added.
                                    if (day != time)
                                    {
                                        item.Attributes["Time"].Value = day;
                                    }
                                    //删除其下的子元素
                                    for (int i = 0; i < item.ChildNodes.Count; )
                                    {
                                        item.ChildNodes[i].ParentNode.RemoveChild(item.ChildNodes[i]);
                                    }
                                    while (item.ChildNodes.Count > 0)
                                    {
                                        item.ParentNode.RemoveChild(item.ChildNodes[0]);
                                    }
                                    // Groups are written in dictionary enumeration order, and a
                                    // group with no orders still produces an empty UsageType
                                    // element, which loads back as an empty collection.
                                    foreach (KeyValuePair<string, ObservableCollection<EntrustModel>> pair in preLst)
                                    {
                                        XmlElement usage = document.CreateElement("UsageType");
                                        usage.SetAttribute("UsageType", pair.Key);
                                        foreach (EntrustModel entrute in pair.Value)
                                        {
                                            XmlElement child = document.CreateElement("Data");
                                            child.SetAttribute("StockCode", entrute.StockCode);
                                            child.SetAttribute("StockName", entrute.StockName);
                                            // Every field but Warehouse is converted with
                                            // ToString, so each must be non-null; a null one
                                            // throws, is logged, and leaves the file unsaved.
                                            child.SetAttribute("UserTradeAccount", entrute.UserTradeAccount.ToString());
                                            child.SetAttribute("EntrustAmount", entrute.EntrustAmount.ToString());
                                            child.SetAttribute("EntrustPrice", entrute.EntrustPrice.ToString());
                                            child.SetAttribute("EntrustBS", entrute.EntrustBS.ToString());
                                            child.SetAttribute("EntrustTS", entrute.EntrustTS.ToString());
                                            child.SetAttribute("PreEntrustNO", entrute.PreEntrustNO.ToString());
                                            child.SetAttribute("Brand", entrute.Brand.ToString());
                                            child.SetAttribute("Level", entrute.Level.ToString());
                                            child.SetAttribute("DliveryPlace", entrute.DliveryPlace.ToString());
                                            child.SetAttribute("Warehouse", entrute.Warehouse == null ? "" : entrute.Warehouse.ToString());
                                            child.SetAttribute("DeliveryDate", entrute.DeliveryDate.ToString());
                                            child.SetAttribute("CloseOrder", entrute.CloseOrder.ToString());
                                            child.SetAttribute("Company", entrute.Company.ToString());
                                            usage.AppendChild(child);
                                        }
                                        item.AppendChild(usage);
                                    }
                                    // Returning here stops the method from also appending a new
                                    // Detial below.
                                    XMLOperate.SaveFile(document, "PreLst.xml");
                                    return;
                                }
                            }
                        }
                    }
                    // Reached only when no entry in Table belongs to this user, so a fresh Detial
                    // stamped with today is appended.
                    XmlElement element = document.CreateElement("Detial");
                    element.SetAttribute("User", GlobalData.UserId);
                    element.SetAttribute("Time", DateTime.Today.ToString("yyyyMMdd"));
                    foreach (KeyValuePair<string, ObservableCollection<EntrustModel>> pair in preLst)
                    {
                        XmlElement usage = document.CreateElement("UsageType");
                        usage.SetAttribute("UsageType", pair.Key);
                        foreach (EntrustModel entrute in pair.Value)
                        {
                            XmlElement child = document.CreateElement("Data");
                            child.SetAttribute("StockCode", entrute.StockCode);
                            child.SetAttribute("StockName", entrute.StockName);
                            child.SetAttribute("UserTradeAccount", entrute.UserTradeAccount.ToString());
                            child.SetAttribute("EntrustAmount", entrute.EntrustAmount.ToString());
                            child.SetAttribute("EntrustPrice", entrute.EntrustPrice.ToString());
                            child.SetAttribute("EntrustBS", entrute.EntrustBS.ToString());
                            child.SetAttribute("EntrustTS", entrute.EntrustTS.ToString());
                            child.SetAttribute("PreEntrustNO", entrute.PreEntrustNO.ToString());
                            child.SetAttribute("Brand", entrute.Brand.ToString());
                            child.SetAttribute("Level", entrute.Level.ToString());
                            child.SetAttribute("DliveryPlace", entrute.DliveryPlace.ToString());
                            child.SetAttribute("Warehouse", entrute.Warehouse == null ? "" : entrute.Warehouse.ToString());
                            child.SetAttribute("DeliveryDate", entrute.DeliveryDate.ToString());
                            child.SetAttribute("CloseOrder", entrute.CloseOrder.ToString());
                            child.SetAttribute("Company", entrute.Company.ToString());
                            usage.AppendChild(child);
                        }
                        element.AppendChild(usage);
                    }
                    root.AppendChild(element);
                    XMLOperate.SaveFile(document, "PreLst.xml");
                }
                else
                {
                    // This branch needs a PreTable node; without one the append below throws, the
                    // error is logged and no file is written.
                    XmlNode raiz = document.SelectSingleNode("//PreTable");
                    XmlElement table = document.CreateElement("Table");
                    XmlElement element = document.CreateElement("Detial");
                    element.SetAttribute("User", GlobalData.UserId);
                    element.SetAttribute("Time", DateTime.Today.ToString("yyyyMMdd"));
                    foreach (KeyValuePair<string, ObservableCollection<EntrustModel>> pair in preLst)
                    {
                        XmlElement usage = document.CreateElement("UsageType");
                        usage.SetAttribute("UsageType", pair.Key);
                        foreach (EntrustModel entrute in pair.Value)
                        {
                            XmlElement child = document.CreateElement("Data");
                            child.SetAttribute("StockCode", entrute.StockCode);
                            child.SetAttribute("StockName", entrute.StockName);
                            child.SetAttribute("UserTradeAccount", entrute.UserTradeAccount.ToString());
                            child.SetAttribute("EntrustAmount", entrute.EntrustAmount.ToString());
                            child.SetAttribute("EntrustPrice", entrute.EntrustPrice.ToString());
                            child.SetAttribute("EntrustBS", entrute.EntrustBS.ToString());
                            child.SetAttribute("EntrustTS", entrute.EntrustTS.ToString());
                            child.SetAttribute("PreEntrustNO", entrute.PreEntrustNO.ToString());
                            child.SetAttribute("Brand", entrute.Brand.ToString());
                            child.SetAttribute("Level", entrute.Level.ToString());
                            child.SetAttribute("DliveryPlace", entrute.DliveryPlace.ToString());
                            child.SetAttribute("Warehouse", entrute.Warehouse == null ? "" : entrute.Warehouse.ToString());
                            child.SetAttribute("DeliveryDate", entrute.DeliveryDate.ToString());
                            child.SetAttribute("CloseOrder", entrute.CloseOrder.ToString());
                            child.SetAttribute("Company", entrute.Company.ToString());
                            usage.AppendChild(child);
                        }
                        element.AppendChild(usage);
                    }
                    table.AppendChild(element);
                    raiz.AppendChild(table);
                    XMLOperate.SaveFile(document, "PreLst.xml");
                }
            }
            catch (Exception ex)
            {
                // As in loading, errors are logged only, and a document changed in memory before
                // the failure is not saved.
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 去除预约文件中不是当天的记录
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemovePreXml()
        {
            var document = DESCryptoService.GetDocument("PreLst.xml");
            if (document == null)
                return;
            try
            {
                // A document without a Table node throws here, and the exception is caught and
                // logged below.
                XmlNodeList children = document.SelectSingleNode("//Table").ChildNodes;
                if (children != null)
                {
                    foreach (XmlNode item in children)
                    {
                        // Every child of Table is cast to an element; emptied entries with no User
                        // attribute are skipped, and the rest must carry both User and Time.
                        XmlElement cld = (XmlElement)item;
                        if (item.Attributes["User"] == null)
                            continue;
                        string user = (item.Attributes["User"]).Value;
                        string time = item.Attributes["Time"].Value;
                        string day = DateTime.Today.ToString("yyyyMMdd");
                        // Time is compared as a number with today's eight-digit date; text that is
                        // not numeric throws and stops the pass before anything is saved.
                        if (user == GlobalData.UserId && Convert.ToInt32(day) != Convert.ToInt32(time))
                        {
                            // RemoveAll strips both attributes and children, leaving an empty
                            // Detial element that later loads and saves skip because it has no
                            // User attribute.
                            cld.RemoveAll();
                        }
                    }
                    // The document is saved once after the loop, even when no entry was changed.
                    XMLOperate.SaveFile(document, "PreLst.xml");
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }
    }
}
