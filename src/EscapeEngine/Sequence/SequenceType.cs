namespace EscapeEngine.Sequence
{
    /// <summary>
    /// Order in which a Sequence steps through its elements.
    /// </summary>
    public enum SequenceType
    {
        Ascending,
        Descending,
        PingPong
    }
}
