/*
 * Measures the UI frame rate as a lazily created singleton. It counts CompositionTarget.Rendering
 * callbacks and, once at least one second has passed, turns the count into a per-second rate,
 * publishes it through FPS with change notification, then restarts the count. The subscription
 * made in the constructor is never removed here, so measuring continues for the rest of the app
 * once Current is first read.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace EControl
{
    public class ESystemPara : INotifyPropertyChanged
    {
        #region 属性包含的事件

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps a handler that unsubscribes between the null check
            // and the call from causing a null invocation.
            var copy = this.PropertyChanged;
            if (copy != null)
            {
                copy(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Constructor
        System.DateTime oldtime;
        /// <summary>
        /// Static, but only the single instance touches it, so it acts as that instance's counter.
        /// </summary>
        static int renderingCount;
        static ESystemPara current;
        private ESystemPara()
        {
            oldtime = System.DateTime.Now;
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
        }
        #endregion
        #region 类的属性
        private double currentFPS;
        /// <summary>
        /// UI FPS
        /// </summary>
        public double FPS
        {
            get { return currentFPS;}
            private set 
            {
                // Notification fires only when the rate changes, so a steady rate raises no
                // further events.
                if (currentFPS!=value)
                {
                    currentFPS = value;
                    this.OnPropertyChanged(Res.CurrentFPS);
                }
            }
        }
        /// <summary>
        /// Current System Parameters
        /// </summary>
        public static ESystemPara Current
        {
            get
            {
                // The first access creates the instance and starts measuring; later calls return
                // the same object.
                if (current == null)
                {
                    current = new ESystemPara();
                }
                return current;
            }
        }
        #endregion
        #region 类的方法

        void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            DateTime now = System.DateTime.Now;
            ESystemPara.renderingCount++;
            TimeSpan span = now - oldtime;
            if (span.TotalSeconds >= 1)
            {
                // Counts are divided by the real elapsed time and truncated; for example, 62
                // renders over 1.02 s gives 60.78, which is stored as 60.
                this.FPS =(int) (ESystemPara.renderingCount / span.TotalSeconds);
                oldtime = now; 
                // Resetting the counter together with oldtime makes each reading cover only its
                // own window of at least one second.
                ESystemPara.renderingCount = 0;
            }
        }
        #endregion
    }
}
