/*
 * Shows queued buy and sell orders in two grids bound to one view model. The constructor creates
 * the view model, sets it as the data context and builds the grid columns. Each time the control
 * becomes visible it rebuilds the columns and reloads both lists from local data. The header
 * checkboxes copy their state onto every item of the matching list, and gaining focus records this
 * panel as the current grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Privirio.MeldaLia.Common;
using COM.Model;
using System.Windows.Threading;

using HSUCF.Communication;
using Privirio.MeldaLia.Query;

using COM.XmlOperate;
using EControl;
using System.Windows.Media.Animation;
using COM.T2;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 预埋单
    /// </summary>
    public partial class PgPreEntrust : UserControl
    {
        public Brush backgroundBrush;
        /// <summary>
        /// Created once in the constructor; the bindings, the checkbox handlers and the focus
        /// handler all use this same instance.
        /// </summary>
        HorizontalTradeViewModel viewmodel;
        public PgPreEntrust(string entrustBS)
        {
            SkinResourceHelper.PgHorizontalEntrustUnLoad();
            viewmodel = new HorizontalTradeViewModel();
            this.InitializeComponent();
            this.DataContext = viewmodel;
            // Must follow InitializeComponent, because the named grids are only assigned there and
            // would be null before it.
            this.Grids();

           
        }
        //设置初始信息
        private void Grids()
        {
            // Grids runs again on every show, so both grids are cleared first and each run starts
            // from an empty column set.
            if (dgPreEntrust.Columns.Count > 0) dgPreEntrust.Columns.Clear();
            if (dgPreEntrustSell.Columns.Count > 0) dgPreEntrustSell.Columns.Clear();
            FormatterHelper.DisplayDatagrid(dgPreEntrust.Columns, "prebuy", 305633, null);//初始化显示列
            // The sell grid gets the same column layout, key and number as the buy grid.
            FormatterHelper.DisplayDatagrid(dgPreEntrustSell.Columns, "prebuy", 305633, null);//初始化显示列
           
        }
       
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
          
        }
       
        private void dgPreEntrust_LoadingRow(object sender, DataGridRowEventArgs e)
        {
           
        }
        /// 买条件单全选和反选
        private void chkSelBuy_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so the indeterminate null state matches neither branch
            // and leaves the items unchanged.
            if (chkSelBuy.IsChecked==true)
            {
                foreach (EntrustModel item in this.viewmodel.LstPreBuy)
                {
                    item.IsChecked = true;
                }
            }
            else if (chkSelBuy.IsChecked == false)
            {
                foreach (EntrustModel item in this.viewmodel.LstPreBuy)
                {
                    item.IsChecked = false;
                }
            }
        }
        /// 卖条件单全选和反选
        private void chkSelSell_Checked(object sender, RoutedEventArgs e)
        {
            if (chkSelSell.IsChecked == true)
            {
                foreach (EntrustModel item in this.viewmodel.LstPreSell)
                {
                    item.IsChecked = true;
                }
            }
            else if (chkSelSell.IsChecked == false)
            {
                foreach (EntrustModel item in this.viewmodel.LstPreSell)
                {
                    item.IsChecked = false;
                }
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The event also fires when the control is hidden, and only the visible case reloads.
            if (this.IsVisible)
            {
                Grids();
                //对列表赋值
                LocalData.getLocalPreEntrustInfo();
                viewmodel.LstPreBuy = LocalData.lstPreBuy;
                viewmodel.LstPreSell = LocalData.lstPreSell;
            }
            
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus bubbles, so focus moving into any child grid, checkbox or button also sets
            // this.
            viewmodel.curFocusGrid = curGrid.pre;
        }

       

       
        
    }
}
