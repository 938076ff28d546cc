/*
 * A content control that adds no members of its own beyond a static default-style-key override and
 * a parameterless constructor.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading;

namespace EControl
{
    public class EFrame : ContentControl
    {
        CancellationTokenSource cts;
        static EFrame()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EFrame), new FrameworkPropertyMetadata(typeof(EFrame)));
        }

        public EFrame()
            : base()
        {
        }
    }
}
