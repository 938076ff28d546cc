/*
 * Renders chart layers into bitmaps that are shown by an Image. Each Draw method picks pens for
 * the Black or White skin and records lines and shapes into the one shared DrawingVisual. It then
 * renders that visual into a new RenderTargetBitmap sized from the caller's width and height and
 * sets the bitmap as Source, so only the latest drawing is shown. The static pens and brushes are
 * frozen once and shared by every instance. Separate visuals added with AddChild sit in the visual
 * tree, and they are what the point and geometry hit tests can return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AutoStockChartCtrl;

namespace Charting.Visuals
{
    /// <summary>
    /// Image whose Source is replaced whole by each Draw call; it also hosts extra child visuals
    /// that can be hit tested.
    /// </summary>
    internal class StockChartImage : Image
    {
        public ChartPanelType PanelType;
        /// <summary>
        /// The pens and brushes below are shared static resources; each Draw method chooses one
        /// group for the Black skin and another for the White skin.
        /// </summary>
        internal static Pen RedAxisPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 50, 50)), 1);
        internal static Pen TealAxisPen = new Pen(new SolidColorBrush(Color.FromArgb(255,73,175,195)), 1);
        internal static Pen YellowLinePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 240, 248, 136)), 1);
        internal static Pen LightGrayPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 227, 227, 227)), 1);

        internal static Pen DarkGridPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 50, 51, 55)), 1);
       

        internal static LinearGradientBrush PriceFillColor = new LinearGradientBrush(Color.FromArgb(255, 21, 38, 67), Color.FromArgb(153, 19, 22, 29), 90);

        internal static Pen AlertRedPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 50, 50)), 1);
        internal static Pen RisingGreenPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 0, 230, 0)), 1);
        internal static Pen WhiteCandlePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)), 1);
        internal static Pen DarkCrosshairPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 255, 11)), 1);
        internal static Pen TimeBPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 255, 11)), 1);
      

        internal static Pen CyanSeriesTwoPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 2, 226, 244)), 1);
        internal static Pen MagentaSeriesThreePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 128, 255)), 1);

        internal static Pen WOTimePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 230, 54, 58)), 1);
        internal static Pen VolumeUpPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 72, 168, 84)), 1);
        internal static Pen OrangeLinePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 248, 178, 43)), 1);
        internal static Pen BlueLinePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 31, 138, 213)), 1);
        internal static Pen SilverGridPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 182, 192, 202)), 1);
      
        internal static LinearGradientBrush LightAreaBrush = new LinearGradientBrush(Color.FromArgb(170, 226, 233, 239), Color.FromArgb(68, 238, 241, 244), 90);

        internal static Pen AlertRedLightPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 50, 50)), 1);
        internal static Pen TealLightPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 73, 175, 195)), 1);
        internal static Pen YellowLightPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 240, 248, 136)), 1);
        internal static Pen GrayLightPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 227, 227, 227)), 1);
       
        internal static Pen GoldPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 244, 195, 24)), 1);
        internal static Pen BluePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 0, 122, 208)), 1);
        internal static Pen WAPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 243, 128, 255)), 1);

        /// <summary>
        /// Children added with AddChild; the two overrides below report this list to WPF so that
        /// rendering and hit testing reach them.
        /// </summary>
        private List<Visual> visualChildren = new List<Visual>();

        /// <summary>
        /// Scratch visual reused by every Draw method. RenderOpen discards its previous content
        /// each time, so it never holds more than one layer. It is never added to the visual tree
        /// and is only rendered into the bitmap.
        /// </summary>
        private DrawingVisual drawingG = new DrawingVisual();
        /// <summary>
        /// Bitmap most recently produced; every Draw call replaces it with a new instance rather
        /// than clearing it.
        /// </summary>
        private RenderTargetBitmap image;
        
        protected override Visual GetVisualChild(int i)
        {
            // Indices follow the order of AddChild calls; WPF only asks for indices below
            // VisualChildrenCount.
            return visualChildren[i];
        }

        protected override int VisualChildrenCount
        {
            get { return visualChildren.Count; }
        }

        public void AddChild(Visual visual)
        {
            // The list and the visual and logical trees must change together; a visual in the tree
            // but missing from the list would never be reached through GetVisualChild.
            visualChildren.Add(visual);
            base.AddVisualChild(visual);
            base.AddLogicalChild(visual);
        }

        public void RemoveVisual(Visual visual)
        {
            // Mirrors AddChild, so a visual leaves the list and both trees at once.
            visualChildren.Remove(visual);
            base.RemoveVisualChild(visual);
            base.RemoveLogicalChild(visual);
        }

        /// <summary>
        /// Static field initializers run before this body, so every pen and brush exists when it is
        /// frozen. Frozen objects cannot be changed afterward, which lets all instances share them
        /// and lets WPF skip change tracking.
        /// </summary>
        static StockChartImage()
        {
            RedAxisPen.Freeze();
            TealAxisPen.Freeze();
            YellowLinePen.Freeze();
            LightGrayPen.Freeze();
            DarkGridPen.Freeze();
            PriceFillColor.Freeze();
            AlertRedPen.Freeze();
            RisingGreenPen.Freeze();
            WhiteCandlePen.Freeze();
            DarkCrosshairPen.Freeze();
            TimeBPen.Freeze();
            CyanSeriesTwoPen.Freeze();
            MagentaSeriesThreePen.Freeze();
            WOTimePen.Freeze();
            VolumeUpPen.Freeze();
            OrangeLinePen.Freeze();
            BlueLinePen.Freeze();
            SilverGridPen.Freeze();
            LightAreaBrush.Freeze();
            AlertRedLightPen.Freeze();
            TealLightPen.Freeze();
            YellowLightPen.Freeze();
            GrayLightPen.Freeze();
            GoldPen.Freeze();
            BluePen.Freeze();
            WAPen.Freeze();
        }

        public StockChartImage()
        {
            // Stretch None shows each bitmap at its pixel size, so drawn coordinates map one to
            // one onto the screen at 96 DPI; layout rounding keeps the image on whole pixels.
            Stretch = System.Windows.Media.Stretch.None;
            this.UseLayoutRounding = true;
        }
        /// <summary>
        /// Arrange rectangle that stays at the origin; only its size changes.
        /// </summary>
        Rect mgridRect = new Rect(0, 0, 0, 0);
        /// <summary>
        /// Arranges the image directly at the origin with the given width and height.
        /// </summary>
        internal void ArrangeSize(double w, double h)
        {
            mgridRect.Width = w;
            mgridRect.Height = h;
            Arrange(mgridRect);
        }
        /// <summary>
        /// 获取鼠标位置的对象
        /// </summary>
        public DrawingVisual HitTestVisual(Point p)
        {
            // Hits inside the rendered bitmap report this Image itself, which is not a
            // DrawingVisual, so only visuals added through AddChild can come back; any other hit
            // yields null.
            HitTestResult result = VisualTreeHelper.HitTest(this, p);
            if (result == null) { return null; }
            return result.VisualHit as DrawingVisual;
        }

        /// <summary>
        /// Shared result buffer: each GeometryHitTest call clears and refills it and returns the
        /// same instance, so a caller must copy it before calling again.
        /// </summary>
        List<DrawingVisual> list = new List<DrawingVisual>();
        /// <summary>
        /// 根据控件获取对应绘图元素
        /// </summary>
        public List<DrawingVisual> GeometryHitTest(Geometry geometry)
        {
            list.Clear();
            GeometryHitTestParameters pt = new GeometryHitTestParameters(geometry);
            HitTestResultCallback test = new HitTestResultCallback(HitTestCallback);
            // A null filter means every visual under this element is tested; each result arrives
            // through HitTestCallback.
            System.Windows.Media.VisualTreeHelper.HitTest(this, null, test, pt);
            return list;
        }

        private HitTestResultBehavior HitTestCallback(HitTestResult result)
        {
            GeometryHitTestResult m_Result = (GeometryHitTestResult)result;
            DrawingVisual drawingVisual = result.VisualHit as DrawingVisual;
            // Only visuals lying wholly inside the geometry count; partial overlaps and visuals
            // that are not DrawingVisuals are skipped.
            if (drawingVisual != null && m_Result.IntersectionDetail == IntersectionDetail.FullyInside)
            {
                list.Add(drawingVisual);
            }

            // Continue keeps the walk going, so every matching visual is collected and not just
            // the first.
            return HitTestResultBehavior.Continue;
        }

        public void DrawAreaChart(List<TrancePoint> klines, List<TrancePoint> olines, double tempZeroY, double actWidth, SkinType skinType)
        {
            List<TrancePoint> pointlist = klines;
            List<TrancePoint> avglist = olines;
            // Price and average points must pair one to one; on a mismatch the method returns
            // before touching image or Source, so the previous bitmap stays on screen.
            if (pointlist.Count != avglist.Count) { return; }
            
            image = null;
            if (pointlist.Count > 0)
            {
                Pen avgPen = null;
                Pen linePen = null;
                LinearGradientBrush fillBrush = null;
                // The skin chooses the average pen, the price line pen and the fill; skins other
                // than Black and White leave them null.
                if (skinType == SkinType.Black)
                {
                    avgPen = YellowLinePen;
                    linePen = LightGrayPen;
                    fillBrush = PriceFillColor;
                }
                else if (skinType == SkinType.White)
                {
                    avgPen = OrangeLinePen;
                    linePen = BlueLinePen;
                    fillBrush = LightAreaBrush;
                }
                using (DrawingContext dc = drawingG.RenderOpen())
                {
                    // The fill polygon drops to the baseline at both ends: for points (10,50) and
                    // (20,40) with tempZeroY 100, the figure runs (10,100), (10,50), (20,40),
                    // (20,100). With IsClosed false the last edge is not stroked, but filling
                    // still closes the shape back to the start.
                    PathFigure myPathFigure = new PathFigure();
                    myPathFigure.IsClosed = false;   // 设置绘制的多边形不闭合

                    myPathFigure.IsFilled = true;
                    double ox = pointlist[0].X;
                    myPathFigure.StartPoint = new Point(ox, tempZeroY);
                    PolyLineSegment myPolyLineSegment = new PolyLineSegment();
                    for (int i = 0; i < pointlist.Count; i++)
                    {
                        myPolyLineSegment.Points.Add(new Point(pointlist[i].X, pointlist[i].Y));
                    }
                    myPolyLineSegment.Points.Add(new Point(pointlist.Last().X, tempZeroY));
                    PathSegmentCollection mypathSegmentCollection = new PathSegmentCollection();

                    mypathSegmentCollection.Add(myPolyLineSegment);
                    myPathFigure.Segments = mypathSegmentCollection;

                    PathFigureCollection mypathFigureCollection = new PathFigureCollection();
                    mypathFigureCollection.Add(myPathFigure);

                    PathGeometry myPathGeometry = new PathGeometry();
                    myPathGeometry.Figures = mypathFigureCollection;


                    // The fill is drawn first with a transparent outline, so the average and price
                    // lines drawn afterwards lie on top of it.
                    dc.DrawGeometry(fillBrush, new Pen(Brushes.Transparent, 1), myPathGeometry);
                    // Consecutive points are joined, so n points give n-1 segments and a single
                    // point draws no line.
                    for (int i = 0; i < avglist.Count - 1; i++)
                    {
                        dc.DrawLine(avgPen, new Point(avglist[i].X, avglist[i].Y), new Point(avglist[i + 1].X, avglist[i + 1].Y));
                    }
                    for (int i = 0; i < pointlist.Count - 1; i++)
                    {
                        dc.DrawLine(linePen, new Point(pointlist[i].X, pointlist[i].Y), new Point(pointlist[i + 1].X, pointlist[i + 1].Y));
                    }
                    dc.Close();
                }

                // tempZeroY serves as the bitmap height, so the baseline is its bottom edge.
                // Convert.ToInt32 rounds halves to even, so 300.5 becomes 300 and 301.5 becomes
                // 302. At 96 DPI one drawing unit is one pixel.
                image = new RenderTargetBitmap(Convert.ToInt32(actWidth), Convert.ToInt32(tempZeroY), 96, 96, PixelFormats.Pbgra32);

                image.Render(drawingG);
                
            }
            else
            {
                // Empty data still yields a transparent bitmap of the same size, which replaces
                // the previous chart.
                image = new RenderTargetBitmap(Convert.ToInt32(actWidth), Convert.ToInt32(tempZeroY), 96, 96, PixelFormats.Pbgra32);
            }

            Source = image;
        }
        /// <summary>
        /// Draws a volume histogram into a bitmap that is tempZeroY pixels high.
        /// </summary>
        public void DrawVolumeBars(List<TrancePoint> timelines, double tempZeroY, double actWidth, SkinType skinType)
        {
            image = null;
            Pen linePen = null;
            Pen nextTagPen = null;
            if(skinType==SkinType.Black)
            {
                linePen = RedAxisPen;
                nextTagPen = TealAxisPen;
            }
            else if (skinType == SkinType.White)
            {
                linePen = WOTimePen;
                nextTagPen = VolumeUpPen;
            }
            if (timelines.Count > 0)
            {
                // Each entry becomes one vertical bar from its Y down to the baseline tempZeroY.
                DrawingContext dc = drawingG.RenderOpen();
                for (int i = 0; i < timelines.Count; i++)
                {
                    // A Tag whose numeric value is 0 uses the first pen; every other value uses
                    // the second.
                    if (Convert.ToInt16(timelines[i].Tag) == 0)
                    {
                        dc.DrawLine(linePen, new Point(timelines[i].X, timelines[i].Y), new Point(timelines[i].X, tempZeroY));
                    }
                    else
                    {
                        dc.DrawLine(nextTagPen, new Point(timelines[i].X, timelines[i].Y), new Point(timelines[i].X, tempZeroY));
                    }
                }
                dc.Close();

                image = new RenderTargetBitmap(Convert.ToInt32(actWidth), Convert.ToInt32(tempZeroY), 96, 96, PixelFormats.Pbgra32);

                image.Render(drawingG);
            }
            else
            {
                // With no entries, a blank bitmap of the same size still replaces the previous
                // bars.
                image = new RenderTargetBitmap(Convert.ToInt32(actWidth), Convert.ToInt32(tempZeroY), 96, 96, PixelFormats.Pbgra32);
            }
            Source = image;
        }

        /// <summary>
        /// Draws a lattice of vertical lines at the column positions and horizontal lines at the
        /// row positions.
        /// </summary>
        public void DrawGridLines(List<double> columnps, List<double> rowps, double actHeight, double actWidth, SkinType skinType)
        {
            image = null;
            Pen linePen = null;
            if (skinType == SkinType.Black)
            {
                linePen = DarkGridPen;
            }
            else if (skinType == SkinType.White)
            {
                linePen = SilverGridPen;
            }
            // Both lists must hold at least one value, since the first and last entries of each
            // are read; an empty list throws.
            DrawingContext dc = drawingG.RenderOpen();

            for (int i = 0; i < columnps.Count; i++)
            {
                // Vertical lines span only from the first to the last row position, not the whole
                // bitmap height; the horizontal lines likewise span from the first to the last
                // column.
                dc.DrawLine(linePen, new Point(columnps[i], rowps[0]), new Point(columnps[i], rowps.Last()));
            }
            for (int i = 0; i < rowps.Count; i++)
            {
                dc.DrawLine(linePen, new Point(columnps[0], rowps[i]), new Point(columnps.Last(), rowps[i]));
            }

            dc.Close();

            // Unlike the data methods, this one always renders, with no empty branch.
            image = new RenderTargetBitmap(Convert.ToInt32(actWidth), Convert.ToInt32(actHeight), 96, 96, PixelFormats.Pbgra32);
            image.Render(drawingG);
           
            Source = image;
        }

        /// <summary>
        /// Draws two polylines, then vertical bars coloured by their Tag.
        /// </summary>
        public void DrawIndicatorLines(List<TrancePoint> klines, List<TrancePoint> v5, List<TrancePoint> v10, double actHeight, double actWidth, SkinType skinType)
        {
            image = null;
            // Only klines decides whether anything is drawn; v5 and v10 may be empty and then add
            // nothing.
            if(klines.Count>0)
            {
                Pen dNagPen = null;
                Pen dPPosPen = null;
                Pen klinePen = null;
                Pen v5Pen = null;
                if (skinType == SkinType.Black)
                {
                    dNagPen = AlertRedPen;
                    dPPosPen = RisingGreenPen;
                    klinePen = WhiteCandlePen;
                    v5Pen = DarkCrosshairPen;
                }
                else if (skinType == SkinType.White)
                {
                    dNagPen = AlertRedLightPen;
                    dPPosPen = TealLightPen;
                    klinePen = YellowLightPen;
                    v5Pen = GrayLightPen;
                }

                DrawingContext dc = drawingG.RenderOpen();

                for (int i = 0; i < klines.Count - 1; i++)
                {
                    dc.DrawLine(klinePen, new Point(klines[i].X, klines[i].Y), new Point(klines[i + 1].X, klines[i + 1].Y));
                }

                for (int i = 0; i < v5.Count - 1; i++)
                {
                    dc.DrawLine(v5Pen, new Point(v5[i].X, v5[i].Y), new Point(v5[i + 1].X, v5[i + 1].Y));
                }
                // Each v10 entry is a vertical bar between its Y and its SecondaryY.
                for (int i = 0; i < v10.Count; i++)
                {
                    // Down takes the first pen; otherwise a Tag with numeric value 0 takes the
                    // second, and any other Tag draws no bar.
                    if (v10[i].Tag ==ColurType.Down)
                    {
                        dc.DrawLine(dPPosPen, new Point(v10[i].X, v10[i].Y), new Point(v10[i].X, v10[i].SecondaryY));
                    }
                    else if (Convert.ToInt16(v10[i].Tag) == 0)
                    {
                        dc.DrawLine(dNagPen, new Point(v10[i].X, v10[i].Y), new Point(v10[i].X, v10[i].SecondaryY));
                    }

                }
                dc.Close();
                image = new RenderTargetBitmap(Convert.ToInt32(actWidth), Convert.ToInt32(actHeight), 96, 96, PixelFormats.Pbgra32);
                image.Render(drawingG);
            }
            else
            {
                // Empty klines still yields a blank bitmap that replaces the previous content.
                image = new RenderTargetBitmap(Convert.ToInt32(actWidth), Convert.ToInt32(actHeight), 96, 96, PixelFormats.Pbgra32);
            }
            Source = image;
        }

        /// <summary>
        /// Draws three polylines, each with its own skin pen, in the order ma5, ma10, ma30, so
        /// later lines cover earlier ones where they cross.
        /// </summary>
        public void DrawTripleLines(List<TrancePoint> ma5, List<TrancePoint> ma10, List<TrancePoint> ma30, double actHeight, double actWidth, SkinType skinType)
        {
            image = null;
            
            Pen ma5Pen = null;
            Pen ma10Pen = null;
            Pen ma30Pen = null;
            if (skinType == SkinType.Black)
            {
                ma5Pen = TimeBPen;
                ma10Pen = CyanSeriesTwoPen;
                ma30Pen = MagentaSeriesThreePen;
            }
            else if (skinType == SkinType.White)
            {
                ma5Pen = GoldPen;
                ma10Pen = BluePen;
                ma30Pen = WAPen;
            }

            // There is no empty check: empty or single-point lists draw nothing, and a blank
            // bitmap of the given size still replaces Source.
            DrawingContext dc = drawingG.RenderOpen();
            for (int i = 0; i < ma5.Count - 1; i++)
            {
                dc.DrawLine(ma5Pen, new Point(ma5[i].X, ma5[i].Y), new Point(ma5[i + 1].X, ma5[i + 1].Y));
            }

            for (int i = 0; i < ma10.Count - 1; i++)
            {
                dc.DrawLine(ma10Pen, new Point(ma10[i].X, ma10[i].Y), new Point(ma10[i + 1].X, ma10[i + 1].Y));
            }
            for (int i = 0; i < ma30.Count - 1; i++)
            {
                dc.DrawLine(ma30Pen, new Point(ma30[i].X, ma30[i].Y), new Point(ma30[i + 1].X, ma30[i + 1].Y));

            }
            dc.Close();
            image = new RenderTargetBitmap(Convert.ToInt32(actWidth), Convert.ToInt32(actHeight), 96, 96, PixelFormats.Pbgra32);
            image.Render(drawingG);
            Source = image;
        }
    }
}
