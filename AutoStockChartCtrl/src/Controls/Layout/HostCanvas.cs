/*
 * Canvas subclass adding nothing; its constructor only runs Canvas's own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Controls.Layout
{
    internal class HostCanvas : Canvas
    {
        public HostCanvas()
        {
        }
    }
}
