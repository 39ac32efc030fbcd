namespace EscapeEngine
{
    /// <summary>
    /// Saved state that writes itself to and reads itself from an XML file. The path must contain
    /// '/', since the implementers find the folder to create by its last '/'.
    /// </summary>
    public interface IXmlSerialization
    {
        void WriteFile(string path);

        void ReadFile(string path);
    }
}
