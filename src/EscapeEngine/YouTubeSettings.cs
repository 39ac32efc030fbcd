/*
 * Holds a YouTube public key, stored as an XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace EscapeEngine
{
	[Serializable]
	public class YouTubeSettings
	{
		[XmlAttribute("youtubepublickey")]
		public string YouTubePublicKey;
	}
}
