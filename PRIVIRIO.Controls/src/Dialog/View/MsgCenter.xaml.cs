/*
 * Window for notices and user messages. It binds to a MsgCenterViewModel and runs that model's
 * Load in its constructor, before the window is shown.
 */
using System.Windows;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 消息中心：公告与用户消息
    /// </summary>
    public partial class MsgCenter : Window
    {
        /// <param name="noticeType">公告类型</param>
        /// <param name="code">公告编码，为空时显示用户消息</param>
        public MsgCenter(string noticeType, string code)
        {
            InitializeComponent();
            MsgCenterViewModel model = new MsgCenterViewModel(noticeType, code);
            DataContext = model;
            model.Load();
        }
    }
}
