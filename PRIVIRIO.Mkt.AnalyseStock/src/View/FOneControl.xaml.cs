/*
 * The quote board (F1) of a stock: name and code, the five-level book, the snapshot figures and
 * today's minute deals, newest first, in one scrolling column.
 */
using System.Windows.Controls;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;

namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    public partial class FOneControl : UserControl
    {
        public FOneControl()
        {
            InitializeComponent();
            DataContext = ViewModel;
        }

        public FOneViewModel ViewModel { get; } = new FOneViewModel();

        /// <summary>
        /// 滚动回顶部
        /// </summary>
        public void OffSetScrollView()
        {
            sv_fone.ScrollToTop();
        }
    }
}
