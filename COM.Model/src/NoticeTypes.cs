namespace COM.Model
{
    /// <summary>
    /// 消息通知类型
    /// </summary>
    public class NoticeTypes
    {
        /// <summary>
        /// 系统公告
        /// </summary>
        public static readonly string SYS_NOTICE = "bba7bb99869447fe9b4c31ffee4fac08";
        /// <summary>
        /// 系统消息
        /// </summary>
        public static readonly string SYS_MSG = "e7d8dc51ed4841ac9007699272191818";
        /// <summary>
        /// 系统资讯
        /// </summary>
        public static readonly string SYS_NEWS = "b5111c9b712b4cae99e6c415d9fc2642";
    }
}
