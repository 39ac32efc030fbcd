namespace EscapeEngine
{
    /// <summary>
    /// A room of the level, as opposed to a minigame; the unit the location buttons and
    /// SwitchLocationAction move between.
    /// </summary>
    public class GameLocation : Location
    {
    }
}
