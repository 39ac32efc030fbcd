namespace EscapeEngine.Minigame
{
    /// <summary>
    /// A part of a minigame that can go back to its starting state when the minigame is reset.
    /// </summary>
    public interface IResettable
    {
        void Reset();
    }
}
