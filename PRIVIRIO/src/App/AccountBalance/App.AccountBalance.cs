/*
 * Loads the current user's holdings for every market in one asynchronous query and turns each
 * returned row into a BalanceItem for the list view. The refresh command and the balance transfer
 * both rerun the same load.
 */
using HSUCF.WPF.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using COM.Model;
using System.Windows;
using System.Windows.Controls;
using EControl.Util;
using HSUCF.Communication;
using System.Data;
using COM.T2;
using H5SDK.Connection;

namespace App.AccountBalance
{
    internal class AccountBalanceViewModel : ViewModelBase
    {
        private List<App.Models.BalanceItem> accountBalances;
        private RelayCommand refreshCommand;
        public List<App.Models.BalanceItem> LstAccountBalance
        {
            get
            {
                return accountBalances;
            }
            set
            {
                if (accountBalances != value)
                {
                    accountBalances = value;
                    this.OnPropertyChanged("LstAccountBalance");
                }
            }
        }
        public RelayCommand CmdRefresh
        {
            get
            {
                if (refreshCommand == null)
                {
                    // Created once on first read, so the view always binds to the same command.
                    refreshCommand = new RelayCommand(LoadAccountBalances);
                }
                return refreshCommand;
            }
        }
        internal void LoadAccountBalances()
        {
            List<object> values = new List<object> { GlobalData.CurrentUser.Account };
            List<string> keys = new List<string> { "pas_id" };
            // Returns at once; the rows arrive later through OnAccountBalancesReceived.
            SendT2Msg.AsyncSendT2(305645, keys, values, OnAccountBalancesReceived, PrivirioConfig.T2Server, true, null);
        }
        private void OnAccountBalancesReceived(IT2ESBMessage message, DataTable table)
        {
            // A null or empty reply leaves the previous list on screen instead of clearing it.
            if (table != null && table.Rows.Count > 0)
            {
                List<App.Models.BalanceItem> items = new List<App.Models.BalanceItem>(table.Rows.Count);
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    App.Models.BalanceItem item = new App.Models.BalanceItem();
                    item.HoldAmount = Convert.ToInt32(row["hold_amount"]);
                    item.TradeAccount = row["user_account"].ToString();
                    item.MarketID = row["market_no"].ToString();
                    string MaxAmount = row["max_amount"].ToString();
                    // A limit of "0" is shown as fixed text instead of a number, which is why
                    // MaxAmount is a string; "500" stays "500".
                    item.MaxAmount = MaxAmount == "0" ? "无限制" : MaxAmount;
                    item.UnbusiAmount = Convert.ToInt32(row["unbusi_amount"].ToString());
                    items.Add(item);
                }
                // A new list instance is always assigned, so the setter's reference check passes
                // and the view is notified even when the rows are unchanged.
                LstAccountBalance = items;
            }
        }
    }
}
