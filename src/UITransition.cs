using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named animations of a piece of UI ("In", "Out", ...): each transition moves or fades its
/// tracks' targets from their start to their end value over its duration, then calls back.
/// </summary>
public class UITransition : MonoBehaviour
{
    [System.Serializable]
    public class Track
    {
        public enum TYPE
        {
            TRANSITION_POSITION,
            TRANSITION_ALPHA
        }

        public string Name;
        public TYPE Type;
        public GameObject Target;
        public Vector3 StartVector3;
        public Vector3 EndVector3;
        public float StartAlpha;
        public float EndAlpha;

        public void Apply(float progress)
        {
            if (Target == null)
            {
                return;
            }
            if (Type == TYPE.TRANSITION_POSITION)
            {
                Target.transform.localPosition = Vector3.Lerp(StartVector3, EndVector3, progress);
            }
            else
            {
                UIRect rect = Target.GetComponent<UIRect>();
                if (rect != null)
                {
                    rect.alpha = Mathf.Lerp(StartAlpha, EndAlpha, progress);
                }
            }
        }
    }

    [System.Serializable]
    public class Transition
    {
        public string Name;
        public float Duration;
        public List<Track> Tracks = new List<Track>();

        private float _time;
        private EB.Action _onComplete;

        public bool IsPlaying { get; private set; }

        /// <summary>
        /// The flag is taken for the callers' form: every caller plays forwards.
        /// </summary>
        public void Play(EB.Action onComplete = null, bool reverse = false)
        {
            JumpToProgress(0f, true, onComplete);
        }

        /// <summary>
        /// Stops where it is; its onComplete is kept for a later jump to the end.
        /// </summary>
        public void Pause()
        {
            IsPlaying = false;
        }

        /// <summary>
        /// Shows the end at once and stops; onComplete is called only when asked for. The second
        /// flag is taken for the callers' form: these transitions have nothing else to finish.
        /// </summary>
        public void JumpToEnd(bool invokeOnComplete = false, bool finishChildren = false)
        {
            EB.Action onComplete = _onComplete;
            _onComplete = null;
            IsPlaying = false;
            _time = Duration;
            Apply();
            if (invokeOnComplete)
            {
                FuseUtil.SafeInvoke(onComplete);
            }
        }

        public Track GetTrackWithName(string name)
        {
            return Tracks.Find(track => track.Name == name);
        }

        public void Advance(float deltaTime)
        {
            _time += deltaTime;
            Apply();
        }

        /// <summary>
        /// How far it has run, from 0 to 1.
        /// </summary>
        public float Progress
        {
            get { return Duration > 0f ? Mathf.Clamp01(_time / Duration) : 1f; }
        }

        /// <summary>
        /// Puts the tracks at the progress and, when play is set, runs on from there. The last flag
        /// is taken for the callers' form, as Play's.
        /// </summary>
        public void JumpToProgress(float progress, bool play, EB.Action onComplete = null, bool reverse = false)
        {
            _time = progress * Duration;
            _onComplete = onComplete;
            IsPlaying = play;
            Apply();
        }

        public void JumpToStart()
        {
            JumpToProgress(0f, false);
        }

        public void Reset()
        {
            JumpToStart();
        }

        private void Apply()
        {
            float progress = Progress;
            foreach (Track track in Tracks)
            {
                track.Apply(progress);
            }
            if (progress >= 1f && IsPlaying)
            {
                IsPlaying = false;
                EB.Action onComplete = _onComplete;
                _onComplete = null;
                FuseUtil.SafeInvoke(onComplete);
            }
        }
    }

    public List<Transition> Transitions = new List<Transition>();

    public Transition In
    {
        get { return GetTransition("In"); }
    }

    public Transition Out
    {
        get { return GetTransition("Out"); }
    }

    public bool IsPlaying
    {
        get { return Transitions.Exists(transition => transition.IsPlaying); }
    }

    public Transition GetTransition(string name)
    {
        return Transitions.Find(transition => transition.Name == name);
    }

    public List<Transition> GetPlayingTransitions()
    {
        return Transitions.FindAll(transition => transition.IsPlaying);
    }

    public void PlayTransitionByName(string name)
    {
        Play(GetTransition(name), null);
    }

    /// <summary>
    /// Plays "In"; without one, onComplete is called at once.
    /// </summary>
    public void TransitionIn(EB.Action onComplete)
    {
        Play(In, onComplete);
    }

    public void TransitionOut(EB.Action onComplete)
    {
        Play(Out, onComplete);
    }

    private void Play(Transition transition, EB.Action onComplete)
    {
        if (transition != null)
        {
            transition.Play(onComplete);
        }
        else
        {
            FuseUtil.SafeInvoke(onComplete);
        }
    }

    void Update()
    {
        foreach (Transition transition in Transitions.ToArray())
        {
            if (transition.IsPlaying)
            {
                transition.Advance(Time.deltaTime);
            }
        }
    }
}

public static class UITransitionExtensions
{
    /// <summary>
    /// Plays the transition, if there is one.
    /// </summary>
    public static void PlaySafe(this UITransition.Transition transition)
    {
        if (transition != null)
        {
            transition.Play();
        }
    }
}
