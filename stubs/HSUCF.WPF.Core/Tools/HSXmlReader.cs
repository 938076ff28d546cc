// Stand-in for the outside tools library's XML reader (HSUCF.Tools): a document with node lookup by
// XPath. A path that does not start with '/' names nodes at any depth.
using System.Xml;

namespace HSUCF.Tools
{
    public class HSXmlReader
    {
        public XmlDocument Document { get; set; }

        public void Load(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            Document = document;
        }

        public void Save(string path)
        {
            Document.Save(path);
        }

        public XmlNodeList GetXmlNodeList(string xpath)
        {
            return Document.SelectNodes(xpath.StartsWith("/") ? xpath : "//" + xpath);
        }

        public XmlNode GetXmlNode(string xpath, int index)
        {
            XmlNodeList nodes = GetXmlNodeList(xpath);
            return index < nodes.Count ? nodes[index] : null;
        }
    }
}
