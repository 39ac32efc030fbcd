namespace EscapeEngine
{
    /// <summary>
    /// Read from PackConfig by name. Level_Lock is the zero value, which UnlockPack treats as a
    /// level with no state yet.
    /// </summary>
    public enum LevelState
    {
        Level_Lock,
        Level_Close,
        Level_Open,
        Level_Complete,
        Level_Hidden
    }
}
