/*
 * The quick order window opened from the quote screens: side and price come from the caller, and
 * the form submits through the quick-trade EntrustViewModel.
 */
using System.Windows;
using Privirio.MeldaLia.EntrustTrade.QuickTrade;

namespace Privirio.MeldaLia.EntrustTrade.Trade
{
    public partial class QuickBuy : Window
    {
        public QuickBuy(EntrustType type, decimal price)
        {
            InitializeComponent();
            DataContext = new EntrustViewModel(this, type, price);
        }
    }
}
