/*
 * Client-wide quote state shared by the windows: the stock the quote views follow, the K-line
 * period and split-screen window count, the users' saved stock lists, every product of the loaded
 * catalogue and the name of the local quote database. Setting QuoteStock tells every
 * OnQuoteStockChangeEvent subscriber. The quote area's controls that follow pushes register in
 * ObjectListData, so a switch of area cancels them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using COM.Model;

namespace DB.Database
{
    public delegate void QuoteStockChangeHandler(Stock stock, EventArgs args);

    public static class Database
    {
        private static Stock quoteStock;

        /// <summary>
        /// 当前行情品种
        /// </summary>
        public static Stock QuoteStock
        {
            get { return quoteStock; }
            set
            {
                quoteStock = value;
                OnQuoteStockChangeEvent?.Invoke(value, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 行情品种切换
        /// </summary>
        public static event QuoteStockChangeHandler OnQuoteStockChangeEvent;

        /// <summary>
        /// 当前主菜单（市场菜单）ID
        /// </summary>
        public static int CurMainMenuID;

        /// <summary>
        /// 已载入的全部品种
        /// </summary>
        public static List<Stock> AllStockList = new List<Stock>();

        /// <summary>
        /// K线周期（分钟），1440为日线
        /// </summary>
        public static int KlinePeroid = 1440;

        /// <summary>
        /// 已打开的分屏窗口数
        /// </summary>
        public static int SplitWndIndex = 0;

        /// <summary>
        /// 自选列表：列表名 -> 品种
        /// </summary>
        public static Dictionary<string, ObservableCollection<Stock>> OptionStockList = new Dictionary<string, ObservableCollection<Stock>>();
    }

    /// <summary>
    /// 行情区控件的数据注册，主窗口切换功能区时逐个注销
    /// </summary>
    public interface IRegistEvent
    {
        void DeleteHandle();
    }

    public static class ObjectListData
    {
        /// <summary>
        /// 当前功能区中已注册数据的控件
        /// </summary>
        public static List<IRegistEvent> RegistEventList = new List<IRegistEvent>();
    }

    public static class DBClass
    {
        /// <summary>
        /// 本地行情库名（离线行情）
        /// </summary>
        public static string DbPath = "QuotationDB";
    }
}
