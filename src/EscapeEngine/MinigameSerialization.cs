/*
 * Holds the saved state of one minigame, its id and a single boolean state, as attributes in its
 * own XML file. WriteFile creates the folder before the last '/' and overwrites the file. ReadFile
 * copies the id and state from a freshly deserialized instance.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;

namespace EscapeEngine
{
	[XmlRoot("MinigameSerialization")]
	public class MinigameSerialization : IXmlSerialization
	{
		[XmlAttribute("ID")]
		public int ID;
		[XmlAttribute("State")]
		public bool state;
		
		public void WriteFile(string path)
		{
			if(!System.IO.Directory.Exists(path.Substring(0, path.LastIndexOf('/'))))
			{
				System.IO.Directory.CreateDirectory(path.Substring(0, path.LastIndexOf('/')));
			}
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(MinigameSerialization));
			
			using (var stream = new System.IO.FileStream(path, System.IO.FileMode.Create))
			{
				xmlSerializer.Serialize(stream, this);
			}
		}
		
		public void ReadFile(string path)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(MinigameSerialization));
			using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open))
			{
				// LoadMinigamesData compares the ID read here with each minigame's ID to choose
				// which one to restore.
				MinigameSerialization buff = xmlSerializer.Deserialize(stream) as MinigameSerialization;
				
				ID = buff.ID;
				state = buff.state;
			}
		}
	}
}
