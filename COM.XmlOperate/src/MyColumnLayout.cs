/*
 * Loads the column layout file into a tree of MyGroup, MyGrid and MyGrid.Column objects held by
 * one shared MyColumnLayout instance, and writes filter flags from that tree back into the file.
 * LoadLayout clears and rebuilds GroupList from the file named by LayoutFileName. Each column
 * attribute that is absent gets a fixed or GlobalSettings default. FindGroupByName loads the
 * layout on first use if the list is empty. SaveFilters relies on it to pair each group node of
 * the file with its in-memory group before copying IsUseFilter values back. Lookups never return a
 * null group; a miss yields an empty object and a logged error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using COM.Model;
using System.Xml;
using System.IO;
using HSUCF.WPF.Core;
using App.Preferences;

namespace COM.XmlOperate
{
    public class MyColumnLayout
    {
        /// <summary>
        /// The single shared instance, created by CreateInstance and kept for the life of the
        /// process, so every caller sees the same GroupList.
        /// </summary>
        private static MyColumnLayout m_instance;
        // 列所在的组
        private List<MyGroup> m_groupList;
        /// <summary>
        /// 列配置文件的名字，路径要包含列配置文件名字
        /// </summary>
        private string m_layoutFileName = ConstString.LAYOUT_FILENAME;

        /// <summary>
        /// Private, so instances come only from CreateInstance.
        /// </summary>
        private MyColumnLayout()
        {
            m_groupList = new List<MyGroup>();
        }

        /// <summary>
        /// Creates the instance on the first call; every later call returns that same object.
        /// </summary>
        public static MyColumnLayout CreateInstance()
        {
            if (m_instance == null)
            {
                m_instance = new MyColumnLayout();
            }
            return m_instance;
        }

        /// <summary>
        /// LoadLayout clears and refills whatever list is held here, so a list assigned through
        /// this setter is changed in place on the next load.
        /// </summary>
        public List<MyGroup> GroupList
        {
            get { return m_groupList; }
            set { m_groupList = value; }
        }

        /// <summary>
        /// This is the path LoadLayout reads; FindGroupByName overwrites it when it loads lazily.
        /// </summary>
        public string LayoutFileName
        {
            get { return m_layoutFileName; }
            set { m_layoutFileName = value; }
        }

        /**
         * 载入布局
         * 
         * @return
         */
        public Boolean LoadLayout()
        {
            // Returns false only when the file cannot be read, decoded or parsed, and then the
            // previous GroupList is left untouched. After a successful parse it returns true, even
            // if some columns failed to read.
            XmlDocument doc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            // Comment nodes would otherwise appear among the child nodes below; their Attributes
            // is null, so the name reads would throw.
            settings.IgnoreComments = true;//忽略文档里面的注释 
            try
            {
                // When GlobalData.IsEncrypt is set, the whole file is read as UTF-8 text and
                // trailing NUL characters are trimmed. The result is passed through
                // DESCryptoService.Decode and parsed from a string; otherwise the file is parsed
                // directly from disk.
                if (GlobalData.IsEncrypt)
                {
                    XmlReader reader = XmlReader.Create(new StringReader(DESCryptoService.Decode(File.ReadAllText(m_layoutFileName, Encoding.UTF8).TrimEnd(new char[] { '\0' }))), settings);
                    doc.Load(reader);
                }
                else
                {
                    using (XmlReader reader = XmlReader.Create(m_layoutFileName, settings))
                    {
                        doc.Load(reader);
                    }
                }

            }
            catch (Exception)
            {
                // Any failure while reading, decoding or parsing ends the load here, before
                // GroupList is cleared.
                return false;
            }
            //读出根结点下的孩子结点
            XmlNodeList nodes = doc.DocumentElement.ChildNodes;
            // The list is emptied before refilling so repeated loads do not duplicate groups.
            if (m_groupList.Count >= 0)
            {
                m_groupList.Clear();
            }
            //循环遍历
            foreach (XmlNode groupNode in nodes)
            {
                // Each child of the root is a group. Its NAME and VALUE attributes, like the grid
                // NAME below, are read outside any try block, so a node missing them makes
                // LoadLayout throw instead of returning false.
                MyGroup group = new MyGroup();
                group.GroupName = groupNode.Attributes[ConstString.NAME].Value;
                group.GroupValue = groupNode.Attributes[ConstString.VALUE].Value;

                // Each child of a group is a grid, and each child of a grid becomes one column.
                foreach (XmlNode qdNode in groupNode.ChildNodes)
                {
                    MyGrid qdGrid = new MyGrid();
                    qdGrid.GridName = qdNode.Attributes[ConstString.NAME].Value;
                    foreach (XmlNode cellNode in qdNode.ChildNodes)
                    {
                        MyGrid.Column cell = new MyGrid.Column();
                        // All attributes of one column are read inside one try. On the first
                        // failure the remaining properties keep their type defaults, and the
                        // partly filled column is still added to the grid. Failures include a
                        // missing TITLE, COLSNAME or DISPLAYINDEX, an unknown enum name or an
                        // unparsable number.
                        try
                        {
                            cell.ColName = Convert.ToString(cellNode.Attributes[ConstString.TITLE].Value);//标题名称
                            cell.ColValue = Convert.ToString(cellNode.Attributes[ConstString.COLSNAME].Value);//取数名称
                            if (cellNode.Attributes[ConstString.DATATYPE] != null)
                            {
                                // Enum.Parse matches the text to a DataType member name,
                                // case-sensitively; an unknown name throws into the catch below.
                                cell.DataType = (DataType)(Enum.Parse(typeof(DataType), cellNode.Attributes[ConstString.DATATYPE].Value));
                            }
                            else
                            {
                                cell.DataType = DataType.Object;
                            }
                            // DISPLAYINDEX has no fallback: when it is absent, reading Value on
                            // null throws, and every later property of this column stays unset.
                            cell.DisplayIndex = Convert.ToInt32(cellNode.Attributes[ConstString.DISPLAYINDEX].Value);//显示顺序        

                            XmlAttribute headValue = cellNode.Attributes[ConstString.HEADER_VISIBLE];

                            if (headValue != null)
                            {
                                // Convert.ToBoolean accepts "True" or "False" in any letter case,
                                // which matches the text SaveFilters writes back.
                                cell.Visible = Convert.ToBoolean(headValue.Value);
                            }
                            else
                            {
                                cell.Visible = GlobalSettings.IsEnabled;
                            }

                            headValue = cellNode.Attributes[ConstString.HEADER_TEXT];
                            if (headValue != null)
                            {
                                cell.HeaderText = headValue.Value;
                            }
                            else
                            {
                                cell.HeaderText = string.Empty;
                            }


                            // A column without this attribute cannot be filtered, and SaveFilters
                            // will then also leave its IsUseFilter attribute alone.
                            headValue = cellNode.Attributes[ConstString.HEADER_FILTERING];
                            //为了兼容以前的设置
                            if (headValue != null)
                            {
                                cell.CanFilter = Convert.ToBoolean(headValue.Value);
                            }
                            else
                            {
                                cell.CanFilter = false;
                            }

                            // This is the flag SaveFilters writes back; absent means filtering is
                            // not in use.
                            headValue = cellNode.Attributes[ConstString.HEADER_ISUSEFILTER];
                            if (headValue != null)
                            {
                                cell.IsUseFilter = Convert.ToBoolean(headValue.Value);
                            }
                            else
                            {
                                cell.IsUseFilter = false;
                            }

                            headValue = cellNode.Attributes[ConstString.ISSAVEDATA];
                            if (headValue != null)
                            {
                                cell.IsSaveData = Convert.ToBoolean(headValue.Value);
                            }
                            else
                            {
                                cell.IsSaveData = GlobalSettings.ShowLegend;
                            }
                            headValue = cellNode.Attributes[ConstString.RATE];
                            if (headValue != null)
                            {
                                // Convert.ToDecimal parses with the current culture, so "0.5"
                                // reads as 0.5 where '.' is the decimal separator.
                                cell.Rate = Convert.ToDecimal(headValue.Value);
                            }
                            else
                            {
                                cell.Rate = 1;
                            }

                            // Width, alignment, summary format, summary type and display format
                            // each fall back to a GlobalSettings value read at load time, so
                            // changing those settings affects only later loads.
                            headValue = cellNode.Attributes[ConstString.WIDTH];
                            if (headValue != null)
                            {
                                cell.Width = Convert.ToDouble(headValue.Value);
                            }
                            else
                            {
                                cell.Width = GlobalSettings.DefaultScale;
                            }

                            headValue = cellNode.Attributes[ConstString.HEADER_ALIGN];
                            if (headValue != null)
                            {
                                cell.Halignment = Convert.ToString(headValue.Value);
                            }
                            else
                            {
                                cell.Halignment = GlobalSettings.DefaultTitle;
                            }

                            headValue = cellNode.Attributes[ConstString.COMPUTEWAY];
                            if (headValue != null)
                            {
                                // ComputeWay is parsed from a member name; without the attribute
                                // it is ComputeWay.None.
                                cell.ComputeWay = (ComputeWay)Enum.Parse(typeof(ComputeWay), headValue.Value);
                            }
                            else
                            {
                                cell.ComputeWay = ComputeWay.None;
                            }

                            headValue = cellNode.Attributes[ConstString.SUMMARYDISPLAYFORMAT];
                            if (headValue != null)
                            {
                                cell.SummaryDispalyFormat = Convert.ToString(headValue.Value);
                            }
                            else
                            {
                                cell.SummaryDispalyFormat = GlobalSettings.DefaultPath;
                            }

                            headValue = cellNode.Attributes[ConstString.SUMMARYTYPE];
                            if (headValue != null)
                            {
                                cell.SummaryType = Convert.ToInt32(headValue.Value);

                            }
                            else
                            {
                                cell.SummaryType = GlobalSettings.SelectedIndex;
                            }

                            headValue = cellNode.Attributes[ConstString.DISPLAYFORMAT];
                            if (headValue != null)
                            {
                                cell.DisplayFormat = headValue.Value;
                            }
                            else
                            {
                                cell.DisplayFormat = GlobalSettings.DefaultFilter;
                            }

                            headValue = cellNode.Attributes[ConstString.COVERTERPATH];
                            if (headValue != null)
                            {
                                cell.CoverterPara = headValue.Value;
                            }
                            else
                            {
                                cell.CoverterPara = string.Empty;
                            }

                            headValue = cellNode.Attributes[ConstString.HEAER_SORTING];
                            if (headValue != null)
                            {
                                cell.CanSort = Convert.ToBoolean(headValue.Value);
                            }
                            else
                            {
                                // Sorting stays on unless the attribute says otherwise, the only
                                // flag here that defaults to true.
                                cell.CanSort = true;
                            }

                            headValue = cellNode.Attributes[ConstString.DATACELL];
                            if (headValue != null)
                            {
                                // DATACELL holds a ColType member name; without it the column is a
                                // TextBlock.
                                cell.ColumnType = (ColType)(Enum.Parse(typeof(ColType), headValue.Value));
                            }
                            else
                            {
                                cell.ColumnType = ColType.TextBlock;
                            }

                        }
                        catch (Exception)
                        {
                        }
                        // Added even when the try above stopped early, so every column node yields
                        // exactly one Column.
                        qdGrid.ColumnList.Add(cell);
                    }
                    group.GridList.Add(qdGrid);
                }
                // Groups are kept in document order, so FindGroupByName returns the first group
                // with a given value.
                m_groupList.Add(group);
            }

            return true;
        }

        /// <summary>
        /// Copies the IsUseFilter flag of each filterable in-memory column into the layout file at
        /// ConstString.LAYOUT_FILENAME and saves it. Any exception is swallowed, and if it happens
        /// before the save call the file on disk is unchanged.
        /// </summary>
        public void SaveFilters()
        {
            XmlDocument doc = null;
            try
            {
                doc = DESCryptoService.GetDocument(ConstString.LAYOUT_FILENAME);
                if (doc == null)
                {
                    // Without a document there is nothing to update, and nothing is written.
                    return;
                }
                //得到组的节点信息			
                XmlNodeList nodeList = doc.SelectNodes(ConstString.XPATH_GROUP);
                for (int i = 0; i < nodeList.Count; i++)
                {
                    //得到组的值
                    string groupValue = nodeList[i].Attributes[ConstString.VALUE].Value;
                    //根据组的值得到组
                    MyGroup group = FindGroupByName(groupValue);

                    //得到此组下的格栅信息
                    XmlNodeList gridList = nodeList[i].SelectNodes(ConstString.XPATH_DATAGRID);
                    // 循环遍历group结点下的所有格栅
                    for (int j = 0; j < gridList.Count; j++)
                    {
                        string gridName = gridList[j].Attributes[ConstString.NAME].Value;
                        // An unmatched grid name yields a new grid with no columns, so its loop
                        // below does nothing.
                        MyGrid myGrid = group.FindGridByName(gridName);

                        //4.根据格栅的名称 得到格栅中的列的NodeList
                        XmlNodeList columnNodeList = gridList[j].SelectNodes(ConstString.XPATH_DATACELL);
                        //列的NodeList和列的集合进行对比，进行值的修改      
                        for (int k = 0; k < myGrid.ColumnList.Count; k++)
                        {
                            // Only columns marked CanFilter have their flag written.
                            if (myGrid.ColumnList[k].CanFilter)
                            {
                                for (int m = 0; m < columnNodeList.Count; m++)
                                {
                                    // Nodes are paired with columns by COLSNAME against ColValue,
                                    // and only the first matching node is updated.
                                    if (columnNodeList[m].Attributes[ConstString.COLSNAME].Value == myGrid.ColumnList[k].ColValue)
                                    {
                                        XmlAttribute attr = columnNodeList[m].Attributes[ConstString.HEADER_ISUSEFILTER];
                                        // bool.ToString gives "True" or "False"; a column with
                                        // IsUseFilter false writes "False", which LoadLayout reads
                                        // back as false.
                                        string filterStr = myGrid.ColumnList[k].IsUseFilter.ToString();
                                        if (attr == null)
                                        {
                                            ((XmlElement)columnNodeList[m]).SetAttribute(ConstString.HEADER_ISUSEFILTER, filterStr);
                                        }
                                        else
                                        {
                                            attr.Value = filterStr;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                //保存修改
                XMLOperate.SaveFile(doc, ConstString.LAYOUT_FILENAME);
            }
            catch (Exception)
            {
            }
        }
        /**
        * 根据组的值,得到组
        * 
        * @param name
        * @return
        */
        public MyGroup FindGroupByName(String name)
        {
            // Matches on GroupValue, which holds the VALUE attribute, not on GroupName.
            MyGroup retGroup = null;
            // An empty list triggers a load from Model/ColumnLayout.LET under the application base
            // directory, which also replaces LayoutFileName. If that load fails the list stays
            // empty and the search below finds nothing.
            if (m_groupList == null || m_groupList.Count <= 0)
            {
                this.m_layoutFileName = AppDomain.CurrentDomain.BaseDirectory + "Model/ColumnLayout.LET";
                this.LoadLayout();
            }
            if (m_groupList == null)
            {
                return new MyGroup();
            }
            foreach (MyGroup group in m_groupList)
            {
                // String equality here is exact and case-sensitive, and the first matching group
                // wins.
                if (group.GroupValue == name)
                {
                    retGroup = group;
                    break;
                }
            }

            // Callers never get null: a miss logs an error and returns a new empty group that is
            // not added to GroupList.
            if (retGroup == null)
            {
                retGroup = new MyGroup();
                UcfContext.LogError(String.Format("没有找到组{0}", name), null);
            }
            return retGroup;
        }
    }
}
