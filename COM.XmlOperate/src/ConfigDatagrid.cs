/*
 * Models column layouts as three levels: a named group holds named grids, and each grid holds
 * columns with width, name, header, visibility, two flags and current and default order. Lists are
 * created empty in the constructors, filled through the internal AddDatagrid, AddCol and
 * UpdateCol, and handed out by reference, so readers and the XML helper share the same objects.
 * Nothing enforces unique names, and every lookup returns the first match.
 */
using System.Collections.Generic;
using System.Linq;

namespace COM.XmlOperate
{
    public class ConfigGroup
    {
        /// <summary>
        /// 节点列值名
        /// </summary>
        private string  _groupName;


        /// <summary>
        /// gridConfig 列集合
        /// </summary>
        private List<ConfigDatagrid> _lstGrid;


        #region 属性

        /// <summary>
        /// 当前节点的InnerText
        /// </summary>
        public string GroupName
        {
            get { return _groupName; }
            // The inequality check only skips equal assignments; with no notification raised, the
            // setter acts as a plain assignment, as do the other guarded setters here.
            set
            {
                if (_groupName != value)
                {
                    _groupName = value;
                }
            }
        }

        public ConfigGroup()
        {
            _lstGrid = new List<ConfigDatagrid>();

        }

        internal void AddDatagrid(ConfigDatagrid grid)
        {
            _lstGrid.Add(grid);

        }


        #endregion

        /// <summary>
        /// Name comparison is ordinal and case-sensitive; returns null when no grid matches, which
        /// UpdataDatagridCol treats as nothing to update.
        /// </summary>
        public ConfigDatagrid GetDatagrid(string datagridName)
        {
          return  _lstGrid.FirstOrDefault(n => n.GridName == datagridName);


        }


        /// <summary>
        /// Returns the internal list itself, which SaveConfigXml iterates.
        /// </summary>
        internal List<ConfigDatagrid> GetDatagrids()
        {
            return _lstGrid;
        }



    }

    public class ConfigDatagrid
    {
        /// <summary>
        /// 节点列值名
        /// </summary>
        private string _gridName;


        /// <summary>
        /// gridConfig 列集合
        /// </summary>
        private List<ConfigCol> _lstCols;

        #region 属性

        /// <summary>
        /// 当前节点的InnerText
        /// </summary>
        public string GridName
        {
            get { return _gridName; }
            set
            {
                if (_gridName != value)
                {
                    _gridName = value;
                }
            }
        }




        /// <summary>
        /// Exposes the live list, so callers can add or remove columns directly, bypassing the
        /// merge by Name that UpdateCol does.
        /// </summary>
        public List<ConfigCol> LstCols
        {
            get
            {
                return _lstCols;
            }
        }

        public ConfigDatagrid()
        {
               _lstCols = new List<ConfigCol>();
        }

        /// <summary>
        /// Keys are column Names, so a duplicate Name throws ArgumentException and a null Name
        /// throws ArgumentNullException.
        /// </summary>
        public Dictionary<string, string> GetAllColumns() {

            Dictionary<string, string> dic =new Dictionary<string,string>();
            foreach (ConfigCol col in _lstCols)
            {
                dic.Add(col.Name,col.Header);
            }

            return dic;
        
        }
         
        /// <summary>
        /// 获取所有可视列，（name,header）
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetVisibleColumns()
        {

            // Keeps list order among columns with Vis set; the same duplicate-key rule as
            // GetAllColumns applies.
            List<ConfigCol> visibleCols = _lstCols.Where(q => q.Vis == true).ToList();
            Dictionary<string, string> newdic = new Dictionary<string, string>();
            for (int i = 0; i < visibleCols.Count; i++) {
                newdic.Add(visibleCols[i].Name, visibleCols[i].Header);

            }
         


            return newdic;
        }
        #endregion

        /// <summary>
        /// Merges by Name: an existing column gets Order, DefaultOrder, Header, Vis and Width
        /// copied but keeps its Basic and Complex, while a new name appends the caller's object
        /// itself, so later changes to that object show here.
        /// </summary>
        internal void UpdateCol(ConfigCol col)
        {
             
            ConfigCol c = GetCol(col.Name);
            if (c == null)
            {
                LstCols.Add(col); return;
            }

            c.Order = col.Order;
            c.DefaultOrder = col.DefaultOrder;
            c.Header = col.Header;
            c.Vis = col.Vis;
            c.Width = col.Width;
        }


        public ConfigCol GetCol(string name)
        {

            return LstCols.FirstOrDefault(q => q.Name == name);

        }

        /// <summary>
        /// Headers are not unique keys here, so the first column with that header wins; returns
        /// null if none matches.
        /// </summary>
        public ConfigCol GetColByHeader(string header)
        {
            return this.LstCols.FirstOrDefault(q => q.Header == header);
        }


        internal void AddCol(ConfigCol col)
        {

             LstCols.Add(col);


        }

    }

    /// <summary>
    /// Holds one column's settings; Basic and Complex are only set when a column is created or
    /// read, since UpdateCol never copies them onto an existing column.
    /// </summary>
    public class ConfigCol
    {
       
        /// <summary>
        /// 节点列值名
        /// </summary>
        private  double  _width;

        /// <summary>
        /// 节点列值名
        /// </summary>
        private  string _key;


        private string _headerName;
        /// <summary>
        /// 节点属性值
        /// </summary>
        private bool _isVisible;

        /// <summary>
        /// 偏好
        /// </summary>
        private bool _ConfigBase;

        /// <summary>
        /// 当前的序号
        /// </summary>
        private int _order;
        /// <summary>
        /// 默认的序号
        /// </summary>
        private int _defaultOrder;

        /// <summary>
        /// 偏好
        /// </summary>
        private bool _ConfigComplex;


        #region 属性


        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width != value)
                {
                    _width = value;
                }
            }
        }


        public string Name
        {
            get { return _key; }
            set
            {
                if (_key != value)
                {
                    _key = value;
                }
            }
        }

        public string Header
        {
            get { return _headerName; }
            set
            {
                if (_headerName != value)
                {
                    _headerName = value;
                }
            }
        }

        /// <summary>
        /// 当前节点的属性
        /// </summary>
        public bool Vis
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                }
            }
        }
         
        public bool Basic
        {
            get { return _ConfigBase; }
            set { _ConfigBase = value; }
        }

        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }
        public int DefaultOrder
        {
            get { return _defaultOrder; }
            set { _defaultOrder = value; }
        }

        public bool Complex
        {
            get { return _ConfigComplex; }
            set { _ConfigComplex = value; }
        }

    }



    #endregion
}
