/*
 * Draws a text string, which by default is the local time when the element was constructed, as
 * 36-point black Consolas at the element's top-left corner. The DateTime setter stores new text
 * and calls OnRender with the drawing context of a local DrawingVisual.
 */
using System;

using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EControl
{
    public class ETime : FrameworkElement
    {
        /// <summary>
        /// Backing text for DateTime; OnRender draws whatever string it holds.
        /// </summary>
        private string _datetime; 
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The culture only affects how the text is shaped; the string is already formatted and
            // is drawn as given.
            FormattedText ftxt = new FormattedText(DateTime, System.Globalization.CultureInfo.GetCultureInfo("zh-CN"),
                FlowDirection.LeftToRight, new Typeface("Consolas"), 36, Brushes.Black);
            drawingContext.DrawText(ftxt, new Point(0, 0));
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return base.ArrangeOverride(finalSize);
        }


        public ETime()
            : base()
        {
            // ToString() without arguments formats with the current culture's general pattern; the
            // value is taken once and does not advance on its own.
            _datetime = System.DateTime.Now.ToString();
        }

        public string DateTime
        {
            get { return _datetime; }
            set
            {
                _datetime = value;


                DrawingVisual dv = new DrawingVisual();
                DrawingContext dc = dv.RenderOpen();// 得到能够在DrawingVisual上绘图的绘图上下文
                this.OnRender(dc);  // 使用DrawingVisual的绘图上下文绘图
                dc.Close();     // 绘图完毕
                this.InvalidateVisual();
            }
        }
    }
}
