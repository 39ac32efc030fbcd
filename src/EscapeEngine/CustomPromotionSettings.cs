/*
 * Holds three addresses read from XML attributes as plain strings: a general XML address and
 * separate server addresses for Android and iOS.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;

namespace EscapeEngine
{
    [Serializable]
    public class CustomPromotionSettings
    {
        [XmlAttribute("xmlurl")]
        public string XmlURL;

        [XmlAttribute("xmlserverandroidurl")]
        public string XmlServerAndroidUrl;

        [XmlAttribute("xmlserveriosurl")]
        public string XmlServerIosUrl;
    }
}
