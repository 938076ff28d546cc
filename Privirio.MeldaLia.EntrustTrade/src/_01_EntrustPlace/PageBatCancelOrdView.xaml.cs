/*
 * The batch cancel page's view: the open orders of PageBatCancelOrd with their tick boxes, the
 * selection and cancel buttons, and a busy cover while the cancels run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using COM.Model;
using COM.XmlOperate;

namespace PRIVIRIO.MeldaLia.EntrustTrade._01_EntrustPlace
{
    public partial class PageBatCancelOrdView : UserControl
    {
        public PageBatCancelOrdView()
        {
            InitializeComponent();
            dgData.Columns.DisplayDatagrid("ent_batchord_req", Privirio.MeldaLia.T2.T2FuncConts.IDArbitrageOrder);
            DataContext = new PageBatCancelOrd();
            Loaded += (s, e) => LoadingHelper.OnBusyChanged += ShowBusy;
            Unloaded += (s, e) => LoadingHelper.OnBusyChanged -= ShowBusy;
        }

        private void ShowBusy(bool busy)
        {
            Dispatcher.BeginInvoke(new Action(() => bdBusy.Visibility = busy ? Visibility.Visible : Visibility.Collapsed));
        }
    }
}
