/*
 * Canvas subclass that adds no behaviour or members of its own.
 */
using System.Windows.Controls;

namespace AutoStockChartCtrl
{
    class GridLine : Canvas
    {
        public GridLine()
            : base()
        {

        }
    }
}
