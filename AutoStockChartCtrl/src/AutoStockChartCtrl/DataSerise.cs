/*
 * One appended point; InfoPanel and PanelTitle find it by exact TimeStamp match and show its
 * InfoPanelValue.
 */
using System;

namespace AutoStockChartCtrl
{
    /// <summary>
    /// 追加的一条行情数据：分组名、时间、数值及信息面板显示的文本
    /// </summary>
    public class DataSerise
    {
        public string GroupName { get; set; }
        public DateTime TimeStamp { get; set; }
        public double Value { get; set; }
        public string InfoPanelValue { get; set; }
    }
}
