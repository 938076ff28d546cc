/*
 * Plain data holder for a prompt's content and its apply text. It has two string properties with
 * no checks, and both are null until set.
 */
namespace COM.XmlOperate
{
    /// <summary>
    /// 提示内容表示
    /// </summary>
    public class DisplayModel
    {
        private string applyContent;
        private string content;
        public string Apply
        {
            get { return applyContent; }
            set { applyContent = value; }
        }
        public string Content
        {
            get { return content; }
            set { content = value; }
        }
    }
}
