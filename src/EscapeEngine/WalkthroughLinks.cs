using System.Xml;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace EscapeEngine
{
	[XmlRoot("WalkthroughLinks")]
	[Serializable]
	public class WalkthroughLinks : IXmlSerializable
	{
		public List<string> Links;

		public XmlSchema GetSchema ()
		{
			return null;
		}

		/// <summary>
		/// Expects a wrapper element holding only WalkthroughLink children; the loop stops at the
		/// wrapper's end tag, so an empty wrapper, with or without an end tag, yields an empty list.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			bool isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();

			Links = new List<string>();

			var serializer = new XmlSerializer( typeof(string), new XmlRootAttribute("WalkthroughLink"));

			while(!isEmpty && reader.NodeType != XmlNodeType.EndElement)
			{
				// Each Deserialize call consumes one WalkthroughLink element and leaves the reader
				// at the next sibling or the end tag.
				Links.Add((string)serializer.Deserialize (reader));
			}

			if(!isEmpty)
				reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			var serializer = new XmlSerializer( typeof(string), new XmlRootAttribute("WalkthroughLink"));
			// Throws if Links is null, since only ReadXml creates the list.
			foreach (var link in Links)
			{
				serializer.Serialize(writer, link);
			}
		}
	}
}
