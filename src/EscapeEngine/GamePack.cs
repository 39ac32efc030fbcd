/*
 * Holds one pack of levels: its name key, open flag, hosted-content flag and ordered GameLevel
 * list, stored as a Pack element with a PackLevelsList child. ReadXml builds the list by handing
 * each child element to a GameLevel serializer, and WriteXml emits the same shape. Until a read
 * has filled the list, the level getters return -1 or null.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;
using System.Collections.Generic;

namespace EscapeEngine
{
	[Serializable]
	[XmlRoot("Pack")]
	public class GamePack : IXmlSerializable
	{
		#region Private fields
		private string packName;
		private bool isPackOpen;
		private List<GameLevel> levelList;
		#endregion

		#region Public properties
		public string PackName { get { return packName; } set { packName = value; } }
		public bool IsPackOpen { get { return isPackOpen; } set { isPackOpen = value; } }
		/// <summary>
		/// Only ReadXml sets this, through the private setter.
		/// </summary>
		public bool IsHostedContent { get; private set; }
		#endregion

		#region IXmlSerializable implementation
		/// <summary>
		/// A result of -1 means no list has been read yet, while 0 means a pack that was read but
		/// has no levels.
		/// </summary>
		public int GetLevelsCount()
		{
			if(levelList != null) 
			{
				return levelList.Count;
			}
			Debug.Log("Levels was not loaded for current pack");
			return -1;
		}

		/// <summary>
		/// An unloaded list or an out-of-range index is logged and gives null; e.g. with 3 levels,
		/// index 3 returns null.
		/// </summary>
		public GameLevel GetLevelByIndex(int index)
		{
			if(levelList == null || index < 0 || index >= levelList.Count)
			{
				Debug.Log("Incorrect index - more than levels in GamePack");
				return null;
			}

			return levelList[index];
		}

		public XmlSchema GetSchema()
		{
			return null;
		}
		
		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();

			packName = reader.GetAttribute("packNameKey");
			isPackOpen = bool.Parse(reader.GetAttribute("isPackOpen"));
            // If the attribute is absent, the value falls back to "false" rather than making
            // bool.Parse throw on null.
            IsHostedContent = bool.Parse(reader.GetAttribute("IsHostedContent") ?? "false");

			// Moves to the PackLevelsList start tag, passing over any other content inside the
			// Pack.
			reader.ReadToFollowing("PackLevelsList");
			
			levelList = new List<GameLevel>();
			if(!reader.IsEmptyElement)
			{					
				reader.ReadStartElement();
				XmlSerializer levelSer = new XmlSerializer(typeof(GameLevel));
				// Each Deserialize call consumes one whole Level element, so the loop stops on the
				// list's end tag.
				while(reader.NodeType != XmlNodeType.EndElement)
				{
					levelList.Add((GameLevel)levelSer.Deserialize(reader));
				}
				reader.ReadEndElement();
			}
			else
			{
				// An empty list has no end tag: step past it.
				reader.Read();
			}
			
			// The second ReadEndElement closes the Pack element itself.
			reader.ReadEndElement();
		}
		
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("packNameKey", packName);
			writer.WriteAttributeString("isPackOpen", isPackOpen.ToString());
		    writer.WriteAttributeString("IsHostedContent", IsHostedContent.ToString());

			// An empty list is written as a self-closed element, which ReadXml handles in its
			// IsEmptyElement branch.
			writer.WriteStartElement("PackLevelsList");
			XmlSerializer levelSer = new XmlSerializer(typeof(GameLevel));
			foreach(GameLevel level in levelList)
			{
				levelSer.Serialize(writer, level);
			}
			writer.WriteEndElement();
		}
		#endregion
	}
}
