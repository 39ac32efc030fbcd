/*
 * Lists the target platforms; Android is its only member.
 */
namespace EscapeEngine
{
    public enum Platforms
    {
        Android
    }
}
