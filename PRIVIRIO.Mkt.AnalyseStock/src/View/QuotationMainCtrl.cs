/*
 * The quote area's market list: one row per stock of the shown market, updated by the quote pushes;
 * it loads the current main menu's market when first shown, unless its owner loaded one before.
 * Selecting a row makes it the quote stock every quote view follows; a double click on the bid
 * price sells and on the ask price buys at that price through the callbacks the main window gives.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using COM.Model;
using COM.XmlOperate;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;

namespace H5SDK.QuotaModule.View
{
    public class QuotationMainCtrl : UserControl
    {
        private const string BidHeader = "买价";
        private const string OfferHeader = "卖价";

        private readonly DataGrid grid = new DataGrid
        {
            AutoGenerateColumns = false,
            IsReadOnly = true,
            SelectionMode = DataGridSelectionMode.Single,
            CanUserAddRows = false
        };

        private Action<decimal> quickBuy;
        private Action<decimal> quickSell;

        public QuotationMainCtrl()
        {
            Content = grid;
            Loaded += OnLoaded;
        }

        public QuotationViewModel ViewModel { get; } = new QuotationViewModel();

        /// <summary>
        /// 初始化行情表格的列与事件
        /// </summary>
        public void InitialQuotions()
        {
            if (grid.Columns.Count > 0)
            {
                return;
            }
            AddColumn("代码", "ProdCode");
            AddColumn("名称", "ProdName");
            AddColumn("最新", "LastPx");
            AddColumn("涨跌", "PxChange");
            AddColumn("涨幅%", "PxChangeRate");
            AddColumn(BidHeader, "BuyPic");
            AddColumn(OfferHeader, "SellPic");
            AddColumn("总量", "BusinessAmount");
            AddColumn("昨结", "PrevSettle");
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Stocks") { Source = ViewModel });
            grid.SelectionChanged += OnSelectionChanged;
            grid.MouseDoubleClick += OnMouseDoubleClick;
        }

        /// <summary>
        /// 按当前主菜单加载行情表格
        /// </summary>
        public void InitialQuotaGrid()
        {
            InitialQuotions();
            ViewModel.ShowMarket(DB.Database.Database.CurMainMenuID);
        }

        /// <summary>
        /// 显示菜单对应市场的行情表格，并设置快速买卖的回调
        /// </summary>
        public void SetZindexMaxQuotaGrid(int menuId, Action<decimal> buy, Action<decimal> sell)
        {
            InitialQuotions();
            quickBuy = buy;
            quickSell = sell;
            ViewModel.ShowMarket(menuId);
        }

        /// <summary>
        /// 隐藏当前行情：停止推送
        /// </summary>
        public void HideCurQuot()
        {
            ViewModel.Unsubscribe();
        }

        /// <summary>
        /// 主窗口关闭
        /// </summary>
        public void MainCloseEvent()
        {
            ViewModel.Unsubscribe();
        }

        /// <summary>
        /// 行情表格的列布局
        /// </summary>
        public List<ConfigGroup> GetAllConfigGroups()
        {
            return XmlGrobal.HqDatagridHelper.LstGroup;
        }

        /// <summary>
        /// 首次显示时尚未加载则按当前主菜单加载
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel.Stocks == null)
            {
                InitialQuotaGrid();
            }
        }

        private void AddColumn(string header, string path)
        {
            grid.Columns.Add(new DataGridTextColumn { Header = header, Binding = new Binding(path) });
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Stock stock = grid.SelectedItem as Stock;
            if (stock != null && stock != DB.Database.Database.QuoteStock)
            {
                DB.Database.Database.QuoteStock = stock;
            }
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Stock stock = grid.SelectedItem as Stock;
            DataGridColumn column = grid.CurrentCell.Column;
            if (stock == null || column == null)
            {
                return;
            }
            if (OfferHeader.Equals(column.Header) && quickBuy != null)
            {
                quickBuy(stock.SellPic);
            }
            else if (BidHeader.Equals(column.Header) && quickSell != null)
            {
                quickSell(stock.BuyPic);
            }
        }
    }
}
