/*
 * One Y-axis tick: its position, the value it labels and its colour type.
 */
namespace AutoStockChartCtrl
{
    /// <summary>
    /// Y轴刻度：位置、刻度值与涨跌颜色
    /// </summary>
    internal class YPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Y_value { get; set; }
        public ColurType colurType { get; set; }
    }
}
