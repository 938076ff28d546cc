/*
 * Pairs an X-axis pixel position with the time it marks.
 */
using System;

namespace AutoStockChartCtrl
{
    /// <summary>
    /// X轴上某一时间点的横坐标
    /// </summary>
    internal class XPoint
    {
        public double X { get; set; }
        public DateTime XTimeStamp { get; set; }
    }
}
