/*
 * Abstract base view model for a single order ticket. It holds code, name, price, formatted price
 * and amount, runs a change hook when code, price or amount changes, and exposes a lazily created
 * submit command that hands the view model to SingleTradeCore. The Is switches together with
 * ClearData and RefreshCurrent are what SingleTradeCore queries after the send. Focus is requested
 * by pulsing boolean properties that the view binds to.
 */
using System.Windows;
using COM.Interface;
using COM.Model;
using HSUCF.WPF.Core;

namespace COM.T2.TradeCore
{
    public abstract class EntrustViewModel : ViewModelBase, ICheckInput, ISendEntrust, ISetTradeFocus
    {


        #region 逻辑处理函数

        /// <summary>
        /// SingleTradeCore queries this before sending. When it returns true, the user is asked for
        /// Yes/No confirmation with the text from GetMsg.
        /// </summary>
        public abstract bool IsShowMsg();

        /// <summary>
        /// This is checked after the send returns, on the task's worker thread. When true, the text
        /// from GetResultStr is shown together with the send's reply.
        /// </summary>
        public abstract bool IsShowResult();

        public abstract bool IsClearData();

        /// <summary>
        /// These run from the background send task, in the order clear then refresh, and only when
        /// IsClearData and IsRefresh return true.
        /// </summary>
        public abstract void ClearData();

        public abstract bool IsRefresh();

        public abstract void RefreshCurrent();

        #endregion

        #region 辅助函数

        protected virtual void OnStockCodeChange(string code)
        {
        }

        protected virtual void OnPriceChange(decimal value)
        {
        }

        protected virtual void OnAmountChange(decimal value)
        {
        }

        protected virtual void SubmitTrade(object obj)
        {
            // Here this has the static type EntrustViewModel, so the call binds to the
            // ISendEntrust overload. That overload confirms and sends without running CheckCode,
            // CheckPrice or CheckAmount.
            SingleTradeCore.SendSingleEntrust(this);
        }

        #endregion

        #region ISendEntrust成员

        public virtual string GetMsg()
        {
            return string.Empty;
        }

        public virtual bool SendEntrust(out string result)
        {
            // Until a subclass overrides this, every send fails with this message, which the
            // result box then shows as the reply.
            result = "发送指令异常，请联系相关技术人员";
            return false;
        }

        #endregion

        #region ICheckInput 成员

        public virtual bool CheckCode(ref string result)
        {
            // The default checks return false, so a subclass that doesn't override them always
            // fails at the code check.
            return false;
        }

        public virtual bool CheckPrice(ref string result)
        {
            return false;
        }

        public virtual bool CheckAmount(ref string result)
        {
            return false;
        }

        #endregion

        #region ISetTraderFocus成员

        public void SetCodeFocus()
        {
            // This uses the same true-then-false pulse as the account focus, so repeated requests
            // for one field still notify the view.
            FocusCode = true;
            FocusCode = false;
        }

        public void SetAmountFocus()
        {
            FocusAmount = true;
            FocusAmount = false;
        }

        public void SetPriceFocus()
        {
            FocusPrice = true;
            FocusPrice = false;
        }

        #endregion

        #region ISetBusyInvoker 成员

        public virtual void SetBusy(bool isBusy)
        {
            // SingleTradeCore calls this with false at the end of the background send task, so
            // there it runs on a worker thread.
            LoadingHelper.IsBusy = isBusy;
        }

        #endregion

        #region 虚方法扩展

        public virtual string GetResultStr()
        {
            return string.Empty;
        }

        #endregion

        #region 封装属性

        public string StrCodeError { get; set; }

        private bool _focuscode;

        public bool FocusCode
        {
            get { return _focuscode; }
            set
            {
                if (_focuscode != value) {
                    _focuscode = value;
                    OnPropertyChanged("FocusCode");
                }
            }
        }

        private bool _focusAmount;

        public bool FocusAmount
        {
            get { return _focusAmount; }
            set
            {
                if (_focusAmount != value) {
                    _focusAmount = value;
                    OnPropertyChanged("FocusAmount");
                }
            }
        }

        private bool _focusPrice;

        public bool FocusPrice
        {
            get { return _focusPrice; }
            set
            {
                if (_focusPrice != value) {
                    _focusPrice = value;
                    OnPropertyChanged("FocusPrice");
                }
            }
        }

        private string _stockCode;

        public string StockCode
        {
            get { return _stockCode; }
            set
            {
                if (_stockCode != value) {
                    _stockCode = value;
                    OnStockCodeChange(value);
                }
                // Unlike the other properties, the notification is raised on every assignment,
                // even when the code is unchanged. The hook runs only on a real change.
                OnPropertyChanged("StockCode");
            }

        }

        private string _stockName;

        public string StockName
        {
            get { return _stockName; }
            set
            {
                if (_stockName != value) {
                    _stockName = value;
                    OnPropertyChanged("StockName");
                }
            }
        }

        private decimal _price;

        public decimal Price
        {
            get { return _price; }
            set
            {
                if (_price != value) {
                    _price = value;
                    // The hook runs after the field is stored and before the view is notified, so
                    // it sees the new price.
                    OnPriceChange(value);
                    OnPropertyChanged("Price");
                }
            }
        }


        private string _formatPrice;

        public string FormatPrice
        {
            get { return _formatPrice; }
            set
            {
                if (_formatPrice == value) return;
                _formatPrice = value;
                OnPropertyChanged("FormatPrice");
            }
        }

        private int _amount;

        public int Amount
        {
            get { return _amount; }
            set
            {
                if (_amount != value) {
                    _amount = value;
                    OnAmountChange(value);
                    OnPropertyChanged("Amount");
                }
            }
        }

        #endregion

        #region 命令定义

        private UserCommand _submitTradeCmd;

        public UserCommand SubmitTradeCmd
        {
            get
            {
                // The command is created on first access and then reused, so the view always binds
                // to the same instance.
                if (_submitTradeCmd == null) {
                    _submitTradeCmd = new UserCommand(SubmitTrade);
                }
                return _submitTradeCmd;
            }
        }

        #endregion
    }
}
