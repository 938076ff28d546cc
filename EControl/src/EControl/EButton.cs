/*
 * Adds only styling values to an ordinary button: a circle diameter, a circle border thickness, an
 * icon size and an icon geometry, for a style or template to bind. It keeps all of Button's click
 * and command behaviour and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Media;

namespace EControl
{
    public class EButton : Button
    {
        /// <summary>
        /// Defaults to 20; the value is stored as a double, so the default must be written as 20.0,
        /// because an int default would fail registration.
        /// </summary>
        public static readonly DependencyProperty CircularDiameterProperty = DependencyProperty.Register("CircularDiameter",
            typeof(double), typeof(EButton), new PropertyMetadata(20.0));
        public double CircularDiameter
        {
            get { return (double)GetValue(CircularDiameterProperty); }
            set { SetValue(CircularDiameterProperty, value); }
        }

        /// <summary>
        /// Defaults to 1.
        /// </summary>
        public static DependencyProperty CircularBorderThinknessProperty = DependencyProperty.Register("CircularBorderThinkness",typeof(double), typeof(EButton),new PropertyMetadata(1.0));
        public double CircularBorderThinkness
        {
            get { return (double)GetValue(CircularBorderThinknessProperty); }
            set { SetValue(CircularBorderThinknessProperty, value); }
        }

        /// <summary>
        /// IconHeight and IconWidth both default to 12, giving a 12 by 12 icon unless set.
        /// </summary>
        public static DependencyProperty IconHeightProperty = DependencyProperty.Register("IconHeight", typeof(double), typeof(EButton),new PropertyMetadata(12.0));
        public double IconHeight
        {
            get { return (double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }

        public static DependencyProperty IconWidthProperty = DependencyProperty.Register("IconWidth", typeof(double), typeof(EButton),new PropertyMetadata(12.0));
        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        /// <summary>
        /// No metadata is given, so IconData defaults to null until a geometry is assigned.
        /// </summary>
        public static DependencyProperty IconDataProperty = DependencyProperty.Register("IconData", typeof(Geometry), typeof(EButton));
        public Geometry IconData
        {
            get { return (Geometry)GetValue(IconDataProperty); }
            set { SetValue(IconDataProperty, value); }
        }
        static EButton()
        {
            // Points the default style key at this type, so the theme style for EButton is used
            // instead of the plain Button style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EButton), new FrameworkPropertyMetadata(typeof(EButton)));
        }

        public EButton()
            : base()
        {
        }

    }
}
