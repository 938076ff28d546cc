/*
 * Holds process-wide trading state as static members: codes for order types, close modes, sides
 * and price types, panel sizes, scaling numbers, the pre-set buy and sell order lists and the
 * cached product list. getLocalPreEntrustInfo reloads the two pre-set lists from XML.
 * GetCurStockInfo looks a product up by code in LstStockInfo, which must be filled before any
 * lookup can succeed.
 */
using System;
using HSUCF.WPF.Core;
using COM.Model;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Privirio.MeldaLia.Common
{
    /// <summary>
    /// 基础信息
    /// </summary>
    public class LocalData : ViewModelBase
    {
        /// <summary>
        /// Static but not readonly, so any screen can change these sizes at run time and every
        /// later reader sees the new value.
        /// </summary>
        public static int pnlHeight = 97;
        public static int pnlExpHeight = 125;
        /// <summary>
        /// 委托定单类型
        /// </summary>
        //常规
        public const String NormalEnt = "0";
        //提价
        public const String LastPriceEnt = "1";
        /// <summary>
        /// 平仓方式
        /// </summary>
        //普通平仓
        public const String CloseOrderH = "H";
        //平今仓
        public const String CloseOrderP = "P";
        //平昨仓
        public const String CloseOrderT = "T";
        /// <summary>
        /// 委托方向
        /// </summary>
        //买
        public const String EntrustBuy = "1";
        /// <summary>
        /// Text forms of the sides, kept beside the codes 1 and 2 used for EntrustBuy and
        /// EntrustSell.
        /// </summary>
        public const String strEntrustBuy = "Buy";
        //卖
        public const String EntrustSell = "2";
        public const String strEntrustSell = "Sell";
        /// <summary>
        /// 委托类型
        /// </summary>
        //限价
        public const String EntrustMarker = "1";
        //市价
        public const String EntrustTransf = "2";
        //弹出错误信息标题
        public const String tipTitle = "委托校验信息提示";

        /// <summary>
        ///价格跳动单位
        /// </summary>
        public static decimal priceRat = new decimal(0.01);
        public static decimal priceRat1 = new decimal(100);
        public static decimal priceRatLI = new decimal(1000);

        /// <summary>
        /// 记录当前展开连选委托信息窗体
        /// </summary>
        public static HPage curHoriPage = HPage.NormalEntrust;
        /// <summary>
        /// 记录当前展开买的连续预埋委托
        /// </summary>
        public static EntrustModel curPreBuyInfo = null;
        /// <summary>
        /// 记录当前展开卖的连续预埋委托
        /// </summary>
        public static EntrustModel curPreSellInfo = null;

        /// <summary>
        /// 储存连续预埋委托列表
        /// </summary>
        public static ObservableCollection<EntrustModel> lstPreBuy = new ObservableCollection<EntrustModel>();
        public static ObservableCollection<EntrustModel> lstPreSell = new ObservableCollection<EntrustModel>();
        

        /// <summary>
        /// T_StockInfo信息
        /// </summary>
        public static ObservableCollection<StockInfoModel> LstStockInfo;
        /// <summary>
        /// 获取最新数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void getLocalPreEntrustInfo()
        {
            // The arguments 1 and 2 match EntrustBuy and EntrustSell; new collection objects
            // replace the old ones, so anything still holding the previous lstPreBuy or lstPreSell
            // keeps the old contents.
            lstPreBuy = COM.XmlOperate.SpotSaleXmlHelper.GetPreLst("1");
            lstPreSell = COM.XmlOperate.SpotSaleXmlHelper.GetPreLst("2");
        }
        /// <summary>
        /// 获取本地信息
        /// </summary>
        /// <param name="stockCode"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StockInfoModel GetCurStockInfo(string stockCode)
        {
            StockInfoModel curStockInfo = null;
            if (LstStockInfo == null) 
                return curStockInfo;

            // Linear scan with an exact, case-sensitive string match; the first match wins, and an
            // unknown code or an unfilled list returns null.
            foreach (StockInfoModel m in LstStockInfo)
            {
                if (m.StockCode == stockCode)
                {
                    curStockInfo = m;
                    break;
                }
            }
            return curStockInfo;
        }
    }
}
