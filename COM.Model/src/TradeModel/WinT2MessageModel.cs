/*
 * A plain record of one request sent to the back end and the reply it returned. The record also
 * holds a timestamp, a function id and a description.
 */
#pragma warning disable 1591

namespace COM.Model.TradeModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;

    public class WinT2MessageModel
    {
        /// <summary>
        /// SendMsg and SendMsgValue are separate lists, and nothing here keeps them the same
        /// length.
        /// </summary>
        public List<string> SendMsg { get; set; }

        public List<object> SendMsgValue { get; set; }

        /// <summary>
        /// Stays null until a reply table is assigned.
        /// </summary>
        public DataTable AcceptMsg { get; set; }

        public DateTime Date { get; set; }

        public int FunctionID { get; set; }

        public string Description { get; set; }
    }
}
#pragma warning restore 1591
