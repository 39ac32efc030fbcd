/*
 * Holds one language's button layout: a language attribute plus four button configs, read and
 * written as child elements in the fixed order BaseButton, SpecialButton1, SpecialButton2,
 * BigButton. ReadXml hands each child to a new XmlSerializer. That type's ReadXml parses the
 * attributes and steps past the element, so the reader reaches the next child in turn. WriteXml
 * emits the children in the same order, so a written file reads back.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

[System.Serializable]
[XmlRoot("Language")]
public class Language : IXmlSerializable
{
    private string language;
    private BaseButtonConfig baseButtonConfig;
    private SpecialButton1Config specialButton1Config;
    private SpecialButton2Config specialButton2Config;
    private BigButtonConfig bigButtonConfig;

    public BaseButtonConfig UIBaseButtonConfig { get { return baseButtonConfig; } }
    public SpecialButton1Config UISpecialButton1Config { get { return specialButton1Config; } }
    public SpecialButton2Config UISpecialButton2Config { get { return specialButton2Config; } }
    public BigButtonConfig UIBigButtonConfig { get { return bigButtonConfig; } }

    public XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        // Read first, while the reader still sits on the Language start element.
        language = reader.GetAttribute("language");

        // Skips forward to the first BaseButton element, passing whitespace and any other nodes
        // before it.
        reader.ReadToFollowing("BaseButton");

        XmlSerializer baseButtonSerializer = new XmlSerializer(typeof(BaseButtonConfig));
        baseButtonConfig = (BaseButtonConfig)baseButtonSerializer.Deserialize(reader);

        // The children in the file must come in the same order as these four calls, because each
        // call reads whatever element the reader has reached.
        XmlSerializer specialButton1Serializer = new XmlSerializer(typeof(SpecialButton1Config));
        specialButton1Config = (SpecialButton1Config)specialButton1Serializer.Deserialize(reader);

        XmlSerializer specialButton2Serializer = new XmlSerializer(typeof(SpecialButton2Config));
        specialButton2Config = (SpecialButton2Config)specialButton2Serializer.Deserialize(reader);

        XmlSerializer bigButtonSerializer = new XmlSerializer(typeof(BigButtonConfig));
        bigButtonConfig = (BigButtonConfig)bigButtonSerializer.Deserialize(reader);
        // Leaves the reader on the next Language or the end of the list.
        reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
        // The serializer has already opened the Language element, so attributes written here land
        // on it, and it closes the element itself.
        writer.WriteAttributeString("language", language);

        XmlSerializer baseButtonSerializer = new XmlSerializer(typeof(BaseButtonConfig));
        baseButtonSerializer.Serialize(writer, baseButtonConfig);

        XmlSerializer specialButton1Serializer = new XmlSerializer(typeof(SpecialButton1Config));
        specialButton1Serializer.Serialize(writer, specialButton1Config);

        XmlSerializer specialButton2Serializer = new XmlSerializer(typeof(SpecialButton2Config));
        specialButton2Serializer.Serialize(writer, specialButton2Config);

        XmlSerializer bigButtonSerializer = new XmlSerializer(typeof(BigButtonConfig));
        bigButtonSerializer.Serialize(writer, bigButtonConfig);
    }
}
