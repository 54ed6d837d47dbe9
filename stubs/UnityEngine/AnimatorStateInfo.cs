// Stand-in for the Unity engine (UnityEngine.AnimatorStateInfo): the state an animator callback
// reports; the stand-in animator plays no states. Not the engine's code.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }
}
