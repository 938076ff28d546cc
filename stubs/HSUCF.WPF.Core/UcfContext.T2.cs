// Stand-in for the outside UI framework's UcfContext (HSUCF.WPF.Core): the T2 client, the event
// aggregator, publish/subscribe subscribers, exception logging and the signed-in user.
using System;
using System.Diagnostics;
using HSUCF.Communication;

namespace HSUCF.WPF.Core
{
    public static partial class UcfContext
    {
        private static readonly T2DataHandler t2 = new T2DataHandler();
        private static readonly IEventAggregator eventAggregator = new EventAggregator();

        public static IT2DataHandler T2
        {
            get { return t2; }
        }

        public static IEventAggregator EventAggregator
        {
            get { return eventAggregator; }
        }

        public static string User { get; private set; }

        /// <summary>
        /// A subscriber of the connected trading server's topics.
        /// </summary>
        public static IMC2Subscriber GetSubscriber(string topic, int timeout)
        {
            if (t2.Server == null)
            {
                throw new MC2Exception("T2 not connected: no subscriber for " + topic);
            }
            return new MC2Subscriber(t2.Server);
        }

        public static void LogException(Exception exception, object messageType = null)
        {
            Trace.WriteLine("EXCEPTION " + exception);
        }

        public static void SetUser(string user)
        {
            User = user;
        }
    }
}
