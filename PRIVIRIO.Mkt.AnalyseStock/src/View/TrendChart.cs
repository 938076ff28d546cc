/*
 * The intraday trend chart of a stock: price and average price over the day's trade minutes, with
 * the minute volumes below.
 */
using System.Collections.Generic;
using System.Linq;
using COM.Model;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;

namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    public class TrendChart : ChartView
    {
        public TrendChart() : base(new TrendChartViewModel(), "价格", "均价")
        {
        }

        public TrendChartViewModel ViewModel
        {
            get { return (TrendChartViewModel)Model; }
        }

        protected override void Draw()
        {
            List<TrendInfo> trends = ViewModel.Trends;
            Draw(ViewModel.TimeSlots, ViewModel.SectionStarts, trends.Select(t => t.curDateTime).ToList(), trends.Select(t => t.hqPx).ToList(),
                trends.Select(t => t.wavgPx).ToList(), trends.Select(t => t.businessAmount).ToList());
        }
    }
}
