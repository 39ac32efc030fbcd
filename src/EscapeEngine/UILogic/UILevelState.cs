/*
 * Level entry states; level_Lock is first, so it is the default.
 */
namespace EscapeEngine.UILogic
{
    public enum UILevelState
    {
        level_Lock,
        level_Close,
        level_Open,
        level_Complete,
        level_Hidden
    }
}
