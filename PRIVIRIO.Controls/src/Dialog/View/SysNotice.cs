/*
 * A notice that pops up above the bottom-right corner of the screen with a title and a text and
 * closes itself when its time (seconds) runs out; the countdown and a close button can be shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PRIVIRIO.Controls.Dialog.View
{
    public class SysNotice : Window
    {
        private readonly TextBlock title = new TextBlock { FontWeight = FontWeights.Bold, Margin = new Thickness(6) };
        private readonly TextBlock content = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(6, 0, 6, 6) };
        private readonly TextBlock timeText = new TextBlock { Margin = new Thickness(6, 0, 6, 0), HorizontalAlignment = HorizontalAlignment.Right };
        private readonly Button close = new Button { Content = "×", Width = 22, Visibility = Visibility.Collapsed };
        /// <summary>
        /// Ticks once a second while the window is open. Each tick runs OnTick, which counts `left`
        /// down.
        /// </summary>
        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        /// <summary>
        /// Seconds still to show. It is reset from Time on Loaded, so Time must be set before the
        /// window is shown. For example, Time 5 shows "5", then 4, 3, 2, 1, and the window closes
        /// on the fifth tick.
        /// </summary>
        private int left;

        public SysNotice()
        {
            Width = 300;
            Height = 150;
            WindowStyle = WindowStyle.ToolWindow;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Topmost = true;
            DockPanel header = new DockPanel();
            // The close button is added first so that title, as the last child, fills the rest of
            // the header.
            DockPanel.SetDock(close, Dock.Right);
            header.Children.Add(close);
            header.Children.Add(title);
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(header, Dock.Top);
            DockPanel.SetDock(timeText, Dock.Bottom);
            panel.Children.Add(header);
            panel.Children.Add(timeText);
            // Added last so the scrolling content fills the space between the header and the
            // countdown.
            panel.Children.Add(new ScrollViewer { Content = content, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = panel;
            close.Click += (s, e) => Close();
            timer.Tick += OnTick;
            // Placement waits for Loaded because ActualWidth and ActualHeight are only known after
            // layout. The window sits flush with the work area's bottom-right corner, which
            // excludes the taskbar.
            Loaded += (s, e) =>
            {
                Left = SystemParameters.WorkArea.Right - ActualWidth;
                Top = SystemParameters.WorkArea.Bottom - ActualHeight;
                left = Time;
                ShowTime();
                timer.Start();
            };
            // Stops the ticks once the window has closed.
            Closed += (s, e) => timer.Stop();
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string NTitle
        {
            get { return title.Text; }
            set { title.Text = value; }
        }

        /// <summary>
        /// 内容
        /// </summary>
        public string NContent
        {
            get { return content.Text; }
            set { content.Text = value; }
        }

        /// <summary>
        /// 显示的秒数
        /// </summary>
        public int Time { get; set; } = 5;

        /// <summary>
        /// Takes a Visibility rather than a bool. Hidden keeps the countdown's row, while Collapsed
        /// frees it.
        /// </summary>
        public Visibility IsShowTimeText
        {
            get { return timeText.Visibility; }
            set { timeText.Visibility = value; }
        }

        public bool ShowCloseButton
        {
            // Reads true only for Visible, so Hidden reads as false.
            get { return close.Visibility == Visibility.Visible; }
            set { close.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool IsCloseButtonEnabled
        {
            get { return close.IsEnabled; }
            set { close.IsEnabled = value; }
        }

        private void OnTick(object sender, EventArgs e)
        {
            left--;
            // "<=" also covers a Time of zero or below, which closes the window on the first tick.
            if (left <= 0)
            {
                Close();
                // Returns so the countdown text is not rewritten after closing.
                return;
            }
            ShowTime();
        }

        private void ShowTime()
        {
            timeText.Text = left + "秒后关闭";
        }
    }
}
