/*
 * Builds and fills the caption strip over one chart panel: a bordered horizontal row with one item
 * per title name, then one per indicator title of the owning ChartPanel. InitialCtrl must run
 * after OwnerChart is set, because it reads the owner's sizes, title lists and shared canvas.
 * UpdateValue then looks up each item's value for a hovered time. Background and border colours
 * are bound to the shared canvas, so they follow its settings without a rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;

namespace AutoStockChartCtrl
{
    public class PanelTitle : Border
    {
        internal ChartPanel OwnerChart;
        /// <summary>
        /// 面板列表
        /// </summary>
        List<PanelTitleItem> paneltitleList = null;

        StackPanel RootPanle = null;
        /// <summary>
        /// 面板列表 
        /// </summary>
        public List<PanelTitleItem> PaneltitleList
        {
            get { return paneltitleList; }
        }

        public PanelTitle()
        {
            paneltitleList = new List<PanelTitleItem>();
            RootPanle = new StackPanel();
            RootPanle.Orientation =  Orientation.Horizontal;
            this.Child = RootPanle;
            this.BorderThickness = new Thickness(1);
        }

        /// <summary>
        /// 初始化 Title
        /// </summary>
        public void InitialCtrl()
        {
            // The strip spans the panel width less the main and right series widths, e.g. 800 -
            // 600 - 60 gives 140.
            this.Width = OwnerChart.Width - OwnerChart.MainSeries.Width - OwnerChart.RightSeries.Width;
            Binding binding0 = new Binding();
            binding0.Source = OwnerChart.GetSharedCanvas();
            binding0.Path = new PropertyPath("InfoPanelColor");
            this.SetBinding(Border.BackgroundProperty, binding0);

            binding0 = new Binding();
            binding0.Source = OwnerChart.GetSharedCanvas();
            binding0.Path = new PropertyPath("EveryPanelborderColor");
            this.SetBinding(Border.BorderBrushProperty, binding0);

            // Both lists are cleared first, so a repeat call rebuilds the row instead of appending
            // to it.
            PaneltitleList.Clear();
            RootPanle.Children.Clear();
            foreach (string Template in OwnerChart.TitleNames)
            {
                PanelTitleItem titleItem = new PanelTitleItem();
                titleItem.HostPanel = this;
                titleItem.Title = Template;
                titleItem.VerticalAlignment = VerticalAlignment.Center;
            
                titleItem.InitalCtrl();
                titleItem.Value = "";
                RootPanle.Children.Add(titleItem);
                PaneltitleList.Add(titleItem);
            }
            // Indicator titles follow the plain titles, so their items come after them in the row
            // and in PaneltitleList.
            foreach (PanelTitleModel Template in OwnerChart.IndexTitles)
            {
                PanelTitleItem titleItem = new PanelTitleItem();
                titleItem.HostPanel = this;
                titleItem.Title = Template.TitleName;
                titleItem.VerticalAlignment = VerticalAlignment.Center;

                titleItem.InitalCtrl();
                titleItem.Value = "";
                RootPanle.Children.Add(titleItem);
                PaneltitleList.Add(titleItem);
            }
        }

        public void UpdateValue(DateTime dt)
        {
            if (PaneltitleList.Count == 0)
            {
                return;
            }
            foreach (var item in PaneltitleList)
            {
                // Series in GroupSeries are matched by key against the item's title. A missing key
                // yields a default pair whose Key is null, which sends the item to the indicator
                // lookup below.
                var temp = OwnerChart.GetSharedCanvas().GroupSeries.FirstOrDefault(q => q.Key == item.Title);
                if (temp.Key != null)
                {
                    item.Value = temp.Value.FirstOrDefault(q => q.TimeStamp == dt)?.InfoPanelValue.ToString() ?? "";
                    item.RefreshValue();
                }
                else
                {
                    PanelTitleModel palTitleModel = OwnerChart.IndexTitles.FirstOrDefault(q=>q.TitleName==item.Title);
                    // Items found in neither GroupSeries nor IndexTitles with a SeriesCache entry
                    // keep their previous text.
                    if (palTitleModel != null && OwnerChart.SeriesCache.ContainsKey(palTitleModel.AnalyseType))
                    {
                        
                        // Only a point whose Timestamp equals dt exactly counts; with no match the
                        // text is blanked.
                        TrancePoint trancePoint = OwnerChart.SeriesCache[palTitleModel.AnalyseType].FirstOrDefault(q=>q.Timestamp==dt);
                        if (trancePoint != null)
                        {
                            // MACDFS panels show three decimals and others two, so 0.12345 becomes
                            // 0.123 or 0.12.
                            if(OwnerChart.PanelType==ChartPanelType.MACDFS)
                                item.Value = trancePoint.Y_value.ToString("0.000");
                            else
                                item.Value = trancePoint.Y_value.ToString("0.00");
                        }
                        else 
                        {
                            item.Value = "";
                        }
                        
                        item.RefreshValue();
                    }
                }
            }
        }

    }

}
