/*
 * The K-line chart of a stock: the closing prices of its bars of one period, with their volumes
 * below; the X axis is labelled at every AxisStep-th bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hundsun.Framework.H5Common;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;

namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    public class KLineChart : ChartView
    {
        private const int AxisStep = 20;

        public KLineChart() : base(new KLineChartViewModel(), "收盘", null)
        {
        }

        public KLineChartViewModel ViewModel
        {
            get { return (KLineChartViewModel)Model; }
        }

        protected override void Draw()
        {
            List<KLine> bars = ViewModel.Bars;
            List<DateTime> times = bars.Select(KLineChartViewModel.TimeOf).ToList();
            Draw(times, times.Where((t, i) => i % AxisStep == 0).ToList(), times, bars.Select(b => b.close).ToList(), null, bars.Select(b => b.vol).ToList());
        }
    }
}
