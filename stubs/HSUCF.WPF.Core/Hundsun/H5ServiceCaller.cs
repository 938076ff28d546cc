// Stand-in for the quote library's client calls (Hundsun.Framework.H5Service.H5ServiceCaller). The
// login goes through the servers of HSUCF\H5\h5server.ini in order and connects to the first one
// that answers (the in-process H5QuoteServer), then registers the MIC <-> market number pairs of
// HSUCF\H5\MarketMic.xml in H5CommonData. Every request goes to the connected server; market
// numbers are turned into MICs through H5CommonData. There is no licence file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Hundsun.Framework.H5Common;
using Hundsun.Service.H5Sdk;

namespace Hundsun.Framework.H5Service
{
    public class ServerInfo
    {
        /// <summary>HHmmss</summary>
        public int SrvTime { get; set; }
    }

    public static class H5ServiceCaller
    {
        public static string MarketMicPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HSUCF", "H5", "MarketMic.xml");

        private static H5QuoteServer server;
        private static H5Session session;

        /// <summary>
        /// The connected server has begun a new trading day.
        /// </summary>
        public static event EventHandler OnServerInfoChanged;

        /// <summary>
        /// Connects with the local IP and MAC address; false when no configured server answers.
        /// </summary>
        public static bool H5LoginIn(string ip, string mac)
        {
            foreach (H5Session candidate in H5SdkConfigManager.GetH5Server())
            {
                if (H5QuoteServer.Instance.Accepts(candidate.Address, candidate.Port))
                {
                    if (server == null)
                    {
                        H5QuoteServer.Instance.ServerInfoChanged += () => OnServerInfoChanged?.Invoke(null, EventArgs.Empty);
                    }
                    server = H5QuoteServer.Instance;
                    session = candidate;
                    LoadMarketMic();
                    QuoteService.Connected(session.Name);
                    return true;
                }
            }
            QuoteService.ConnectFailed();
            return false;
        }

        public static string GetLicenseFile()
        {
            return string.Empty;
        }

        public static bool GetServerIpAndPort(out string ip, out ushort port, out string errMsg)
        {
            ip = session == null ? string.Empty : session.Address;
            port = session == null ? (ushort)0 : (ushort)session.Port;
            errMsg = session == null ? "not connected" : string.Empty;
            return session != null;
        }

        /// <summary>
        /// Null when no server answers at that address.
        /// </summary>
        public static ServerInfo GetServerInfo(string ip, string port, int timeoutMs)
        {
            if (!H5QuoteServer.Instance.Accepts(ip, int.Parse(port)))
            {
                return null;
            }
            return new ServerInfo { SrvTime = H5QuoteServer.Instance.ServerTime() };
        }

        public static List<MarketInfo> GetFinanceGroup(List<string> mics, out string error)
        {
            if (server == null)
            {
                error = "not connected";
                return new List<MarketInfo>();
            }
            return server.GetFinanceGroup(mics, out error);
        }

        /// <summary>
        /// The products of a group, named by MIC + "." + group code.
        /// </summary>
        public static List<SpotSecu> GetMarketDataList(string groupKey)
        {
            return server == null ? new List<SpotSecu>() : server.GetCodeList(groupKey);
        }

        /// <summary>
        /// Null when the product is not quoted.
        /// </summary>
        public static SpotData GetSpotQuoteOne(string prodCode, int marketNo)
        {
            string mic;
            return MicOf(marketNo, out mic) ? server.GetSnapshot(mic, prodCode) : null;
        }

        /// <summary>
        /// Pushes the product's snapshot to onPush now and whenever it changes, off the caller's thread.
        /// </summary>
        public static void AddSpotSubOne(int marketNo, string prodCode, Action<SpotData> onPush)
        {
            string mic;
            if (MicOf(marketNo, out mic))
            {
                server.Subscribe(mic, prodCode, onPush);
            }
        }

        public static void CancelSpotSubOne(int marketNo, string prodCode, Action<SpotData> onPush)
        {
            string mic;
            if (MicOf(marketNo, out mic))
            {
                server.Unsubscribe(mic, prodCode, onPush);
            }
        }

        /// <summary>
        /// Today's minute trend.
        /// </summary>
        public static List<Trend> GetTrend(string prodCode, int marketNo)
        {
            string mic;
            return MicOf(marketNo, out mic) ? server.GetTrend(mic, prodCode) : new List<Trend>();
        }

        /// <summary>
        /// The last count K-line bars of a period in minutes (1440: days).
        /// </summary>
        public static List<KLine> GetKLine(string prodCode, int marketNo, int period, int count)
        {
            string mic;
            return MicOf(marketNo, out mic) ? server.GetKLine(mic, prodCode, period, count) : new List<KLine>();
        }

        /// <summary>
        /// The MIC of a market number, when connected.
        /// </summary>
        private static bool MicOf(int marketNo, out string mic)
        {
            mic = null;
            return server != null && H5CommonData.MarketNoMicDic.TryGetValue(marketNo, out mic);
        }

        /// <summary>
        /// MarketMic.xml: &lt;MarketMic&gt;&lt;Market Mic="..." No="..."/&gt;&lt;/MarketMic&gt;. A pair is
        /// added only when neither its MIC nor its number is known yet.
        /// </summary>
        private static void LoadMarketMic()
        {
            if (!File.Exists(MarketMicPath))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(MarketMicPath);
            foreach (XmlElement market in doc.DocumentElement.SelectNodes("Market"))
            {
                string mic = market.GetAttribute("Mic");
                int no = int.Parse(market.GetAttribute("No"));
                if (!H5CommonData.MicMarketNoDic.ContainsKey(mic) && !H5CommonData.MarketNoMicDic.ContainsKey(no))
                {
                    H5CommonData.MicMarketNoDic.Add(mic, no);
                    H5CommonData.MarketNoMicDic.Add(no, mic);
                }
            }
        }
    }
}
