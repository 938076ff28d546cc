// Stand-in for the outside T2 messaging library (HSUCF.Communication): the message, packer,
// exception, configuration and publish/subscribe types that the program calls.
using System;
using System.Collections.Generic;
using System.Data;

namespace HSUCF.Communication
{
    public delegate void OnReceivedDataTableDelegate(IT2ESBMessage esbmsg, DataTable dataTable);

    public delegate void OnReceivedPubMsgEventHandler(int subscribeID, byte[] data, SubscribeRecvData appendData);

    public delegate void OnRegisterEventHandler(object sender, EventArgs e);

    public delegate void OnCloseEventHandler(object sender, EventArgs e);

    /// <summary>
    /// One request or reply: the function number, the packed body and the error text.
    /// </summary>
    public interface IT2ESBMessage
    {
        int FunctionID { get; }
        int SystemNo { get; set; }
        byte[] MsgBody { get; }
        string ErrorInfo { get; }
    }

    internal class T2ESBMessage : IT2ESBMessage
    {
        public T2ESBMessage(int functionId)
        {
            FunctionID = functionId;
        }

        public int FunctionID { get; private set; }
        public int SystemNo { get; set; }
        public byte[] MsgBody { get; set; }
        public string ErrorInfo { get; set; }
    }

    public enum T2PackerFieldType
    {
        F_STRING,
        F_INT,
        F_DOUBLE,
        F_RAW
    }

    public interface IT2Packer
    {
        void BeginPack();
        void AddField(string name, T2PackerFieldType type, int width, int scale);
        void AddValue(object value);
        void EndPack();
        byte[] PackerBuffer { get; }
    }

    public interface IT2UnPacker
    {
        bool IsEmpty { get; }
        string GetStr(string field);
        DataTable ToDataTable();
        DataTable ToDataTable(List<string> columns);
    }

    public class T2Exception : Exception
    {
        public T2Exception(int errorNo, string errorInfo)
            : base(errorInfo)
        {
            ErrorNo = errorNo;
            ErrorInfo = errorInfo;
        }

        public int ErrorNo { get; private set; }
        public string ErrorInfo { get; private set; }

        public override string ToString()
        {
            return string.Format("T2Exception({0}) {1}", ErrorNo, ErrorInfo);
        }
    }

    public class T2CommunicationException : Exception
    {
        public T2CommunicationException(string message)
            : base(message)
        {
        }
    }

    public class MC2Exception : Exception
    {
        public MC2Exception(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The delivery details of one published message.
    /// </summary>
    public class SubscribeRecvData
    {
        public string TopicName { get; set; }
    }

    /// <summary>
    /// The address of the trading server the client connects to.
    /// </summary>
    public class T2Configuration
    {
        public string Servers { get; set; }
        public string LicenseNo { get; set; }
    }

    public class MC2SubscribeParameter : IDisposable
    {
        private readonly Dictionary<string, string> filters = new Dictionary<string, string>();

        public string TopicName { get; set; }
        public bool FromNow { get; set; }
        public bool Replace { get; set; }
        public int SendInterval { get; set; }

        public IDictionary<string, string> Filters
        {
            get { return filters; }
        }

        public void SetFilter(string field, string value)
        {
            filters[field] = value;
        }

        void IDisposable.Dispose()
        {
        }
    }

    public interface IMC2Subscriber : IDisposable
    {
        event OnReceivedPubMsgEventHandler OnPublished;
        void Subscribe(MC2SubscribeParameter parameter, int timeout);
        void CancelSubscribe(string topic);
    }
}
