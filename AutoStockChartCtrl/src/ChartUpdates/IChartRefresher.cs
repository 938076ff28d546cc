/*
 * Declares the contract a chart implements to refresh or reset itself.
 */
namespace ChartUpdates
{
    interface IChartRefresher
    {
        void Refresh();

        void Reset();
    }
}
