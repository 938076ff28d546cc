/*
 * Where the client's own config files lie: the program's folder, and the user settings, delisting
 * layout, system menu, tool plugin list and home-page settings relative to it.
 */
using System;
using System.IO;

namespace COM.XmlOperate
{
    public static class ToolCustomize
    {
        public static string CustomizeProductSoluteDirectiory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        public static string AssemblyLocationPath = CustomizeProductSoluteDirectiory;
        public static string UserConfigPath = Path.Combine("Config", "user", "UserSettings.xml");
        public static string CodefPath = Path.Combine("Config", "sys", "SystemFuncAll", "DelistSetting.xml");
        public static string MenuPath = Path.Combine("Config", "sys", "SystemFuncAll", "SystemMenu.xml");
        public static string PluginPath = Path.Combine("Config", "sys", "SystemFuncAll", "ToolCellSetting.xml");
        public static string HomePagePath = Path.Combine("Config", "sys", "Resources", "SystemSettings.xml");
    }
}
