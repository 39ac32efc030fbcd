/*
 * Holds the saved state of one gameplay object in its own XML file: its id, grid position,
 * rotation, clicked, active and visible flags, and its operation ids. WriteFile writes this
 * instance. ReadFile deserializes into a temporary instance and copies each field over, so callers
 * keep their own object reference.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;
using System.Collections.Generic;

using EscapeEngine.Math;

using Utilities.GOID;

namespace EscapeEngine
{
	[XmlRoot("GameplayObjectSerialization")]
	public class GameplayObjectSerialization : IXmlSerialization
	{
		[XmlAttribute("ID")]
		public int ID;
		[XmlElement("position")]
		public Vector2i position = new Vector2i(0, 0);
		[XmlAttribute("rotation")]
		public int rotation;
		[XmlAttribute("isClicked")]
		public bool isClicked;
		[XmlAttribute("isActive")]
		public bool isActive;
		[XmlAttribute("isVisible")]
		public bool isVisible;
		[XmlArray("operationsIds")]
		public List<int> operationsIds = new List<int>();

		/// <summary>
		/// The folder is the text before the last '/', so the path needs forward slashes; e.g.
		/// "a/b/c.xml" ensures "a/b" exists. FileMode.Create then overwrites any existing file.
		/// </summary>
		public void WriteFile(string path)
		{
			if(!System.IO.Directory.Exists(path.Substring(0, path.LastIndexOf('/'))))
			{
				System.IO.Directory.CreateDirectory(path.Substring(0, path.LastIndexOf('/')));
			}
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(GameplayObjectSerialization));

			using (var stream = new System.IO.FileStream(path, System.IO.FileMode.Create))
			{
				xmlSerializer.Serialize(stream, this);
			}
		}

		public void ReadFile(string path)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(GameplayObjectSerialization));
			using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open))
			{
				GameplayObjectSerialization buff = xmlSerializer.Deserialize(stream) as GameplayObjectSerialization;

				ID = buff.ID;
				position = buff.position;
				rotation = buff.rotation;
				isClicked = buff.isClicked;
				isActive = buff.isActive;
				isVisible = buff.isVisible;
				// The list reference is taken over from the read copy rather than filled item by
				// item.
				operationsIds = buff.operationsIds;
			}
		}

	}
}
