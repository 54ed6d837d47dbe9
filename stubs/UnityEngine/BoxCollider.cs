// Stand-in for the Unity engine's BoxCollider: it marks an object that takes touches; the touches
// themselves come from StandInEngine.Touch. Not the engine's code.
namespace UnityEngine
{
    public class BoxCollider : Component
    {
    }
}
