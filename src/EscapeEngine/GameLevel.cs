/*
 * Describes one level of a pack, with its localization key, scene name, icon name and progress
 * state, and reads and writes itself by hand as attributes of a Level element. ReadXml fills the
 * fields only when the reader is positioned on a Level element, and otherwise leaves them unset.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

using UnityEngine;

namespace EscapeEngine
{
    [Serializable]
    [XmlRoot("Level")]
    public class GameLevel : IXmlSerializable
    {
        private string localizationNameKey;
        private string sceneName;
        private string iconName;
        private LevelState currentLevelState;

        public string LevelName { get { return localizationNameKey; } set { localizationNameKey = value; } }
        public string LevelSceneName { get { return sceneName; } }
        public string IconName { get { return iconName; } }
        public LevelState CurrentLevelState { get { return currentLevelState; } set { currentLevelState = value; } }

        public XmlSchema GetSchema()
        {
            return null;
        }

		public void ReadXml(XmlReader reader)
		{			
			reader.MoveToContent();
			if(reader.NodeType == XmlNodeType.Element && reader.LocalName == "Level")
			{
				localizationNameKey = reader.GetAttribute("localizationNameKey");
				sceneName = reader.GetAttribute("sceneName");
				iconName = reader.GetAttribute("iconName");
				// Enum.Parse is case-sensitive here and throws if the attribute is missing or
				// names no LevelState member.
				currentLevelState = (LevelState)Enum.Parse(typeof(LevelState), reader.GetAttribute("currentLevelState"));
				// WriteXml writes no child content, so this step past the start tag leaves the
				// reader on the next Level or on the enclosing list's end tag.
				reader.Read();
			}
		}
		
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("localizationNameKey", localizationNameKey);
			writer.WriteAttributeString("sceneName", sceneName);
			writer.WriteAttributeString("iconName", iconName);
			// The state is written by member name, which is the form ReadXml's Enum.Parse reads
			// back.
			writer.WriteAttributeString("currentLevelState", currentLevelState.ToString());
		}
    }
}
