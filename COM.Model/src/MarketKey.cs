/*
 * Binds a WPF key to a plugin name and a panel name, and can keep the KeyEventArgs that produced
 * the key. The property names are lower camel case and differ from their fields; for example,
 * pluginName stores runpluginname.
 */
using System.Windows.Input;

namespace COM.Model
{
    public class MarketKey
    {
        private Key curkey;
        public Key curKey
        {
            get { return curkey; }
            set { curkey = value; }
        }
        private string runpluginname;
        public string pluginName
        {
            get { return runpluginname; }
            set { runpluginname = value; }
        }
        private string runpanelname;
        public string panelName
        {
            get { return runpanelname; }
            set { runpanelname = value; }
        }

        /// <summary>
        /// Nothing keeps the key inside keyEvent in step with curKey.
        /// </summary>
        private KeyEventArgs keyevent;
        public KeyEventArgs keyEvent
        {
            get { return keyevent; }
            set { keyevent = value; }
        }
    }
}
