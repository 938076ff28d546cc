/*
 * Lets content built on a separate UI thread appear in this tree. VisualWrapper places a single
 * Visual, such as a HostVisual, as its only visual child. VisualTargetPresentationSource connects
 * a root element to that HostVisual through a VisualTarget. Setting RootVisual on the source lays
 * out the new root itself.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace PRIVIRIO.Controls.ContrlOperate
{
    /// <summary>
    /// 承载一个 Visual（如另一 UI 线程上内容的 HostVisual）的元素
    /// </summary>
    public class VisualWrapper : FrameworkElement
    {
        private Visual child;

        public Visual Child
        {
            get { return child; }
            set
            {
                // The old child is detached before the new one is attached, so the element never
                // holds two visual children and a removed child is free to be attached elsewhere.
                if (child != null)
                {
                    RemoveVisualChild(child);
                }
                child = value;
                if (child != null)
                {
                    AddVisualChild(child);
                }
            }
        }

        protected override int VisualChildrenCount
        {
            get { return child == null ? 0 : 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            // There is a single child slot: index 0 is valid only while a child is set.
            if (child == null || index != 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return child;
        }
    }

    /// <summary>
    /// 把在独立 UI 线程上创建的根元素接到 HostVisual 上的呈现源
    /// </summary>
    public class VisualTargetPresentationSource : PresentationSource
    {
        private readonly VisualTarget visualTarget;
        private bool isDisposed;

        public VisualTargetPresentationSource(HostVisual hostVisual)
        {
            visualTarget = new VisualTarget(hostVisual);
        }

        public override Visual RootVisual
        {
            get { return visualTarget.RootVisual; }
            set
            {
                Visual oldRoot = visualTarget.RootVisual;
                visualTarget.RootVisual = value;
                // RootChanged tells the PresentationSource base about the swap, so elements under
                // the old and new roots get their source updated.
                RootChanged(oldRoot, value);
                UIElement rootElement = value as UIElement;
                if (rootElement != null)
                {
                    // Nothing else lays out this tree, so the root is measured with unlimited
                    // space and arranged at its desired size. For example, a desired size of
                    // 200x50 gives a Rect at 0,0 that is 200 wide and 50 high.
                    rootElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    rootElement.Arrange(new Rect(rootElement.DesiredSize));
                }
            }
        }

        public override bool IsDisposed
        {
            get { return isDisposed; }
        }

        protected override CompositionTarget GetCompositionTargetCore()
        {
            return visualTarget;
        }

        public void Dispose()
        {
            visualTarget.Dispose();
            isDisposed = true;
        }
    }
}
