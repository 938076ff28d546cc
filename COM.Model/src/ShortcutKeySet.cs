/*
 * Pairs a function name with its shortcut key name. Both values are read and written through the
 * GetValue and SetValue helpers of ViewModelBase.
 */
using HSUCF.WPF.Core;

namespace COM.Model
{
    public class ShortcutKeySet : ViewModelBase
    {
        public string FuncName
        {
            get { return GetValue(() => FuncName); }
            set { SetValue(() => FuncName, value); }
        }
        public string ShortcutKeyName
        {
            get { return GetValue(() => ShortcutKeyName); }
            set { SetValue(() => ShortcutKeyName, value); }
        }
    }
}
