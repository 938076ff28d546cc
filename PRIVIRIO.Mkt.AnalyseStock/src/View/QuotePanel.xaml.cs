/*
 * The analysis area's quote panel: the stock's five-level book and snapshot figures. A double click
 * on an offer level asks for a quick buy at that price, on a bid level for a quick sell.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using COM.Model;
using PRIVIRIO.Controls;

namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    public partial class QuotePanel : UserControl
    {
        private bool itemEventsHooked;

        public QuotePanel()
        {
            InitializeComponent();
            DataContext = ViewModel;
        }

        public LiteQuotaViewModel ViewModel { get; } = new LiteQuotaViewModel();

        /// <summary>
        /// 快速买入，参数为价格
        /// </summary>
        public event Action<decimal> EveQuickEntrust;

        /// <summary>
        /// 快速卖出，参数为价格
        /// </summary>
        public event Action<decimal> EveQuickSellEntrust;

        /// <summary>
        /// 挂接档位的双击事件
        /// </summary>
        public void InitQuoteItemEve()
        {
            if (itemEventsHooked)
            {
                return;
            }
            itemEventsHooked = true;
            lstOffers.MouseDoubleClick += OnOfferDoubleClick;
            lstBids.MouseDoubleClick += OnBidDoubleClick;
        }

        public void UpdateQuote(Stock stock)
        {
            ViewModel.Update(stock);
        }

        private void OnOfferDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EntrustInfo level = lstOffers.SelectedItem as EntrustInfo;
            if (level != null && EveQuickEntrust != null)
            {
                EveQuickEntrust(level.EntrustPx);
            }
        }

        private void OnBidDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EntrustInfo level = lstBids.SelectedItem as EntrustInfo;
            if (level != null && EveQuickSellEntrust != null)
            {
                EveQuickSellEntrust(level.EntrustPx);
            }
        }
    }
}
