/*
 * The notice column: the user's newest messages (title, time, text), read when it is shown and
 * again on each refresh.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Controls;
using COM.T2;

namespace PRIVIRIO.Controls
{
    public partial class ucNotice : UserControl
    {
        public ucNotice()
        {
            InitializeComponent();
            Loaded += (s, e) => RefreshNoticInfo();
        }

        /// <summary>
        /// 刷新消息列表
        /// </summary>
        public void RefreshNoticInfo()
        {
            Task.Run(() =>
            {
                int total = 0;
                DataTable dt = T2Operate.GetNotice(1000, 20, 1, ref total);
                Dispatcher.BeginInvoke(new Action(() => lstNotice.ItemsSource = dt == null ? null : dt.DefaultView));
            });
        }
    }
}
