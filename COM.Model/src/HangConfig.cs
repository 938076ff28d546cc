/*
 * Stores one panel display setting, a name, a content string, a visibility flag and an order
 * number, all as plain fields with no logic.
 */
namespace COM.Model
{
    public class HangConfig
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string content;
        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        private bool visible;
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// Order is not checked for uniqueness or range and defaults to 0.
        /// </summary>
        private int order;
        public int Order
        {
            get { return order; }
            set { order = value; }
        }
    }
}
