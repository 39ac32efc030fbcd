/*
 * Package states; packageIn_Lock is first, so an unset field holds it.
 */
namespace EscapeEngine.UILogic
{
    public enum UIPackageInState
    {
        packageIn_Lock,
        packageIn_Purchased,
        packageIn_Downloading,
        packageIn_DownloadingPause,
        packageIn_DownloadingFail
    }
}
