/*
 * Mini menu states; state_Close is first, so it is the default.
 */
namespace EscapeEngine.UILogic
{
    public enum UIMiniMenuState
    {
        state_Close,
        state_Loading,
        state_Purchased,
        state_Error,
        state_InternetError,
        state_DownloadPackError
    }
}
