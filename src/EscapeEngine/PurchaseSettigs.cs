/*
 * Holds store product identifiers read from XML attributes as plain strings: four bonus packs, ad
 * removal, an all-in-one package and a single item.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;

namespace EscapeEngine
{
	[Serializable]
	public class PurchaseSettigs
	{
		[XmlAttribute("bonuspack1id")]
		public string BonusPack1ID;
		
		[XmlAttribute("bonuspack2id")]
		public string BonusPack2ID;
		
		[XmlAttribute("bonuspack3id")]
		public string BonusPack3ID;

		[XmlAttribute("bonuspack4id")]
		public string BonusPack4ID;
		
		[XmlAttribute("removeadsid")]
		public string RemoveAdsID;
		
		[XmlAttribute("allinpackageid")]
		public string AllInPackageID;
        
        [XmlAttribute("itemid")]
        public string ItemID;
	}
}
