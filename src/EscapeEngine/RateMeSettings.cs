/*
 * Holds the single URL of a RateME root element, read from its url attribute.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;

namespace EscapeEngine
{
    [Serializable]
    [XmlRoot("RateME")]
    public class RateMeSettings
    {
        [XmlAttribute("url")]
        public string URL;
    }
}
