/*
 * Lists the current user's sub-accounts for a market, reloads balance figures when one is picked,
 * and moves the usable balance from the root account to the picked sub-account. It inherits
 * balance loading and calculation, so its own CanUseBalance and market id belong to the picked
 * sub-account. The transfer runs as a blocking request on a worker task. It then shows the outcome
 * on the UI thread and, on success, runs the refresh action given at construction.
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
using System.Runtime.CompilerServices;
namespace App.UserSelection
{
    internal class UserSelectionViewModel : App.BalanceUsage.BalanceUsageViewModel
    {
        private int selectUser;
        private List<UserModel> accounts;
        private Action refreshAction;
        private Window owner;
        private RelayCommand setBalanceCommand;
        public int SelectUser
        {
            get
            {
                return selectUser;
            }
            set
            {
                if (selectUser != value)
                {
                    selectUser = value;
                    // The reload only sends queries, so bound balance values change later, when
                    // the replies arrive.
                    ApplyUserSelection(value);
                    this.OnPropertyChanged("SelectUser");
                }
            }
        }
        public List<UserModel> Accounts
        {
            get
            {
                return accounts;
            }
            set
            {
                if (accounts != value)
                {
                    accounts = value;
                    this.OnPropertyChanged("Accounts");
                }
            }
        }
        internal UserSelectionViewModel(Action refreshAction, Window owner)
        {
            // Set through the field so the setter's reload does not run while no accounts are
            // loaded; -1 means nothing is picked.
            selectUser = -1;
            this.refreshAction = refreshAction;
            this.owner = owner;
        }
        internal void ApplyUserSelection(int index)
        {
            // An index of -1, or one past the end of the list, is ignored and sends nothing.
            if (index > -1 && accounts != null && accounts.Count > index)
            {
                LoadAccount(accounts[index]);
            }
        }
        internal void LoadUsers(string marketId)
        {
            List<object> values = new List<object> { GlobalData.CurrentUser.Account, marketId };
            List<string> keys = new List<string> { "pas_id", "market_no" };
            SendT2Msg.AsyncSendT2(305645, keys, values, OnUsersReceived, PrivirioConfig.T2Server, true, null);
        }



        private void OnUsersReceived(IT2ESBMessage message, DataTable table)
        {
            List<UserModel> users;
            // A null reply still replaces Accounts with an empty list, so the picker clears.
            if (table == null)
            {
                users = new List<UserModel>();
            }
            else
            {
                users = new List<UserModel>(table.Rows.Count);
                foreach (DataRow row in table.Rows)
                {
                    UserModel umodel = new UserModel();
                    umodel.Account = row["user_account"].ToString();
                    umodel.UserID = row["user_id"].ToString();
                    users.Add(umodel);
                }
            }
            Accounts = users;
            if (users.Count > 0)
            {
                // Picking the first row goes through the setter, which loads that sub-account's
                // balances.
                SelectUser = 0;
            }
        }
        public RelayCommand CmdSetBalance
        {
            get
            {
                if (setBalanceCommand == null)
                {
                    setBalanceCommand = new RelayCommand(SetBalance);
                }
                return setBalanceCommand;
            }
        }
        private void SetBalance()
        {
            List<string> keys;
            List<object> values;
            if (accounts == null || accounts.Count < 1 || selectUser < 0)
            {
                UIElementHelper.ShowWarning("请选择转移账户", owner);
                return;
            }
            keys = new List<string>
            {
                "user_id","pas_id","UserBalance","user_id","market_no"
            };

            // The amount sent is CanUseBalance as it stands when the command runs, worked out for
            // the picked sub-account and the stored market id.
            values = new List<object> { GlobalData.CurrentUser.RootUserAccount, accounts[selectUser].Account, CanUseBalance, GlobalData.CurrentUser.RootUserId, GetAccount() };

            // The request waits for its reply, so it runs on a worker task to keep the window
            // responsive.
            System.Threading.Tasks.Task.Factory.StartNew(delegate
            {
                T2Exception error = null;
                DataTable table = SendT2Msg.SyncSendT2(305623, keys, values, "zrtccljy", ref error, true, null, 10000);
                string message;
                if (error == null)
                {
                    if (table == null || (table != null && table.Rows.Count == 0))
                    {
                        message = PrivirioConfig.T2ReturnNull;
                    }
                    else
                    {
                        DataRow dr = table.Rows[0];
                        // A first row with no error_no column, or with an empty one, counts as
                        // success; any other error_no value becomes the message.
                        if (!dr.Table.Columns.Contains("error_no") || dr["error_no"].ToString() == string.Empty)
                        {
                            message = "划账成功";
                            // Reloads the holding list through the action passed in from
                            // BalanceViewModel; this call runs on the worker task.
                            refreshAction();
                        }
                        else
                        {
                            message = dr["error_no"].ToString();
                        }
                    }
                }
                else
                {
                    message = error.ErrorInfo;
                }
                // The warning needs the owner window, which is a UI object, so it is shown through
                // the application dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    UIElementHelper.ShowWarning(message, owner);
                }));
            });
        }
    }
}
