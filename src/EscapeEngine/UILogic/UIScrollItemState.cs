/*
 * Scroll item states; item_Lock is first, so it is the default.
 */
namespace EscapeEngine.UILogic
{
    public enum UIScrollItemState
    {
        item_Lock,
        item_Close,
        item_Open,
        item_Complete,
        item_Hidden
    }
}
