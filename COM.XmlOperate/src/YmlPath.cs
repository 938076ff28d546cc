/*
 * The main window's display texts and dictionaries.
 */
using System.IO;

namespace COM.XmlOperate
{
    public static class YmlPath
    {
        public static string GZYmlPath()
        {
            return Path.Combine("Config", "sys", "Dispaly", "DisplayMain.xml");
        }
    }
}
