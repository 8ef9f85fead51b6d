using System.Xml;

namespace Minonix.Client.Utils
{
    public static class XmlUtil
    {
        /// <summary>
        /// Searches direct children only and returns the first whose Name matches exactly, prefix
        /// included; returns null when none match.
        /// </summary>
        public static XmlNode FindChildNode(XmlNode parent, string tagName)
        {
            for( XmlNode node = parent.FirstChild; node != null; node = node.NextSibling )
            {
                if( Equals(node.Name, tagName) ) 
                    return node;
            }

            return null;
        }

        public static XmlElement FindChildElement(XmlNode parent, string tagName)
        {
            for (XmlNode node = parent.FirstChild; node != null; node = node.NextSibling)
            {
                // Returns null if the first matching node is not an element, even when a later
                // sibling is.
                if (Equals(node.Name, tagName))
                    return node as XmlElement;
            }

            return null;
        }
    }
}
