// Stand-in for the Unity engine (UnityEngine.StateMachineBehaviour): a script on an animator
// state, told when the animator leaves the state. The stand-in animator plays no states, so
// whoever stands in for it calls OnStateExit. Not the engine's code.
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
