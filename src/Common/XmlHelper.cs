/*
 * Thin wrappers over XmlDocument that create attributes and elements owned by a document, and find
 * a direct child element by name. Created nodes are not attached to anything; the caller must
 * append them.
 */
using System.Xml;

namespace Dradavex.Common
{
    public class XmlHelper
    {
        public static XmlAttribute CreateAttribute(XmlDocument xmlDocument, string name, string value)
        {
            XmlAttribute attribute = xmlDocument.CreateAttribute(name);
            attribute.Value = value;
            return attribute;
        }

        public static XmlElement CreateElement(XmlDocument xmlDocument, string name)
        {
            return CreateElement(xmlDocument, name, ""); 
        }

        public static XmlElement CreateElement(XmlDocument xmlDocument, string name, string value)
        {
            XmlElement element = xmlDocument.CreateElement(name);
            // A null or empty value adds no text node, so the element serializes as an empty
            // element such as <name />.
            if (!string.IsNullOrEmpty(value))
            {
                element.InnerText = value;
            }
            return element;
        }

        public static XmlElement FindElement(XmlNode xmlParent, string name)
        {
            foreach (XmlNode child in xmlParent.ChildNodes)
            {
                // Searches only direct children, and the first match wins. Name includes any
                // prefix, and the comparison is case-sensitive. When nothing matches, the method
                // returns null.
                if (child.NodeType == XmlNodeType.Element && child.Name == name)
                {
                    return child as XmlElement;
                }
            }
            return null; 
        }
    }
}
