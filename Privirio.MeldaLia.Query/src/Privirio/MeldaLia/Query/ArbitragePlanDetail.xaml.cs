/*
 * Lists arbitrage plan details for the buy and sell sides, each in a grid with its own pager,
 * backed by a view model this control creates. A page change or a refresh click on either pager
 * first reloads the plan summary, then requeries only that pager's side. Loading sets both page
 * sizes to 20 and moves each pager's size selector to its second entry. Requests from the view
 * model to open the summary reach the host as the arbitrage plan summary page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Privirio.MeldaLia.Query.View;
using System.Windows.Threading;
using COM.Model;
using Privirio.MeldaLia.Common;
using COM.XmlOperate;
using COM.T2;
using HSUCF.WPF.Controls;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// ArbitragePlanDetail.xaml 的交互逻辑
    /// </summary>
    public partial class ArbitragePlanDetail : UserControl
    {
        private ArbitragePlanDetailViewModel Vm;
        public ShowSummary showSummary;
        public ArbitragePlanDetail()
        {
            InitializeComponent();
            //展示那些列
            FormatterHelper.DisplayDatagrid(dgBuy.Columns, "DgBuy", T2FunctionID.ArbitragePlanDetailQuery);
            // Uses the buy grid's layout key, so the sell grid gets the same columns.
            FormatterHelper.DisplayDatagrid(dgSell.Columns, "DgBuy", T2FunctionID.ArbitragePlanDetailQuery);
            Vm = new ArbitragePlanDetailViewModel();
            this.DataContext = Vm;
            //切换到成交试算表
            Vm.ActOpenSummary -= new Action<string>(Current_ActOpenSummary);
            // Removing the handler before adding it leaves at most one subscription of this
            // control's handler.
            Vm.ActOpenSummary += new Action<string>(Current_ActOpenSummary);
        }

        /// <summary>
        /// 打开试算表
        /// </summary>
        /// <param name="obj"></param>
        void Current_ActOpenSummary(string obj)
        {
            // A missing host callback makes this a no-op.
            if (showSummary != null)
            {
                showSummary("ArbitragePlanSummary");
            }
        }

        /// <summary>
        /// Wired to the sell pager's page change, so it refreshes the sell side after the summary,
        /// as the sell refresh button does.
        /// </summary>
        void PropertyChangeToQuery(DependencyObject sender, PageIndexChangedEventArgs e)
        {
            Vm.GetAbrPlanDetailSummery();
            Vm.RefreshAbrPlanSell();
        }
        private void Button_Click_RefreshSell(object sender, RoutedEventArgs e)
        {
            Vm.GetAbrPlanDetailSummery();
            Vm.RefreshAbrPlanSell();
        }

        private void Button_Click_RefreshBuy(object sender, RoutedEventArgs e)
        {
            Vm.GetAbrPlanDetailSummery();
            Vm.RefreshAbrPlanBuy();
        }
        /// <summary>
        /// Buy-side counterpart: the summary is reloaded first, then only the buy list.
        /// </summary>
        void PropertyChangeToQuery_Buy(DependencyObject sender, PageIndexChangedEventArgs e)
        {
            Vm.GetAbrPlanDetailSummery();
            Vm.RefreshAbrPlanBuy();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The two sides have separate page sizes, so both have to be set.
            Vm.PageSize = 20;
            Vm.SellPageSize = 20;
            // A pager without an HsComboBox child throws on the index, and the empty catch
            // swallows it. If the buy pager fails, the sell pager keeps its default selection.
            try
            {
                ComHelper.GetChildObjects<HsComboBox>(pagBuy)[0].SelectedIndex = 1;
                ComHelper.GetChildObjects<HsComboBox>(pagSell)[0].SelectedIndex = 1;

            }
            catch
            {

            }
        }
    }
}
