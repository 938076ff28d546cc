/*
 * An abstract view model for an order-entry screen; a derived class supplies the stock lookup,
 * price reaction, input checks and sending. Setters store the value and raise PropertyChanged only
 * when it differs, except StockCode, which always notifies. Two setters also call abstract hooks,
 * so changes reach the derived class without it overriding properties. Both commands are created
 * lazily and end in this class's own members. The attribute at the end attaches an ID to an MEF
 * export.
 */
using System;
using System.ComponentModel;
using HSUCF.WPF.Core;
using System.ComponentModel.Composition;
using Privirio.MeldaLia.Common;
using HSUCF.WPF.Controls;

namespace COM.T2.TradeCore
{
    /// <summary>
    /// 交易窗口对应的ViewModelBase
    /// </summary>
    public abstract class TradeViewModelBase : INotifyPropertyChanged, ICheckInput, IEntrust
    {
        #region 命令

        /// <summary>
        /// Built on first read and kept, so every binding shares one command instance that runs
        /// SubmitTrade.
        /// </summary>
        private RelayCommand submitTradeCmd;
        public RelayCommand SubmitTradeCmd
        {
            get
            {
                return submitTradeCmd ?? (
                    submitTradeCmd = new RelayCommand(SubmitTrade));
            }
        }

        private RelayCommand<int> quickAmountCmd;
        public RelayCommand<int> QuickAmountCmd
        {
            get
            {
                // The int parameter is a divisor of MaxAmount. Zero is ignored so the command
                // cannot throw DivideByZeroException. Integer division truncates: MaxAmount 1050
                // with parameter 4 gives EntrustAmount 262.
                return quickAmountCmd ?? (
                    quickAmountCmd = new RelayCommand<int>((a =>
                    {
                        if (a == 0)
                            return;
                        EntrustAmount = MaxAmount / a;
                    })));
            }
        }
        #endregion

        #region 值属性

        private decimal fund;
        public decimal Fund
        {
            get { return fund; }
            set
            {
                if (fund != value)
                {
                    fund = value;
                    RaiseChange("Fund");
                }
            }
        }

        private int maxAmount;
        public int MaxAmount
        {
            get { return maxAmount; }
            set
            {
                if (maxAmount != value)
                {
                    maxAmount = value;
                    RaiseChange("MaxAmount");
                }
            }
        }

        private string stockCode;
        public string StockCode
        {
            get { return stockCode; }
            set
            {
                // OnStockCodeChange runs only when the code really changes. The notification below
                // runs on every set, even with the same value, so bound views refresh anyway.
                if (stockCode != value)
                {
                    stockCode = value;
                    OnStockCodeChange(stockCode);
                }
                RaiseChange("StockCode");
            }
        }
        protected abstract void OnStockCodeChange(string stockCode);



        private string stockName;
        public string StockName
        {
            get { return stockName; }
            set
            {
                if (stockName != value)
                {
                    stockName = value;
                    RaiseChange("StockName");
                }
            }
        }

        private int entrustAmount;
        public int EntrustAmount
        {
            get { return entrustAmount; }
            set
            {
                if (entrustAmount != value)
                {
                    entrustAmount = value;
                    RaiseChange("EntrustAmount");
                }
            }
        }

        private decimal entrustPrice;
        public decimal EntrustPrice
        {
            get { return entrustPrice; }
            set
            {
                if (entrustPrice != value)
                {
                    // The notification is raised before OnEntrustPriceChange. Listeners have
                    // already seen the new price when the derived class reacts to it.
                    entrustPrice = value;
                    RaiseChange("EntrustPrice");
                    OnEntrustPriceChange(entrustPrice);
                }
            }
        }
        protected abstract void OnEntrustPriceChange(decimal entrustPrice);
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the delegate to a local keeps a handler removed between the null check and the
        /// call from causing a NullReferenceException.
        /// </summary>
        protected void RaiseChange(string propName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propName));
        }

        #endregion


        #region ICheckInput 成员
        public abstract bool CheckCode(ref string result);

        public abstract bool CheckPrice(ref string result);

        public abstract bool CheckAmount(ref string result);

        #endregion
        /// <summary>
        /// SubmitTradeCmd runs this on every execution with no can-execute check. Any validation or
        /// busy handling is the derived class's job.
        /// </summary>
        protected abstract void SubmitTrade();

        #region IEntrust 成员

        public abstract bool CanSend();
        public abstract void SetBusy(bool isBusy);
        public abstract bool SendEntrust();
        public abstract void AfterSend(bool isSuccess);

        #endregion
    }

    /// <summary>
    /// 交易Tab元数据
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class TradePartExportInfoAttribute : ExportAttribute
    {
        /// <summary>
        /// The contract type goes straight to ExportAttribute. MetadataAttribute makes the public
        /// ID property part of that export's metadata.
        /// </summary>
        public TradePartExportInfoAttribute(Type contractType)
            : base(contractType)
        {
        }

        /// <summary>
        /// Left unset, ID is 0 in the metadata.
        /// </summary>
        public int ID { get; set; }
    }
}
