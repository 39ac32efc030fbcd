using System.Collections.Generic;
using System.Xml;

namespace CustomPromotion
{
    public static class Utilities
    {
        /// <summary>
        /// Reads the promo XML into name-value pairs: every attribute, and every element that holds
        /// only text, anywhere in the document.
        /// </summary>
        public static Dictionary<string, string> GetDictionaryFromXml(string xmlText)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            XmlDocument document = new XmlDocument();
            document.LoadXml(xmlText);
            foreach (XmlElement element in document.GetElementsByTagName("*"))
            {
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    result[attribute.Name] = attribute.Value;
                }
                if (element.HasChildNodes && element.ChildNodes.Count == 1 && element.FirstChild is XmlText)
                {
                    result[element.Name] = element.InnerText;
                }
            }
            return result;
        }
    }
}
