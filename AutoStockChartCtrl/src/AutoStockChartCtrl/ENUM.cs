/*
 * Declares the named choices shared by the chart control: move colouring, skin, indicator lines,
 * axis value kind, axis side and panel kind. Each enum numbers its members from zero, so any code
 * that stores or casts these values depends on member order.
 */
namespace AutoStockChartCtrl
{
    public enum ColurType : int
    {
        Up = 0,
        Down = 1,
        Flat = 2
    }

    public enum SkinType 
    { 
        Blue, 
        White,
        /// <summary>深色底图表（即 Blue）</summary>
        Black = Blue,
        /// <summary>深色主题下的图表</summary>
        Dark = Black,
        /// <summary>金色主题下的图表</summary>
        Gold = White
    }

    /// <summary>
    /// Only the first three members have explicit numbers; K through NULL continue by position, so
    /// K is 3 and NULL is 12, and inserting a member shifts every later value.
    /// </summary>
    public enum FSAnalyseType : int
    {
        MACDFS = 0,
        DIFF = 1,
        DEA = 2,

        /// <summary>K值</summary>
        K,

        /// <summary>D值</summary>
        D,
        /// <summary>其他 差值</summary>
        J,
        /// <summary>第一种选择值为RSI6</summary>
        RSI6,
        /// <summary>第一种选择值为RSI12</summary>
        RSI12,
        /// <summary>第一种选择值为RSI24</summary>
        RSI24,
        /// <summary>中间线MID</summary>
        BBIBOLL,
        /// <summary>上线 上限 UPPER</summary>
        UPR,
        /// <summary>下限 下线 LOWER</summary>

        DWN

        ,NULL
    }


    public enum YSeriseValueType : int
    {
        /// <summary>价格</summary>
        Price = 0,
        /// <summary>成交量</summary>
        Amount,
        /// <summary>百分比</summary>
        Percentage,
        /// <summary>技术指标 MACD</summary>
        MACD,
        /// <summary>技术指标 KDJ</summary>
        KDJ
    }

    public enum YSeriseType : int
    {
        /// <summary>
        /// Both falls between the two sides, so Right is 2.
        /// </summary>
        Left = 0,
        Both,
        Right
    }

    /// <summary>
    /// 图表分析用
    /// </summary>
    public enum ChartPanelType : int
    {
        /// <summary>分时图或者K线图的前一板块</summary>
        TrendPanel = 0,
        /// <summary>分时价格面板（即 TrendPanel）</summary>
        MinutePanel = TrendPanel,
        /// <summary>主图面板（即 TrendPanel）</summary>
        MainPanel = TrendPanel,
        /// <summary>成交量、成交金额面板</summary>
        VolumePanel,
        /// <summary>行情窗口</summary>
        GridPanel,
        /// <summary>MACD指标面板</summary>
        MACDFS,
        /// <summary>KDJ指标面板</summary>
        KDJFS,
        /// <summary>RSI指标面板</summary>
        RSIFS,
        /// <summary>BOLL指标面板</summary>
        BOLLFS
    }
}
