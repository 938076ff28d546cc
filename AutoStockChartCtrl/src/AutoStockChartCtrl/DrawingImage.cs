/*
 * Renders chart layers into a bitmap that becomes this Image's Source, and answers hit tests
 * against visuals registered as children. Each Refresh overload picks frozen static pens for the
 * chosen skin, redraws the one shared DrawingVisual through RenderOpen, then renders it into a new
 * RenderTargetBitmap sized to the canvas. Which overload runs decides the layer: a filled price
 * area with average and price lines, volume bars, a grid, MACD curves and bars, or the three KDJ
 * curves. Separately, AddVisual and DeleteVisual keep a list and the visual tree in step so that
 * GetVisual and GetVisuals can find those children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
namespace AutoStockChartCtrl
{
    /// <summary>
    /// Image subclass whose Source is replaced by every Refresh call; each new bitmap holds only
    /// the layer just drawn, not earlier ones.
    /// </summary>
    class DrawingImage : Image
    {

        /// <summary>
        /// Backs GetVisualChild and VisualChildrenCount, so only visuals passed to AddVisual are
        /// seen by the visual tree and by hit testing.
        /// </summary>
        List<Visual> visuals = new List<Visual>();
        protected override Visual GetVisualChild(int index)
        {
            // WPF asks for indexes from 0 to VisualChildrenCount - 1, which map directly onto the
            // order in which AddVisual stored the visuals.
            return visuals[index];
        }

        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }
        /// <summary>
        /// The list and both tree registrations must change together; a visual in the tree but
        /// missing from the list could never be returned by GetVisualChild.
        /// </summary>
        public void AddVisual(Visual visual)
        {
            visuals.Add(visual);
            base.AddVisualChild(visual);
            base.AddLogicalChild(visual);
        }

        /// <summary>
        /// Undoes all three steps of AddVisual so the list and the tree stay in step.
        /// </summary>
        public void DeleteVisual(Visual visual)
        {
            visuals.Remove(visual);
            base.RemoveVisualChild(visual);
            base.RemoveLogicalChild(visual);
        }
        /// <summary>
        /// Layout rectangle that always stays at the origin; only its size is changed, in Arrange.
        /// </summary>
        private Rect m_Rect = new Rect(0, 0, 0, 0);
        public DrawingImage()
            : base()
        {
            //拉伸模式为None，视觉元素即呈现为其固有大小
            this.Stretch = System.Windows.Media.Stretch.None;
            //强制Image对象在使用布局系统呈像之前，计算出图像的粒度
            this.UseLayoutRounding = true;
        }

        /// <summary>
        /// 重新安置图像，使其显示到设定大小
        /// </summary>
        internal void Arrange(double w, double h)
        {
            m_Rect.Width = w;
            m_Rect.Height = h;
            // This resolves to UIElement.Arrange(Rect), not to this method, because the argument
            // is a Rect; the element is placed at 0,0 with size w by h.
            this.Arrange(m_Rect);
        }
        /// <summary>
        /// Shared result list for GetVisuals; it is cleared and refilled on every call, so a caller
        /// that keeps the results must copy them before calling again.
        /// </summary>
        List<DrawingVisual> hits = new List<DrawingVisual>();
        public DrawingVisual GetVisual(Point point)
        {
            // A point test reports only the topmost visual hit; the method returns null when
            // nothing is there or when the hit is not a DrawingVisual.
            HitTestResult result =
                   VisualTreeHelper.HitTest(this, point);
            return result == null ? null : result.VisualHit as DrawingVisual;

        }

        public List<DrawingVisual> GetVisuals(Geometry region)
        {
            hits.Clear();
            GeometryHitTestParameters parameters =
                 new GeometryHitTestParameters(region);
            HitTestResultCallback callback =
                 new HitTestResultCallback(HitTestCallback);
            // A null filter means every child visual is tested; matches reach hits through
            // HitTestCallback.
            VisualTreeHelper.HitTest(this, null, callback, parameters);
            return hits;
        }
      

        private HitTestResultBehavior HitTestCallback(HitTestResult result)
        {
            // The cast holds because this callback is only ever passed geometry parameters, in
            // GetVisuals.
            GeometryHitTestResult geometryResult = (GeometryHitTestResult)result;
            DrawingVisual visual = result.VisualHit as DrawingVisual;

            // Only visuals lying wholly inside the region count; for example, a visual whose top
            // pokes out of a selection rectangle is not returned.
            if (visual != null && geometryResult.IntersectionDetail == IntersectionDetail.FullyInside)
            {
                hits.Add(visual);
            }

            // Continue keeps the walk going so that every visual is examined, not just the first
            // match.
            return HitTestResultBehavior.Continue;
        }

        /// <summary>
        /// Single drawing surface reused by every Refresh; RenderOpen discards its previous
        /// content, so each call draws its layer from scratch.
        /// </summary>
        DrawingVisual m_Visual = new DrawingVisual();
        //blue foreground
        internal static Pen blue_volumnUpPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 50, 50)), 1);
        internal static Pen blue_volumnDownPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 73, 175, 195)), 1);
        internal static Pen blue_average_pen = new Pen(new SolidColorBrush(Color.FromArgb(255, 240, 248, 136)), 1);
        internal static Pen blue_last_pen = new Pen(new SolidColorBrush(Color.FromArgb(255, 227, 227, 227)), 1);
        internal static Pen blue_GridLinePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 50, 51, 55)), 1);
        /// <summary>
        /// A 90-degree gradient running from the first colour at the top to the second at the
        /// bottom, used to fill the area under the price line.
        /// </summary>
        internal static LinearGradientBrush blue_gradBrush = new LinearGradientBrush(Color.FromArgb(255, 21, 38, 67), Color.FromArgb(153, 19, 22, 29), 90);
        internal static Pen blue_macdUpPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 50, 50)), 1);
        internal static Pen blue_macdDownPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 0, 230, 0)), 1);
        internal static Pen blue_diffPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)), 1);
        internal static Pen blue_deaPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 255, 11)), 1);
        internal static Pen blue_kPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 255, 11)), 1);
        internal static Pen blue_dPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 2, 226, 244)), 1);
        internal static Pen blue_jPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 128, 255)), 1);


        //white foreground
        internal static Pen white_volumnUpPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 230, 54, 58)), 1);
        internal static Pen white_volumnDownPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 72, 168, 84)), 1);
        internal static Pen white_average_pen = new Pen(new SolidColorBrush(Color.FromArgb(255, 248, 178, 43)), 1);
        internal static Pen white_last_pen = new Pen(new SolidColorBrush(Color.FromArgb(255, 31, 138, 213)), 1);
        internal static Pen white_GridLinePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 182, 192, 202)), 1);
        internal static LinearGradientBrush white_gradBrush = new LinearGradientBrush(Color.FromArgb(170, 226, 233, 239), Color.FromArgb(68, 238, 241, 244), 90);
        internal static Pen white_macdUpPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 50, 50)), 1);
        internal static Pen white_macdDownPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 73, 175, 195)), 1);
        internal static Pen white_diffPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 240, 248, 136)), 1);
        internal static Pen white_deaPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 227, 227, 227)), 1);
        internal static Pen white_kPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 244, 195, 24)), 1);
        internal static Pen white_dPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 0, 122, 208)), 1);
        internal static Pen white_jPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 243, 128, 255)), 1);


        /// <summary>
        /// Freezes every shared pen and brush once, before any instance exists; frozen objects
        /// cannot be changed and can be shared by all instances. A pen added to either skin set
        /// must also be frozen here.
        /// </summary>
        static DrawingImage()
        {
            blue_volumnUpPen.Freeze();
            blue_volumnDownPen.Freeze();
            blue_average_pen.Freeze();
            blue_last_pen.Freeze();
            blue_GridLinePen.Freeze();
            blue_gradBrush.Freeze();
            blue_macdUpPen.Freeze();
            blue_macdDownPen.Freeze();
            blue_diffPen.Freeze();
            blue_deaPen.Freeze();
            blue_kPen.Freeze();
            blue_dPen.Freeze();
            blue_jPen.Freeze();

            white_volumnUpPen.Freeze();
            white_volumnDownPen.Freeze();
            white_average_pen.Freeze();
            white_last_pen.Freeze();
            white_GridLinePen.Freeze();
            white_gradBrush.Freeze();
            white_macdUpPen.Freeze();
            white_macdDownPen.Freeze();
            white_diffPen.Freeze();
            white_deaPen.Freeze();
            white_kPen.Freeze();
            white_dPen.Freeze();
            white_jPen.Freeze();
        }
        public ChartPanelType panelType;
        /// <summary>
        /// The last bitmap built; each Refresh replaces it and assigns it to Source.
        /// </summary>
        private RenderTargetBitmap cache;

        /// <summary>
        /// Draws the price layer: a gradient fill under the price points, then the average line,
        /// then the price line on top. Both lists must be the same length; if they are not, the
        /// method returns at once and the image keeps its previous bitmap.
        /// </summary>
        public void Refresh(List<TrancePoint> lastpointList, List<TrancePoint> AveragepointList, double cv_height, double cv_width, SkinType skintype)
        {
            if (lastpointList.Count != AveragepointList.Count)
            {
                return;
            }
            cache = null;
            if (lastpointList.Count > 0)
            {
                Pen pAverage = null, plast = null;
                LinearGradientBrush strokeGradientBrush = null;
                if (skintype == SkinType.Blue)
                {
                    pAverage = blue_average_pen;
                    plast = blue_last_pen;
                    strokeGradientBrush = blue_gradBrush;
                }
                else if (skintype == SkinType.White)
                {
                    pAverage = white_average_pen;
                    plast = white_last_pen;
                    strokeGradientBrush = white_gradBrush;
                }
                // The using block disposes the context; the explicit Close at the end of the block
                // runs first.
                using (DrawingContext dc1 = m_Visual.RenderOpen())
                {
                    PathFigure pathFigure = new PathFigure();
                    pathFigure.IsClosed = false;//不闭合路径
                    pathFigure.IsFilled = true;//自动填充轨迹内部
                    //设置折线起始点
                    pathFigure.StartPoint = new Point(lastpointList[0].X, cv_height);
                    // The figure starts at the bottom edge below the first point, passes through
                    // every price point and drops back to the bottom below the last one. Filling
                    // an open figure closes it implicitly, so the shaded area is everything under
                    // the line. For example, points (0,40), (10,20), (20,30) with height 100 give
                    // (0,100), (0,40), (10,20), (20,30), (20,100).
                    PolyLineSegment polylineSegment = new PolyLineSegment();
                    for (int i = 0; i < lastpointList.Count; i++)
                    {
                        polylineSegment.Points.Add(new Point(lastpointList[i].X, lastpointList[i].Y));
                    }
                    polylineSegment.Points.Add(new Point(lastpointList.Last().X, cv_height));
                    PathSegmentCollection pathSegmentCollection = new PathSegmentCollection();
                    pathSegmentCollection.Add(polylineSegment);

                    pathFigure.Segments = pathSegmentCollection;
                    PathFigureCollection pathFigureCollection = new PathFigureCollection();

                    pathFigureCollection.Add(pathFigure);
                    PathGeometry pathGeometry = new PathGeometry();
                    pathGeometry.Figures = pathFigureCollection;
                    // The transparent pen gives the fill no visible outline; the fill is drawn
                    // first so that both lines paint over it.
                    dc1.DrawGeometry(strokeGradientBrush, new Pen(Brushes.Transparent, 1), pathGeometry);
                    // N points give N-1 segments, so a single point draws no line.
                    for (int i = 0; i < AveragepointList.Count - 1; i++)
                    {
                        dc1.DrawLine(pAverage, new Point(AveragepointList[i].X, AveragepointList[i].Y), new Point(AveragepointList[i + 1].X, AveragepointList[i + 1].Y));
                    }
                    // Drawn last so that the price line sits above the average line where the two
                    // cross.
                    for (int i = 0; i < lastpointList.Count - 1; i++)
                    {
                        dc1.DrawLine(plast, new Point(lastpointList[i].X, lastpointList[i].Y), new Point(lastpointList[i + 1].X, lastpointList[i + 1].Y));
                    }
                    dc1.Close();
                }
                // At 96 DPI one pixel matches one device-independent unit, so drawing coordinates
                // map straight to bitmap pixels, and anything outside cv_width by cv_height is cut
                // off. Convert.ToInt32 rounds to the nearest integer with halves going to even, so
                // 300.5 becomes 300.
                cache = new RenderTargetBitmap(Convert.ToInt32(cv_width), Convert.ToInt32(cv_height), 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                cache.Render(m_Visual);
            }
            else
            {
                // An empty list still yields a transparent, full-size bitmap, so the old drawing
                // is cleared rather than kept.
                cache = new RenderTargetBitmap(Convert.ToInt32(cv_width), Convert.ToInt32(cv_height), 96, 96, System.Windows.Media.PixelFormats.Pbgra32);

            }

            this.Source = cache;
        }


        /// <summary>
        /// Draws volume bars: each point becomes a vertical line from its Y down to the bottom edge
        /// at cv_height. Tag Up uses the up pen; every other tag uses the down pen.
        /// </summary>
        public void Refresh(List<TrancePoint> pointList, double cv_height, double cv_width, SkinType skintype)
        {
            cache = null;
            Pen upPen = null, downPen = null;
            if (skintype == SkinType.Blue)
            {
                upPen = blue_volumnUpPen;
                downPen = blue_volumnDownPen;
            }
            else if (skintype == SkinType.White)
            {
                upPen = white_volumnUpPen;
                downPen = white_volumnDownPen;
            }
            if (pointList.Count > 0)
            {
                DrawingContext dc = m_Visual.RenderOpen();
                for (int i = 0; i < pointList.Count; i++)
                {
                    if (pointList[i].Tag == ColurType.Up)
                    {
                        dc.DrawLine(upPen, new Point(pointList[i].X, pointList[i].Y), new Point(pointList[i].X, cv_height));
                    }
                    else
                    {
                        dc.DrawLine(downPen, new Point(pointList[i].X, pointList[i].Y), new Point(pointList[i].X, cv_height));
                    }
                }
                dc.Close();
                cache = new RenderTargetBitmap(Convert.ToInt32(cv_width), Convert.ToInt32(cv_height), 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                cache.Render(m_Visual);
            }
            else
            {
                cache = new RenderTargetBitmap(Convert.ToInt32(cv_width), Convert.ToInt32(cv_height), 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            }
            this.Source = cache;
        }

        /// <summary>
        /// Draws the grid: one vertical line per X from the first Y to the last Y, and one
        /// horizontal line per Y from the first X to the last X. Both lists must be non-empty. For
        /// example, X {0,50,100} and Y {0,40,80} give three verticals from y 0 to 80 and three
        /// horizontals from x 0 to 100.
        /// </summary>
        public void Refresh(List<double> XList, List<double> YList, double cv_height, double cv_width, SkinType skintype)
        {
            cache = null;
            Pen linePen = null;
            if (skintype == SkinType.Blue)
            {
                linePen = blue_GridLinePen;
            }
            else if (skintype == SkinType.White)
            {
                linePen = white_GridLinePen;
            }
            DrawingContext dc = m_Visual.RenderOpen();

            for (int i = 0; i < XList.Count; i++)
            {
                dc.DrawLine(linePen, new Point(XList[i], YList[0]), new Point(XList[i], YList.Last()));
            }
            for (int i = 0; i < YList.Count; i++)
            {
                dc.DrawLine(linePen, new Point(XList[0], YList[i]), new Point(XList.Last(), YList[i]));
            }
            dc.Close();
            cache = new RenderTargetBitmap(Convert.ToInt32(cv_width), Convert.ToInt32(cv_height), 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            cache.Render(m_Visual);
            this.Source = cache;
        }

        /// <summary>
        /// Draws MACD: the diff and dea curves as joined segments, then one vertical bar per macdfs
        /// point from Y to SecondaryY. Only diffList decides whether anything is drawn; when it is empty
        /// the other two lists are ignored and the result is a blank bitmap.
        /// </summary>
        public void Refresh(List<TrancePoint> diffList, List<TrancePoint> deaList, List<TrancePoint> macdfsList, double cv_height, double cv_width, SkinType skintype)
        {
            cache = null;
            Pen macdUpPen = null, macdDownPen = null, diffPen = null, deaPen = null;            
            if (diffList.Count > 0)
            {
                if (skintype == SkinType.Blue)
                {
                    macdUpPen = blue_macdUpPen;
                    macdDownPen = blue_macdDownPen;
                    diffPen = blue_diffPen;
                    deaPen = blue_deaPen;
                }
                else if (skintype == SkinType.White)
                {
                    macdUpPen = white_macdUpPen;
                    macdDownPen = white_macdDownPen;
                    diffPen = white_diffPen;
                    deaPen = white_deaPen;
                }
                DrawingContext dc = m_Visual.RenderOpen();
                for (int i = 0; i < diffList.Count - 1; i++)
                {
                    dc.DrawLine(diffPen, new Point(diffList[i].X, diffList[i].Y), new Point(diffList[i + 1].X, diffList[i + 1].Y));
                }
                for (int i = 0; i < deaList.Count - 1; i++)
                {
                    dc.DrawLine(deaPen, new Point(deaList[i].X, deaList[i].Y), new Point(deaList[i + 1].X, deaList[i + 1].Y));
                }
                // Bars come after the curves, so they paint over them. A tag other than Down or Up
                // draws no bar.
                for (int i = 0; i < macdfsList.Count; i++)
                {
                    if (macdfsList[i].Tag == ColurType.Down)
                    {
                        dc.DrawLine(macdDownPen, new Point(macdfsList[i].X, macdfsList[i].Y), new Point(macdfsList[i].X, macdfsList[i].SecondaryY));
                    }
                    else if (macdfsList[i].Tag == ColurType.Up)
                    {
                        dc.DrawLine(macdUpPen, new Point(macdfsList[i].X, macdfsList[i].Y), new Point(macdfsList[i].X, macdfsList[i].SecondaryY));
                    }
                }
                dc.Close();
                cache = new RenderTargetBitmap(Convert.ToInt32(cv_width), Convert.ToInt32(cv_height), 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                cache.Render(m_Visual);
            }
            else
            {
                cache = new RenderTargetBitmap(Convert.ToInt32(cv_width), Convert.ToInt32(cv_height), 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            }
            this.Source = cache;
        }


        /// <summary>
        /// Draws the K, D and J curves as joined segments in that order, so J lies on top. There is
        /// no empty check: a list with fewer than two points draws nothing, and if all three are
        /// that short the result is a blank bitmap of the canvas size.
        /// </summary>
        public void RefreshKDJ(List<TrancePoint> kList, List<TrancePoint> dList, List<TrancePoint> jList, double cv_height, double cv_width, SkinType skintype)
        {
            cache = null;
            Pen kPen = null, dPen = null, jPen = null;
            if (skintype == SkinType.Blue)
            {
                kPen = blue_kPen;
                dPen = blue_dPen;
                jPen = blue_jPen;
            }
            else if (skintype == SkinType.White)
            {
                kPen = white_kPen;
                dPen = white_dPen;
                jPen = white_jPen;
            }
            DrawingContext dc = m_Visual.RenderOpen();
            for (int i = 0; i < kList.Count - 1; i++)
            {
                dc.DrawLine(kPen, new Point(kList[i].X, kList[i].Y), new Point(kList[i + 1].X, kList[i + 1].Y));
            }
            for (int i = 0; i < dList.Count - 1; i++)
            {
                dc.DrawLine(dPen, new Point(dList[i].X, dList[i].Y), new Point(dList[i + 1].X, dList[i + 1].Y));
            }
            for (int i = 0; i < jList.Count - 1; i++)
            {
                dc.DrawLine(jPen, new Point(jList[i].X, jList[i].Y), new Point(jList[i + 1].X, jList[i + 1].Y));
            }
            dc.Close();
            cache = new RenderTargetBitmap(Convert.ToInt32(cv_width), Convert.ToInt32(cv_height), 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            cache.Render(m_Visual);
            this.Source = cache;
        }
    }
}
