// Stand-in for spine-unity (type Spine.Event only): the game has `using Spine;` and
// `using Event = Spine.Event;` and uses no member of it.
namespace Spine
{
    public class Event
    {
    }
}
