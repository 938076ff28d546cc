/*
 * Backs a quick order form: the constructor seeds quantity, order way and account from shared user
 * defaults and takes the side and price from the caller, and the Submit command then validates,
 * maps and sends the order. _Submit calls checkValue, then getWay, then Excute, in that order,
 * because getWay fills the change and closeStyle fields that Excute copies into the reused
 * entrustModel. Validation compares the account with GlobalData.LstTradeAccout and the price with
 * the limits of Database.QuoteStock. On success, control moves to the contract entrust module with
 * the returned contract number; on failure, a warning is shown.
 */
using Privirio.MeldaLia.Common;
using EControl.Util;
using System.Windows;
using System.Text.RegularExpressions;
using COM.Model;
using System;
using DB.Database;
using Privirio.MeldaLia.T2;
using HSUCF.WPF.Core;
using COM.XmlOperate;
namespace Privirio.MeldaLia.EntrustTrade.QuickTrade
{
    class EntrustViewModel : ViewModelBase
    {
        /// <summary>
        /// Reused for every submission; Excute reassigns each field it sends on every call.
        /// </summary>
        EntrustModel entrustModel = new EntrustModel();
        Window _view;
        /// <summary>
        /// B for Buy and S for Sell, set in the constructor; stays null for any other entrust type
        /// and is sent as EntrustBS.
        /// </summary>
        string _bs;
        /// <summary>
        /// 当前使用的账户
        /// </summary>
        public static int DefaultUserIndex
        {
            // These static properties read and write Userdata directly, so a change is shared by
            // every form rather than held per instance.
            get { return Userdata.DefaultUserIndex; }
            set { Userdata.DefaultUserIndex = value; }
        }
        /// <summary>
        /// 默认委托数量
        /// </summary>
        public static int DefaultAmount
        {
            get { return Userdata.DefaultAmount; }
            set { Userdata.DefaultAmount = value; }
        }
        /// <summary>
        /// 默认委托方式
        /// </summary>
        public static int DefaultWay
        {
            get { return Userdata.DefaultWay; }
            set { Userdata.DefaultWay = value; }
        }
        /// <summary>
        /// 默认用户
        /// </summary>
        public static string DefaultTextUser
        {
            get { return Userdata.DefaultUser; }
            set { Userdata.DefaultUser = value; }
        }

        public EntrustViewModel(Window view, Trade.EntrustType enumType, decimal price)
        {
            _view = view;
            // Quantity and order way start from the shared defaults; a negative default way is
            // later rejected by checkValue.
            EntrustAmount = DefaultAmount;
            EntrustWay = DefaultWay;
            // checkStr accepts a blank name, a listed account or an all-digit string, so a default
            // such as 123456 is copied even when no such account is loaded, while an unknown
            // non-numeric name leaves Account null.
            if (checkStr(DefaultTextUser))
            {
                Account = DefaultTextUser;
            }
            // Price is taken only for Buy or Sell; for any other type the price stays 0, which
            // checkValue rejects, and _bs stays null.
            if (enumType == Trade.EntrustType.Buy)
            {
                EntrustPrice = price;
                _bs = "B";
            }
            else if (enumType == Trade.EntrustType.Sell)
            {
                EntrustPrice = price;
                _bs = "S";
            }
            // Without a quoted product the code is empty, and checkValue then also skips the
            // price-limit check.
            if (Database.QuoteStock == null)
            {
                StockCode = string.Empty;
            }
            else
            {
                StockCode = Database.QuoteStock.ProdCode;
            }
        }

        Visibility isLoading = Visibility.Collapsed;
        public Visibility IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                // Notifies only on a real change, so setting the same value again raises no event;
                // the other properties follow the same pattern.
                if (isLoading != value)
                {
                    isLoading = value;

                    OnPropertyChanged("IsLoading");
                }
            }
        }
        int user;
        /// <summary>
        /// 默认交易账户用户
        /// </summary>
        public int EntrustUser
        {
            get
            {
                return user;
            }
            set
            {
                if (user != value)
                {
                    user = value;

                    OnPropertyChanged("EntrustUser");
                }
            }
        }

        decimal amount;
        /// <summary>
        /// 委托数量
        /// </summary>
        public decimal EntrustAmount
        {
            get
            {
                return amount;
            }
            set
            {
                if (amount != value)
                {
                    amount = value;

                    OnPropertyChanged("EntrustAmount");
                }
            }
        }

        int way;
        /// <summary>
        /// 委托方式
        /// </summary>
        public int EntrustWay
        {
            get
            {
                return way;
            }
            set
            {
                if (way != value)
                {
                    way = value;

                    OnPropertyChanged("EntrustWay");
                }
            }
        }

        string account;
        /// <summary>
        /// 交易账户
        /// </summary>
        public string Account
        {
            get
            {
                return account;
            }
            set
            {
                if (account != value)
                {
                    account = value;

                    OnPropertyChanged("Account");
                }
            }
        }

        string stockCode;
        /// <summary>
        /// 合约代码
        /// </summary>
        public string StockCode
        {
            get
            {
                return stockCode;
            }
            set
            {
                if (stockCode != value)
                {
                    stockCode = value;

                    OnPropertyChanged("StockCode");
                }
            }
        }

        decimal price;
        /// <summary>
        /// 价格
        /// </summary>
        public decimal EntrustPrice
        {
            get
            {
                return price;
            }
            set
            {
                if (price != value)
                {
                    price = value;

                    OnPropertyChanged("EntrustPrice");
                }
            }
        }

        RelayCommand _cmd;
        public RelayCommand Submit
        {
            get
            {
                if (_cmd == null)
                {
                    // Created once on first read, so every binding gets the same command instance.
                    _cmd = new RelayCommand(_Submit);
                }
                return _cmd;
            }
        }
        public void _Submit()
        {
            // While the global lock is set, the click is dropped without any message.
            if (GlobalData.IsLock)
            {
                return;
            }
            string str = string.Empty;
            // checkValue fills str with the reason on failure; on success str stays empty.
            if (checkValue(ref str))
            {
                IsLoading = Visibility.Visible;
                // getWay must run before Excute, because Excute sends the change and closeStyle
                // values it sets.
                getWay();
                Excute();
            }
            else
            {
                UIElementHelper.ShowWarning(str, _view);
            }
        }

        /// <summary>
        /// 发送委托
        /// </summary>
        void Excute()
        {
            string errorInfo = default(string);
            string contractID = "";

            entrustModel.StockCode = stockCode;
            entrustModel.UserTradeAccount = account;
            entrustModel.EntrustAmount = amount;
            entrustModel.EntrustPrice = price;
            // The order way sent is always B, whatever the user chose; the chosen way travels
            // through EntrustTS and CloseOrder instead.
            entrustModel.EntrustWay = "B";
            entrustModel.EntrustPro = "0";
            entrustModel.EntrustBS = _bs;
            // change and closeStyle come from getWay; for example, way 2 sends EntrustTS B and
            // CloseOrder C.
            entrustModel.EntrustTS = change;
            entrustModel.CloseOrder = closeStyle;
            entrustModel.Brand = "";
            entrustModel.Level = "";
            entrustModel.DliveryPlace = "";
            entrustModel.DeliveryDate = "";
            entrustModel.EntrustStyle = "0";
             
            // The call is synchronous, so IsLoading returns to Collapsed only after it completes;
            // contractID is used only on success, to open the new contract in the contract entrust
            // module.
            bool flag = T2Service.SubmitEntrust(entrustModel, out errorInfo, out contractID);
            string errorMsg = flag ? string.Format("委托成功，合约号为: {0}", errorInfo) : string.Format("委托失败，代码为: {0}", errorInfo);

            if (!flag)
                UIElementHelper.AsyncShowWaring(errorMsg);

            if (flag)
                TradeContext.Current.ToID(Const.MODULE_T2_CONTRACTENTRUST, contractID);
            IsLoading = Visibility.Collapsed;
        }

        /// <summary>
        /// 检查是否有交易账户
        /// </summary>
        public bool checkStr(string str)
        {
            if (string.IsNullOrEmpty(str.Trim()))
            {
                return true;
            }

            // An account passes when it exactly equals a loaded trade account or consists only of
            // digits; with a null account list, only the digit rule remains.
            Regex r = new Regex(@"^\d+$");

            bool flag = false;
            //检查交易账户
            if (GlobalData.LstTradeAccout == null)
            {
                flag = false;
            }
            else
            {
                foreach (TradeAccountModel ta in GlobalData.LstTradeAccout)
                {
                    if (str == ta.Account)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            if (flag || r.IsMatch(str))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 检查下单值
        /// </summary>
        private bool checkValue(ref string s)
        {
            // Same account rule as checkStr, but here an unknown non-numeric account produces an
            // error message instead of being silently ignored; a blank account skips only this
            // format check.
            Regex r = new Regex(@"^\d+$");

            bool flag = false;
            if (GlobalData.LstTradeAccout == null)
            {
                flag = false;
            }
            else
            {
                foreach (TradeAccountModel ta in GlobalData.LstTradeAccout)
                {
                    if (Account == ta.Account)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            if (!flag && !string.IsNullOrWhiteSpace(Account) && !r.IsMatch(Account))
            {
                s = "交易账户格式错误(不是账户值或数字)";
                return false;
            }

            // Quantity is a decimal, so a fraction such as 0.5 is rejected while 1.5 passes.
            if (amount < 1)
            {
                s = "委托数量必须大于0";
                return false;
            }
            // Any negative way counts as not chosen; values above 2 pass here, but getWay then
            // leaves change and closeStyle unchanged.
            if (way < 0)
            {
                s = "委托方式未选择";
                return false;
            }
            if (price <= 0)
            {
                s = "委托价格未输入";
                return false;
            }


            //检查价格是否超过涨跌停
            Stock stock = Database.QuoteStock;
            if (stock != null)
            {
                // Both limits are inclusive: with limits 3000 and 3300, a price of 3300 passes and
                // 3300.5 fails with a message naming the range.
                decimal stockUp = Database.QuoteStock.UpPrice;
                decimal stockDown = Database.QuoteStock.DownPrice;
                if (price > stockUp || price < stockDown)
                {
                    s = string.Format("价格必须在{0}-{1}默认", stockDown, stockUp);
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// 获取委托方式
        /// </summary>
        void getWay()
        {
            // Maps the way index to the sent pair: 0 gives B/N, 1 gives S/N, 2 gives B/C; any
            // other value keeps what the previous submission set, or null on the first.
            switch (way)
            {
                case 0:
                    change = "B";
                    closeStyle = "N";
                    break;
                case 1:
                    change = "S";
                    closeStyle = "N";
                    break;
                case 2:
                    change = "B";
                    closeStyle = "C";
                    break;
            }
        }
        /// <summary>
        /// Filled by getWay and read by Excute; both persist between submissions on this instance.
        /// </summary>
        string change;
        string closeStyle;
    }
}
