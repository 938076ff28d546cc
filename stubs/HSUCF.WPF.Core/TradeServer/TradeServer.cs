// Stand-in for the trading server that the T2 client reaches (no such server can be had here):
// an in-process exchange back office. It keeps users, accounts, markets, products, orders,
// deals, holdings, funds, deliveries, locks, notices and agreements in memory, seeded from
// TradeServer.xml beside the program, answers each function number from that state and publishes
// the changes on its topics.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using HSUCF.Communication;

namespace TradeServerStandIn
{
    /// <summary>
    /// The reply to one request: error number (0 = done), error text and packed reply body.
    /// </summary>
    public class ServerReply
    {
        public int ErrorNo;
        public string ErrorInfo;
        public byte[] Body;
    }

    /// <summary>
    /// A refused request.
    /// </summary>
    public class ServerError : Exception
    {
        public ServerError(int errorNo, string text)
            : base(text)
        {
            ErrorNo = errorNo;
        }

        public int ErrorNo { get; private set; }
    }

    /// <summary>
    /// One client connection: the client's address and, after a login, its user.
    /// </summary>
    public class ServerSession
    {
        private static int lastPort = 50000;

        internal ServerSession(TradeServer server)
        {
            Server = server;
            ClientAddress = "127.0.0.1:" + System.Threading.Interlocked.Increment(ref lastPort);
        }

        public TradeServer Server { get; private set; }
        public string ClientAddress { get; private set; }
        internal UserState User { get; set; }

        public ServerReply Call(int functionId, byte[] request)
        {
            return Server.Handle(this, functionId, new T2UnPacker(request));
        }
    }

    public partial class TradeServer
    {
        /// <summary>
        /// The seed file, in the program's folder.
        /// </summary>
        public const string SeedFile = "TradeServer.xml";

        private static readonly Dictionary<string, TradeServer> servers = new Dictionary<string, TradeServer>();

        private readonly object gate = new object();
        private readonly List<MC2Subscriber> subscribers = new List<MC2Subscriber>();
        private readonly Dictionary<int, Func<ServerSession, Request, DataTable>> functions = new Dictionary<int, Func<ServerSession, Request, DataTable>>();
        private int lastNo = 1000;

        /// <summary>
        /// The server at an address of this machine, started from the seed file on first use;
        /// null for any other host or without a seed file.
        /// </summary>
        public static TradeServer At(string address)
        {
            string host = (address ?? string.Empty).Split(':')[0].Trim().ToLowerInvariant();
            if (host != "localhost" && host != "127.0.0.1" && host != Environment.MachineName.ToLowerInvariant())
            {
                return null;
            }
            lock (servers)
            {
                TradeServer server;
                if (!servers.TryGetValue(address, out server))
                {
                    string file = Path.Combine(AppContext.BaseDirectory, SeedFile);
                    if (!File.Exists(file))
                    {
                        return null;
                    }
                    server = new TradeServer(XDocument.Load(file).Root);
                    servers.Add(address, server);
                }
                return server;
            }
        }

        public ServerSession Connect()
        {
            return new ServerSession(this);
        }

        internal void AddSubscriber(MC2Subscriber subscriber)
        {
            lock (subscribers)
            {
                subscribers.Add(subscriber);
            }
        }

        internal void RemoveSubscriber(MC2Subscriber subscriber)
        {
            lock (subscribers)
            {
                subscribers.Remove(subscriber);
            }
        }

        /// <summary>
        /// Sends one packed table to every subscriber of the topic.
        /// </summary>
        private void Publish(string topic, DataTable table)
        {
            byte[] data = T2Packer.Pack(table);
            List<MC2Subscriber> all;
            lock (subscribers)
            {
                all = subscribers.ToList();
            }
            foreach (MC2Subscriber subscriber in all)
            {
                subscriber.Deliver(topic, table, data);
            }
        }

        internal ServerReply Handle(ServerSession session, int functionId, T2UnPacker request)
        {
            ServerReply reply = new ServerReply();
            try
            {
                Func<ServerSession, Request, DataTable> function;
                if (!functions.TryGetValue(functionId, out function))
                {
                    throw new ServerError(-100, "功能号[" + functionId + "]不存在");
                }
                DataTable table;
                lock (gate)
                {
                    table = function(session, new Request(request));
                }
                reply.Body = T2Packer.Pack(table);
            }
            catch (ServerError error)
            {
                reply.ErrorNo = error.ErrorNo;
                reply.ErrorInfo = error.ErrorNo + "(" + error.Message + ")";
                reply.Body = T2Packer.Pack(Table(new[] { "error_no", "errinfo" }, new object[] { error.ErrorNo.ToString(CultureInfo.InvariantCulture), "[" + error.ErrorNo + "][" + error.Message + "]" }));
            }
            return reply;
        }

        private string NextNo()
        {
            lastNo++;
            return lastNo.ToString(CultureInfo.InvariantCulture);
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The MD5 the client sends for a stored password ("md5:" marks one kept as its hash).
        /// </summary>
        internal static string Hash(string stored)
        {
            return stored != null && stored.StartsWith("md5:", StringComparison.Ordinal) ? stored.Substring(4) : Md5(stored);
        }

        internal static string Md5(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// <summary>
        /// A table of text columns, from rows of values (a byte[] value makes a packed-table column,
        /// an int or decimal value a number column).
        /// </summary>
        internal static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            for (int c = 0; c < columns.Length; c++)
            {
                object sample = rows.Select(r => r[c]).FirstOrDefault(v => v != null);
                Type type = sample is byte[] ? typeof(byte[]) : sample is int ? typeof(int) : sample is decimal ? typeof(decimal) : typeof(string);
                table.Columns.Add(columns[c], type);
            }
            foreach (object[] row in rows)
            {
                table.Rows.Add(row.Select(v => v ?? DBNull.Value).ToArray());
            }
            return table;
        }

        /// <summary>
        /// A one-row table whose only column holds the packed table.
        /// </summary>
        internal static DataTable Packed(string column, DataTable inner)
        {
            return Table(new[] { column }, new object[] { T2Packer.Pack(inner) });
        }

        /// <summary>
        /// The request's fields by name (the first of a repeated name) and by position.
        /// </summary>
        internal class Request
        {
            private readonly T2UnPacker unPacker;

            public Request(T2UnPacker unPacker)
            {
                this.unPacker = unPacker;
            }

            public object this[int index]
            {
                get { return unPacker.Rows.Count == 0 || index >= unPacker.FieldNames.Count ? null : unPacker.Rows[0][index]; }
            }

            public bool Has(string name)
            {
                return unPacker.FieldNames.Contains(name);
            }

            public string Str(string name)
            {
                return unPacker.GetStr(name);
            }

            public decimal Dec(string name)
            {
                decimal value;
                return decimal.TryParse(Str(name), NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : 0m;
            }

            public byte[] Raw(string name)
            {
                int index = unPacker.FieldNames.IndexOf(name);
                return index < 0 || unPacker.Rows.Count == 0 ? null : unPacker.Rows[0][index] as byte[];
            }
        }
    }
}
