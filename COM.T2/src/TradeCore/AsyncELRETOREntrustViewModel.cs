/*
 * Base view model for order entry that adds a trading account to the code, price and amount
 * checks. Submitting hands the view model itself to SingleTradeCore as checker, focus setter and
 * sender, so the account is tested after the other fields, and focus moves to the account selector
 * when that test fails. Selecting an account runs OnSelectAccountChange before the view is
 * notified. StepPrice and StepAmount both start at 1.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using COM.Interface;
using COM.Model;

namespace COM.T2.TradeCore
{
    public abstract class AsyncELRETOREntrustViewModel : AsyncExEntrustViewModel, IXHTYCheckInput, ICheckInput, IXHTYSetFocus, ISetTradeFocus
    {
        #region Bool成员

        private bool _focusAccount;

        #endregion

        #region 引用成员

        private TradeAccountModel _selectAccount;

        #endregion

        #region 封装类属性

        /// <summary>
        /// Each order screen implements this. CheckInputCore calls it only after code, price and
        /// amount have passed, and on a false return the text left in result is what the user is
        /// shown.
        /// </summary>
        public abstract bool CheckTradeAccount(ref string result);

        #endregion

        #region 辅助函数

        protected override void SubmitTrade(object obj)
        {
            // Here this has the static type of this class, so the call binds to the overload that
            // takes this view model, not the plain ISendEntrust overload the base class uses.
            SingleTradeCore.SendSingleEntrust(this);
        }

        protected virtual void OnSelectAccountChange(TradeAccountModel model)
        {
        }

        #endregion

        #region IXHTYSetFocus成员

        public void SetTradeAccountFocus()
        {
            // Setting true and then false raises two change notifications and leaves the flag
            // false, so the next request changes the value again. Without the reset, the equality
            // guard would swallow a second focus request.
            FocusAccount = true;
            FocusAccount = false;
        }

        #endregion

        #region 属性成员

        public bool FocusAccount
        {
            get { return _focusAccount; }
            set
            {
                if (_focusAccount != value) {
                    _focusAccount = value;
                    OnPropertyChanged("FocusAccount");
                }
            }
        }

        public List<TradeAccountModel> LstAccount
        {
            get { return GetValue(() => this.LstAccount); }
            set { SetValue(() => this.LstAccount, value); }
        }

        public TradeAccountModel SelectAccount
        {
            get { return _selectAccount; }
            set
            {
                if (_selectAccount != value) {
                    _selectAccount = value;
                    OnSelectAccountChange(value);
                    OnPropertyChanged("SelectAccount");
                }
            }
        }

        private decimal _stepPrice;

        public decimal StepPrice
        {
            get { return _stepPrice; }
            set
            {
                if (_stepPrice != value) {
                    _stepPrice = value;
                    OnPropertyChanged("StepPrice");
                }
            }
        }

        private int _stepAmount;

        public int StepAmount
        {
            get { return _stepAmount; }
            set
            {
                if (_stepAmount != value) {
                    _stepAmount = value;
                    OnPropertyChanged("StepAmount");
                }
            }
        }

        #endregion

        protected AsyncELRETOREntrustViewModel()
            : base()
        {
            this._stepPrice = 1;
            this._stepAmount = 1;
        }
    }
}
