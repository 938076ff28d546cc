/*
 * Draws the price-scale label column beside a chart panel: a 60-unit-wide canvas with one text
 * label per entry in YPoints. The owner panel, value type and label alignment are set through the
 * setter methods first. UpdateLabels then rebuilds all labels from YPoints, and RefreshLabels
 * rewrites the text and colour of the existing labels in place when only the values change. The
 * number format depends on the value type, and the colour on each point's colurType through
 * bindings to the owner's shared canvas.
 */
namespace YValueLabels
{
    using AutoStockChartCtrl;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    internal class YValueLabelPanel : Canvas
    {
        /// <summary>
        /// Labels are matched to these points by index, so the order of this list is the label
        /// order.
        /// </summary>
        internal List<YPoint> YPoints = new List<YPoint>();
        private ChartPanel ownerPanel;
        private YSeriseValueType valueType;
        private HorizontalAlignment labelAlignment;
        private List<TextBlock> labelList = new List<TextBlock>();

        internal ChartPanel GetOwnerPanel()
        {
            return this.ownerPanel;
        }

        internal void SetOwnerPanel(ChartPanel value)
        {
            this.ownerPanel = value;
        }

        internal YSeriseValueType GetValueType()
        {
            return this.valueType;
        }

        internal void SetValueType(YSeriseValueType value)
        {
            this.valueType = value;
        }

        internal HorizontalAlignment GetLabelAlignment()
        {
            return this.labelAlignment;
        }

        internal void SetLabelAlignment(HorizontalAlignment value)
        {
            this.labelAlignment = value;
        }

        public YValueLabelPanel()
        {
            this.Width = 60.0;
        }

        public void UpdateLabels()
        {
            Binding binding = new Binding
            {
                Source = this.GetOwnerPanel().GetSharedCanvas(),
                Path = new PropertyPath("InfoPanelColor", new object[0])
            };
            base.SetBinding(Canvas.BackgroundProperty, binding);
            // The lock is taken on labelList, so other code locking the same list waits for the
            // rebuild to finish.
            lock (this.labelList)
            {
                this.Children.Clear();
                this.labelList.Clear();
                if (this.YPoints != null)
                {
                    foreach (YPoint point in this.YPoints)
                    {
                        // Red is only the starting colour. UpdateLabelColor replaces it with a
                        // binding for Up, Down and Flat points, and any other colurType keeps red.
                        TextBlock child = new TextBlock
                        {
                            HorizontalAlignment = this.GetLabelAlignment(),
                            Foreground = Brushes.Red
                        };
                        // Formats by value type: 12.3456 shows as 12.35 for Price or KDJ, 1.23E+01
                        // for Amount, 1234.56% for Percentage (the value times 100), and 12.346
                        // for MACD. Any other type leaves the text empty.
                        switch (this.GetValueType())
                        {
                            case YSeriseValueType.Price:
                            case YSeriseValueType.KDJ:
                                child.Text = point.Y_value.ToString("0.00");
                                break;

                            case YSeriseValueType.Amount:
                                child.Text = point.Y_value.ToString("0.00E+00");
                                break;

                            case YSeriseValueType.Percentage:
                                child.Text = (point.Y_value * 100.0).ToString("0.00") + "%";
                                break;

                            case YSeriseValueType.MACD:
                                child.Text = point.Y_value.ToString("0.000");
                                break;
                        }
                        this.UpdateLabelColor(child, point.colurType);
                        // Percentage labels are placed by their left edge at point.X; all others
                        // by their right edge, point.X from the canvas's right side.
                        if (this.GetValueType() == YSeriseValueType.Percentage)
                        {
                            Canvas.SetLeft(child, point.X);
                        }
                        else
                        {
                            Canvas.SetRight(child, point.X);
                        }
                        // Lifts the label's top 9 units above point.Y.
                        Canvas.SetTop(child, point.Y - 9.0);
                        this.Children.Add(child);
                        this.labelList.Add(child);
                    }
                }
            }
        }

        public void RefreshLabels()
        {
            if (this.labelList != null)
            {
                // Walks YPoints by index and stops at the first index with no label, so points
                // beyond the label count are skipped and labels beyond the point count keep their
                // old text. Positions are not touched, so a change in point count or placement
                // needs UpdateLabels.
                for (int i = 0; i < this.YPoints.Count; i++)
                {
                    if (this.labelList.Count <= i)
                    {
                        return;
                    }
                    TextBlock block = this.labelList[i];
                    // Uses the same formats as UpdateLabels.
                    switch (this.GetValueType())
                    {
                        case YSeriseValueType.Price:
                        case YSeriseValueType.KDJ:
                            block.Text = this.YPoints[i].Y_value.ToString("0.00");
                            break;

                        case YSeriseValueType.Amount:
                            block.Text = this.YPoints[i].Y_value.ToString("0.00E+00");
                            break;

                        case YSeriseValueType.Percentage:
                            block.Text = (this.YPoints[i].Y_value * 100.0).ToString("0.00") + "%";
                            break;

                        case YSeriseValueType.MACD:
                            block.Text = this.YPoints[i].Y_value.ToString("0.000");
                            break;
                    }
                    this.UpdateLabelColor(block, this.YPoints[i].colurType);
                }
            }
        }

        /// <summary>
        /// Each call sets a fresh Foreground binding to the matching colour on the shared canvas,
        /// so labels follow colour changes there. A colurType outside Up, Down and Flat leaves the
        /// foreground as it was.
        /// </summary>
        private void UpdateLabelColor(TextBlock label, ColurType colorType)
        {
            switch (colorType)
            {
                case ColurType.Up:
                {
                    Binding upBinding = new Binding();
                    object upSource = this.GetOwnerPanel().GetSharedCanvas();
                    upBinding.Source = upSource;
                    upBinding.Path = new PropertyPath("ChartUpColor", new object[0]);
                    label.SetBinding(TextBlock.ForegroundProperty, upBinding);
                    return;
                }
                case ColurType.Down:
                {
                    Binding binding = new Binding();
                    object downSource = this.GetOwnerPanel().GetSharedCanvas();
                    binding.Source = downSource;
                    binding.Path = new PropertyPath("ChartDownColor", new object[0]);
                    label.SetBinding(TextBlock.ForegroundProperty, binding);
                    return;
                }
                case ColurType.Flat:
                {
                    Binding flatBinding = new Binding();
                    object flatSource = this.GetOwnerPanel().GetSharedCanvas();
                    flatBinding.Source = flatSource;
                    flatBinding.Path = new PropertyPath("ChartFlatColor", new object[0]);
                    label.SetBinding(TextBlock.ForegroundProperty, flatBinding);
                    break;
                }
                default:
                {
                    return;
                }
            }
        }
    }
}
