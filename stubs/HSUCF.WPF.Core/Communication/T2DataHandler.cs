// Stand-in for the outside T2 messaging library's client (HSUCF.Communication): connects to the
// in-process trading server stand-in, packs each request's names and values, hands it to the
// server and unpacks the reply into a DataTable; errors come back as T2Exception.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using TradeServerStandIn;

namespace HSUCF.Communication
{
    public interface IT2DataHandler : IDisposable
    {
        event OnRegisterEventHandler OnRegister;
        event OnCloseEventHandler OnClose;
        bool Connected { get; }
        string SelfAddress { get; }
        string ServerAddress { get; }
        T2Configuration Configuration { get; set; }
        void SaveConfiguration(bool persist, object reserved);
        void Init(string cert, bool fastGateway);
        void Connect(int timeout);
        void Disconnect();
        IT2ESBMessage GetT2Esbmsg(int functionId);
        IT2ESBMessage GetT2Esbmsg(int functionId, int branchNo, int systemNo, int subSystemNo, int companyId);
        void ReleaseT2Esbmsg(IT2ESBMessage message);
        DataTable GetDataTable(IT2ESBMessage request, List<string> names, List<object> values, object reserved, int timeout);
        void AsyncGetDataTable(IT2ESBMessage request, OnReceivedDataTableDelegate callback, List<string> names, List<object> values);
        IT2Packer GetT2Packer();
        IT2UnPacker GetT2UnPacker(byte[] body);
        void ReleaseT2UnPacker(IT2UnPacker unPacker);
    }

    public class T2DataHandler : IT2DataHandler
    {
        /// <summary>
        /// The file that keeps the server address, under the program's folder.
        /// </summary>
        public static readonly string ConfigurationFile = Path.Combine("HSUCF", "T2", "t2server.ini");

        private T2Configuration configuration;
        private ServerSession session;
        private bool initialized;

        public event OnRegisterEventHandler OnRegister;
        public event OnCloseEventHandler OnClose;

        /// <summary>
        /// The server of the open connection, null when not connected.
        /// </summary>
        internal TradeServer Server
        {
            get { return session == null ? null : session.Server; }
        }

        public bool Connected
        {
            get { return session != null; }
        }

        public string SelfAddress
        {
            get { return session == null ? string.Empty : session.ClientAddress; }
        }

        public string ServerAddress
        {
            get { return Configuration.Servers; }
        }

        public T2Configuration Configuration
        {
            get
            {
                if (configuration == null)
                {
                    configuration = new T2Configuration { Servers = "localhost:9101", LicenseNo = string.Empty };
                    string file = Path.Combine(AppContext.BaseDirectory, ConfigurationFile);
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] pair = line.Split(new[] { '=' }, 2);
                            if (pair.Length == 2 && pair[0].Trim() == "Servers")
                            {
                                configuration.Servers = pair[1].Trim();
                            }
                            else if (pair.Length == 2 && pair[0].Trim() == "LicenseNo")
                            {
                                configuration.LicenseNo = pair[1].Trim();
                            }
                        }
                    }
                }
                return configuration;
            }
            set { configuration = value; }
        }

        public void SaveConfiguration(bool persist, object reserved)
        {
            if (!persist)
            {
                return;
            }
            string file = Path.Combine(AppContext.BaseDirectory, ConfigurationFile);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, new[] { "Servers=" + Configuration.Servers, "LicenseNo=" + Configuration.LicenseNo });
        }

        public void Init(string cert, bool fastGateway)
        {
            initialized = true;
        }

        /// <summary>
        /// Reaches the trading server at the configured address and raises OnRegister.
        /// </summary>
        public void Connect(int timeout)
        {
            if (!initialized)
            {
                throw new T2CommunicationException("T2 client not initialized");
            }
            if (session == null)
            {
                TradeServer server = TradeServer.At(Configuration.Servers);
                if (server == null)
                {
                    throw new T2CommunicationException("No trading server at " + Configuration.Servers);
                }
                session = server.Connect();
            }
            OnRegisterEventHandler handler = OnRegister;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Disconnect()
        {
            if (session == null)
            {
                return;
            }
            session = null;
            OnCloseEventHandler handler = OnClose;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            Disconnect();
        }

        public IT2ESBMessage GetT2Esbmsg(int functionId)
        {
            return new T2ESBMessage(functionId);
        }

        public IT2ESBMessage GetT2Esbmsg(int functionId, int branchNo, int systemNo, int subSystemNo, int companyId)
        {
            return new T2ESBMessage(functionId);
        }

        public void ReleaseT2Esbmsg(IT2ESBMessage message)
        {
        }

        /// <summary>
        /// Sends the request and waits for the reply. A refused request leaves its error text and
        /// packed error body on the request message and throws T2Exception.
        /// </summary>
        public DataTable GetDataTable(IT2ESBMessage request, List<string> names, List<object> values, object reserved, int timeout)
        {
            T2ESBMessage message = (T2ESBMessage)request;
            ServerSession current = session;
            if (current == null)
            {
                throw new T2Exception(-1, "T2 not connected (connection closed)");
            }
            ServerReply reply = current.Call(request.FunctionID, PackRequest(names, values));
            message.MsgBody = reply.Body;
            if (reply.ErrorNo != 0)
            {
                message.ErrorInfo = reply.ErrorInfo;
                throw new T2Exception(reply.ErrorNo, reply.ErrorInfo);
            }
            return new T2UnPacker(reply.Body).ToDataTable();
        }

        /// <summary>
        /// Sends the request and hands the reply to the callback on a worker thread, with a reply
        /// message of the same function number; a refused request gives a null table.
        /// </summary>
        public void AsyncGetDataTable(IT2ESBMessage request, OnReceivedDataTableDelegate callback, List<string> names, List<object> values)
        {
            int functionId = request.FunctionID;
            byte[] body = PackRequest(names, values);
            ServerSession current = session;
            ThreadPool.QueueUserWorkItem(delegate
            {
                T2ESBMessage answer = new T2ESBMessage(functionId);
                DataTable table = null;
                if (current == null)
                {
                    answer.ErrorInfo = "T2 not connected (connection closed)";
                }
                else
                {
                    ServerReply reply = current.Call(functionId, body);
                    answer.MsgBody = reply.Body;
                    if (reply.ErrorNo != 0)
                    {
                        answer.ErrorInfo = reply.ErrorInfo;
                    }
                    else
                    {
                        table = new T2UnPacker(reply.Body).ToDataTable();
                    }
                }
                try
                {
                    callback(answer, table);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("T2 callback of " + functionId + " failed: " + ex);
                }
            });
        }

        public IT2Packer GetT2Packer()
        {
            return new T2Packer();
        }

        public IT2UnPacker GetT2UnPacker(byte[] body)
        {
            return new T2UnPacker(body);
        }

        public void ReleaseT2UnPacker(IT2UnPacker unPacker)
        {
        }

        /// <summary>
        /// One row: each name a field, typed after its value.
        /// </summary>
        private static byte[] PackRequest(List<string> names, List<object> values)
        {
            T2Packer packer = new T2Packer();
            packer.BeginPack();
            for (int i = 0; i < names.Count; i++)
            {
                packer.AddField(names[i], T2Packer.TypeOf(i < values.Count ? values[i] : null), 255, 4);
            }
            for (int i = 0; i < names.Count; i++)
            {
                packer.AddValue(i < values.Count ? values[i] : null);
            }
            packer.EndPack();
            return packer.PackerBuffer;
        }
    }
}
