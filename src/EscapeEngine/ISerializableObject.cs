namespace EscapeEngine
{
    /// <summary>
    /// A scene object whose state is saved to, and restored from, its own XML file.
    /// </summary>
    public interface ISerializableObject
    {
        void Save();

        /// <summary>
        /// settings is the implementer's own *Serialization type, already read from file.
        /// </summary>
        void Restore(IXmlSerialization settings);
    }
}
