/*
 * Holds one server endpoint, an IP string, a port and a name, with each value read and written
 * through the base class GetValue and SetValue calls rather than through backing fields.
 */
using HSUCF.WPF.Core;


namespace COM.Model
{
    public class H5Service : ViewModelBase
    {
        public string Ip
        {
            get { return GetValue(() => Ip); }
            set { SetValue(() => Ip, value); }
        }
        
        /// <summary>
        /// A ushort caps Port at 65535, so larger numbers cannot be stored.
        /// </summary>
        public ushort Port
        {
            get { return GetValue(() => Port); }
            set { SetValue(() => Port, value); }
        }

        public string Name
        {
            get { return GetValue(() => Name); }
            set { SetValue(() => Name, value); }
        }
        
    }
}
