// Stand-in for the UnityEngine.SocialPlatforms namespace, which the game imports without using a
// member of it.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
    }
}
