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

        public void Play(EB.Action onComplete = null)
        {
            _time = 0f;
            _onComplete = onComplete;
            IsPlaying = true;
            Apply();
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

        private void Apply()
        {
            float progress = Duration > 0f ? Mathf.Clamp01(_time / Duration) : 1f;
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

    public Transition GetTransition(string name)
    {
        return Transitions.Find(transition => transition.Name == name);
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
