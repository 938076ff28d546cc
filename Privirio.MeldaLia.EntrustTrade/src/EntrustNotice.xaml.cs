/*
 * Shows an order notice in a window whose only behaviour is to put a caller's string into its
 * single label.
 */
namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// EntrustNotice.xaml 的交互逻辑
    /// </summary>
    public partial class EntrustNotice
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public EntrustNotice()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 设置提示信息
        /// </summary>
        /// <param name="entrustNO">提示信息</param>
        public void setNoticContent(string entrustNO)
        {
            // Each call replaces the label's earlier content. This relies on InitializeComponent
            // having created lblEntrustTip.
            this.lblEntrustTip.Content = entrustNO;
        }
    }
}
