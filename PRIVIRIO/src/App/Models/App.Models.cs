/*
 * Holds one row of the holding list as plain values. It raises no change notifications, so the
 * list view updates only when a whole new list is assigned.
 */
using HSUCF.WPF.Core;

namespace App.Models
{
    /// <summary>
    /// 账户资产
    /// </summary>
   internal class BalanceItem
    {
        private string marketId;
        private string tradeAccount;
        private int unbusiAmount;
        private int holdAmount;
        /// <summary>
        /// A string so it can carry either a number or the fixed text shown when the limit is zero.
        /// </summary>
        private string maxAmount;

        public string MarketID
        {
            get
            {
                return marketId;
            }
            set
            {
                marketId = value;
            }
        }
        public string TradeAccount
        {
            get
            {
                return tradeAccount;
            }
            set
            {
                tradeAccount = value;
            }
        }
        public int UnbusiAmount
        {
            get
            {
                return unbusiAmount;
            }
            set
            {
                unbusiAmount = value;
            }
        }
        /// <summary>
        /// Whole units; the loader converts the reply value to int.
        /// </summary>
        public int HoldAmount
        {
            get
            {
                return holdAmount;
            }
            set
            {
                holdAmount = value;
            }
        }
        public string MaxAmount
        {
            get
            {
                return maxAmount;
            }
            set
            {
                maxAmount = value;
            }
        }
    }
}
