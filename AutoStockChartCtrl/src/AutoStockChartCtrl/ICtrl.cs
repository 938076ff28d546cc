/*
 * Declares a contract to build a control's content and later refresh it.
 */
namespace AutoStockChartCtrl
{
    interface ICtrl
    {
        void InitialCtrl();

        void RefreshCtrl();
    }
}
