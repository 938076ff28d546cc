/*
 * Describes left-side navigation menu entries as two parallel tree node types, each holding its
 * child nodes in a Children list that the constructor creates empty. MenuInfo uses integer IDs and
 * implements INotifyPropertyChanged, but only its icon image and visibility raise change events,
 * so those are the only two values a bound view sees change after it first reads them.
 * MenuInfoStrID uses string IDs, a boolean visibility and a parent index, and raises no events at
 * all.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace COM.Model
{
    /// <summary>
    /// 左侧菜单列表扩展
    /// </summary>
    public class MenuInfo: INotifyPropertyChanged
    {
        /// <summary>
        /// Every node starts with an empty Children list, so code that walks the tree can enumerate
        /// children without a null check.
        /// </summary>
        public MenuInfo()
        {
            Children = new List<MenuInfo>();
        }

        private List<MenuInfo> _Children;

        /// <summary>
        /// Plain setter, so replacing the list (even with null) raises no event, and adding items
        /// to a List notifies nobody either.
        /// </summary>
        public List<MenuInfo> Children
        {
            get { return _Children; }
            set { _Children = value; }
        }
        /// <summary>
        /// 菜单ID
        /// </summary>
        private int _ID;
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// 菜单名称
        /// </summary>
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// 功能分组代码名称
        /// </summary>
        private string _GroupCode;

        public string GroupCode
        {
            get { return _GroupCode; }
            set { _GroupCode = value; }
        }
        /// <summary>
        /// 菜单图标
        /// </summary>
        private string _IconResourceKey;

        /// <summary>
        /// Nothing in this class turns the key into IconResourceImage; the two are set
        /// independently.
        /// </summary>
        public string IconResourceKey
        {
            get { return _IconResourceKey; }
            set { _IconResourceKey = value; }
        }

        private ImageBrush _IconResourceImage;
        /// <summary>
        /// 图片
        /// </summary>
        public ImageBrush IconResourceImage
        {
            get { return _IconResourceImage; }
            set
            {
                // ImageBrush is compared by reference, so assigning the same instance raises
                // nothing, while a distinct but identical brush still raises PropertyChanged.
                if (_IconResourceImage != value)
                {
                    _IconResourceImage = value;
                    // The null check skips raising when no handler is attached; invoking a null
                    // delegate would throw NullReferenceException.
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IconResourceImage"));
                    }
                }
            }
        }

        private string _IndexURL;
        /// <summary>
        /// 首页页面路径
        /// </summary>
        public string IndexURL
        {
            get { return _IndexURL; }
            set { _IndexURL = value; }
        }

        private FuncType _FuncType;
        /// <summary>
        /// 访问模式
        /// </summary>
        public FuncType FuncType
        {
            get { return _FuncType; }
            set { _FuncType = value; }
        }

        /// <summary>
        /// A WPF Visibility can bind straight to an element's Visibility without a converter; its
        /// default is Visible, the enum's zero value.
        /// </summary>
        private Visibility _IsVisible;

        public Visibility IsVisible
        {
            get { return _IsVisible; }
            set
            {
                // Only a real change notifies, so setting the same value again does not refresh
                // bound elements.
                if (_IsVisible != value)
                {
                    _IsVisible = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsVisible"));
                    }
                }
            }
        }


        /// <summary>
        /// Handlers receive the property name as a string literal, which must exactly match the
        /// property for a binding to react.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// 左侧菜单列表扩展 
    /// </summary>
    public class MenuInfoStrID
    {
        public MenuInfoStrID()
        {
            Children = new List<MenuInfoStrID>();
        }

        private List<MenuInfoStrID> _Children;

        public List<MenuInfoStrID> Children
        {
            get { return _Children; }
            set { _Children = value; }
        }
        /// <summary>
        /// 菜单ID
        /// </summary>
        private string _ID;
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// 菜单名称
        /// </summary>
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 菜单图标
        /// </summary>
        private string _IconResourceKey;

        public string IconResourceKey
        {
            get { return _IconResourceKey; }
            set { _IconResourceKey = value; }
        }

        private ImageBrush _IconResourceImage;
        /// <summary>
        /// 图片
        /// </summary>
        public ImageBrush IconResourceImage
        {
            get { return _IconResourceImage; }
            set
            {
                if (_IconResourceImage != value)
                {
                    _IconResourceImage = value;
                }
            }
        }

        private int _parentIndex;

        /// <summary>
        /// Stored as given and defaulting to 0; nothing here checks it against any list or range.
        /// </summary>
        public int parentIndex
        {
            get { return _parentIndex; }
            set { _parentIndex = value; }
        }

        /// <summary>
        /// Unlike MenuInfo.IsVisible this is a bool, which defaults to false rather than Visible.
        /// </summary>
        private bool _IsVisible;

        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                }
            }
        }
    }
}
