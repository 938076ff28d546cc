/*
 * Analysis grid sizes start at 2, so the enum's default value 0 names no member.
 */
namespace COM.Model
{
    public enum AnalyseMultePic
    {
        /// <summary>
        /// 单图
        /// </summary>
        _1X1 = 1,

        /// <summary>
        /// 四图
        /// </summary>
        FOUR_PIC = 2,

        /// <summary>
        /// 九图
        /// </summary>
        NINE_PIC = 3,

        /// <summary>
        /// 十六图
        /// </summary>
        SIXTEEN_PIC = 4,

        /// <summary>
        /// 四行四列
        /// </summary>
        Four = SIXTEEN_PIC
    }
}
