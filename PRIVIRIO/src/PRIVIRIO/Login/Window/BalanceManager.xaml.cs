/*
 * Shows the current user's account balance in a window driven by one BalanceViewModel. The
 * constructor fills the market list, seeds the view model with the current user and, when
 * possible, the first market, binds each panel to its part of the view model, then computes the
 * balance. Closing brings the owner window back to the front.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using COM.Model;
using H5SDK.Connection;
using App.Balance;

namespace PRIVIRIO.Login.Window
{
    /// <summary>
    /// BalanceManager.xaml 的交互逻辑
    /// </summary>
    public partial class BalanceManager : HSUCF.WPF.Controls.HsWindow
    {
        #region【构造函数】

        public BalanceManager()
        {
            InitializeComponent();
            cmbMarket.ItemsSource = SnapShotCaches.Instance.T2MarketIdList;
            balanceViewModel = new BalanceViewModel(this);
            balanceViewModel.BalanceUsage.LoadAccount(GlobalData.CurrentUser);
            // Needs trade accounts and at least one market; otherwise UserSelection is never given
            // a market.
            if (GlobalData.LstTradeAccouts != null && SnapShotCaches.Instance.T2MarketIdList != null && SnapShotCaches.Instance.T2MarketIdList.Count > 0)
            {
                balanceViewModel.UserSelection.LoadUsers(SnapShotCaches.Instance.T2MarketIdList[0]);
            }
            spuser.DataContext = balanceViewModel.BalanceUsage;
            spSubuser.DataContext = balanceViewModel.UserSelection;
            balanceViewModel.AccountBalance.LoadAccountBalances();
            gbData.DataContext = balanceViewModel.AccountBalance;
            this.DataContext = balanceViewModel;
        }
        #endregion

        #region【全局变量】

        private BalanceViewModel balanceViewModel;
        #endregion
        #region【全局事件】

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            LoadingHelper.BringOwnerFront(this.Owner);
        }
        #endregion
    }
}
