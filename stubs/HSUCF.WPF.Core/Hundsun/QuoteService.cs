// Stand-in for the quote library's connection events (Hundsun.Service.H5Sdk.QuoteService): the
// connection state and the events the library raises, off the caller's thread, when a login to the
// quote server succeeds or fails.
using System;
using System.Threading.Tasks;

namespace Hundsun.Service.H5Sdk
{
    public static class QuoteService
    {
        public delegate void H5ErrorDataEvent(string error);

        /// <summary>
        /// Name of the server that answers, once the login has gone through.
        /// </summary>
        public static event Action<string> ServerNameInitComplate;

#pragma warning disable CS0067
        /// <summary>
        /// Reconnecting has failed too often. The in-process server never drops a connection.
        /// </summary>
        public static event EventHandler OnReConnectNtimesFail;

        public static event EventHandler OnConnectFail;

        public static event EventHandler OnConnectSuccess;

        /// <summary>
        /// A pushed message that could not be read. The in-process server sends none.
        /// </summary>
        public static event H5ErrorDataEvent OnH5ErrorData;
#pragma warning restore CS0067

        public static bool connectStatic;

        internal static void Connected(string serverName)
        {
            connectStatic = true;
            Task.Run(() =>
            {
                ServerNameInitComplate?.Invoke(serverName);
                OnConnectSuccess?.Invoke(null, EventArgs.Empty);
            });
        }

        internal static void ConnectFailed()
        {
            connectStatic = false;
            Task.Run(() => OnConnectFail?.Invoke(null, EventArgs.Empty));
        }
    }
}
