/*
 * A plain data holder for one intraday trend point, with mutable auto-properties and no validation
 * or change notification.
 */
#pragma warning disable 1591

namespace COM.Model
{
    using Hundsun.Framework.H5Common;
    using System;

    public class TrendInfo
    {
        public decimal businessAmount { get; set; }
        public decimal businessBalance { get; set; }
        public decimal hqPx { get; set; }
        public int marketDate { get; set; }
        public int minTime { get; set; }
        /// <summary>
        /// curDateTime is set on its own; nothing here derives it from marketDate and minTime or
        /// keeps the three consistent.
        /// </summary>
        public DateTime curDateTime { get; set; }
        public decimal wavgPx { get; set; }
        public string prodName { get; set; }
        public decimal PxChangeRate { get; set; }
        public decimal PxChange { get; set; }
        public TradeStatus TradeStatus { get; set; }
    }
}

#pragma warning restore 1591
