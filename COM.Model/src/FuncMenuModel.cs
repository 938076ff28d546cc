/*
 * Describes one function menu entry as a bindable object: ID, parent ID, name, component name, hot
 * key, code and visibility. Each value goes through the explicitly typed GetValue and SetValue
 * calls of ViewModelBase.
 */
using HSUCF.WPF.Core;

namespace COM.Model
{
    public class FuncMenuModel : ViewModelBase
    {
        public string MenuID
        {
            get { return GetValue<string>(() => MenuID); }
            set { SetValue<string>(() => MenuID, value); }
        }
        public string MenuParentID
        {
            // The parent ID is a plain string, with no check here that it matches an existing
            // MenuID. Building any menu tree from it is left to the caller.
            get { return GetValue<string>(() => MenuParentID); }
            set { SetValue<string>(() => MenuParentID, value); }
        }
        public string MenuName
        {
            get { return GetValue<string>(() => MenuName); }
            set { SetValue<string>(() => MenuName, value); }
        }
        public string MenuCompName
        {
            get { return GetValue<string>(() => MenuCompName); }
            set { SetValue<string>(() => MenuCompName, value); }
        }
        public string MenuHotKey
        {
            get { return GetValue<string>(() => MenuHotKey); }
            set { SetValue<string>(() => MenuHotKey, value); }
        }
        /// <summary>
        /// 编码
        /// </summary>
        public string MenuNO
        {
            get { return GetValue<string>(() => MenuNO); }
            set { SetValue<string>(() => MenuNO, value); }
        }
        public bool IsVisble
        {
            // Bindings must use the name IsVisble exactly as spelled.
            get { return GetValue<bool>(() => IsVisble); }
            set { SetValue<bool>(() => IsVisble, value); }
        }
    }
}
