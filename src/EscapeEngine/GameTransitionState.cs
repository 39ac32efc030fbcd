/*
 * Whether the game is in the menus or inside a level.
 */
namespace EscapeEngine
{
    public enum GameTransitionState
    {
        MainMenu,
        OnLevel
    }
}
