// Stand-in for Unity Ads (namespace UnityEngine.Advertisements only): the game has
// `using UnityEngine.Advertisements;` and uses no member, so this single empty class only makes
// the namespace exist.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
    }
}
