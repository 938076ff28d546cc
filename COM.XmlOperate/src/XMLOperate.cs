/*
 * Loads the client's XML settings into shared static collections on XmlGrobal and GlobalData, and
 * writes edited settings back to disk. Most readers get their document from
 * DESCryptoService.GetDocument and return quietly when it yields null, which leaves the earlier
 * global values in place. A few readers load a plain file through HSXmlReader.Load instead.
 * Writers fetch the same document, rebuild the affected node from the in-memory collections and
 * pass it to SaveFile, which encrypts the text when GlobalData.IsEncrypt is set. The savers
 * therefore depend on the matching reader having run first, and the per-account watchlists depend
 * on GlobalData.CurrentUser being set.
 */
using COM.Model;
using COM.XmlOperate.KeyValueCvt;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;

namespace COM.XmlOperate
{
    /// <summary>
    /// XML文件操作
    /// 主要包括：
    /// 1、市场菜单
    /// 2、市场菜单右键菜单
    /// 3、行情字段设置
    /// 4、分类列表
    /// 5、股票字段
    /// </summary>
    public class XMLOperate
    {
        /// <summary>
        /// Created once when the type is first used; the static GetMenuInfoByXml reaches instance
        /// members through it.
        /// </summary>
        private static XMLOperate instance = new XMLOperate();
        public static XMLOperate Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 读取代码表文件
        /// </summary>
        public void ReadMarketSetting()
        {
            // Each collection is built locally and is published to XmlGrobal only after its
            // section's loop finishes, so an exception in a later section leaves the sections
            // already published in place.
            var menus = new Dictionary<string, string>();
            var rightMenuCells = new Dictionary<string, string>();
            var rightMenuHeaders = new List<string>();
            var marMenus = new Dictionary<string, string>();
            var marQuotField = new Dictionary<string, string>();
            var fiendRanks = new List<FiendRank>();
            // 读取菜单
            var reader = new HSUCF.Tools.HSXmlReader();
            // code.xml is read through DESCryptoService, so it may be stored encrypted; a null
            // document skips every section inside the block below.
            string path = ToolCustomize.CustomizeProductSoluteDirectiory + "\\SyncConfig\\code.xml";
            XmlDocument doc = DESCryptoService.GetDocument(path);
            if (doc != null)
            {
                reader.Document = doc;

                // 行情菜单
                XmlNodeList nodes = reader.GetXmlNode("Menus", 0).ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    // Dictionary.Add throws ArgumentException when two children share an element
                    // name, which aborts the rest of the method; the Menus section is published as
                    // GB_RightMenuCell.
                    menus.Add(node.Name, node.InnerText);
                }
                XmlGrobal.GB_RightMenuCell = menus;

                // 行情右键菜单
                nodes = reader.GetXmlNode("RightMenuCell", 0).ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    // Children of RightMenuCell are published as GB_DelistRightMenuCell, again
                    // keyed by element name.
                    rightMenuCells.Add(node.Name, node.InnerText);
                }
                XmlGrobal.GB_DelistRightMenuCell = rightMenuCells;

                // 右键菜单
                nodes = reader.GetXmlNode("RightMenuHeader", 0).ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    // Only the inner text is kept here, in document order, so duplicate header
                    // texts are allowed.
                    rightMenuHeaders.Add(node.InnerText);
                }
                XmlGrobal.GB_RightMenuHeader = rightMenuHeaders;

                // 市场菜单
                nodes = reader.GetXmlNode("MarketMenus", 0).ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    marMenus.Add(node.Name, node.InnerText);
                }
                XmlGrobal.GB_MarketMenus = marMenus;

                // 行情字段设置
                nodes = reader.GetXmlNode("MarketQuotaFieldSetting", 0).ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    // This section is not published inside the block; the assignment after it runs
                    // even when the document is null, so GB_MarQuotField then becomes an empty
                    // dictionary while the other globals keep their old values.
                    marQuotField.Add(node.Name, node.InnerText);
                }

                // 分类列表
                nodes = reader.GetXmlNode("FileRankList", 0).ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    FiendRank fiendRank = new FiendRank();
                    // All four attributes are required: a missing one makes the indexer return
                    // null and the .Value access throws NullReferenceException. Type must be an
                    // integer string, or Convert.ToInt32 throws FormatException.
                    fiendRank.FuncName = node.Attributes["FuncName"].Value.ToString();
                    fiendRank.TitleName = node.Attributes["TitleName"].Value.ToString();
                    fiendRank.Name = node.Attributes["Name"].Value.ToString();
                    fiendRank.Type = Convert.ToInt32(node.Attributes["Type"].Value);
                    fiendRanks.Add(fiendRank);
                }
                XmlGrobal.GB_FieldRankList = fiendRanks;
            }
            XmlGrobal.GB_MarQuotField = marQuotField;
        }
        /// <summary>
        /// 读取板块XML
        /// </summary>
        public void ReadBlock()
        {
            var reader = new HSUCF.Tools.HSXmlReader();
            // block.xml is loaded directly rather than through DESCryptoService, so this file is
            // read as plain XML.
            reader.Load(ToolCustomize.CustomizeProductSoluteDirectiory + "\\SyncConfig\\block.xml");
            List<BlockInfo> list = new List<BlockInfo>();
            // The first pass turns every child of Block into a BlockInfo without linking them, so
            // parents may appear after their children in the file.
            foreach (XmlNode node in reader.GetXmlNode("Block", 0).ChildNodes)
            {
                BlockInfo bk = new BlockInfo();
                bk.Name = node.Attributes["Name"].Value;
                bk.Level = Convert.ToInt32(node.Attributes["Level"].Value);
                bk.Pcode = node.Attributes["Pcode"].Value;
                bk.Code = node.Attributes["Code"].Value;
                bk.Market = node.Attributes["Market"].Value;
                // ChildNodes is an empty list rather than null for a block with no members, so
                // every block gets a MemChildren list, possibly empty. Each member needs code,
                // Market and typeCode attributes.
                if (node.ChildNodes != null)
                {
                    var blockStkList = new List<BlockMber>();
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        BlockMber bmb = new BlockMber();
                        bmb.code = child.Attributes["code"].Value;
                        bmb.marketCode = child.Attributes["Market"].Value;
                        bmb.typeCode = child.Attributes["typeCode"].Value;
                        blockStkList.Add(bmb);
                    }
                    bk.MemChildren = blockStkList;
                }

                list.Add(bk);
            }

            // The second pass builds the tree. Level 0 blocks become roots keyed by Market. Every
            // other block is appended to the Children of the first block that has Code equal to
            // its Pcode in the same Market. Because the same objects are linked, deeper levels
            // hang off their parents whatever their order in the file. For example, a level 2
            // block with Pcode 01 in market SH goes under the SH block whose Code is 01. A block
            // whose parent is not found is left out of the tree.
            foreach (BlockInfo bk in list)
            {
                if (bk.Level == 0)
                {
                    // Roots go into the existing GB_BlockDic without clearing it, so the first
                    // root for a market wins; a second call keeps the earlier roots and ignores
                    // new ones for the same market.
                    if (!XmlGrobal.GB_BlockDic.ContainsKey(bk.Market))
                    {
                        XmlGrobal.GB_BlockDic.Add(bk.Market, bk);
                    }
                }
                else
                {
                    foreach (var item in list)
                    {
                        if (item.Code == bk.Pcode && item.Market == bk.Market)
                        {
                            item.Children.Add(bk);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 读取期权报价文件名称
        /// </summary>
        public void GetOptionExcelFileDic()
        {
            // A fresh dictionary replaces any earlier one, so repeated calls cannot hit
            // duplicate-key errors. The keys are stock field names and the values are Excel file
            // names.
            XmlGrobal.GB_OptionExcelFile = new Dictionary<string, string>();
            XmlGrobal.GB_OptionExcelFile.Add("ProdCode", "期权对应表.xlsx");
            XmlGrobal.GB_OptionExcelFile.Add("HqTypeCode", "股票期权对应表.xlsx");
        }

        /// <summary>
        /// 自选股、系统运行参数保读取
        /// </summary>
        public void ReadSystemSetting()
        {
            // 读取自选股
            XmlGrobal.GB_OptionalPlate = this.GetOptionalPlate(ToolCustomize.UserConfigPath, "/SystemConfig/OptionalStockList");
            // 读取弹出提示框配置项
            XmlGrobal.GB_MessageBoxDic = this.GetMSGBoxShowNode("MessageBox.xml", "/MessageBoxList");
        }

        /// <summary>
        /// 字段保存
        /// </summary>
        public void ReadSysTemParam()
        {
            // These three collections mirror the OperateSystem, ShortcutKeyConfig and OrdRansact
            // sections. They are published together at the end, and only when the user config
            // document loads.
            Dictionary<string, string> operateSystem = new Dictionary<string, string>();
            List<ShortcutKeySet> lstKeySets = new List<ShortcutKeySet>();
            Dictionary<string, Dictionary<string, bool>> ordRansact = new Dictionary<string, Dictionary<string, bool>>();
            HSUCF.Tools.HSXmlReader reader = new HSUCF.Tools.HSXmlReader();
            XmlDocument doc = DESCryptoService.GetDocument(ToolCustomize.UserConfigPath);

            if (doc != null)
            {
                reader.Document = doc;
                // The grid helper reads its own part of the same document before the sections
                // below are read.
                XmlGrobal.HqDatagridHelper.ReadConfigXml(reader, "");
                // 系统配置
                foreach (XmlNode node in reader.GetXmlNode("/SystemConfig/OperateSystem", 0).ChildNodes)
                {
                    // Each Info element contributes a Name/Value pair; a repeated Name makes Add
                    // throw, and nothing after it is read or published.
                    operateSystem.Add(node.Attributes["Name"].Value, node.Attributes["Value"].Value);
                }

                // 快捷键配置
                foreach (XmlNode node in reader.GetXmlNode("/SystemConfig/ShortcutKeyConfig", 0).ChildNodes)
                {
                    ShortcutKeySet keySet = new ShortcutKeySet();
                    keySet.FuncName = node.Attributes["FuncName"].Value;
                    keySet.ShortcutKeyName = node.Attributes["ShortcutKeyName"].Value;
                    lstKeySets.Add(keySet);
                }

                // Each child of an OrdRansact element is a named group whose Info children map
                // option names to flags. Values that bool.TryParse rejects become false, so "yes"
                // reads as false while "True" reads as true.
                foreach (XmlNode node in reader.GetXmlNodeList("//OrdRansact/*"))
                {
                    Dictionary<string, bool> keyValuePairs = new Dictionary<string, bool>();
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        bool isTrue = false;
                        bool.TryParse(child.Attributes["Value"].Value, out isTrue);
                        keyValuePairs.Add(child.Attributes["Name"].Value, isTrue);
                    }
                    // A repeated group Name throws here, as in the other sections.
                    ordRansact.Add(node.Attributes["Name"].Value, keyValuePairs);
                }

                #region 特色功能设置
                #region 委托回报
                ///  是否显示K线上委托回报的趋势线 缺失补齐
                if (operateSystem.ContainsKey("IsTrendKey"))
                {
                    // Every setting below follows one rule. When the key exists, it overrides the
                    // GlobalData value. When it is missing, the current GlobalData value, or the
                    // literal true, is added to operateSystem so that SaveTemParam writes it back
                    // and the file becomes complete. The comparison is ordinal and case-sensitive,
                    // so only the exact text true turns a flag on.
                    GlobalData.IsTrendKeyGlobal = operateSystem["IsTrendKey"] == "true";
                }
                else
                {
                    // The missing-key branch records true without touching
                    // GlobalData.IsTrendKeyGlobal, so that flag keeps whatever value it already
                    // had for this session.
                    operateSystem.Add("IsTrendKey", "true");
                }

                ///  是否提醒交割单下载 缺失补齐
                if (operateSystem.ContainsKey("IsRemindDeliveryEnd"))
                {
                    GlobalData.IsRemindDeliveryEnd = operateSystem["IsRemindDeliveryEnd"] == "true";
                }
                else
                {
                    operateSystem.Add("IsRemindDeliveryEnd", "true");
                }

                ///  提醒提前时间 缺失补齐
                if (operateSystem.ContainsKey("RemindMinutes"))
                {
                    // Convert.ToInt16 throws FormatException on non-numeric text and
                    // OverflowException outside the range -32768 to 32767; neither exception is
                    // caught in this method.
                    GlobalData.RemindMinutes = System.Convert.ToInt16(operateSystem["RemindMinutes"]);
                }
                else
                {
                    // The current GlobalData value is stored in its default string form, which the
                    // branch above converts back on the next load.
                    operateSystem.Add("RemindMinutes", GlobalData.RemindMinutes.ToString());
                }
                #endregion
                #endregion
                #region 基础设置
                ///  是否显示报价工具栏 缺失补齐
                if (operateSystem.ContainsKey("IsShowToolBar"))
                {
                    GlobalData.IsShowToolBar = string.Equals(operateSystem["IsShowToolBar"], "true", StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    operateSystem.Add("IsShowToolBar", "true");
                }
                #endregion

                #region  消息Dialog/面板 缺失了补齐
                ///消息面板宽度（根据分辨率动态调整） 
                if (operateSystem.ContainsKey("NoticeWidth"))
                {
                    // The width and the heights below share the Int16 rule, so a stored value such
                    // as 1200.5 throws FormatException.
                    GlobalData.NoticeWidth = System.Convert.ToInt16(operateSystem["NoticeWidth"]);
                }
                else
                {
                    operateSystem.Add("NoticeWidth", GlobalData.NoticeWidth.ToString());
                }
                ///消息面板高度（根据分辨率动态调整）
                if (operateSystem.ContainsKey("ResponsHeight"))
                {
                    GlobalData.ResponsHeight = System.Convert.ToInt16(operateSystem["ResponsHeight"]);
                }
                else
                {
                    operateSystem.Add("ResponsHeight", GlobalData.ResponsHeight.ToString());
                }
                ///风控面板高度（根据分辨率动态调整）
                if (operateSystem.ContainsKey("QuotePanelHeight"))
                {
                    GlobalData.QuotePanelHeight = System.Convert.ToInt16(operateSystem["QuotePanelHeight"]);
                }
                else
                {
                    operateSystem.Add("QuotePanelHeight", GlobalData.QuotePanelHeight.ToString());
                }
                ///风控面板高度（根据分辨率动态调整）
                if (operateSystem.ContainsKey("RspHeight"))
                {
                    GlobalData.RspHeight = System.Convert.ToInt16(operateSystem["RspHeight"]);
                }
                else
                {
                    operateSystem.Add("RspHeight", GlobalData.RspHeight.ToString());
                }
                ///风控面板字体大小（根据分辨率动态调整）
                if (operateSystem.ContainsKey("RspFontSize"))
                {
                    GlobalData.RspFontSize = System.Convert.ToDouble(operateSystem["RspFontSize"]);
                }
                else
                {
                    operateSystem.Add("RspFontSize", GlobalData.RspFontSize.ToString());
                }

                #endregion
                #region 公共控件（交易使用数据）缺失补齐
                ///下单面宽
                if (operateSystem.ContainsKey("OrderBuyWidth"))
                {
                    // The window sizes and positions from here on are doubles and follow the same
                    // present-or-fill rule.
                    GlobalData.OrderBuyWidth = System.Convert.ToDouble(operateSystem["OrderBuyWidth"]);
                }
                else
                {
                    operateSystem.Add("OrderBuyWidth", GlobalData.OrderBuyWidth.ToString());
                }
                ///下单面板窗口的左坐标
                if (operateSystem.ContainsKey("WinLeft"))
                {
                    GlobalData.WinLeft = System.Convert.ToDouble(operateSystem["WinLeft"]);
                }
                else
                {
                    operateSystem.Add("WinLeft", GlobalData.WinLeft.ToString());
                }
                ///下单面板窗口的上坐标
                if (operateSystem.ContainsKey("WinTop"))
                {
                    GlobalData.WinTop = System.Convert.ToDouble(operateSystem["WinTop"]);
                }
                else
                {
                    operateSystem.Add("WinTop", GlobalData.WinTop.ToString());
                }
                ///风控窗口的左坐标
                if (operateSystem.ContainsKey("WinQuKLeft"))
                {
                    GlobalData.WinQuKLeft = System.Convert.ToDouble(operateSystem["WinQuKLeft"]);
                }
                else
                {
                    operateSystem.Add("WinQuKLeft", GlobalData.WinQuKLeft.ToString());
                }
                ///风控窗口的上坐标
                if (operateSystem.ContainsKey("WinQuKTop"))
                {
                    GlobalData.WinQuKTop = System.Convert.ToDouble(operateSystem["WinQuKTop"]);
                }
                else
                {
                    operateSystem.Add("WinQuKTop", GlobalData.WinQuKTop.ToString());
                }
                ///风控窗口宽
                if (operateSystem.ContainsKey("WinQuKWidth"))
                {
                    GlobalData.WinQuKWidth = System.Convert.ToDouble(operateSystem["WinQuKWidth"]);
                }
                else
                {
                    operateSystem.Add("WinQuKWidth", GlobalData.WinQuKWidth.ToString());
                }
                ///风控窗口高
                if (operateSystem.ContainsKey("WinQuKHeight"))
                {
                    GlobalData.WinQuKHeight = System.Convert.ToDouble(operateSystem["WinQuKHeight"]);
                }
                else
                {
                    operateSystem.Add("WinQuKHeight", GlobalData.WinQuKHeight.ToString());
                }

                #endregion

                // These are published only here, so a null document leaves OperateSystem,
                // ShortcutKeySets and OrdRansact untouched; SaveTemParam writes these same objects
                // back.
                XmlGrobal.OperateSystem = operateSystem;
                XmlGrobal.ShortcutKeySets = lstKeySets;
                XmlGrobal.OrdRansact = ordRansact;
            }
        }

        /// <summary>
        /// 挂牌参数设置
        /// </summary>
        public void ReadDelistSettingXml()
        {
            Dictionary<string, List<HangConfig>> keyValuePairs = new Dictionary<string, List<HangConfig>>();
            HSUCF.Tools.HSXmlReader reader = new HSUCF.Tools.HSXmlReader();
            // Reads CodefPath through DESCryptoService; without a document, HangPlateList keeps
            // its earlier value.
            XmlDocument doc = DESCryptoService.GetDocument(ToolCustomize.CodefPath);
            if (doc == null)
            {
                return;
            }
            reader.Document = doc;
            // Enumerating the HangPlateLayout node itself walks its child nodes. Each child's
            // element name is the market key, and its children are the layout entries.
            foreach (XmlNode node in reader.GetXmlNode("HangPlateLayout", 0))
            {
                List<HangConfig> hangPlats = new List<HangConfig>();
                string market = node.Name;
                foreach (XmlNode child in node.ChildNodes)
                {
                    HangConfig hangConfig = new HangConfig();
                    hangConfig.Name = child.Attributes["Name"].Value;
                    hangConfig.Content = child.Attributes["ContentHang"].Value;
                    // Order must be an integer, and Visible must be True or False in any letter
                    // case; otherwise Convert throws and the method stops.
                    hangConfig.Order = Convert.ToInt32(child.Attributes["Order"].Value);
                    hangConfig.Visible = Convert.ToBoolean(child.Attributes["Visible"].Value);
                    hangPlats.Add(hangConfig);
                }
                // A market element that appears twice makes Add throw.
                keyValuePairs.Add(market, hangPlats);
            }
            XmlGrobal.HangPlateList = keyValuePairs;
        }

        /// <summary>
        /// 获取股票右键中栏位（股票列表）
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="nodePath">节点名称</param>
        public StockColumns GetStockColumns(string path, string nodePath, int plugType, int funcType)
        {
            // The file path and XPath are stored with the columns so that ChangStockColumn can
            // later write the edited columns back to the same place.
            StockColumns StockColumn = new StockColumns();
            StockColumn.GridHeader = ReadXmlNode(path, nodePath);
            StockColumn.PlugType = plugType;
            StockColumn.FuncType = funcType;
            StockColumn.XmlPath = path;
            StockColumn.NodePath = nodePath;
            return StockColumn;
        }

        /// <summary>
        /// 读取XmlNode
        /// </summary>
        /// <param name="path">路劲</param>
        /// <param name="nodepath">节点</param>
        public Dictionary<string, string> ReadXmlNode(string path, string nodepath)
        {
            var isShowColumns = new Dictionary<string, string>();
            // 读取菜单
            var reader = new HSUCF.Tools.HSXmlReader();
            // The file is loaded as plain XML, matching CreateOrUpdateXmlNodeByXPath, which also
            // saves without encryption.
            reader.Load(path);
            XmlNodeList nodes = reader.GetXmlNode(nodepath, 0).ChildNodes;
            foreach (XmlNode node in nodes)
            {
                // Keys are element names and values are their inner text; a repeated element name
                // makes Add throw.
                isShowColumns.Add(node.Name, node.InnerText);
            }
            return isShowColumns;
        }

        /// <summary>
        /// 股票列表修改右键字段
        /// </summary>
        /// <param name="stock">要修改股票列表的右键菜单</param>
        public void ChangStockColumn(StockColumns stock)
        {
            // Only the first cached entry with the same NodePath is updated; the file is written
            // below whether or not any cached entry matched.
            foreach (StockColumns item in XmlGrobal.User_StockColumn)
            {
                if (item.NodePath == stock.NodePath)
                {
                    item.GridHeader = stock.GridHeader;
                    break;
                }
            }
            CreateOrUpdateXmlNodeByXPath(stock.XmlPath, stock.NodePath, stock.GridHeader);
        }

        /// <summary>
        /// 根据一些配置信息，创建(当节点不存在时)或更新Xml文件中的Node节点
        /// </summary>
        /// <param name="xmlFileName">文件XML路径</param>
        /// <param name="xpath">需要更新的节点位置</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool CreateOrUpdateXmlNodeByXPath(string xmlFileName, string xpath, Dictionary<string, string> nodes)
        {
            bool result = false;
            try
            {
                XmlDocument opXml = new XmlDocument();
                opXml.Load(xmlFileName);
                // When the XPath selects nothing, the document is saved unchanged and the method
                // still returns true.
                XmlNode updateNode = opXml.SelectSingleNode(xpath);
                if (updateNode != null)
                {
                    //想法:存在则更新
                    updateNode.RemoveAll();
                    // RemoveAll has already cleared the target's children and attributes, so the
                    // node ends up holding exactly the given pairs, in dictionary order.
                    foreach (KeyValuePair<string, string> node in nodes)
                    {
                        XmlElement newNode = opXml.CreateElement(node.Key);
                        // The value is parsed as markup, so text containing < or & must already be
                        // escaped. Invalid markup, or a key that is not a valid element name,
                        // throws; the catch turns that into false before the file is saved.
                        newNode.InnerXml = node.Value;
                        updateNode.AppendChild(newNode);
                    }
                }
                opXml.Save(xmlFileName);
                result = true;
            }
            catch (Exception ex)
            {
                // Any load, XPath, markup or write error is logged and reported as false; the file
                // is written only when no earlier step failed.
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// 获取自选股列表
        /// </summary>
        /// <param name="path"></param>
        /// <param name="nodepath"></param>
        /// <returns></returns>
        public Dictionary<string, List<StockXMLIn>> GetOptionalPlate(string path, string nodepath)
        {
            // Maps tab names to watchlists. Every named tab gets an entry, and the current
            // account's tabs are filled with their stocks.
            Dictionary<string, List<StockXMLIn>> keyValuePairs = new Dictionary<string, List<StockXMLIn>>();
            var reader = new HSUCF.Tools.HSXmlReader();
            XmlDocument doc= DESCryptoService.GetDocument(path);
            if (doc != null)
            { 
                reader.Document = doc;
                XmlNodeList xmls = reader.GetXmlNode(nodepath, 0).ChildNodes;
                foreach (XmlNode node in xmls)
                {
                    string name = node.Attributes["Name"].Value;
                    List<StockXMLIn> stockXMLs = new List<StockXMLIn>();
                    // Any new non-empty name gets an empty list whichever account owns the tab, so
                    // other accounts' tab names appear with no stocks.
                    if (!name.Equals(string.Empty) && !keyValuePairs.ContainsKey(name))
                    {
                        keyValuePairs.Add(name, stockXMLs);
                    }
                    string account = "";
                    try
                    {
                        // For a tab without an Account attribute, the indexer returns null. The
                        // resulting NullReferenceException is caught and the tab is skipped, after
                        // its name has already been registered.
                        account = node.Attributes["Account"].Value;
                    }
                    catch
                    {
                        continue;
                    }
                    // GlobalData.CurrentUser must be set before this runs, since its Account is
                    // read for every tab that has one.
                    if (account == GlobalData.CurrentUser.Account)
                    {
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            StockXMLIn stockXML = new StockXMLIn();
                            stockXML.ProdCode = child.Attributes["ProdCode"].Value;
                            stockXML.HqTypeCode = child.Attributes["HqTypeCode"].Value;
                            stockXMLs.Add(stockXML);
                        }
                        // The indexer adds or replaces, so this also covers a tab with an empty
                        // name. Every tab of the account is filled: with tabs A for account X, B
                        // for Y and C for Y while Y is logged in, the result is A empty, B and C
                        // filled.
                        keyValuePairs[name] = stockXMLs;
                    }
                }
            }

            return keyValuePairs;
        }

        /// <summary>
        /// 获取显示窗口字典集合
        /// </summary>
        /// <param name="path">xml路径</param>
        /// <param name="nodepath">xpath</param>
        /// <returns>所有数据集合</returns>
        public Dictionary<string, string> GetMSGBoxShowNode(string path, string nodepath)
        {
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            var reader = new HSUCF.Tools.HSXmlReader();
            XmlDocument doc = DESCryptoService.GetDocument(path);
            if (doc != null)
            {
                reader.Document = doc;
                XmlNodeList xmls = reader.GetXmlNode(nodepath, 0).ChildNodes;
                foreach (XmlNode node in xmls)
                {
                    // Element names become keys and must be unique; otherwise Add throws and the
                    // exception leaves this method.
                    keyValuePairs.Add(node.Name, node.InnerText);
                }
            }
            return keyValuePairs;
        }

        /// <summary>
        /// 保存自选股
        /// </summary>
        /// <param name="optionalList"></param>
        public void SaveOptionalStock(Dictionary<string, System.Collections.ObjectModel.ObservableCollection<Stock>> optionalList)
        {
            // Without a logged-in user there is no account to stamp on the tabs, so nothing is
            // saved.
            if (GlobalData.CurrentUser == null)
            {
                return;
            }
            String path = ToolCustomize.UserConfigPath;
            try
            {
                var doc = DESCryptoService.GetDocument(path);
                if (doc == null)
                {
                    return;
                }

                XmlNode optionalStocListNode = doc.SelectSingleNode("/SystemConfig/OptionalStockList");
                if (optionalStocListNode != null)
                {
                    //移除当前节点下的所有账户下的自选股
                    foreach (XmlNode tabNode in optionalStocListNode.ChildNodes.Cast<XmlNode>().ToList())
                    {
                        // The child list was copied with ToList because ChildNodes is live and
                        // shrinks as tabs are removed. Every tab needs a Name attribute here; tabs
                        // without Account are skipped and kept.
                        string name = tabNode.Attributes["Name"].Value;
                        string account = "";
                        try
                        {
                            account = tabNode.Attributes["Account"].Value;
                        }
                        catch
                        {
                            continue;
                        }
                        HSUCF.WPF.Core.UcfContext.LogInfo("当前登录账户：" + COM.Model.GlobalData.CurrentUser.Account + ",用户名为" + account + "的用户");

                        // Only the current account's tabs are removed; tabs of other accounts, and
                        // tabs without Account, stay in the file untouched.
                        if (account == COM.Model.GlobalData.CurrentUser.Account)
                        {
                            HSUCF.WPF.Core.UcfContext.LogInfo("移除账户：" + COM.Model.GlobalData.CurrentUser.Account + ",用户名为" + account + "的用户");

                            optionalStocListNode.RemoveChild(tabNode);
                        }
                    }

                    //新建节点并添加新的数据
                    foreach (KeyValuePair<string, System.Collections.ObjectModel.ObservableCollection<Stock>> item in optionalList)
                    {
                        // Each dictionary entry becomes one Tab with Name, the current Account and
                        // one Info child per stock. These are appended after the tabs that remain,
                        // so the current account's tabs move to the end of the list.
                        XmlElement tab = doc.CreateElement("Tab");
                        tab.SetAttribute("Name", item.Key);
                        tab.SetAttribute("Account", COM.Model.GlobalData.CurrentUser.Account);//加入账户信息,结合权限使用
                        foreach (Stock st in item.Value)
                        {
                            XmlElement stock = doc.CreateElement("Info");
                            stock.SetAttribute("ProdCode", st.ProdCode);
                            stock.SetAttribute("HqTypeCode", st.HqTypeCode);

                            tab.AppendChild(stock);
                        }

                        optionalStocListNode.AppendChild(tab);
                    }

                }
                // The file is saved even when the OptionalStockList node is missing; in that case
                // its content is rewritten unchanged, and encrypted if IsEncrypt is on.
                XMLOperate.SaveFile(doc, path);

            }
            catch (Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Writes OperateSystem, ShortcutKeySets and OrdRansact from XmlGrobal back into the user
        /// config, relying on ReadSysTemParam having filled them. Any exception, including a
        /// missing section node, is logged and leaves the file unsaved.
        /// </summary>
        public void SaveTemParam()
        {
            var doc = DESCryptoService.GetDocument(ToolCustomize.UserConfigPath);
            if (doc == null)
            {
                return;
            }
            try
            {
                //1.界面配置信息
                XmlNode selectSysConfigNode = doc.SelectSingleNode("/SystemConfig/OperateSystem");
                // The section is emptied and rebuilt as one Info element per pair, so keys removed
                // from OperateSystem disappear from the file and keys added during loading are
                // written.
                selectSysConfigNode.RemoveAll();
                foreach (var keyValue in XmlGrobal.OperateSystem)
                {
                    XmlElement ele = doc.CreateElement("Info");
                    ele.SetAttribute("Name", keyValue.Key);
                    ele.SetAttribute("Value", keyValue.Value);
                    selectSysConfigNode.AppendChild(ele);
                }

                //快捷键配置
                selectSysConfigNode = doc.SelectSingleNode("/SystemConfig/ShortcutKeyConfig");
                selectSysConfigNode.RemoveAll();
                foreach (ShortcutKeySet item in XmlGrobal.ShortcutKeySets)
                {
                    XmlElement ele = doc.CreateElement("Row");
                    ele.SetAttribute("FuncName", item.FuncName);
                    ele.SetAttribute("ShortcutKeyName", item.ShortcutKeyName);
                    selectSysConfigNode.AppendChild(ele);
                }

                // The OrdRansact element is cleared of its groups. It then receives one Type
                // element per group key, each holding Info elements whose flags are written as
                // True or False.
                foreach(XmlNode node in doc.SelectNodes("//OrdRansact"))
                {
                    node.RemoveAll();
                    foreach(var type in XmlGrobal.OrdRansact.Keys)
                    {
                        XmlElement xmlElement = doc.CreateElement("Type");
                        xmlElement.SetAttribute("Name", type);
                        foreach(var operate in XmlGrobal.OrdRansact[type])
                        {
                            XmlElement child = doc.CreateElement("Info");
                            child.SetAttribute("Name", operate.Key);
                            child.SetAttribute("Value", operate.Value.ToString());
                            xmlElement.AppendChild(child);
                        }
                        node.AppendChild(xmlElement);
                    }
                }
                // Reaching this line means every section was rebuilt without an exception.
                XMLOperate.SaveFile(doc, ToolCustomize.UserConfigPath);
            }
            catch (Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 菜单角标图片集
        /// </summary>
        /// <returns></returns>
        public List<MenuInfo> GetSystemMenus()
        {
            List<MenuInfo> list = new List<MenuInfo>();
            HSUCF.Tools.HSXmlReader reader = new HSUCF.Tools.HSXmlReader();
            // nodeLang stays null and is passed through the recursion unchanged.
            var nodeLang = default(XmlNode);
            var doc = DESCryptoService.GetDocument(ToolCustomize.MenuPath);
            if (doc != null)
            {
                reader.Document = doc;
                // Each direct child of SystemMenus becomes one top-level MenuInfo together with
                // its subtree.
                foreach (XmlNode node in reader.GetXmlNodeList("//HSCF/SystemMenus/*"))
                {
                    MenuInfo menu = GetMenuFromXmlNode(node, nodeLang);
                    list.Add(menu);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取市场菜单集合
        /// </summary>
        public void GetMarketMenuList()
        {
            // The system menus are loaded first, so MenuPath is read twice, once for each section.
            XmlGrobal.GB_menuInfoList = this.GetSystemMenus();
            List<MarketBelong> list = new List<MarketBelong>();
            HSUCF.Tools.HSXmlReader reader = new HSUCF.Tools.HSXmlReader();
            XmlDocument doc = DESCryptoService.GetDocument(ToolCustomize.MenuPath);
            if (doc != null)
            {
                reader.Document = doc;
                foreach (XmlNode node in reader.GetXmlNodeList("//HSCF/MarketBelongList/*"))
                {
                    MarketBelong mb = new MarketBelong();
                    mb.Name = node.Attributes["Name"].Value.ToString();
                    mb.MenuID = Convert.ToInt32(node.Attributes["MenuID"].Value);
                    mb.MarketCode = node.Attributes["MarketCode"].Value.ToString();
                    list.Add(mb);
                }
            }
            // Assigned even when the document is null, so marketBelongList is then an empty list.
            // Each entry needs Name, an integer MenuID, and MarketCode.
            XmlGrobal.marketBelongList = list;
        }

        /// <summary>
        /// 从xml中获取菜单info
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public MenuInfo GetMenuFromXmlNode(XmlNode node, XmlNode langNode)
        {
            MenuInfo menu = new MenuInfo();
            // ID, Name and IconResourceKey are required, and ID must be an integer string.
            menu.ID = Convert.ToInt32(node.Attributes["ID"].Value);
            menu.Name = node.Attributes["Name"].Value;
            menu.IconResourceKey = node.Attributes["IconResourceKey"].Value;
            //URL
            XmlAttribute URLAttribute = node.Attributes["IndexURL"];
            if (URLAttribute == null)
            {
                menu.IndexURL = string.Empty;
            }
            else
            {
                menu.IndexURL = URLAttribute.Value;
            }
            //IsVisible
            XmlAttribute isVisibleAttribute = node.Attributes["IsVisible"];
            if (isVisibleAttribute == null)
            {
                menu.IsVisible = Visibility.Visible;
            }
            else
            {
                // Enum.Parse is case-sensitive here, so the text must match a Visibility member
                // such as Visible, Hidden or Collapsed, or be a numeric value; anything else
                // throws ArgumentException.
                menu.IsVisible = (Visibility)Enum.Parse(typeof(Visibility), isVisibleAttribute.Value);
            }
            //FunType
            XmlAttribute funTypeAttribute = node.Attributes["FuncType"];
            if (funTypeAttribute == null)
            {
                menu.FuncType = FuncType.Other;
            }
            else
            {
                // FuncType follows the same parsing rule, and a missing attribute falls back to
                // FuncType.Other.
                menu.FuncType = (FuncType)Enum.Parse(typeof(FuncType), funTypeAttribute.Value);
            }
            // The recursion covers every child node, so the whole XML subtree becomes a MenuInfo
            // tree; a leaf keeps whatever Children value MenuInfo starts with.
            if ( node.ChildNodes != null && node.ChildNodes.Count > 0)
            {
                List<MenuInfo> children = new List<MenuInfo>();
                foreach (XmlNode child in node.ChildNodes)
                {
                    children.Add(GetMenuFromXmlNode(child, langNode));
                }
                menu.Children = children;
            }
            return menu;
        }

        /// <summary>
        /// 从xml中获取菜单info
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public MenuInfoStrID GetMenuFromXmlNodeForStrID(XmlNode node, XmlNode langNode, int parntIndex)
        {
            MenuInfoStrID menu = new MenuInfoStrID();
            // Here ID stays a string. Visible is required; bool.Parse accepts true or false in any
            // case and throws on any other text.
            menu.ID = node.Attributes["ID"].Value;
            menu.Name = node.Attributes["Name"].Value;
            menu.IconResourceKey = node.Attributes["IconResourceKey"].Value;
            menu.parentIndex = parntIndex;
            menu.IsVisible = bool.Parse(node.Attributes["Visible"].Value);
            // A hidden node keeps no children. For a visible node, children are built only when
            // their Visible text is exactly true, so a child marked True is left out even though
            // the parent itself accepts that spelling.
            if (menu.IsVisible && node.ChildNodes != null && node.ChildNodes.Count > 0)
            {
                List<MenuInfoStrID> children = new List<MenuInfoStrID>();
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Attributes["Visible"].Value == "true")
                    {
                        // Children inherit the parent's index instead of getting their own, so a
                        // whole subtree shares the top-level position.
                        children.Add(GetMenuFromXmlNodeForStrID(child, langNode, parntIndex));
                    }
                }
                menu.Children = children;
            }
            return menu;
        }
        /// <summary>
        /// 板块TopUI配置文件
            /// </summary>
        public void GetToolCell()
        {
            var reader = new HSUCF.Tools.HSXmlReader();
            XmlDocument doc = DESCryptoService.GetDocument(ToolCustomize.PluginPath);
            if (doc != null)
            {
                reader.Document = doc;
                // Entries are appended to GB_ToolUIList without clearing it, so each call adds the
                // whole plugin list again; all seven attributes are required on every plugin node.
                foreach (XmlNode node in reader.GetXmlNode("ToolPlugins", 0).ChildNodes)
                {
                    ToolUIModel item = new ToolUIModel();
                    item.ClassFullName = node.Attributes["ClassFullName"].Value.ToString();
                    item.CtrlId = node.Attributes["CtrlId"].Value.ToString();
                    item.DllName = node.Attributes["DllName"].Value.ToString();
                    item.InnerParams = node.Attributes["InnerParams"].Value;
                    item.PictrueComKey = node.Attributes["PictrueComKey"].Value;
                    item.PictrueTrigKey = node.Attributes["PictrueTrigKey"].Value;
                    item.PluginName = node.Attributes["PluginName"].Value;
                    XmlGrobal.GB_ToolUIList.Add(item);
                }
            }
        }

        /// <summary>
        /// 从xml获取菜单列表
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <param name="menuPath"></param>
        /// <returns></returns>
        public static List<MenuInfoStrID> GetMenuInfoByXml(String xmlPath, String menuPath)
        {
            List<MenuInfoStrID> result = new List<MenuInfoStrID>();
            HSUCF.Tools.HSXmlReader reader = new HSUCF.Tools.HSXmlReader();
            XmlDocument doc = DESCryptoService.GetDocument(xmlPath);
            if (doc != null)
            {
                XmlNode nodeLang = null;
                reader.Document = doc;
                var xmlMenu = reader.GetXmlNodeList(menuPath);
                // index counts visible top-level menus only: with Visible values true, false,
                // true, the two kept menus get indices 0 and 1.
                int index = 0;
                foreach (XmlNode node in xmlMenu)
                {
                    if (bool.Parse(node.Attributes["Visible"].Value))
                    {
                        MenuInfoStrID menu = XMLOperate.Instance.GetMenuFromXmlNodeForStrID(node, nodeLang, index);
                        result.Add(menu);
                        index++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 加载字典文件--用来储存语音标识
        /// 防止系统误识别语音文件
        /// </summary>
        public void LoadDic2No()
        {
            Dictionary<string, int> dicName2No = new Dictionary<string, int>();
            try
            {
                var reader = new HSUCF.Tools.HSXmlReader();
                // Read as plain XML from the audio folder next to the assembly.
                reader.Load(ToolCustomize.AssemblyLocationPath + @"\音频\H5_dic.xml");
                XmlNodeList nodes = reader.GetXmlNode("ListPage", 0).ChildNodes;
                foreach (XmlNode item in nodes)
                {
                    // Each name maps to the integer dicNo; a duplicate name or a non-integer
                    // number ends the loop.
                    dicName2No.Add(item.Attributes["name"].Value, Convert.ToInt32(item.Attributes["dicNo"].Value));
                }
            }
            catch (Exception ex)
            {
                // Even after an error, the dictionary filled so far is published, so H5_Mic can
                // hold a partial set or be empty.
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
            }
            //下标是界面名字： 值是标识数字
            XmlGrobal.H5_Mic = dicName2No;
        }

        /// <summary>
        /// 读取首页设置中的首页是否弹出（NeverShow）
        /// </summary>
        public void GetNeverShowWelcome()
        {
            bool isShow = false;
            try
            {
                var reader = new HSUCF.Tools.HSXmlReader();
                XmlDocument doc = DESCryptoService.GetDocument(ToolCustomize.UserConfigPath);
                if (doc != null)
                {
                    reader.Document = doc;
                    foreach (XmlNode node in reader.GetXmlNode("/SystemConfig/OperateSystem", 0).ChildNodes)
                    {
                        // The first Info named NeverShowAgain decides, and its value is inverted:
                        // NeverShowAgain true stores false. When no such entry exists, or on an
                        // error, false is stored.
                        if (node.Attributes["Name"].Value == "NeverShowAgain")
                        {
                            isShow = !String2Value.String2Bool(node.Attributes["Value"].Value);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
            }
            XmlGrobal.NeverShowWelcome = isShow;
        }

        public  void GetInfoType()
        {
            string value = string.Empty;
            try
            {
                var reader = new HSUCF.Tools.HSXmlReader();
                XmlDocument doc = DESCryptoService.GetDocument(ToolCustomize.HomePagePath);
                // A null document returns before the assignment below, leaving InfoType unchanged,
                // while an exception stores an empty string.
                if (doc == null)
                {
                    return;
                }
                reader.Document = doc;
                // Reads the inner text of the InfoType node from HomePagePath.
                value = reader.GetXmlNode("/SystemConfig/InfoType", 0).InnerText;
            }
            catch (Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
            }
            XmlGrobal.InfoType = value;
        }


        public static void SaveFile(XmlDocument doc, String path)
        {
            // The path is appended to the application base directory by plain string
            // concatenation, so callers must pass a path relative to that directory.
            if (GlobalData.IsEncrypt)
            {
                // When encryption is on, the whole document text is encoded and written as UTF-8,
                // replacing the file; otherwise XmlDocument.Save writes it as plain XML.
                string xml = DESCryptoService.Encode(doc.InnerXml);
                File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + path, xml, Encoding.UTF8);
            }
            else
            {
                doc.Save(AppDomain.CurrentDomain.BaseDirectory + path);
            }
        }

        /// <summary>
        /// 获取系统设置中的股票启用禁用配置列表
        /// </summary>   
        public void GetStatusStockList()
        {
            Dictionary<string, string> Optionalplates = new Dictionary<string, string>();
            try
            {
                var reader = new HSUCF.Tools.HSXmlReader();
                XmlDocument doc = DESCryptoService.GetDocument(ToolCustomize.HomePagePath);
                if (doc == null)
                {
                    // Without a document, StatusStockList keeps its old value.
                    return;
                }
                reader.Document = doc;
                foreach (XmlNode node in reader.GetXmlNode("/SystemConfig/UnitedStopStock", 0).ChildNodes)
                {
                    // Maps ProdCode to its Status text. A duplicate ProdCode throws; the error is
                    // logged, and the entries read so far are still published below.
                    Optionalplates.Add(node.Attributes["ProdCode"].Value, node.Attributes["Status"].Value);
                }
            }
            catch (Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
            }
            XmlGrobal.StatusStockList = Optionalplates;
        }
    }
}
