// Stand-in for the outside framework's cache settings (HSUCF.Cache): the folder that holds the
// program's local databases.
using System;
using System.IO;

namespace HSUCF.Cache
{
    public static class Config_Build
    {
        public static string BaseLocalPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "sys", "DataBase") + Path.DirectorySeparatorChar;
        public static string LiteDbLocalPath = string.Empty;
    }
}
