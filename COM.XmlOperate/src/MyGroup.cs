/*
 * Holds the grids read from one group node of the layout file; FindGridByName pairs a grid name
 * with its in-memory grid and gives an empty grid instead of null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using COM.Model;
using HSUCF.WPF.Core;

namespace COM.XmlOperate
{
    /**
     * 格栅组，
     * 多个格栅组成格栅组，
     * 用来之间的格栅之间的切换，一个格栅的值可以对应多个数据库表
     *
     */
    public class MyGroup
    {
        private List<MyGrid> m_gridList;
        // 格栅组的值
        private string m_groupName;
        /// <summary>
        /// Filled from the VALUE attribute and used as the key by MyColumnLayout.FindGroupByName.
        /// </summary>
        private string m_groupValue;

        public MyGroup()
        {
            m_gridList = new List<MyGrid>();
        }

        /// <summary>
        /// Exact, case-sensitive match on GridName, first match wins. A miss logs an error and
        /// returns a new grid with no columns, which is not added to GridList.
        /// </summary>
        public MyGrid FindGridByName(String name)
        {
            MyGrid retGrid = null;
            foreach (MyGrid grid in m_gridList)
            {
                if (grid.GridName == name)
                {
                    retGrid = grid;
                    break;
                }
            }
            if (retGrid == null)
            {
                retGrid = new MyGrid();
                UcfContext.LogError(String.Format("没有找到组{0}", name), null);
            }
            return retGrid;
        }

        public List<MyGrid> GridList
        {
            get { return m_gridList; }
            set { m_gridList = value; }
        }

        public string GroupName
        {
            get { return m_groupName; }
            set { m_groupName = value; }
        }

        public string GroupValue
        {
            get { return m_groupValue; }
            set { m_groupValue = value; }
        }
    }
}
