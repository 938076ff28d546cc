/*
 * Reads and writes the latest notification id held in the Config/Path node. Get loads the
 * decrypted notify file itself and returns an empty string if the document or node is missing. Set
 * only changes the node text in the caller's reader and writes nothing to disk itself.
 */
using System.Xml;

namespace COM.XmlOperate
{
    /// <summary>
    /// 更新LatelestNoticeId
    /// </summary>
    public class LatestNotifyIdSetter
    {
        public static void Set(HSUCF.Tools.HSXmlReader reader, string nodepath, string id)
        {
            XmlNode node = reader.GetXmlNode(nodepath, 0);
            if (node == null)
            {
                return;
            }

            node.InnerText = id;
        }

        public static string Get()
        {
            string content = string.Empty;

            HSUCF.Tools.HSXmlReader reader = new HSUCF.Tools.HSXmlReader();
            // GetDocument can return null, so the node lookup happens only when a document was
            // loaded.
            XmlDocument document = DESCryptoService.GetDocument(DESCryptoService.NotifyIniPath);
            if (document != null)
            {
                reader.Document = document;

                XmlNode node = reader.GetXmlNode(@"Config/Path", 0);
                if (node != null)
                {
                    content = node.InnerText;
                }
            }

            return content;
        }
    }
}
