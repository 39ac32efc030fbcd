/*
 * Holds a build date string and a flag for whether to show it, both read as XML attributes.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;

namespace EscapeEngine
{
    [Serializable]
    public class BuildDate
    {
        [XmlAttribute("Date")]
        public string Date;
        [XmlAttribute("Show")]
        public bool Show;
    }
}
