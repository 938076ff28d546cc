/*
 * The lite quote panel: a stock's name, code, last price, change and volume, and its five-level
 * book, from the snapshot requested on each update.
 */
using System.Windows.Controls;
using COM.Model;

namespace PRIVIRIO.Controls
{
    public partial class UCLiteQuotaPanel : UserControl
    {
        public UCLiteQuotaPanel()
        {
            InitializeComponent();
            DataContext = ViewModel;
        }

        public LiteQuotaViewModel ViewModel { get; } = new LiteQuotaViewModel();

        public void UpdateLiteQuotaData(Stock stock)
        {
            ViewModel.Update(stock);
        }
    }
}
