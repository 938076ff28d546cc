/*
 * Extension methods that read an XmlAttribute's value, so a missing attribute gives 0 or an empty
 * string instead of a null error.
 */
namespace PRIVIRIO
{
    /// <summary>
    /// 扩展Xml操作
    /// </summary>
    public static class XmlEx
    {
        /// <summary>
        /// 从Xml属性获取Int值
        /// </summary>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public static int XmlValueToInt(this System.Xml.XmlAttribute attribute)
        {
            if (attribute == null)
            {
                return 0;
            }
            
            int result = 0;
            // When parsing fails or overflows, TryParse leaves 0, so "12" gives 12 but "abc" gives
            // 0.
            int.TryParse(attribute.Value, out result);
            return result;
        }

        public static string XmlValueToString(this System.Xml.XmlAttribute attribute)
        {
            if (attribute == null)
            {
                return "";
            }

            return attribute.Value;
        }
    }
}
