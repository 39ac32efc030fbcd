/*
 * Tracks collected item ids together with a total item count. They are stored as an Items element
 * with an itemsCount attribute and a CollectedIDs child holding one ItemID element per id. AddID
 * skips ids already present, so the list holds no duplicates, and each id passes through the XML
 * as its decimal string.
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
    [XmlRoot("Items")]
    public class ItemSettings : IXmlSerializable
    {
        private int _itemsCount;
        private List<int> itemIDList = new List<int>();
        // Built once: a serializer with its own root is not cached by the framework.
        private static readonly XmlSerializer itemsSer = new XmlSerializer(typeof(string), new XmlRootAttribute("ItemID"));
        public int ItemsCount { get { return _itemsCount; } set { _itemsCount = value; } }

        public bool Contains(int id)
        {
            return itemIDList.Contains(id);
        }

        /// <summary>
        /// Adding an id that is already present does nothing; Contains is a linear scan, so the
        /// check grows with the list.
        /// </summary>
        public void AddID(int id)
        {
            if (!Contains(id))
            {
                itemIDList.Add(id);
            }
        }

        #region IXmlSerializable implementation
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();

            // int.Parse throws when itemsCount is missing or is not a whole number.
            _itemsCount = int.Parse(reader.GetAttribute("itemsCount"));

            reader.ReadToFollowing("CollectedIDs");
            // Steps inside CollectedIDs; each Deserialize call then consumes one ItemID element
            // until the end tag.
            reader.ReadStartElement();

            itemIDList = new List<int>();
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                string id = itemsSer.Deserialize(reader) as string;
                itemIDList.Add(int.Parse(id));
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            Debug.Log("ItemSettings.WriteXml");
            // ItemsCount is written as it was set, not counted from the id list, so the two can
            // differ; e.g. a count of 10 with 3 collected ids.
            writer.WriteAttributeString("itemsCount", ItemsCount.ToString());
            writer.WriteStartElement("CollectedIDs");
            for (int i = 0; i < itemIDList.Count; i++)
            {
                itemsSer.Serialize(writer, itemIDList[i].ToString());
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
