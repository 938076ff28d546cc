namespace PRIVIRIO
{
    /// <summary>
    /// 用户登录成功信息
    /// </summary>
    public class Operator
    {
        ///<sumary>
        ///操作员账户
        ///</sumary>
        public string Account { get; set; }

        ///<sumary>
        ///操作员姓名
        ///</sumary>
        public string Name { get; set; }

        ///<sumary>
        ///操作员登录类型
        ///</sumary>
        public string LoginRole { get; set; }

        ///<sumary>
        ///菜单名
        ///</sumary>
        public string MenuName { get; set; }
    }
}
