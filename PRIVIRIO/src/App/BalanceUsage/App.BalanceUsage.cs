/*
 * Tracks one account's used, usable and total balance for a stored market id. Two asynchronous
 * queries fill a two-slot factor array. The first reply sets the used balance and the dividend;
 * the second sets the divisor. Each reply recomputes the totals, so the figures settle once both
 * have arrived, in either order. SetAccount must be given a market id before loading, because both
 * queries send it.
 */
using COM.Model;
using HSUCF.WPF.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using COM.T2;
using HSUCF.Communication;
using EControl.Util;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace App.BalanceUsage
{
    internal class BalanceUsageViewModel : HSUCF.WPF.Core.ViewModelBase
    {
        private decimal usedBalance;
        private decimal canUseBalance;

        private decimal totalBalance;

        private string currentMarketId;
        /// <summary>
        /// Slot 0 is filled by the used-balance reply and slot 1 by the usable-balance reply; both
        /// start at 1, so before any reply the usable count works out to 1.
        /// </summary>
        private decimal[] balanceFactors;

        public decimal UsedBalance
        {
            get
            {
                return usedBalance;
            }
            set
            {
                if (usedBalance != value)
                {
                    usedBalance = value;
                    OnPropertyChanged("UsedBalance");
                }
            }
        }
        /// <summary>
        /// 可委托数量
        /// </summary>
        public decimal CanUseBalance
        {
            get
            {
                return canUseBalance;
            }
            set
            {
                if (canUseBalance != value)
                {
                    canUseBalance = value;
                    OnPropertyChanged("CanUseBalance");
                }
            }
        }
        /// <summary>
        /// 总额
        /// </summary>
        public decimal TotalBalance
        {
            get
            {
                return totalBalance;
            }
            set
            {
                if (totalBalance != value)
                {
                    totalBalance = value;
                    OnPropertyChanged("TotalBalance");
                }
            }
        }
        /// <summary>
        /// 当前账户
        /// </summary>
        public string GetAccount()
        {
            return currentMarketId;
        }
        /// <summary>
        /// 当前账户
        /// </summary>
        public void SetAccount(string marketId)
        {
            if (currentMarketId != marketId)
            {
                currentMarketId = marketId;
            }
        }
        /// <summary>
        /// 分钟会员账户查询资产
        /// </summary>
        internal void LoadUsedBalance(string user_account)
        {
            List<string> keylist = new List<string>() { "pas_id", "market_no" };
            // currentMarketId holds the market id given to SetAccount and is sent as market_no.
            List<object> valuelist = new List<object>() { user_account, currentMarketId };
            SendT2Msg.AsyncSendT2(305637, keylist, valuelist, OnUsedBalanceReceived, PrivirioConfig.T2Server, true, null);
        }


        /// <summary>
        /// 查询交易账户余额 305637
        /// </summary>
        private void OnUsedBalanceReceived(IT2ESBMessage message, DataTable dt)
        {
            // With no row, the used balance and slot 0 fall back to zero, which gives a usable
            // count of zero whenever slot 1 is non-zero.
            if (dt == null || dt.Rows.Count < 1)
            {
                UsedBalance = decimal.Zero;
                balanceFactors[0] = default(decimal);
            }
            else
            {
                DataRow dr = dt.Rows[0];
                UsedBalance = decimal.Parse(dr["hold_amount"].ToString());
                balanceFactors[0] = decimal.Parse(dr["column0007"].ToString());
            }
            TotalBalance = CalculateTotalBalance();
        }
        /// <summary>
        /// 客户
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadAccount(UserModel user)
        {
            // A null account sends nothing; otherwise both queries go out one after the other, and
            // their replies may arrive in either order.
            if (user == null)
            {
                return;
            }
            LoadUsedBalance(user.Account);
            LoadCanUseBalance(user.UserID);
        }
        /// <summary>
        /// 会员账户
        /// </summary>
        internal void LoadTradeAccount(TradeAccountModel account)
        {
            if (account == null)
            {
                return;
            }
            LoadUsedBalance(account.Account);
            LoadCanUseBalance(account.UserID);
        }
        /// <summary>
        /// 查询指定市场的账户可委托数量
        /// </summary>
        internal void LoadCanUseBalance(string user_id)
        {
            // Without a market id no query is sent, and the usable figure keeps its last value.
            if (string.IsNullOrEmpty(currentMarketId))
            {
                return;
            }
            List<string> keylist = new List<string>() { "user_id", "pas_id", "market_no" };
            // The logged-in user's id goes out as user_id and the given id as pas_id.
            List<object> valuelist = new List<object>() { GlobalData.CurrentUser.UserID, user_id, currentMarketId };

            SendT2Msg.AsyncSendT2(301464, keylist, valuelist, OnCanUseBalanceReceived, PrivirioConfig.T2Server, true, null);
        }



        private void OnCanUseBalanceReceived(IT2ESBMessage message, DataTable dt)
        {
            if (dt == null || dt.Rows.Count < 1)
            {
                balanceFactors[1] = default(decimal);
            }
            else
            {
                balanceFactors[1] = decimal.Parse(dt.Rows[0]["max_amount"].ToString());
            }
            TotalBalance = CalculateTotalBalance();
        }
        private decimal CalculateTotalBalance()
        {
            // A zero divisor gives a usable balance of zero and a total of zero, with the used
            // balance left out.
            if (balanceFactors[1] == decimal.Zero)
            {
                CanUseBalance = decimal.Zero;
                return canUseBalance;
            }
            int count;
            try
            {
                // The quotient is cast to int, which drops the fraction: 1050 / 100 gives 10, and
                // with a used balance of 5 the total is 15.
                count = (int)(balanceFactors[0] / balanceFactors[1]);
            }
            catch
            {
                // Any failure, such as a quotient beyond the int range, gives zero.
                count = 0;
            }
            CanUseBalance = count;
            return count + usedBalance;

        }
        //构造
        public BalanceUsageViewModel()
        {
            balanceFactors = new decimal[2] { 1, 1 };
        }
    }
}
