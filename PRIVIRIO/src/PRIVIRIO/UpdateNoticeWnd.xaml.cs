/*
 * Shows an update prompt at the bottom-right of the screen, with a countdown that ticks once per
 * second. A DispatcherTimer started in the constructor counts down from Timout. At zero it slides
 * the content grid down by the window height and then closes the window as if Cancel were pressed.
 * Either button, or the timeout, closes the window and raises NoticeStateChanged with Ok or
 * Cancel. NoticeText is bound through the DataContext, which is set to this window, and SetMessage
 * fills it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using HSUCF.WPF.Controls;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Forms;

namespace PRIVIRIO
{
    /// <summary>
    /// UpdateNoticeWnd.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateNoticeWnd : HsWindow
    {
        /// <summary>
        /// Countdown length in seconds. It is copied into second only in the constructor, so later
        /// changes to Timout do not alter a running countdown.
        /// </summary>
        private int TimeOut = 0;
        private int second = 0;

        public int Timout
        {
            get { return TimeOut; }
            set
            {
                TimeOut = value;
            }
        }

        /// <summary>
        /// Defaults to an empty string, so the prompt stays blank until SetMessage or the setter
        /// assigns text.
        /// </summary>
        public static readonly DependencyProperty NoticeTextProperty =
            DependencyProperty.Register("NoticeText", typeof(string), typeof(UpdateNoticeWnd), new PropertyMetadata(""));

        /// <summary>
        /// 通知信息
        /// </summary>
        public string NoticeText
        {
            get { return (string)GetValue(NoticeTextProperty); }
            set { SetValue(NoticeTextProperty, value); }
        }

        /// <summary>
        /// 通知状态改变事件
        /// </summary>
        public event EventHandler<UpdateNoticeStateChangedEventArgs> NoticeStateChanged;

        public UpdateNoticeWnd()
        {
            InitializeComponent();
            this.Loaded += OnLoaded;
            this.DataContext = this;

            Timout = 5;
            second = this.Timout;   

            // With Timout at 5, the ticks show 4, 3, 2, 1 and then 0. At 0 the timer stops, five
            // seconds after start.
            var updateTimeoutTextTimer = new DispatcherTimer();
            updateTimeoutTextTimer.Interval = new TimeSpan(0, 0, 1);
            updateTimeoutTextTimer.Tick += (s, e) =>
            {
                second--;
                if (second == 0)
                {
                    updateTimeoutTextTimer.Stop();

                    // Animates the grid's Y offset to the window height over 1.5 s, moving the
                    // content down out of the window before it closes.
                    var animation = new DoubleAnimation(this.Height, new Duration(new TimeSpan(0, 0, 0, 1, 500)));
                    animation.EasingFunction = new CubicEase() { EasingMode = EasingMode.EaseOut };
                    // A timeout ends exactly as a Cancel click does: the window closes and Cancel
                    // is raised.
                    animation.Completed += (cs, ce) => this.ButtonCancel_Click(null, null);
                    Grid.RenderTransform.BeginAnimation(TranslateTransform.YProperty, animation);
                }

                TimeoutText.Text = second.ToString();
            };
            this.Closed += (cs, ce) => updateTimeoutTextTimer.Stop();
            updateTimeoutTextTimer.Start();
        }

        public void SetMessage(string size, string date)
        {
            // The size is shown followed by k, so "512" becomes 512k. Both arguments are inserted
            // as given.
            NoticeText = string.Format("请问是否要更新新版本{0}k，该版本已经在{1}更新。是否现在处理？", size, date);
        }
        /// <summary>
        /// 窗口加载的处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var windowInteropHelper = new WindowInteropHelper(this);
            var screen = Screen.FromHandle(windowInteropHelper.Handle);
            // Places the window flush against the right and bottom edges of the working area. For
            // example, a 1920x1040 area puts the 300x180 window at Left 1620, Top 860.
            this.Left = screen.WorkingArea.Right - this.Width;
            this.Top = screen.WorkingArea.Bottom - this.Height;

            // Animates the grid's Y offset to 0, its resting position, which the timeout animation
            // later moves away from.
            DoubleAnimation animation = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 1, 500)));
            animation.EasingFunction = new CubicEase() { EasingMode = EasingMode.EaseOut };
            Grid.RenderTransform.BeginAnimation(TranslateTransform.YProperty, animation);
        }

        /// <summary>
        /// 关闭按钮的事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            // The window is closed before subscribers are notified.
            OnNoticeStateChanged(new UpdateNoticeStateChangedEventArgs(UpdateNoticeState.Cancel));
        }

        /// <summary>
        /// 确定按钮的事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            OnNoticeStateChanged(new UpdateNoticeStateChangedEventArgs(UpdateNoticeState.Ok));
        }

        /// <summary>
        /// 通知状态改变事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNoticeStateChanged(UpdateNoticeStateChangedEventArgs e)
        {
            // With no subscribers, the state change is dropped without effect.
            if (NoticeStateChanged != null)
                NoticeStateChanged(this, e);
        }
    }
}
