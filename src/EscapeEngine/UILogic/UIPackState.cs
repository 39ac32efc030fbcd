/*
 * Pack states; pack_Lock is first, so it is the default value.
 */
namespace EscapeEngine.UILogic
{
    public enum UIPackState
    {
        pack_Lock,
        pack_Purchased,
        pack_Downloading,
        pack_PauseDownloading,
        pack_FailDownloading
    }
}
