namespace PRIVIRIO.Controls.Controls
{
    /// <summary>
    /// 界面公用常量
    /// </summary>
    public static class CommonConstants
    {
        /// <summary>
        /// 主窗口中交易区（MeldaLiaMain）根 Grid 的名称，焦点在其中时按键作为交易热键
        /// </summary>
        public const string GdMainWndTradeUCOverAllName = "gridRoot";
    }
}
