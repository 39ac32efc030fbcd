/*
 * Holds app-wide tuning values read from XML attributes as raw strings. The getters convert them
 * on each call: the inventory cell count to an int, and the three animation times to floats.
 * Nothing is cached, so a missing or malformed attribute only fails when its getter runs.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;

namespace EscapeEngine
{
	[Serializable]
	public class AppSettings
	{
		[XmlAttribute("cellsInInventory")]
		public string cellsInInventory;

        [XmlAttribute("animationToInventoryTime")]
        public string animationToInventoryTime;

		[XmlAttribute("animationInInventoryTime")]
		public string animationInInventoryTime;

		[XmlAttribute("specialSignAnimationTime")]
		public string specialSignAnimationTime;

		[XmlAttribute("bundleVersion")]
        public string bundleVersion;

        [XmlAttribute("internalGameNumber")]
        public string internalGameNumber;

		/// <summary>
		/// Parses on every call in the current culture; e.g. "6" gives 6, while a missing attribute
		/// (null) or non-integer text throws here.
		/// </summary>
		public int GetCellsInInventoryCount()
		{
			return int.Parse(cellsInInventory);
		}

		/// <summary>
		/// The XML holds dot-decimal times, so they are read in the invariant culture whatever the
		/// device's locale.
		/// </summary>
		public float GetAnimationToInventoryTime()
		{
			return float.Parse(animationToInventoryTime, CultureInfo.InvariantCulture);
		}

		public float GetAnimationInInventoryTime()
		{
			return float.Parse(animationInInventoryTime, CultureInfo.InvariantCulture);
		}

		public float GetSpecialSignAnimationTime()
		{
			return float.Parse(specialSignAnimationTime, CultureInfo.InvariantCulture);
		}
	}
}
