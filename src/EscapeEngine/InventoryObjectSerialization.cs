/*
 * Holds the saved state of one inventory object, its id and its clicked, active and visible flags,
 * as attributes in a per-object XML file. WriteFile creates the parent folder if needed and
 * overwrites any existing file. ReadFile fills this instance from a freshly deserialized copy.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;

using EscapeEngine.Math;

namespace EscapeEngine
{
	[XmlRoot("InventoryObjectSerialization")]
	public class InventoryObjectSerialization : IXmlSerialization
	{
		[XmlAttribute("ID")]
		public int ID;
		[XmlAttribute("isClicked")]
		public bool isClicked;
		[XmlAttribute("isActive")]
		public bool isActive;
		[XmlAttribute("isVisible")]
		public bool isVisible;

		/// <summary>
		/// The parent folder is the text before the last '/'; in a path with no '/', LastIndexOf
		/// returns -1 and Substring throws.
		/// </summary>
		public void WriteFile(string path)
		{
			if(!System.IO.Directory.Exists(path.Substring(0, path.LastIndexOf('/'))))
			{
				System.IO.Directory.CreateDirectory(path.Substring(0, path.LastIndexOf('/')));
			}
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(InventoryObjectSerialization));
			
			using(var stream = new System.IO.FileStream(path, System.IO.FileMode.Create))
			{
				xmlSerializer.Serialize(stream, this);
			}
		}
		
		public void ReadFile(string path)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(InventoryObjectSerialization));
			using(System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open))
			{
				// A file whose root element is not InventoryObjectSerialization makes Deserialize
				// throw rather than return null.
				InventoryObjectSerialization buff = xmlSerializer.Deserialize(stream) as InventoryObjectSerialization;
				
				ID = buff.ID;
				isClicked = buff.isClicked;
				isActive = buff.isActive;
				isVisible = buff.isVisible;
			}
		}
	}
}
