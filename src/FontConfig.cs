/*
 * Reads and writes the list of per-language button layouts inside a Languages element,
 * deserializing each Language child in turn until the closing tag. GetLanguageConfig picks an
 * entry by its position for the current Localization.language name. It does not look at each
 * entry's language attribute, so the order of entries in the file decides which layout each
 * language gets.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;
using UnityEngine;

[XmlRoot("Languages")]
public class FontConfig : IXmlSerializable
{
    private List<Language> languages;

    public XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        reader.ReadStartElement();
        languages = new List<Language>();
        XmlSerializer serializer = new XmlSerializer(typeof(Language));

        while (reader.NodeType != XmlNodeType.EndElement)
        {
            languages.Add((Language)serializer.Deserialize(reader));
            
        }

        reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
        

        XmlSerializer serializer = new XmlSerializer(typeof(Language));

        foreach (var item in languages)
        {
            serializer.Serialize(writer, item);
        }
    }

    public Language GetLanguageConfig()
    {
        // The positions are fixed: English 0, German 1, Japanese 2, French 3, Chinese 4, Korean 5,
        // Portuguese 6, Russian 7 and Spanish 8. So Korean needs at least six entries, and a list
        // shorter than the chosen position throws ArgumentOutOfRangeException.
        if(Localization.language.Equals("English")) { return languages[0]; }
        if (Localization.language.Equals("German")) { return languages[1]; }
        if (Localization.language.Equals("Japanese")) { return languages[2]; }
        if (Localization.language.Equals("French")) { return languages[3]; }
        if (Localization.language.Equals("Chinese")) { return languages[4]; }
        if (Localization.language.Equals("Korean")) { return languages[5]; }
        if (Localization.language.Equals("Portuguese")) { return languages[6]; }
        if (Localization.language.Equals("Russian")) { return languages[7]; }
        if (Localization.language.Equals("Spanish")) { return languages[8]; }


        // Any other language name falls back to the first entry.
        return  languages[0];
    }
}
