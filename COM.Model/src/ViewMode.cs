/*
 * A selectable view mode with a Key and a display Name. Both are stored through the base class's
 * GetValue and SetValue, using a lambda that names the property.
 */
namespace COM.Model
{
    using HSUCF.WPF.Core;

    public class ViewMode : ViewModelBase
    {
        public string Key
        {
            get
            {
                return base.GetValue<string>(() => this.Key);
            }
            set
            {
                base.SetValue<string>(() => this.Key, value);
            }
        }

        public string Name
        {
            get
            {
                return base.GetValue<string>(() => this.Name);
            }
            set
            {
                base.SetValue<string>(() => this.Name, value);
            }
        }
    }
}
