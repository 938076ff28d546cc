// Stand-in for the outside T2 messaging library's publish/subscribe client (HSUCF.Communication):
// a subscriber of the trading server stand-in's topics.
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using TradeServerStandIn;

namespace HSUCF.Communication
{
    internal class MC2Subscriber : IMC2Subscriber
    {
        private static int lastId;
        private readonly TradeServer server;
        private readonly Dictionary<string, Dictionary<string, string>> topics = new Dictionary<string, Dictionary<string, string>>();

        public MC2Subscriber(TradeServer server)
        {
            this.server = server;
            server.AddSubscriber(this);
        }

        public event OnReceivedPubMsgEventHandler OnPublished;

        public void Subscribe(MC2SubscribeParameter parameter, int timeout)
        {
            lock (topics)
            {
                topics[parameter.TopicName] = new Dictionary<string, string>(parameter.Filters);
            }
        }

        public void CancelSubscribe(string topic)
        {
            lock (topics)
            {
                topics.Remove(topic);
            }
        }

        public void Dispose()
        {
            server.RemoveSubscriber(this);
        }

        /// <summary>
        /// Hands a published message to the handlers on a worker thread when this subscriber has
        /// the topic and the message's first row meets its filters.
        /// </summary>
        internal void Deliver(string topic, DataTable table, byte[] data)
        {
            Dictionary<string, string> filters;
            lock (topics)
            {
                if (!topics.TryGetValue(topic, out filters))
                {
                    return;
                }
            }
            foreach (KeyValuePair<string, string> filter in filters)
            {
                if (table.Columns.Contains(filter.Key) && (table.Rows.Count == 0 || Convert.ToString(table.Rows[0][filter.Key]) != filter.Value))
                {
                    return;
                }
            }
            OnReceivedPubMsgEventHandler handler = OnPublished;
            if (handler != null)
            {
                int id = Interlocked.Increment(ref lastId);
                ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        handler(id, data, new SubscribeRecvData { TopicName = topic });
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine("Handler of " + topic + " failed: " + ex);
                    }
                });
            }
        }
    }
}
