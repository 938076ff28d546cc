/*
 * Holds client-wide state as static members: the user and account, login markets, trade accounts,
 * the list of tradable contracts, window positions, button visibility, display settings, the
 * theme, and the DataGrid style paths and dictionaries that GlobalAction swaps. Setting Account
 * raises OnAccountChange only when the value actually changes. CheckServeStatus first asks WinINet
 * for the local connection state and then falls back to pinging a host list through MyPing.
 * Because every member is static, any value written here is seen by all later readers for the life
 * of the process.
 */
using System; using Grom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows;

namespace COM.Model
{
    public class GlobalData
    {



        #region 全局属性
        /// <summary>
        /// 是否开启日志 1开启，0关闭
        /// </summary>
        public static int logLever = 0;

        /// <summary>
        /// 当前选中市场下标
        /// </summary>
        public static int curMarketMenuIndex = 0;

        /// <summary>
        /// 上次页面
        /// </summary>
        public static string lastPageType = CF.K.Cq1(420);

        /// <summary>
        /// 在全局进行是否开启趋势功能的标志（设置界面或者市场界面都会根据此标示获取是否启用趋势功能）
        /// </summary>
        public static bool IsTrendKeyGlobal = true;

        /// <summary>
        /// 下委托（true:横向 false:纵向）
        /// </summary>
        public static bool IsShowHorizontalEntrust = false;

        /// <summary>
        /// 是否提醒交割
        /// </summary>
        public static bool IsRemindDeliveryEnd = true;

        /// <summary>
        /// 指定时间（单位分钟）前提醒交割
        /// </summary>
        public static int RemindMinutes = 5;

        /// <summary>
        /// 行情通知栏宽度
        /// </summary>
        public static int NoticeWidth = 200;

        /// <summary>
        /// 成交、持仓展开高度
        /// </summary>
        public static int ResponsHeight = 100;

        /// <summary>
        /// 报价面板高度(省略号行情中，该值一直获取切换到“全部”时设置的初始值) 
        /// </summary>
        public static int QuotePanelHeight = 354;

        /// <summary>
        /// 是否显示工具栏
        /// </summary>
        public static bool IsShowToolBar = true;

        /// <summary>
        /// 成交状态显示天数
        /// </summary>
        public static int CloseTime;

        /// <summary>
        /// 是否横排显示套利列表
        /// </summary>
        public static bool IsShowHorizontalArbitageEntrust = false;

        /// <summary>
        /// 是否横排显示询价列表
        /// </summary>
        public static bool IsShowHorizontalExpEntrust = false;

        /// <summary>
        /// 当前主题（篮白R）
        /// </summary>
        private static CurrentTheme currentTheme = CurrentTheme.Blue;


        /// <summary>
        /// The Account setter invokes this with the new account value; it stays null until a
        /// listener is attached, and the setter checks for that.
        /// </summary>
        public static Action<String> OnAccountChange;


        /// <summary>
        /// 当前主题
        /// </summary>
        public static String CurrentThemeStr
        {
            // Returns the enum member name, so the value is "Blue" or "White" after any sequence
            // of ChangeTheme calls.
            get { return currentTheme.ToString(); }
        }

        /// <summary>
        /// 切换主题
        /// </summary>
        public static void ChangeTheme(bool isChange)
        {
            // false leaves the theme as it is; true flips Blue to White and any other value back
            // to Blue, so two true calls restore the starting theme.
            if (!isChange)
                return;
            if (currentTheme == CurrentTheme.Blue)
            {
                currentTheme = CurrentTheme.White;
            }
            else
            {
                currentTheme = CurrentTheme.Blue;
            }
        }

        /// <summary>
        /// 唯一用户ID
        /// </summary>
        private static String userId;
        public static String UserId
        {
            get { return userId; }
            set { userId = value; }
        }



        //用户账户
        private static String account = String.Empty;

        /// <summary>
        /// 当前账户
        /// </summary>
        public static String Account
        {
            get { return account; }
            // Assigning the current value again does nothing. For example, starting from
            // String.Empty, setting "a" stores it and fires OnAccountChange("a"); setting "a" a
            // second time changes nothing and fires nothing.
            set
            {
                //判断用户账户登录问题
                if (account != value)
                {
                    account = value;
                    if (OnAccountChange != null)
                    {
                        OnAccountChange(account);
                    }
                }
            }
        }

        /// <summary>
        /// 当前登录用户
        /// </summary>
        public static UserModel CurrentUser;

    

        /// <summary>
        /// 交易账户类型集合
        /// </summary>
        public static List<TradeAccountModel> LstTradeAccout = new List<TradeAccountModel>();


        /// <summary>
        /// 获取账户类型集合
        /// </summary>
        public static List<TradeAccountModel> LstTradeAccouts
        {
            // Returns the same list object held in LstTradeAccout, so items added or removed
            // through either name are visible through both.
            get { return LstTradeAccout; }
        }

        /// <summary>
        /// 获取登录市场
        /// </summary>
        public static List<MarketModel> LoginMarkets { get; set; }

        #endregion

        #region 网络

        /// <summary>
        /// WinINet call that reports whether the machine has an internet connection; it writes
        /// connection flags into Description, which this class does not read.
        /// </summary>
        [DllImport("winInet.dll")]
        private static extern bool InternetGetConnectedState(ref int Description, int ReservedValue);

        /// <summary>
        /// Ping服务器
        /// </summary>
        /// <returns></returns>
        public static bool CheckServeStatus()
        {

            int iErrCount = 0;
            bool bErrCountState = false;

            // The host list comes from a single string split on ';', so each segment becomes one
            // target for MyPing.
            String[] urls = CF.K.Cq1(226).Split(';');
            // A positive local check returns true without sending any ping; the host list is
            // pinged only when WinINet reports no connection, and then the result is MyPing's
            // status.
            if (LocalConnectionStatus())
            {
                bErrCountState = true;

            }

            else
            {
                if (!MyPing(urls, out iErrCount))
                {
                    bErrCountState = false;
                }

                else
                {
                    bErrCountState = true;
                }
            }

            return bErrCountState;
        }

        public static bool LocalConnectionStatus()
        {
            // Description is only the output slot for the call's flags; the method's result
            // depends solely on the returned boolean.
            int Description = 0;

            if (!InternetGetConnectedState(ref Description, 0))
                return false;
            else
                return true;
        }



        /// <summary>
        /// Pings each host in order with one Ping instance and counts replies whose status is not
        /// Success. For example, with three hosts where the second times out, the result is false
        /// with errorCount 1. Any exception, such as a name that cannot be resolved, stops the loop
        /// and marks every host as failed, so three hosts give errorCount 3 even if the first one
        /// answered.
        /// </summary>
        public static bool MyPing(string[] urls, out int errorCount)
        {
            bool status = true;
            Ping pingSender = new Ping();
            errorCount = 0;



            try
            {

                foreach (string url in urls)
                {
                    // Synchronous send with the default timeout of about five seconds, so each
                    // silent host blocks the calling thread until it times out.
                    PingReply reply = pingSender.Send(url);

                    if (reply.Status != IPStatus.Success)
                    {
                        status = false;
                        errorCount = errorCount + 1;
                    }

                    // Writes each host and its reply status to the console as it goes.
                    Console.WriteLine(CF.K.Cq1(394) + url + CF.K.Cq1(408) + reply.Status.ToString());
                }

            }
            catch
            {

                status = false;
                errorCount = urls.Length;
            }
            finally
            {
                pingSender.Dispose();
            }



            return status;


        }



        #endregion

        #region 批量下单

        /// <summary>
        /// 批量委托模式（1：固定下单 2：批量下单 3：批量撤单
        /// </summary>
        public enum EntrustMode { Entrust = 1, BatchEntrust = 2, Revoke = 3, BUY_SELL = Entrust, REVOKE = Revoke, BUY_SELL_KPWTD = 4 }


        #endregion

        #region 标题相关
        public static string holderName;

        /// <summary>
        /// 是否启用划转自选服务
        /// </summary>
        public static bool IsOpenOptional = false;

        /// <summary>
        /// 是否是当前h5Endpoint Lb
        /// </summary>
        public static bool IsH5Connect = true;


        /// <summary>
        /// 资金账户可用合约列表
        /// </summary>
        public static ObservableCollection<GoodsInfo> goodInfoList = new ObservableCollection<GoodsInfo>();
        #endregion

        #region 设置界面字段
        /// <summary>
        /// 界面是否锁定(界面锁定存储语句，如果不锁定则为空字符串)
        /// </summary>
        public static String WndLockData = String.Empty;

        /// <summary>
        /// 用于设置窗体大小保存
        /// </summary>
        public static bool OffLineFg = false;

        #endregion




        #region 属性  
        /// <summary>
        /// 主题皮肤（设置窗口引用)
        /// </summary>
        public static ResourceDictionary G_OldSkinDict;

        /// <summary>
        /// 主题皮肤（设置窗口删除)
        /// </summary>
        public static ResourceDictionary G_OldDataGridDict;

        /// <summary>
        /// 主题皮肤（设置窗口删除)
        /// </summary>
        public static ResourceDictionary G_OldColorStyleDict;

        /// <summary>
        /// 文件根目录
        /// </summary>
        public static string StyleSrttingPath ;
        /// <summary>
        /// 文件根目录
        /// </summary>
        public static string DefaultSrttingPath;

        /// <summary>
        /// 全局保存的当前行情名称
        /// </summary>
        public static string StrCurQuoteName;

        /// <summary>
        /// 显示列
        /// </summary>
        public static Dictionary<string, string> AllColumns = new Dictionary<string, string>();

        public static string MacAddress = "";

        public static string IpAddress = "";

        /// <summary>
        /// 行情数据是否加密
        /// </summary>
        public static bool IsEncrypt = true;

        /// <summary>
        /// 登陆的时候用到的账户
        /// </summary>
        public static string LoginAccount = "";

        /// <summary>
        /// 合约菜单名称
        /// </summary>
        public static string MenuName = "";


        /// <summary>
        /// 现货交收绑定的是否存在合同文件
        /// </summary>
        public static bool isExistPact = true;

        /// <summary>
        /// 撤单按钮是否显示
        /// </summary>
        public static bool CancelBtnIsVisble = true;

        /// <summary>
        /// 报价按钮是否显示
        /// </summary>
        public static bool QuoteBtnIsVisble = true;

        /// <summary>
        /// 网站按钮是否显示
        /// </summary>
        public static bool WebSitBtnIsVisble = true;

        /// <summary>
        /// 交易按钮是否显示
        /// </summary>
        public static bool TradeBtnIsVisble = true;

        /// <summary>
        /// 报价按钮是否显示
        /// </summary>
        public static bool ContactBtnIsVisble = true;

        /// <summary>
        /// 热键按钮的是否显示
        /// </summary>
        public static bool HotSetBtnIsVisble = true;


        /// <summary>
        /// 外置委托报价模板报价主窗片弹窗的位置
        /// </summary>
        public static double WinLeft = 60;
        /// <summary>
        /// 外置委托报价模板报价主窗片弹窗的位置
        /// </summary>
        public static double WinTop = 300;


        /// <summary>
        /// 委托报价模板主窗片宽度
        /// </summary>
        public static double OrderBuyWidth=550;


        /// <summary>
        /// 报价面板价格信息的字体高度
        /// </summary>
        public static int RspHeight = 22;


        /// <summary>
        /// 套利和询价价格信息的字体高度
        /// </summary>
        public static double RspFontSize = 16;

        #region 套利询价信息相关
        /// <summary>
        /// Default left and top position of a window in the arbitrage and inquiry group; the WinQuK
        /// fields below add a width and height as well as a position.
        /// </summary>
        public static double WinAbrLeft = 60;

        public static double WinAbrTop =300;

        public static double WinQuKLeft = 160;

        public static double WinQuKTop = 160;

        public static double WinQuKWidth = 1290;

        public static double WinQuKHeight = 410;

        public static bool IsLock = false;

        public static String LastAccount = "";
        #endregion
        #endregion

        public static int MarketMenuCount = 0;
    }
}
