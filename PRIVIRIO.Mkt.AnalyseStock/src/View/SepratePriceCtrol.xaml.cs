/*
 * The price table (分价表) of a stock: today's volume at each price, highest price first.
 */
using System.Windows.Controls;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;

namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    public partial class SepratePriceCtrol : UserControl
    {
        public SepratePriceCtrol()
        {
            InitializeComponent();
            DataContext = ViewModel;
        }

        public SepratePriceViewModel ViewModel { get; } = new SepratePriceViewModel();
    }
}
