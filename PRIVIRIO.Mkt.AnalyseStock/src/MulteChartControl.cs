/*
 * The multi-stock chart (多股同列): a grid of PicType rows by PicType columns of time charts or
 * K-line charts of one period, one per stock of the quote stock's market list. ChangeAnalysePicType
 * applies a picture type to the grid; PicCount holds the type its callers apply next. While the
 * control is registered its charts follow pushes; cancelling unregisters them, and a control added
 * to ObjectListData is cancelled when the main window switches area.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using COM.Model;
using DB.Database;
using PRIVIRIO.Mkt.AnalyseStock.View;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;

namespace PRIVIRIO.Mkt.AnalyseStock
{
    public class MulteChartControl : UserControl, IRegistEvent
    {
        private readonly UniformGrid grid = new UniformGrid { Rows = (int)AnalyseMultePic.Four, Columns = (int)AnalyseMultePic.Four };
        private readonly List<ChartView> charts = new List<ChartView>();
        private bool registered;

        public MulteChartControl()
        {
            Content = grid;
        }

        public MulteChartViewModel ViewModel { get; } = new MulteChartViewModel();

        /// <summary>
        /// 下次应用的图数
        /// </summary>
        public AnalyseMultePic PicCount { get; set; } = AnalyseMultePic.Four;

        /// <summary>
        /// 显示分时图，否则显示K线
        /// </summary>
        public bool IsTimeChart
        {
            get { return ViewModel.IsTimeChart; }
            set { ViewModel.IsTimeChart = value; }
        }

        public void ChangeAnalysePicType(AnalyseMultePic picType)
        {
            ViewModel.PicType = picType;
            grid.Rows = (int)picType;
            grid.Columns = (int)picType;
        }

        public void SetPeroid(int period)
        {
            ViewModel.Period = period;
        }

        /// <summary>
        /// 按当前行情品种重新选股并建图
        /// </summary>
        public void UpdateStocks()
        {
            charts.ForEach(c => c.Model.Unregister());
            charts.Clear();
            grid.Children.Clear();
            ViewModel.UpdateStocks();
            foreach (Stock stock in ViewModel.Stocks)
            {
                ChartView chart;
                if (ViewModel.IsTimeChart)
                {
                    chart = new TrendChart();
                }
                else
                {
                    KLineChart kline = new KLineChart();
                    kline.ViewModel.Period = ViewModel.Period;
                    chart = kline;
                }
                chart.Model.FollowsPush = registered;
                charts.Add(chart);
                grid.Children.Add(chart);
                chart.Model.RefreshCurrentStock(stock);
            }
        }

        /// <summary>
        /// 注册：此后建的图随推送刷新
        /// </summary>
        public void registerobjectListData()
        {
            registered = true;
        }

        /// <summary>
        /// 注册并加入主窗口功能区的注册列表
        /// </summary>
        public void AddObjectListData()
        {
            registerobjectListData();
            ObjectListData.RegistEventList.Add(this);
        }

        public void CancelregisterData()
        {
            registered = false;
            charts.ForEach(c => c.Model.Unregister());
        }

        public void DeleteHandle()
        {
            CancelregisterData();
        }
    }
}
