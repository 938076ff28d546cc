// In-process stand-in for the H5 quote server. It serves the markets, groups, trade sections and
// products of its seed file (H5Server\H5QuoteSeed.xml beside the program) and works out every
// quote from the seed prices through H5PricePath: snapshots with a five-level book, the minute
// trend and K-line bars. It takes connections at the loopback address on the seed's port, pushes a
// fresh snapshot to each subscriber when a step of its product has passed, and tells its clients
// when a new trading day begins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Hundsun.Framework.H5Common;

namespace Hundsun.Framework.H5Service
{
    /// <summary>
    /// Builds a quote server from the seed XML. The constructor reads the server name, the port,
    /// the market names and, for each group, its trade sections and products, and each product
    /// takes its market's Limit. Products are found by MIC and code, and every quote is computed
    /// from an H5PricePath that is built once per MIC, code and date and then kept in a cache under
    /// lock. An unknown product gives null or an empty list, and Subscribe then records nothing. A
    /// timer fires every second: on a new date it empties the cache and raises ServerInfoChanged.
    /// It then pushes a snapshot, on the timer's thread, to each subscriber whose count of elapsed
    /// steps has changed since its last push.
    /// </summary>
    internal class H5SeedProduct
    {
        public string Code;
        public string Name;
        public string[] Pinyin;
        public decimal PreClose;
        public decimal Tick;
        public decimal Unit;
        public decimal Limit;
    }

    internal class H5SeedGroup
    {
        public string Mic;
        public HQType Type;
        public List<H5SeedProduct> Products = new List<H5SeedProduct>();
    }

    internal class H5QuoteServer
    {
        public static string SeedPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "H5Server", "H5QuoteSeed.xml");

        private static readonly Lazy<H5QuoteServer> instance = new Lazy<H5QuoteServer>(() => new H5QuoteServer(SeedPath));

        public static H5QuoteServer Instance { get { return instance.Value; } }

        public string Name;
        public int Port;
        /// <summary>Raised when a new trading day begins.</summary>
        public event Action ServerInfoChanged;

        private readonly Dictionary<string, string> marketNames = new Dictionary<string, string>();
        private readonly List<H5SeedGroup> groups = new List<H5SeedGroup>();
        private readonly Dictionary<string, H5PricePath> paths = new Dictionary<string, H5PricePath>();
        private readonly List<Subscription> subscriptions = new List<Subscription>();
        private readonly Timer timer;
        private DateTime today = DateTime.Today;

        private class Subscription
        {
            public string Mic;
            public string Code;
            public Action<SpotData> OnPush;
            public int Pushed;
        }

        private H5QuoteServer(string seedPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(seedPath);
            Name = doc.DocumentElement.GetAttribute("Name");
            Port = int.Parse(doc.DocumentElement.GetAttribute("Port"));
            foreach (XmlElement market in doc.DocumentElement.SelectNodes("Market"))
            {
                string mic = market.GetAttribute("Mic");
                marketNames[mic] = market.GetAttribute("Name");
                foreach (XmlElement group in market.SelectNodes("Group"))
                {
                    H5SeedGroup seedGroup = new H5SeedGroup { Mic = mic };
                    seedGroup.Type = new HQType
                    {
                        HQTypeCode = group.GetAttribute("Code"),
                        HQTypeName = group.GetAttribute("Name"),
                        TradeSectionGroup = group.SelectNodes("Section").Cast<XmlElement>().Select(s => new TradeSection
                        {
                            OpenMin = Minutes(s.GetAttribute("Open")),
                            CloseMin = Minutes(s.GetAttribute("Close")),
                            CloseTime = int.Parse(s.GetAttribute("Close").Replace(":", ""))
                        }).ToList()
                    };
                    foreach (XmlElement product in group.SelectNodes("Product"))
                    {
                        seedGroup.Products.Add(new H5SeedProduct
                        {
                            Code = product.GetAttribute("Code"),
                            Name = product.GetAttribute("Name"),
                            Pinyin = product.GetAttribute("Pinyin").Split(','),
                            PreClose = decimal.Parse(product.GetAttribute("PreClose")),
                            Tick = decimal.Parse(product.GetAttribute("Tick")),
                            Unit = decimal.Parse(product.GetAttribute("Unit")),
                            Limit = decimal.Parse(market.GetAttribute("Limit"))
                        });
                    }
                    groups.Add(seedGroup);
                }
            }
            timer = new Timer(OnTimer, null, 1000, 1000);
        }

        public bool Accepts(string address, int port)
        {
            return port == Port && (address == "127.0.0.1" || address == "::1" || address == "localhost");
        }

        /// <summary>HHmmss of the server clock.</summary>
        public int ServerTime()
        {
            return int.Parse(DateTime.Now.ToString("HHmmss"));
        }

        public List<MarketInfo> GetFinanceGroup(List<string> mics, out string error)
        {
            error = string.Empty;
            List<MarketInfo> markets = new List<MarketInfo>();
            int date = int.Parse(DateTime.Today.ToString(DateTimeFormat.SHORT_DATE));
            foreach (string mic in mics.Distinct())
            {
                if (!marketNames.ContainsKey(mic))
                {
                    error = "unknown market " + mic;
                    continue;
                }
                markets.Add(new MarketInfo
                {
                    FinanceMic = mic,
                    FinanceName = marketNames[mic],
                    MarketDate = date,
                    InitDate = date,
                    HQTypeGroup = groups.Where(g => g.Mic == mic).Select(g => g.Type).ToList()
                });
            }
            return markets;
        }

        /// <summary>
        /// The products of a group, named by MIC + "." + group code.
        /// </summary>
        public List<SpotSecu> GetCodeList(string groupKey)
        {
            H5SeedGroup group = groups.FirstOrDefault(g => g.Mic + "." + g.Type.HQTypeCode == groupKey);
            if (group == null)
            {
                return new List<SpotSecu>();
            }
            return group.Products.Select(p => new SpotSecu
            {
                SecuCode = p.Code,
                ProdName = p.Name,
                HqTypeCode = groupKey,
                MarketMic = group.Mic,
                ChiSpellingGroup = p.Pinyin.Select(s => new ChiSpelling { chiSpelling = s }).ToList()
            }).ToList();
        }

        public SpotData GetSnapshot(string mic, string code)
        {
            H5SeedGroup group;
            H5SeedProduct product = Find(mic, code, out group);
            if (product == null)
            {
                return null;
            }
            DateTime now = DateTime.Now;
            H5PricePath path = PathOf(group, product, now.Date);
            int n = path.Elapsed(now);
            List<TradeSection> sections = group.Type.TradeSectionGroup;
            int minute = now.Hour * 60 + now.Minute;
            SpotData spot = new SpotData
            {
                ProdCode = code,
                HqTypeCode = mic + "." + group.Type.HQTypeCode,
                preClose = path.PreClose,
                PrevSettle = path.PreClose,
                uppx = path.UpLimit,
                downpx = path.DownLimit,
                last = n > 0 ? path.Price[n - 1] : path.PreClose,
                close = n == path.Price.Length ? path.Price[n - 1] : 0,
                sharesPerHand = 1,
                mins = n * H5PricePath.StepSeconds / 60,
                dataTimeStamp = long.Parse(now.ToString("yyyyMMddHHmmss")),
                tradeStatus = minute < sections[0].OpenMin ? TradeStatus.START
                    : minute >= sections[sections.Count - 1].CloseMin ? TradeStatus.ENDTR
                    : sections.Any(s => s.OpenMin <= minute && minute < s.CloseMin) ? TradeStatus.TRADE : TradeStatus.BREAK,
                bidInfos = new List<BidOfferInfo>(),
                offerInfos = new List<BidOfferInfo>()
            };
            if (n > 0)
            {
                KLine day = Bar(path, product, Enumerable.Range(0, n), 0);
                spot.open = day.open;
                spot.high = day.high;
                spot.low = day.low;
                spot.vol = day.vol;
                spot.outvol = Enumerable.Range(0, n).Where(i => path.Price[i] > (i == 0 ? path.PreClose : path.Price[i - 1])).Sum(i => path.Volume[i]);
                spot.invol = spot.vol - spot.outvol;
                spot.turnover = day.turnover;
                spot.lastVol = path.Volume[n - 1];
                spot.SettleMent = Math.Round(spot.turnover / spot.vol / product.Unit, 4);
                spot.chg = spot.last - spot.preClose;
                spot.chgPct = Math.Round(spot.chg / spot.preClose * 10000, 2);
                spot.amplitude = Math.Round((spot.high - spot.low) / spot.preClose * 10000, 2);
            }
            for (int level = 1; level <= 5; level++)
            {
                // The book stands around the last price: the best bid at it, the best offer a tick
                // above, with amounts drawn from the step and the level.
                spot.bidInfos.Add(new BidOfferInfo { Price = spot.last - (level - 1) * product.Tick, Amount = Depth(code, n, level) });
                spot.offerInfos.Add(new BidOfferInfo { Price = spot.last + level * product.Tick, Amount = Depth(code, n, -level) });
            }
            spot.tolBuyAmount = spot.bidInfos.Sum(b => b.Amount);
            spot.tolSellAmount = spot.offerInfos.Sum(o => o.Amount);
            spot.orderDiff = spot.tolBuyAmount - spot.tolSellAmount;
            spot.orderPct = Math.Round(spot.orderDiff / (spot.tolBuyAmount + spot.tolSellAmount) * 10000, 2);
            return spot;
        }

        /// <summary>
        /// Today's minutes that have passed, each with its last price, volume, turnover and the
        /// average price so far.
        /// </summary>
        public List<Trend> GetTrend(string mic, string code)
        {
            H5SeedGroup group;
            H5SeedProduct product = Find(mic, code, out group);
            List<Trend> trends = new List<Trend>();
            if (product == null)
            {
                return trends;
            }
            DateTime now = DateTime.Now;
            H5PricePath path = PathOf(group, product, now.Date);
            decimal volume = 0;
            decimal balance = 0;
            foreach (IGrouping<int, int> minute in Enumerable.Range(0, path.Elapsed(now)).GroupBy(i => (path.StepEnd[i] - 1) / 60))
            {
                Trend trend = new Trend
                {
                    hqPx = path.Price[minute.Last()],
                    businessAmount = minute.Sum(i => path.Volume[i]),
                    businessBalance = minute.Sum(i => path.Price[i] * path.Volume[i] * product.Unit),
                    marketDate = int.Parse(now.ToString(DateTimeFormat.SHORT_DATE)),
                    minTime = minute.Key / 60 * 100 + minute.Key % 60,
                    prodName = product.Name
                };
                volume += trend.businessAmount;
                balance += trend.businessBalance;
                trend.wavgPx = Math.Round(balance / volume, 4);
                trends.Add(trend);
            }
            return trends;
        }

        /// <summary>
        /// The last count bars of the given period in minutes: 1440 and above give days ending
        /// today, shorter periods give runs of today's trading minutes.
        /// </summary>
        public List<KLine> GetKLine(string mic, string code, int period, int count)
        {
            H5SeedGroup group;
            H5SeedProduct product = Find(mic, code, out group);
            List<KLine> bars = new List<KLine>();
            if (product == null || period <= 0)
            {
                return bars;
            }
            DateTime now = DateTime.Now;
            if (period >= 1440)
            {
                for (int back = count - 1; back >= 0; back--)
                {
                    H5PricePath path = PathOf(group, product, now.Date.AddDays(-back));
                    int n = path.Elapsed(now);
                    if (n > 0)
                    {
                        bars.Add(Bar(path, product, Enumerable.Range(0, n), 0));
                    }
                }
                return bars;
            }
            H5PricePath todayPath = PathOf(group, product, now.Date);
            int perMinute = 60 / H5PricePath.StepSeconds;
            foreach (IGrouping<int, int> run in Enumerable.Range(0, todayPath.Elapsed(now)).GroupBy(i => i / perMinute / period))
            {
                int end = todayPath.StepEnd[run.Last()] / 60;
                bars.Add(Bar(todayPath, product, run, end / 60 * 100 + end % 60));
            }
            return bars.Skip(Math.Max(0, bars.Count - count)).ToList();
        }

        public void Subscribe(string mic, string code, Action<SpotData> onPush)
        {
            SpotData spot = GetSnapshot(mic, code);
            if (spot == null)
            {
                return;
            }
            lock (subscriptions)
            {
                subscriptions.Add(new Subscription { Mic = mic, Code = code, OnPush = onPush, Pushed = StepOf(mic, code) });
            }
            Task.Run(() => onPush(spot));
        }

        public void Unsubscribe(string mic, string code, Action<SpotData> onPush)
        {
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.Mic == mic && s.Code == code && s.OnPush == onPush);
            }
        }

        private void OnTimer(object state)
        {
            if (DateTime.Today != today)
            {
                today = DateTime.Today;
                lock (paths)
                {
                    paths.Clear();
                }
                ServerInfoChanged?.Invoke();
            }
            List<Subscription> current;
            lock (subscriptions)
            {
                current = subscriptions.ToList();
            }
            foreach (Subscription subscription in current)
            {
                int step = StepOf(subscription.Mic, subscription.Code);
                if (step != subscription.Pushed)
                {
                    subscription.Pushed = step;
                    subscription.OnPush(GetSnapshot(subscription.Mic, subscription.Code));
                }
            }
        }

        private static KLine Bar(H5PricePath path, H5SeedProduct product, IEnumerable<int> steps, int time)
        {
            List<int> list = steps.ToList();
            return new KLine
            {
                date = int.Parse(path.Date.ToString(DateTimeFormat.SHORT_DATE)),
                time = time,
                open = path.Price[list[0]],
                close = path.Price[list[list.Count - 1]],
                high = list.Max(i => path.Price[i]),
                low = list.Min(i => path.Price[i]),
                vol = list.Sum(i => path.Volume[i]),
                turnover = list.Sum(i => path.Price[i] * path.Volume[i] * product.Unit)
            };
        }

        private int StepOf(string mic, string code)
        {
            H5SeedGroup group;
            H5SeedProduct product = Find(mic, code, out group);
            return PathOf(group, product, DateTime.Today).Elapsed(DateTime.Now);
        }

        /// <summary>
        /// Amount resting at a level of the book (negative levels are offers), drawn from the code
        /// and the step.
        /// </summary>
        private static long Depth(string code, int step, int level)
        {
            int hash = step * 31 + level * 17;
            foreach (char c in code)
            {
                hash = unchecked(hash * 31 + c);
            }
            return 1 + (hash & 0x7fffffff) % 40;
        }

        private H5SeedProduct Find(string mic, string code, out H5SeedGroup group)
        {
            group = groups.FirstOrDefault(g => g.Mic == mic && g.Products.Any(p => p.Code == code));
            return group == null ? null : group.Products.First(p => p.Code == code);
        }

        private H5PricePath PathOf(H5SeedGroup group, H5SeedProduct product, DateTime date)
        {
            string key = group.Mic + "." + product.Code + "." + date.ToString(DateTimeFormat.SHORT_DATE);
            lock (paths)
            {
                H5PricePath path;
                if (!paths.TryGetValue(key, out path))
                {
                    path = H5PricePath.Of(product, group.Type.TradeSectionGroup, date);
                    paths[key] = path;
                }
                return path;
            }
        }

        private static int Minutes(string hhmm)
        {
            string[] parts = hhmm.Split(':');
            return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
        }
    }
}
