using System;
using System.IO;
using COM.Model;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The program reads its config files relative to its folder, with plain XML: the tests run
    /// from their output folder, which holds copies of 013_PRIVIRIO's files.
    /// </summary>
    internal static class TestEnvironment
    {
        private static readonly object gate = new object();

        public static void Init()
        {
            lock (gate)
            {
                Directory.SetCurrentDirectory(AppContext.BaseDirectory);
                GlobalData.IsEncrypt = false;
            }
        }

        /// <summary>
        /// A private copy of a shipped file under a new name beside it, relative to the folder.
        /// </summary>
        public static string CopyOf(string relativePath)
        {
            string copy = Path.Combine(Path.GetDirectoryName(relativePath), Guid.NewGuid().ToString("N") + Path.GetExtension(relativePath));
            File.Copy(Path.Combine(AppContext.BaseDirectory, relativePath), Path.Combine(AppContext.BaseDirectory, copy));
            return copy;
        }
    }
}
