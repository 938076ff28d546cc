/*
 * Wraps content with an overlay element from the template whose visual state and visibility follow
 * the IsBusy flag. Both the IsBusy change callback and OnApplyTemplate push the state onto the
 * template part named "bd", so whichever runs first, the overlay ends up matching the flag. Until
 * the template is applied, changes are only stored in the property.
 */
using System;

using System.Windows;
using System.Windows.Controls;

namespace EControl
{
    [TemplatePart(Name = PART_Canvas, Type = typeof(Border))]
    public class BusyContent : ContentControl
    {
        /// <summary>
        /// Null until OnApplyTemplate finds the part, and stays null if the template has no element
        /// named "bd", in which case IsBusy has no visible effect.
        /// </summary>
        private FrameworkElement _part_canvas;

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        private string GetBusyState()
        {
            // These names must match visual states defined on the "bd" element in the template; a
            // missing state makes GoToState return false and nothing changes.
            return IsBusy ? "Busy" : "Normal";
        }

        private const string PART_Canvas = "bd";

        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
            "IsBusy", typeof(bool), typeof(BusyContent),
            new PropertyMetadata(false,new PropertyChangedCallback(OnIsBusyChange)));

        private static void OnIsBusyChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = (BusyContent)d;
            // When the template is not applied yet, the update is skipped; OnApplyTemplate later
            // reads IsBusy and catches up.
            if (uc._part_canvas != null)
            {
                if ((bool)e.NewValue)
                {
                    VisualStateManager.GoToState(uc._part_canvas, "Busy", false);
                    uc._part_canvas.Visibility = Visibility.Visible;
                }
                else
                {
                    VisualStateManager.GoToState(uc._part_canvas, "Normal", false);
                    uc._part_canvas.Visibility = Visibility.Collapsed;
                }
            }
        }



        static BusyContent()
        {
            // Makes WPF look up the default style keyed by this type in the theme resources.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BusyContent), new FrameworkPropertyMetadata(typeof(BusyContent)));
        }

        public BusyContent()
            : base()
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The `as` cast means an element that is not a FrameworkElement is treated like a
            // missing part.
            _part_canvas = this.GetTemplateChild(PART_Canvas) as FrameworkElement;
            if (_part_canvas != null)
            {
                VisualStateManager.GoToState(_part_canvas, GetBusyState(), false);
                _part_canvas.Visibility = IsBusy ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
