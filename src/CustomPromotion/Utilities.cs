/*
 * Flattens the attributes of an XML document into one name-to-value dictionary.
 */
using System.Collections.Generic;
using System.Xml;

namespace CustomPromotion
{
    public static class Utilities
    {
        /// <summary>
        /// Reads the promo XML into name-value pairs: every attribute, anywhere in the document.
        /// </summary>
        public static Dictionary<string, string> GetDictionaryFromXml(string xmlText)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            XmlDocument document = new XmlDocument();
            document.LoadXml(xmlText);
            // The "*" tag matches every element, root included, in document order.
            foreach (XmlElement element in document.GetElementsByTagName("*"))
            {
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    // Keys are attribute names only, so a later attribute of the same name
                    // overwrites an earlier one; two elements that each carry id leave the last
                    // id.
                    result[attribute.Name] = attribute.Value;
                }
            }
            return result;
        }
    }
}
