/*
 * Holds values shared by the current session in static fields: page number, stock code and name,
 * trading account, order price, quantity and unit. Setting PageId raises OnPageIDChanged with the
 * new value, so listeners can react to page changes. All of this state is shared by every caller
 * in the process.
 */
using System;

namespace COM.Model
{
    /// <summary>
    /// 给本次会话传值
    /// </summary>
    public static class TradeDataContext
    {

        public const int IDFinance = 18;
        /// <summary>
        /// Starts at 0 before any page is set.
        /// </summary>
        private static int pageId = 0;
        /// <summary>
        /// 页面编号
        /// </summary>
        public static int PageId
        {
            get
            {
                return pageId;
            }
            set
            {
                if (pageId != value)
                {
                    pageId = value;
                }
                // The event fires on every set, even when the value did not change, so assigning
                // the same page twice notifies listeners twice.
                if (OnPageIDChanged != null)
                {
                    OnPageIDChanged(value);
                }
            }
        }
        /// <summary>
        /// Handlers receive the assigned page number; with no subscribers, the setter only stores
        /// the value.
        /// </summary>
        public static event Action<int> OnPageIDChanged;


        public static string StockCode;

        public static string StockName;

        /// <summary>
        /// 当前交易账户
        /// </summary>
        public static TradeAccountModel TradeAccount;

        /// <summary>
        /// 委托价格 股票交易和新股申购用:买入价格,卖出价格,申购价格
        /// </summary>
        public static decimal Price;
        
        /// <summary>
        /// 委托数量
        /// </summary>
        public static int Amount;

        public static int ExchangUnit;
    }

    /// <summary>
    /// 所有页面的状态
    /// </summary>
    public class TradeAllStatus
    {
        /// <summary>
        /// Nested in TradeAllStatus, so callers refer to it as TradeAllStatus.LockStatus.
        /// </summary>
        public enum LockStatus
        {
            /// <summary>
            /// 查看个人信息,刷新,密码修改 当取消查看的时候,状态设置成这个
            /// </summary>
            UnLock,
            /// <summary>
            /// 普通取消
            /// </summary>
            Cancel,
            /// <summary>
            /// 退出登录 双击头像设置成这种情况
            /// </summary>
            Quit
        }
    }
}
