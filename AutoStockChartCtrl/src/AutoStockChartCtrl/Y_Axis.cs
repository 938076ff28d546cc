/*
 * Draws the labels of a chart's value axis as TextBlocks on a 60-pixel-wide canvas. InitialCtrl
 * rebuilds one label per entry of yPointList, formats its number by y_valueType, places it and
 * binds its colour; RefreshCtrl later rewrites text and colour of those same labels in place, so
 * it relies on InitialCtrl having run for the current number of points. Background and rise, fall
 * and flat colours are bound to brush properties on parentPanel.GetSharedCanvas(), so labels follow
 * changes to those brushes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;


namespace AutoStockChartCtrl
{
    internal class Y_Axis : Canvas
    {
        internal ChartPanel parentPanel { get; set; }

        internal YSeriseValueType y_valueType {get;set;}

        /// <summary>
        /// Position, value and colour kind of each label; entry i belongs to tb_yPointlist[i].
        /// </summary>
        internal List<YPoint> yPointList = new List<YPoint>();

        internal HorizontalAlignment itemHorizontalAlignment { get; set; }

        private List<TextBlock> tb_yPointlist = new List<TextBlock>();

        /// <summary>
        /// Labels are shifted up by this many pixels from their point's Y, e.g. Y = 100 places the
        /// label's top at 91.
        /// </summary>
        private const int tb_pix = 9;

        public Y_Axis()
        {
            this.Width = 60;
        }

        /// <summary>
        /// Y轴控件的初始化
        /// </summary>
        public void InitialCtrl()
        { 
            //背景颜色绑定
            Binding b = new Binding();
            // parentPanel and its shared canvas must be set before this call.
            b.Source = parentPanel.GetSharedCanvas();
            b.Path = new PropertyPath("YAxisBackgroundBrush");
            BindingOperations.SetBinding(this, Canvas.BackgroundProperty, b);
            lock (tb_yPointlist)
            {
                this.Children.Clear();
                tb_yPointlist.Clear();
                if (this.yPointList == null)
                    return;
                foreach (YPoint yt in yPointList)
                {
                    TextBlock tb = new TextBlock();
                    tb.HorizontalAlignment = itemHorizontalAlignment;
                    tb.Foreground = System.Windows.Media.Brushes.Red;
                    // Price and KDJ use two decimals, Amount none, MACD three; Percentage scales
                    // by 100, e.g. 0.0123 becomes 1.23%. Any other type leaves the text empty.
                    if (this.y_valueType == YSeriseValueType.Price)
                    {
                        tb.Text = yt.Y_value.ToString("f2");
                    }
                    else if (y_valueType == YSeriseValueType.Amount)
                    {
                        tb.Text = yt.Y_value.ToString("f0");
                    }
                    else if (y_valueType == YSeriseValueType.Percentage)
                    {
                        tb.Text =(yt.Y_value*100).ToString("f2")+"%";
                    }
                    else if (y_valueType == YSeriseValueType.MACD)
                    {
                        tb.Text = yt.Y_value.ToString("f3");
                    }
                    else if (y_valueType == YSeriseValueType.KDJ)
                    {
                        tb.Text = yt.Y_value.ToString("f2");
                    }
                    // Replaces the red default for Flat, Down and Up; any other colour kind stays
                    // red.
                    SetForeground(tb, yt.colurType);
                    // Percentage labels are placed yt.X from the left edge, all others yt.X from
                    // the right edge.
                    if (y_valueType == YSeriseValueType.Percentage)
                    {
                        Canvas.SetLeft(tb, yt.X);
                    }
                    else 
                    {
                        Canvas.SetRight(tb, yt.X);
                    }

                    Canvas.SetTop(tb, yt.Y - tb_pix);
                    this.Children.Add(tb);
                    tb_yPointlist.Add(tb);
                }
            }
        }

        /// <summary>
        /// 刷新控件上的显示
        /// </summary>
        public void RefreshCtrl()
        {
            if (tb_yPointlist == null)
                return;
            // Stops at the first point without a label, so added points stay hidden until
            // InitialCtrl runs again, and surplus labels keep their old text.
            for (int i = 0; i < yPointList.Count;i++ )
            {
                if (tb_yPointlist.Count <= i)
                    return;
                TextBlock tb = tb_yPointlist[i];

                if (this.y_valueType == YSeriseValueType.Price)
                {
                    tb.Text = yPointList[i].Y_value.ToString("f2");
                }
                else if (y_valueType == YSeriseValueType.Amount)
                {
                    tb.Text = yPointList[i].Y_value.ToString("f0");
                }
                else if (y_valueType == YSeriseValueType.Percentage)
                {
                    tb.Text = (yPointList[i].Y_value * 100).ToString("f2")+"%";
                }
                else if (y_valueType == YSeriseValueType.MACD)
                {
                    tb.Text = yPointList[i].Y_value.ToString("f3");
                }
                else if (y_valueType == YSeriseValueType.KDJ)
                {
                    tb.Text = yPointList[i].Y_value.ToString("f2");
                }
                SetForeground(tb, yPointList[i].colurType);
            };
        }

        /// <summary>
        /// Each call sets a new binding on the label, replacing any set earlier.
        /// </summary>
        private void SetForeground(TextBlock tb, ColurType ct)
        {
            switch (ct)
            {
                case ColurType.Flat:
                    Binding bf = new Binding();
                    bf.Source = parentPanel.GetSharedCanvas();
                    bf.Path = new PropertyPath("YAxisFlatForegroundBrush");
                    BindingOperations.SetBinding(tb, TextBlock.ForegroundProperty, bf);
                    break;
                case ColurType.Down:
                    Binding bd = new Binding();
                    bd.Source = parentPanel.GetSharedCanvas();
                    bd.Path = new PropertyPath("YAxisDownForegroundBrush");
                    BindingOperations.SetBinding(tb, TextBlock.ForegroundProperty, bd);
                    break;
                case ColurType.Up:
                    Binding bu = new Binding();
                    bu.Source = parentPanel.GetSharedCanvas();
                    bu.Path = new PropertyPath("YAxisUpForegroundBrush");
                    BindingOperations.SetBinding(tb, TextBlock.ForegroundProperty, bu);
                    break;
            }
        }
    }
}
