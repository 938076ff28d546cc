/*
 * Builds the balance screen from three view models: one for the holding list across markets, one
 * for the logged-in user's own balance, and one for the sub-account picker, which can also move
 * balance. Picking a market row pushes that market id into the user's balance model and the
 * picker. It then reloads balances for the picked sub-account and for the current user.
 */
using H5SDK.Connection;
using HSUCF.WPF.Core;
using System;
using System.Linq;
using COM.Model;
using System.Windows;
using System.Windows.Controls;

namespace App.Balance
{
    internal class BalanceViewModel : HSUCF.WPF.Core.ViewModelBase
    {

        internal App.UserSelection.UserSelectionViewModel UserSelection;
        internal App.BalanceUsage.BalanceUsageViewModel BalanceUsage;
        internal App.AccountBalance.AccountBalanceViewModel AccountBalance;

        private int selectIndex;
        //选中行
        public int SelectIndex
        {
            get
            {
                return selectIndex;
            }
            set
            {
                if (selectIndex != value)
                {
                    selectIndex = value;
                    OnPropertyChanged("SelectIndex");
                    SelectMarket(value);
                }
            }
        }
        public BalanceViewModel(Window owner)
        {
            BalanceUsage = new App.BalanceUsage.BalanceUsageViewModel();
            AccountBalance = new App.AccountBalance.AccountBalanceViewModel();
            // The holding list's reload is handed to the picker, so a successful balance transfer
            // refreshes the list.
            UserSelection = new App.UserSelection.UserSelectionViewModel(AccountBalance.LoadAccountBalances, owner);
            InitFirstAccount();
        }
        /// <summary>
        ///  初始化第一个账户
        /// </summary>
        private void InitFirstAccount()
        {
            // This only stores the market id on both models; no query is sent until a market row
            // is picked.
            if (SnapShotCaches.Instance.T2MarketIdList != null && SnapShotCaches.Instance.T2MarketIdList.Count > 0)
            {
                UserSelection.SetAccount(SnapShotCaches.Instance.T2MarketIdList[0]);
                BalanceUsage.SetAccount(SnapShotCaches.Instance.T2MarketIdList[0]);
            }
        }
        private void SelectMarket(int marketIndex)
        {
            if (marketIndex > -1 && marketIndex < SnapShotCaches.Instance.T2MarketIdList.Count)
            {
                string marketId = SnapShotCaches.Instance.T2MarketIdList[marketIndex];
                UserSelection.SetAccount(marketId);
                BalanceUsage.SetAccount(marketId);
                // The market id must be stored first, because both loads send it with their
                // queries.
                UserSelection.ApplyUserSelection(UserSelection.SelectUser);
                BalanceUsage.LoadAccount(GlobalData.CurrentUser);
            }
        }
    }
}
