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
            _T2CA = new BalanceViewModel(this);
            _T2CA.BalanceUsage.LoadAccount(GlobalData.CurrentUser);
            // Needs trade accounts and at least one market; otherwise UserSelection is never given
            // a market.
            if (GlobalData.LstTradeAccouts != null && SnapShotCaches.Instance.T2MarketIdList != null && SnapShotCaches.Instance.T2MarketIdList.Count > 0)
            {
                _T2CA.UserSelection.LoadUsers(SnapShotCaches.Instance.T2MarketIdList[0]);
            }
            spuser.DataContext = _T2CA.BalanceUsage;
            spSubuser.DataContext = _T2CA.UserSelection;
            _T2CA.AccountBalance.LoadAccountBalances();
            gbData.DataContext = _T2CA.AccountBalance;
            this.DataContext = _T2CA;
        }
        #endregion

        #region【全局变量】

        private BalanceViewModel _T2CA;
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
