/*
 * Holds the full list of game packs, read and written as GamePack children of a Packs root. Each
 * pack handles its own attributes and level list.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;
using System.Collections.Generic;

namespace EscapeEngine
{
	[XmlRoot("Packs")]
	public class GamePacks : IXmlSerializable
	{
		public List<GamePack> Packs;

		#region IXmlSerializable implementation
		public XmlSchema GetSchema()
		{
			return null;
		}
		
		public void ReadXml(XmlReader reader)
		{
		    // This steps inside Packs. Each Deserialize then consumes one Pack until the closing
		    // tag; an empty Packs element has neither.
		    bool isEmpty = reader.IsEmptyElement;
		    reader.ReadStartElement();
			
			// A fresh list is created on every read, so reading replaces any earlier packs instead
			// of appending to them.
			Packs = new List<GamePack>();
			XmlSerializer gamePackSer = new XmlSerializer(typeof(GamePack));
			while(!isEmpty && reader.NodeType != XmlNodeType.EndElement)
			{
				Packs.Add((GamePack)gamePackSer.Deserialize(reader));	
			}

			if(!isEmpty)
				reader.ReadEndElement();
		}
		
		/// <summary>
		/// Writes only the Pack children. The Packs root element itself comes from the caller's
		/// XmlSerializer through the XmlRoot attribute.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			XmlSerializer gamePackSer = new XmlSerializer(typeof(GamePack));
			foreach(GamePack pack in Packs)
			{
				gamePackSer.Serialize(writer, pack);
			}
		}
		#endregion

	}
}
