/*
 * Kinds of menu transition; transition_Bonus is first, so it is the default value.
 */
namespace EscapeEngine
{
    public enum TransitionMenuType
    {
        transition_Bonus,
        transition_HowToPlay,
        transition_ItemsBuyMenu,
        transition_MoreGamesAndroid,
        transition_Rate,
        transition_SecretRoom,
        transition_Walkthroughs,
        transition_WatchVideo
    }
}
