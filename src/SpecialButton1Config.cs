/*
 * Holds four integer layout values for the first special button (font size, background width,
 * background height and shift distance) and maps them to attributes of a SpecialButton1 XML
 * element. XmlSerializer calls ReadXml and WriteXml through IXmlSerializable, and the getters then
 * return the parsed values. Each value stays zero until a read succeeds.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

[System.Serializable]
[XmlRoot("SpecialButton1")]
public class SpecialButton1Config : IXmlSerializable
{
    private int fontSize;
    private int backgroundWidth;
    private int backgroundHeight;
    private int shiftDistance;

    public XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        // If the reader is not on a SpecialButton1 element, nothing is parsed and the reader does
        // not move.
        if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "SpecialButton1")
        {
            // Every attribute must be present and numeric, because int.Parse throws on a null or
            // non-numeric string. For example, height="60" makes GetBackgroundHeight return 60.
            fontSize = int.Parse(reader.GetAttribute("fontSize"));
            backgroundWidth = int.Parse(reader.GetAttribute("width"));
            backgroundHeight = int.Parse(reader.GetAttribute("height"));
            shiftDistance = int.Parse(reader.GetAttribute("shiftDistance"));
            // Read steps past the element, which XmlSerializer expects ReadXml to consume. This
            // only works for an empty element, which is the shape WriteXml produces because it
            // writes only attributes.
            reader.Read();
        }
    }

    public void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString("fontSize", fontSize.ToString());
        writer.WriteAttributeString("width", backgroundWidth.ToString());
        writer.WriteAttributeString("height", backgroundHeight.ToString());
        writer.WriteAttributeString("shiftDistance", shiftDistance.ToString());
    }

    public int GetFontSize()
    {
        return fontSize;
    }

    public int GetBackgroundWidth()
    {
        return backgroundWidth;
    }

    public int GetBackgroundHeight()
    {
        return backgroundHeight;
    }

    public int GetShiftDistance()
    {
        return shiftDistance;
    }
}
