/*
 * Saved level index and collected item count, stored as XML attributes.
 */
using System;
using System.Xml.Serialization;

namespace EscapeEngine
{
	[Serializable]
	public class UserData
	{
		[XmlAttribute("savedlevelindex")]
		public int SavedLevelIndex;
		[XmlAttribute("collecteditemscount")]
		public int CollectedItems;
	}
}
