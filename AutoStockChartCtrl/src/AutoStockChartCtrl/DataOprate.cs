/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace AutoStockChartCtrl
{
    //操作函数
    internal class DataOprate
    {
        public DataOprate()
        {
        }
    }
}
