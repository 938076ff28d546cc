/*
 * A plotted point that holds panel coordinates plus its value and time; PanelTitle formats Y_value
 * for the point whose Timestamp equals the hovered time.
 */
using System;

namespace AutoStockChartCtrl
{
    /// <summary>
    /// 绘制用的坐标点：面板内坐标、对应数值、时间与涨跌标记
    /// </summary>
    public class TrancePoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>该点代表的数值</summary>
        public double Y_value { get; set; }
        /// <summary>MACD柱的基线（零轴）Y坐标</summary>
        public double SecondaryY { get; set; }
        public DateTime Timestamp { get; set; }
        public ColurType Tag { get; set; }
    }
}
