/*
 * Holds advertising settings read from XML attributes as plain strings: two keys for one ad
 * network, and an app version, app id and zone id for another.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;

namespace EscapeEngine
{
    [Serializable]
    public class AdsSettings
    {
        [XmlAttribute("mopubadkey")]
        public string MoPubAdKey;

        [XmlAttribute("mopubintersticialkey")]
        public string MoPubIntersticialKey;

        [XmlAttribute("adcolonyappversion")]
        public string AdColonyAppVersion;

        [XmlAttribute("adcolonyappid")]
        public string AdColonyAppId;

        [XmlAttribute("adcolonyzoneid")]
        public string AdColonyZoneId;
    }
}
