namespace COM.Model
{
    /// <summary>
    /// 多图类型(1,2,3,4,5,6, 9)
    /// </summary>
    public enum PICTURE_COUNT
    {
        /// <summary>
        /// 一图
        /// </summary>
        PIC_ONE = 1,

        /// <summary>
        /// 二图
        /// </summary>
        PIC_TWO = 2,

        /// <summary>
        /// 三图
        /// </summary>
        PIC_TRE = 3,

        /// <summary>
        /// 四图
        /// </summary>
        PIC_FOUR = 4,

        /// <summary>
        /// 五图
        /// </summary>
        PIC_FIVE = 5,

        /// <summary>
        /// 六图
        /// </summary>
        PIC_SIX = 6,


        /// <summary>
        /// 九图
        /// </summary>
        PIC_NINE = 7
    }
}
