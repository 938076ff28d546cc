/*
 * Carries the final choice from an update notice, Ok or Cancel. The value is set once in the
 * constructor and is read-only afterwards.
 */
using System;

namespace PRIVIRIO
{
    /// <summary>
    /// 通知状态改变事件参数类
    /// </summary>
    public class UpdateNoticeStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="state">状态</param>
        public UpdateNoticeStateChangedEventArgs(UpdateNoticeState state)
        {
            this.UpdateNoticeState = state;
        }

        /// <summary>
        /// 更新通知状态
        /// </summary>
        public UpdateNoticeState UpdateNoticeState { get; private set; }
    }
}
