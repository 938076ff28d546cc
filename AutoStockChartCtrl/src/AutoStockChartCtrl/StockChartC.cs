/*
 * Declares StockChartC, a WPF Control with no members of its own.
 */
using System.Windows.Controls;
using System.Windows;


namespace AutoStockChartCtrl
{
    public class StockChartC : Control
    {
    }
}
