/*
 * Base of the analysis charts: AutoStockChartCtrl's chart engine (MainCanvas) with a price panel
 * over a volume panel. Draw puts the points on the time slots, which the engine spreads evenly across the width,
 * labels the X axis at the given times and lays the canvas out again. A chart draws again, on the
 * UI thread, each time its view model has loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using AutoStockChartCtrl;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;

namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    public abstract class ChartView : UserControl
    {
        private const string VolumeTitle = "成交量";

        private readonly MainCanvas canvas = new MainCanvas();
        private readonly string priceTitle;
        private readonly string averageTitle;

        /// <param name="averageTitle">均价线的名称，null时不画均价线</param>
        protected ChartView(QuoteViewModel model, string priceTitle, string averageTitle)
        {
            Model = model;
            this.priceTitle = priceTitle;
            this.averageTitle = averageTitle;
            canvas.m_multeDay = 1;
            canvas.ChartUpColor = Brushes.Red;
            canvas.ChartDownColor = Brushes.Green;
            canvas.ChartFlatColor = Brushes.Gray;
            canvas.ChartValueColor = Brushes.Gray;
            canvas.HairCrossLineBrush = Brushes.Gray;
            canvas.InfoTextForeground = Brushes.White;
            canvas.InfoTextBackground = Brushes.DimGray;
            ChartPanel price = canvas.AddChartPanel(ChartPanelType.MinutePanel);
            price.SetTitleName(new[] { priceTitle, averageTitle }.Where(t => t != null).ToList());
            canvas.SetChartPanelHeight(price, 0.7);
            ChartPanel volume = canvas.AddChartPanel(ChartPanelType.VolumePanel);
            volume.SetTitleName(new List<string> { VolumeTitle });
            canvas.SetChartPanelHeight(volume, 0.3);
            Content = canvas;
            model.DataChanged += () => Dispatcher.BeginInvoke(new Action(Draw));
        }

        internal QuoteViewModel Model { get; private set; }

        protected abstract void Draw();

        /// <param name="averages">null：无均价线</param>
        protected void Draw(List<DateTime> slots, List<DateTime> axisTimes, List<DateTime> times, List<decimal> prices, List<decimal> averages, List<decimal> volumes)
        {
            canvas.ClearStockChartData();
            slots.ForEach(canvas.AppendDateTimeOption);
            axisTimes.ForEach(canvas.AppendXAxisValue);
            for (int i = 0; i < times.Count; i++)
            {
                canvas.AppendLastPriceValue(priceTitle, times[i], (double)prices[i], prices[i].ToString());
                if (averages != null)
                {
                    canvas.AppendAveragePriceValue(averageTitle, times[i], (double)averages[i], averages[i].ToString());
                }
                canvas.AppendVolumeValue(VolumeTitle, times[i], (double)volumes[i], volumes[i].ToString());
            }
            canvas.InitialCtrl();
        }
    }
}
