// Stand-in for the quote library's server configuration (Hundsun.Service.H5Sdk): the quote servers
// and the markets each one serves, read from HSUCF\H5\h5server.ini beside the program:
//   [server name]
//   address=127.0.0.1
//   port=9999
//   markets=MIC1,MIC2
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Hundsun.Service.H5Sdk
{
    /// <summary>
    /// Parses the INI file at ConfigPath into one session per [section], with its address, port and
    /// comma-separated MICs; lines before the first section or without '=' are skipped, and a
    /// missing file gives no sessions.
    /// </summary>
    public class Market
    {
        public string Mic { get; set; }
    }

    public class H5Session
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public int Port { get; set; }
        public List<Market> Markets { get; set; }
    }

    public static class H5SdkConfigManager
    {
        public static string ConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HSUCF", "H5", "h5server.ini");

        public static List<H5Session> GetH5Server()
        {
            List<H5Session> sessions = new List<H5Session>();
            if (!File.Exists(ConfigPath))
            {
                return sessions;
            }
            H5Session session = null;
            foreach (string raw in File.ReadAllLines(ConfigPath))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                {
                    session = new H5Session { Name = line.Trim('[', ']'), Markets = new List<Market>() };
                    sessions.Add(session);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (session == null || eq < 0)
                {
                    continue;
                }
                string value = line.Substring(eq + 1).Trim();
                switch (line.Substring(0, eq).Trim())
                {
                    case "address": session.Address = value; break;
                    case "port": session.Port = int.Parse(value); break;
                    case "markets":
                        session.Markets = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(mic => new Market { Mic = mic.Trim() }).ToList();
                        break;
                }
            }
            return sessions;
        }
    }
}
