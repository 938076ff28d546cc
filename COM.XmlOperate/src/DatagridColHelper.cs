/*
 * Keeps one in-memory list of column layout groups and moves it between XML and callers.
 * ReadConfigXml parses Group, Datagrid and Col elements into ConfigGroup, ConfigDatagrid and
 * ConfigCol objects and appends them to _lstGroup. UpdataGroup replaces the list,
 * UpdataDatagridCol merges columns into an existing grid, and SaveConfigXml rebuilds a node from
 * the list. Read and save catch and log every exception, so the state reached before a failure is
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HSUCF.Tools;
using System.Xml;
 

namespace COM.XmlOperate
{
    public class DatagridColHelper
    {
        /// <summary>
        /// 列集合
        /// </summary>
        private List<ConfigGroup> _lstGroup;

  
         
        #region public

        /// <summary>
        /// 添加更改列
        /// </summary>
        public void UpdataDatagridCol(string groupName, string gridName, IList<ConfigCol> lstCol)
        {

            // Lookups take the first match, so with duplicate group or grid names only the first
            // is updated; a missing group or grid makes the call return without creating anything.
            ConfigGroup group = _lstGroup.FirstOrDefault(n => n.GroupName == groupName);
            if (group == null)
            {
                return;
            }

     
            //找到需要tgconfig
            ConfigDatagrid grid = group.GetDatagrid(gridName);
            if (grid == null)
            {
                return;
            }

            // Each column goes through UpdateCol, one at a time in list order; a null lstCol
            // throws here.
            foreach (var c in lstCol)
            {
                 
                grid.UpdateCol(c);
            }

          

         

        }

 

        public void UpdataGroup(IList<ConfigGroup> lstGroup)
        {

            if (lstGroup != null)
            {
                // ToList copies the list but not the groups in it, so later adds to the caller's
                // list don't show here while edits to the groups do; a null argument keeps the
                // current list.
                _lstGroup = lstGroup.ToList();
            }


        }




        #endregion

        #region 写入文件操作

        public void SaveConfigXml(XmlDocument xmlDoc, string xpath = "//UserSettings/DatagridGroup")
        {
            try
            {
                // The xpath names the node that holds the Group elements, the one ReadConfigXml
                // reads them from. If it matches nothing, root is null and RemoveAll throws, which
                // is logged and leaves the document unchanged; RemoveAll drops the node's
                // attributes as well as its children. Only the in-memory XmlDocument changes, and
                // writing it to disk is left to the caller.
                XmlNode root = xmlDoc.SelectSingleNode(xpath);
                root.RemoveAll();

                foreach (ConfigGroup config in _lstGroup)
                {

                    XmlElement group = xmlDoc.CreateElement("Group");
                    group.SetAttribute("Name", config.GroupName);

                    foreach (var grid in config.GetDatagrids())
                    {

                        XmlElement datagrid = xmlDoc.CreateElement("Datagrid");
                        datagrid.SetAttribute("Name", grid.GridName);



                        foreach (var col in grid.LstCols)
                        {
                            XmlElement ele = xmlDoc.CreateElement("Col");
                            ele.SetAttribute("Name", col.Name);
                            ele.SetAttribute("Order", col.Order.ToString());
                            ele.SetAttribute("DefaultOrder", col.DefaultOrder.ToString());
                            ele.SetAttribute("Complex", col.Complex.ToString());
                            ele.SetAttribute("Basic", col.Basic.ToString());
                            ele.SetAttribute("Header", col.Header.ToString());
                            ele.SetAttribute("Width", col.Width.ToString());
                            ele.SetAttribute("Vis", col.Vis.ToString());

                            datagrid.AppendChild(ele);

                        }

                        group.AppendChild(datagrid);



                    }


                    root.AppendChild(group);




                }



            }
            catch (Exception ex)
            {
                // A failure partway through leaves root already emptied and holding only the
                // groups appended before it.
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
            }
        }
        #endregion

        #region 读取文件操作


        public List<ConfigGroup> LstGroup { get { return _lstGroup; } }
        public DatagridColHelper()
        {
            _lstGroup = new List<ConfigGroup>();
             

        }

        public void ReadConfigXml(HSXmlReader reader, string xpath = "UserSettings/DatagridGroup/Group")
        {
            try
            {
                // The leading // matches such Group elements anywhere in the document. Results are
                // appended without clearing _lstGroup, so reading twice yields duplicate groups
                // and lookups then hit the earlier copy.
                XmlNodeList configs = reader.GetXmlNodeList("//UserSettings/DatagridGroup/Group");

                foreach (XmlNode node in configs)
                {

                    ConfigGroup config = new ConfigGroup();
                    config.GroupName = node.Attributes["Name"].Value;

                    // Every child node is taken as a Datagrid and every grandchild as a Col; a
                    // node lacking a needed attribute, or a comment node, throws and ends the
                    // whole load, and the group being built is dropped because it is added only
                    // after all its grids.
                    foreach (XmlNode grid in node.ChildNodes)
                    {
                        ConfigDatagrid dataGrid = new ConfigDatagrid();
                        dataGrid.GridName = grid.Attributes["Name"].Value;
                         

                        foreach (XmlNode col in grid.ChildNodes)
                        {
                            ConfigCol c = new ConfigCol();
                            // An empty attribute picks a default instead of converting: Order and
                            // DefaultOrder become -1, Width 0, and Basic, Vis and Complex true;
                            // for example Order="" gives -1 and Order="3" gives 3, while a
                            // non-numeric value throws FormatException.
                            c.Order = col.Attributes["Order"].Value == "" ? -1 : Convert.ToInt32(col.Attributes["Order"].Value);
                            c.DefaultOrder = col.Attributes["DefaultOrder"].Value == "" ? -1 : Convert.ToInt32(col.Attributes["DefaultOrder"].Value);
                          
                            c.Width = col.Attributes["Width"].Value == "" ? 0 : Convert.ToDouble(col.Attributes["Width"].Value);
                            c.Name = col.Attributes["Name"].Value;
                            c.Header = col.Attributes["Header"].Value;
                            c.Basic = col.Attributes["Basic"].Value == "" ? true : Convert.ToBoolean(col.Attributes["Basic"].Value);
                            c.Vis = col.Attributes["Vis"].Value == "" ? true : Convert.ToBoolean(col.Attributes["Vis"].Value);
                            c.Complex = col.Attributes["Complex"].Value == "" ? true : Convert.ToBoolean(col.Attributes["Complex"].Value);
                            
                            dataGrid.AddCol(c);


                        }



                        config.AddDatagrid(dataGrid);


                    }
                    _lstGroup.Add(config);
                }
            }
            catch (Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
            }

        }
        #endregion
    }
}
