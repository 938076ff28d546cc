namespace COM.Model.TradeModel
{
    using HSUCF.WPF.Core;

    /// <summary>
    /// A row model for one queued buy order in a checkable list. It holds the stock code and name,
    /// the trading account, the order price and amount, and several further string and flag fields.
    /// Only IsCheck raises a property-changed notification. A bound list therefore reacts when rows
    /// are ticked but not when other fields are edited later. Set those fields before the row is
    /// displayed, or rebind to show the changes.
    /// </summary>
    public class HangPreBuyModel : ViewModelBase
    {
        private bool _IsCheck;
        private string _StockCode;
        private string _StockName;
        private string _TradeAccount;
        /// <summary>
        /// Price is a decimal but amount is an int, so a fractional quantity cannot be stored.
        /// </summary>
        private decimal _OrderPrice;
        private int _OrderAmount;
        private bool _IsNoName;
        private string _JqNoInfo;
        private string _JqNumInfo;
        private string _MarkOrTransfer;

        public bool IsCheck
        {
            get
            {
                return this._IsCheck;
            }
            set
            {
                // The equality guard suppresses the notification when the value is unchanged, so
                // setting the same check state twice raises only one event.
                if (this._IsCheck != value)
                {
                    this._IsCheck = value;
                    base.OnPropertyChanged("IsCheck");
                }
            }
        }

        public string StockCode
        {
            get
            {
                return this._StockCode;
            }
            set
            {
                // This is a plain assignment with no notification or validation, and every setter
                // below works the same way. A null or empty value is stored exactly as given.
                this._StockCode = value;
            }
        }

        public string StockName
        {
            get
            {
                return this._StockName;
            }
            set
            {
                this._StockName = value;
            }
        }

        public string TradeAccount
        {
            get
            {
                return this._TradeAccount;
            }
            set
            {
                this._TradeAccount = value;
            }
        }

        public decimal OrderPrice
        {
            get
            {
                return this._OrderPrice;
            }
            set
            {
                this._OrderPrice = value;
            }
        }

        public int OrderAmount
        {
            get
            {
                return this._OrderAmount;
            }
            set
            {
                // No range check is made here, so zero or negative amounts are accepted unchanged.
                this._OrderAmount = value;
            }
        }

        public bool IsNoName
        {
            get
            {
                return this._IsNoName;
            }
            set
            {
                this._IsNoName = value;
            }
        }

        public string JqNoInfo
        {
            get
            {
                return this._JqNoInfo;
            }
            set
            {
                this._JqNoInfo = value;
            }
        }

        public string JqNumInfo
        {
            get
            {
                return this._JqNumInfo;
            }
            set
            {
                this._JqNumInfo = value;
            }
        }

        public string MarkOrTransfer
        {
            get
            {
                return this._MarkOrTransfer;
            }
            set
            {
                this._MarkOrTransfer = value;
            }
        }
    }
}
