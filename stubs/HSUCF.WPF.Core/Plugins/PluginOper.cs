// Stand-in for the UI framework's plugin layout manager (HSUCF.WPF.Core, UcfContext.PluginOper):
// named layouts of the plugin panel, each a file that lists the IDs of the plugins the panel holds.
// A name without ".xml" is kept as Utility/Settings/Layouts/<name>.xml beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace HSUCF.WPF.Core
{
    public enum UcfMessageType
    {
        FunctionError,
        FunctionInfo
    }

    public class LayoutInfo
    {
        public string Name { get; set; }
    }

    public class PluginOperator
    {
        public static string LayoutFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Utility", "Settings", "Layouts");

        /// <summary>
        /// The panel whose plugins the layouts hold (the one created last): its plugin IDs, and how
        /// to empty it and add a plugin to it.
        /// </summary>
        private Func<IEnumerable<int>> pluginIds;
        private Action clearPlugins;
        private Action<int, object> addPlugin;

        public void Attach(Func<IEnumerable<int>> ids, Action clear, Action<int, object> add)
        {
            pluginIds = ids;
            clearPlugins = clear;
            addPlugin = add;
        }

        public List<LayoutInfo> GetLayoutInfos()
        {
            if (!Directory.Exists(LayoutFolder))
            {
                return new List<LayoutInfo>();
            }
            return Directory.GetFiles(LayoutFolder, "*.xml").OrderBy(f => f)
                .Select(f => new LayoutInfo { Name = Path.GetFileNameWithoutExtension(f) }).ToList();
        }

        public void SaveLayouts(string nameOrPath)
        {
            string file = FileOf(nameOrPath);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            IEnumerable<int> ids = pluginIds == null ? Enumerable.Empty<int>() : pluginIds();
            new XElement("Layout", ids.Select(id => new XElement("Plugin", new XAttribute("ID", id)))).Save(file);
        }

        public void OpenLayouts(string nameOrPath, Func<int, object> resolver)
        {
            string file = FileOf(nameOrPath);
            if (!File.Exists(file) || pluginIds == null)
            {
                return;
            }
            clearPlugins();
            foreach (XElement plugin in XElement.Load(file).Elements("Plugin"))
            {
                int id = (int)plugin.Attribute("ID");
                object content = resolver == null ? null : resolver(id);
                if (content != null)
                {
                    addPlugin(id, content);
                }
            }
        }

        private static string FileOf(string nameOrPath)
        {
            return nameOrPath.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)
                ? nameOrPath.Replace('\\', Path.DirectorySeparatorChar)
                : Path.Combine(LayoutFolder, nameOrPath + ".xml");
        }
    }

    public static partial class UcfContext
    {
        public static readonly PluginOperator PluginOper = new PluginOperator();
    }
}
