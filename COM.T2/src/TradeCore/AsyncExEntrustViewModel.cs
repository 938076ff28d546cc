/*
 * Base state for asynchronous order entry. It holds upper and lower price limits, available funds
 * and the largest lot count that can be traded. A command splits that maximum into equal shares
 * and writes the result to the Amount property from its base. Only Fund and MaxAmount raise change
 * notifications.
 */
using HSUCF.Communication;
using System;
using System.Windows;

using COM.Model;
using HSUCF.WPF.Core;
using HSUCF.WPF.Controls;
using System.Windows.Controls;

namespace COM.T2.TradeCore
{
    /// <summary>
    /// 异步下单操作
    /// </summary>
    public abstract class AsyncExEntrustViewModel : EntrustViewModel
    {
        private RelayCommand<int> m_quickAmountCmd;
        public RelayCommand<int> QuickAmountCmd
        {
            get
            {
                if (m_quickAmountCmd == null)
                {
                    // Created lazily on first read, so every binding shares one command instance.
                    m_quickAmountCmd = new RelayCommand<int>(new Action<int>(HQAmountCmd_Execute));
                }
                return m_quickAmountCmd;
            }
        } 

        #region 字段
        decimal m_price_up;
        decimal m_price_down;
        decimal m_fund; 
        int m_MaxAmount;
         #endregion

        #region 构造函数
        protected AsyncExEntrustViewModel()
            : base()
        {
          

        } 
        #endregion

        #region 

        /// <summary>
        /// 按份数计算下单数量
        /// </summary>
        private void HQAmountCmd_Execute(int itemsCount)
        {
            // Zero shares would divide by zero, so Amount is left unchanged.
            if (itemsCount == 0)
                return;
            // Integer division drops the remainder: MaxAmount 10 split into 3 shares sets Amount
            // to 3.
            Amount = MaxAmount / itemsCount;
        } 
        #endregion

        #region 属性
        /// <summary>
        /// 上边界
        /// </summary>
        public decimal UpPrice
        {
            get { return m_price_up; }
            set
            {
                // No change notification is raised here or for DownPrice, so a binding shows a new
                // value only when it reads the property again.
                if (m_price_up != value)
                {
                    m_price_up = value;
                }
            }
        }

        /// <summary>
        /// 下边界
        /// </summary>
        public decimal DownPrice
        {
            get { return m_price_down; }
            set
            {
                if (m_price_down != value)
                {
                    m_price_down = value;
                }
            }
        }

        /// <summary>
        /// 可用资金
        /// </summary>
        public decimal Fund
        {
            get { return m_fund; }
            set
            {
                if (m_fund != value)
                {
                    m_fund = value;
                    this.OnPropertyChanged("Fund");
                }
            }
        }

        /// <summary>
        /// 最大可开,可以操作的手数
        /// </summary>
        public int MaxAmount
        {
            get { return m_MaxAmount; }
            set
            {
                if (m_MaxAmount != value)
                {
                    m_MaxAmount = value;
                    this.OnPropertyChanged("MaxAmount");
                }
            }
        } 
        #endregion
    }
}
