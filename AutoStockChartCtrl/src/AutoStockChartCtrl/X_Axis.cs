/*
 * Draws the date axis under a chart: a 25-unit-high canvas with one date label per shown trend
 * point, placed at that point's X. SetOwnerCanvas must be called before InitialCtrl. InitialCtrl
 * binds the background to the owner's InfoPanelColor, clears old labels and rebuilds them from the
 * owner's TrendPoints and m_multeDay. Label colours are bound to the owner's ChartValueColor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;

namespace AutoStockChartCtrl
{
    public class X_Axis : Canvas
    {
        /// <summary>
        /// 显示格式
        /// </summary>
        string dateString="MM-dd";
        /// <summary>
        /// 隶属
        /// </summary>
        MainCanvas xg_canvans;
        /// <summary>
        /// 时光刻度
        /// </summary>
        List<TextBlock> textBlockList = new List<TextBlock>();
        /// <summary>
        /// 隶属
        /// </summary>
        internal MainCanvas GetOwnerCanvas()
        {
            return xg_canvans;
        }

        internal void SetOwnerCanvas(MainCanvas value)
        {
            xg_canvans = value;
        }

        public X_Axis()
        {
            this.Height = 25;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitialCtrl()
        {
            Binding binding2 = new Binding();
            binding2.Source = GetOwnerCanvas();
            binding2.Path = new PropertyPath("InfoPanelColor");
            this.SetBinding(Canvas.BackgroundProperty, binding2);

            // Old labels are removed before the null check, so with no TrendPoints the axis is
            // left empty.
            this.Children.Clear();
            if (GetOwnerCanvas().TrendPoints==null)
            {
                return;
            }

            // When m_multeDay is 1, every trend point gets a month-day label.
            if (GetOwnerCanvas().m_multeDay == 1)
            {
                dateString = "MM-dd";
                foreach (TrancePoint Template in GetOwnerCanvas().TrendPoints)
                {
                    TextBlock tb = new TextBlock();

                    Binding binding4 = new Binding();
                    binding4.Source = GetOwnerCanvas();
                    binding4.Path = new PropertyPath("ChartValueColor");
                    tb.SetBinding(TextBlock.ForegroundProperty, binding4);

                    tb.Text = Template.Timestamp.ToString(dateString);
                    // Each label starts 20 units left of its point's X and 3 units below the axis
                    // top.
                    Canvas.SetLeft(tb, Template.X-20);
                    Canvas.SetTop(tb, 3);
                    this.Children.Add(tb);
                }
            }
            else
            {
                int daycount = 0;

                // lastDate and daycount count the distinct calendar dates seen so far. Labels for
                // dates before the m_multeDay-th use a format that prints the date twice with
                // blank lines between. From that date on, only the plain month-day format is used.
                DateTime? lastDate=null;
                dateString = "MM-dd\r\n\r\n\r\nMM-dd";
                int showCount = 0;
                foreach (TrancePoint Template in GetOwnerCanvas().TrendPoints)
                {
                        if (lastDate == null || (lastDate != Template.Timestamp.Date))
                        {
                            lastDate = Template.Timestamp.Date;
                            daycount++;
                        }
                        // Example with m_multeDay 3 and points dated A, A, B, C, C, C, C: the A
                        // and B points get the two-line label. On date C, showCount runs 0 to 3,
                        // and only the first and fourth C points, where showCount % 3 is 0, get a
                        // label.
                        if (daycount == GetOwnerCanvas().m_multeDay)
                        {
                             dateString = "MM-dd";
                             if (showCount % daycount == 0)
                             {
                                 TextBlock tb = new TextBlock();

                                 Binding binding4 = new Binding();
                                 binding4.Source = GetOwnerCanvas();
                                 binding4.Path = new PropertyPath("ChartValueColor");
                                 tb.SetBinding(TextBlock.ForegroundProperty, binding4);

                                 tb.Text = Template.Timestamp.ToString(dateString);
                                 Canvas.SetLeft(tb, Template.X-20);
                                 Canvas.SetTop(tb, 3);
                                 this.Children.Add(tb);
                             }
                             showCount++;
                        }
                        else 
                        {
                            // Points on dates after the m_multeDay-th also land here and, since
                            // dateString was already switched, each gets a one-line label.
                            TextBlock tb = new TextBlock();

                            Binding binding4 = new Binding();
                            binding4.Source = GetOwnerCanvas();
                            binding4.Path = new PropertyPath("ChartValueColor");
                            tb.SetBinding(TextBlock.ForegroundProperty, binding4);

                            tb.Text = Template.Timestamp.ToString(dateString);
                            Canvas.SetLeft(tb, Template.X-20);
                            Canvas.SetTop(tb, 3);
                            this.Children.Add(tb);
                        }
                }
            }
        }
    
  }
}
