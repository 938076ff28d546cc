/*
 * The multi-period chart (多周期): K-line charts of one stock in the periods of Periods, two by
 * two. While the control is registered its charts follow pushes; cancelling unregisters them, and
 * a control added to ObjectListData is cancelled when the main window switches area.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using COM.Model;
using DB.Database;
using PRIVIRIO.Mkt.AnalyseStock.View;

namespace PRIVIRIO.Mkt.AnalyseStock
{
    public class MultePeriodChartCtrl : UserControl, IRegistEvent
    {
        /// <summary>
        /// 各图的K线周期（分钟）
        /// </summary>
        public static readonly int[] Periods = { 5, 15, 60, 1440 };

        private readonly List<KLineChart> charts = new List<KLineChart>();
        private bool registered;

        public MultePeriodChartCtrl()
        {
            UniformGrid grid = new UniformGrid { Rows = 2, Columns = 2 };
            foreach (int period in Periods)
            {
                KLineChart chart = new KLineChart();
                chart.ViewModel.Period = period;
                charts.Add(chart);
                grid.Children.Add(chart);
            }
            Content = grid;
        }

        public void UpdateMultePeriodStock(Stock stock)
        {
            foreach (KLineChart chart in charts)
            {
                chart.ViewModel.FollowsPush = registered;
                chart.ViewModel.RefreshCurrentStock(stock);
            }
        }

        /// <summary>
        /// 注册：此后各图随推送刷新
        /// </summary>
        public void RegistEvent()
        {
            registered = true;
        }

        /// <summary>
        /// 注册并加入主窗口功能区的注册列表
        /// </summary>
        public void AddObjectListData()
        {
            RegistEvent();
            ObjectListData.RegistEventList.Add(this);
        }

        public void CancelEvent()
        {
            registered = false;
            charts.ForEach(c => c.ViewModel.Unregister());
        }

        public void DeleteHandle()
        {
            CancelEvent();
        }
    }
}
