/*
 * The enums, delegates and string constants of the order-entry and cancel screens: price types,
 * order buttons, the grid that has the export focus, the callbacks a window hands its view model,
 * the order codes (EntrustBS "0" buy / "1" sell, EntrustTS "0" open / "1" close, CloseOrder "3"
 * open), the settings groups and keys, and the column names of the cancel grid.
 */
using COM.Model;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 价格类型（0..5 为价格类型列表的下标）
    /// </summary>
    public enum EnumPriceType
    {
        None,
        /// <summary>
        /// 排队价
        /// </summary>
        LineUpPrice,
        /// <summary>
        /// 对手价
        /// </summary>
        RivalPrice,
        /// <summary>
        /// 中间价
        /// </summary>
        MidPrice,
        /// <summary>
        /// 超价
        /// </summary>
        SuperPrice,
        /// <summary>
        /// 最新价（跟随行情）
        /// </summary>
        LasterPrice,
        /// <summary>
        /// 最新价
        /// </summary>
        LastPrice
    }

    /// <summary>
    /// 下单按钮
    /// </summary>
    public enum ButtonType
    {
        buy,
        sell,
        transf
    }

    /// <summary>
    /// 当前获得焦点的表格
    /// </summary>
    public enum curGrid
    {
        None,
        Entrust,
        order = Entrust,
        deal,
        hold,
        pre,
        delivery
    }

    public delegate void SetStockFocusDelegate();

    public delegate void ShowHorizontalEntrustDelegat(bool isShow);

    public delegate void OpenPreEntrustPageDelegate(bool isOpen);

    public delegate void PushEntrustStatusInfoDelegate(EntrustModel entrust);

    /// <summary>
    /// 预委托下单确认
    /// </summary>
    public class EntrustConfirmModel
    {
    }

    /// <summary>
    /// 横盘交易的买卖、开平代码
    /// </summary>
    public static class MyHundsun
    {
        public const string LOB买 = "0";
        public const string LOB卖 = "1";
        public const string K开仓 = "3";
        public const string P平仓 = "1";
        public const string MEMU横盘交易 = "横盘交易";
    }

    /// <summary>
    /// 委托类型
    /// </summary>
    public static class EnumOrderType
    {
        public const string Limit = "0";
        public const string Transf = "1";
    }

    /// <summary>
    /// 买卖方向
    /// </summary>
    public static class EnumTradeDirection
    {
        public const string buy = "0";
        public const string Sell = "1";
    }

    public static class ConstStr
    {
        public const string Buy = "0";
        public const string Sell = "1";
    }

    /// <summary>
    /// 机构下单设置的分组和键
    /// </summary>
    public static class XmlConst
    {
        public const string Node_institution = "institution";
        public const string Key_EntrustStatus = "EntrustStatus";
        public const string Key_IsOpenSimulayionKB = "IsOpenSimulayionKB";
    }

    /// <summary>
    /// 可撤委托表格的列名和买卖值
    /// </summary>
    public static class CommonConstant
    {
        public const string Checked = "IsChecked";
        public const string SeatNo = "FundAccount";
        public const string ContractNo = "EntrustNo";
        public const string BourseCode = "EntrustWay";
        public const string BourseNumber = "StockCode";
        public const string Direction = "EntrustBs";
        public const string Buy = "0";
        public const string Sell = "1";
    }

    /// <summary>
    /// 可撤委托按钮的显示文字键
    /// </summary>
    public static class RevokeBtnName
    {
        public const string SELECTALL = "SELECTALL";
        public const string SELECTREVERSE = "SELECTREVERSE";
        public const string CLEARSELECTION = "CLEARSELECTION";
        public const string BATCHREVOKE = "BATCHREVOKE";
        public const string BATCHREVOKEBUY = "BATCHREVOKEBUY";
        public const string BATCHREVOKYSELL = "BATCHREVOKYSELL";
    }

    public static class XmlConstant
    {
        /// <summary>
        /// 可撤委托表格的列设置
        /// </summary>
        public const string T2DatagridColConfig_Revoke = "Revoke";
    }
}
