using UnityEngine;

/// <summary>
/// What WWWLoading.DownloadObject hands back: the caller's key, the finished request and whether
/// it failed.
/// </summary>
public struct WWWLoadingObject
{
    public string key;
    public WWW www;
    public WWWLoadingError error;
}
