/*
 * Enums for the multi-chart analysis mode and the colour theme, each with explicit integer values.
 */
namespace COM.Model
{
    /// <summary>
    /// 多图分析类型枚举
    /// </summary>
    public enum MulteType
    {
        /// <summary>
        /// 多图
        /// </summary>
        MultePic = 0,

        /// <summary>
        /// 多股票
        /// </summary>
        MulteCode = 1,

        /// <summary>
        /// 多周期
        /// </summary>
        MultePeriod = 2
    }

    /// <summary>
    /// 主题枚举
    /// </summary>
    public enum CurrentTheme
    {
        /// <summary>
        /// Blue is 0, so default(CurrentTheme) is Blue.
        /// </summary>
        Blue = 0,
        White = 1,
        Dark = 2,
        Gold = 3
    }
}
