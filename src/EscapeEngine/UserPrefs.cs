/*
 * User preferences stored as XML attributes: music and sound muting, ads, whether the user has
 * rated, and the last rated level.
 */
using System;
using System.Xml.Serialization;

namespace EscapeEngine
{
	[Serializable]
	public class UserPrefs
	{
		[XmlAttribute("mutemusic")]
		public bool MuteMusic;
		[XmlAttribute("mutesfx")]
		public bool MuteSFX;
		[XmlAttribute("isadenable")]
		public bool IsAdEnable;
		[XmlAttribute("wasrate")]
		public bool WasRate;
		[XmlAttribute("lastratelevel")]
		public int LastRateLevel;
	}
}
