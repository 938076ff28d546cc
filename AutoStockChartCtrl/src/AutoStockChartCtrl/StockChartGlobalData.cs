/*
 * Holds static chart state shared by every panel: the canvas that InfoPanel binds its colours to,
 * the skin that ChartHostControl passes to each draw call, and the indicator period arrays. These
 * are plain statics, so every chart instance reads and writes the same values.
 */
using System;

namespace AutoStockChartCtrl
{
    /// <summary>
    /// 图表的全局设置：当前画布、皮肤与各指标的参数
    /// </summary>
    public static class StockChartGlobalData
    {
        /// <summary>最近创建的画布，绑定颜色时作为数据源</summary>
        public static MainCanvas ChartCanvas;

        /// <summary>皮肤改变时触发</summary>
        public static event Action SkinChanged;

        private static SkinType skinType;
        public static SkinType G_skinType
        {
            get { return skinType; }
            set
            {
                // Assigning the current skin again returns here, so SkinChanged fires only on a
                // real change.
                if (skinType != value)
                {
                    skinType = value;
                    if (SkinChanged != null)
                    {
                        SkinChanged();
                    }
                }
            }
        }

        /// <summary>MACD(短期, 长期, DEA)</summary>
        public static int[] MacdPeriods = { 12, 26, 9 };
        /// <summary>KDJ(RSV周期, K平滑, D平滑)</summary>
        public static int[] KdjPeriods = { 9, 3, 3 };
        /// <summary>RSI1, RSI2, RSI3</summary>
        public static int[] RsiPeriods = { 6, 12, 24 };
        /// <summary>BBIBOLL(带宽倍数, 周期)</summary>
        public static int[] WilliamsPeriods = { 6, 11 };
    }
}
