/*
 * Describes one lockable order-entry item by a string ID, a locked flag and an enabled flag, all
 * stored through the base class's GetValue and SetValue.
 */
namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 是否锁的下单项
    /// </summary>
    public class LockModel : HSUCF.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// 是否锁定
        /// </summary>
        public bool IsLock
        {
            get { return this.GetValue(() => this.IsLock); }
            set { this.SetValue(() => this.IsLock, value); }
        }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnabled
        {
            // IsEnabled is stored separately from IsLock, and nothing here links them, so an item
            // can be locked while disabled or the reverse.
            get { return this.GetValue(() => this.IsEnabled); }
            set { this.SetValue(() => this.IsEnabled, value); }
        }

        /// <summary>
        /// 锁的注册标志
        /// </summary>
        public string ID
        {
            get { return this.GetValue(() => this.ID); }
            set { this.SetValue(() => this.ID, value); }
        }
    }
}
