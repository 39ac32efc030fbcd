/*
 * Holds the ids of the objects currently held in the inventory. They are written to one XML file
 * under an inventoryObjectsIds array element and read back into the same list field.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;
using System.Collections.Generic;

using EscapeEngine.Math;

namespace EscapeEngine
{
	[XmlRoot("InventorySerialization")]
	public class InventorySerialization : IXmlSerialization
	{
		[XmlArray("inventoryObjectsIds")]
		public List<int> inventoryObjectsIds = new List<int>();

		/// <summary>
		/// The file keeps the list order, and LoadInventoryData re-adds objects to the inventory in
		/// that order.
		/// </summary>
		public void WriteFile(string path)
		{
			if(!System.IO.Directory.Exists(path.Substring(0, path.LastIndexOf('/'))))
			{
				System.IO.Directory.CreateDirectory(path.Substring(0, path.LastIndexOf('/')));
			}
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(InventorySerialization));
			
			using(var stream = new System.IO.FileStream(path, System.IO.FileMode.Create))
			{
				xmlSerializer.Serialize(stream, this);
			}
		}
		
		public void ReadFile(string path)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(InventorySerialization));
			using(System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open))
			{
				InventorySerialization buff = xmlSerializer.Deserialize(stream) as InventorySerialization;

				// Replaces the list outright with the one read from the file, then logs each id
				// with its position, e.g. "inventoryObjectsIds0 = 12".
				inventoryObjectsIds = buff.inventoryObjectsIds;
				for(int i = 0; i < inventoryObjectsIds.Count; i++)
				{
					Debug.Log("inventoryObjectsIds" + i + " = " + inventoryObjectsIds[i]);
				}
			}
		}
	}
}
