// Stand-in for the UI framework's plugin panel (HSUCF.WPF.Core): a tab strip with one tab per
// plugin, whose layout UcfContext.PluginOper saves and opens.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace HSUCF.WPF.Core
{
    public class PluginPanel : TabControl
    {
        public PluginPanel()
        {
            UcfContext.PluginOper.Attach(() => PluginIds, ClearPlugins, AddPlugin);
        }

        public double TabPanelHeight { get; set; } = 24;

        public IEnumerable<int> PluginIds
        {
            get { return Items.OfType<TabItem>().Select(item => (int)item.Tag); }
        }

        public void AddPlugin(int id, object content)
        {
            Items.Add(new TabItem { Tag = id, Header = id, Content = content });
        }

        public void ClearPlugins()
        {
            Items.Clear();
        }
    }
}
