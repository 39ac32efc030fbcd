/*
 * Walkthrough states: the five-state pattern of the level states plus walkthroughs_GoToBonus.
 */
namespace EscapeEngine.UILogic
{
    public enum UIWalkthroughsState
    {
        walkthroughs_Lock,
        walkthroughs_Close,
        walkthroughs_Open,
        walkthroughs_Complete,
        walkthroughs_Hidden,
        walkthroughs_GoToBonus
    }
}
