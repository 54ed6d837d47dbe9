/*
 * Holds a tree's shared state in three keyed stores: objects, floats and countdown timers. Timers
 * are drawn from a pool and tracked both in a dictionary for lookup by key and in a list for
 * ordered updates. They go back to the pool when they reach zero in UpdateTimers, which Tick calls
 * once per frame, or when StopAllTimers runs.
 */
using System.Text;
using System.Collections.Generic;
using EB;

namespace BT
{
    /// <summary>
    /// Countdown that never goes below zero; a negative or zero start time counts as already
    /// finished.
    /// </summary>
    public class Timer
    {
        public string Key { get; private set; }

        public float Time { get; private set; }

        public bool IsFinished()
        {
            return this.Time <= 0.0f;
        }

        public void Init(string key, float time)
        {
            this.Key = key;
            this.Time = UnityEngine.Mathf.Max(0.0f, time);
        }

        public void Reset()
        {
            this.Key = string.Empty;
            this.Time = 0.0f;
        }

        public void Update(float dT)
        {
            this.Time = UnityEngine.Mathf.Max(0.0f, this.Time - dT);
        }
    }

    public class Blackboard
    {
        public Blackboard()
        {
            this._memory = new Dictionary<string, object>();

            this._floats = new Dictionary<string, float>(Blackboard.kInitFloatCapacity);

            this._timerPool = new Pool<Timer>(Blackboard.kInitTimerCapacity, Blackboard.OnCreateTimer);
            this._activeTimersDict = new Dictionary<string, Timer>(Blackboard.kInitTimerCapacity);
            this._activeTimers = new List<Timer>(Blackboard.kInitTimerCapacity);
        }

        /// <summary>
        /// Casts the stored object to T, so a value stored as another type throws
        /// InvalidCastException; a missing key gives defaultValue.
        /// </summary>
        public T Get<T>(string key, T defaultValue)
        {
            object rawValue = null;
            if (this._memory.TryGetValue(key, out rawValue))
            {
                return (T)rawValue;
            }

            return defaultValue;
        }

        public void Set<T>(string key, T value)
        {
            this._memory[key] = value;
        }

        public float GetFloat(string key, float defaultValue = 0.0f)
        {
            float value;
            if (this._floats.TryGetValue(key, out value))
            {
                return value;
            }

            return defaultValue;
        }

        public void SetFloat(string key, float value)
        {
            this._floats[key] = value;
        }

        public float GetTimerValue(string key)
        {
            Timer timer;
            if (this._activeTimersDict.TryGetValue(key, out timer))
            {
                return timer.Time;
            }

            return 0.0f;
        }

        /// <summary>
        /// An existing timer for the key is restarted with the new time rather than duplicated.
        /// </summary>
        public void StartTimer(string key, float time)
        {
            Timer timer = this.GetTimer(key);
            if (timer == null)
            {
                timer = this._timerPool.Use();
                this._activeTimersDict[key] = timer;
                this._activeTimers.Add(timer);
            }

            timer.Init(key, time);
        }

        public Timer GetTimer(string key)
        {
            Timer timer = null;
            this._activeTimersDict.TryGetValue(key, out timer);
            return timer;
        }

        public void Clear()
        {
            this._memory.Clear();
            this._floats.Clear();
            this.StopAllTimers();
        }
        
        public string GetDebugString()
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, object> entry in this._memory)
            {
                builder.AppendLine(entry.Key + " = " + entry.Value.ToString());
            }

            foreach (KeyValuePair<string, float> entry in this._floats)
            {
                builder.AppendLine(entry.Key + " = " + entry.Value.ToString());
            }

            return builder.ToString();
        }

        public List<string> GetKeys()
        {
            return new List<string>(this._memory.Keys);
        }

        public List<string> GetFloatKeys()
        {
            return new List<string>(this._floats.Keys);
        }

        /// <summary>
        /// Returns the live list, which UpdateTimers and StopAllTimers change in place.
        /// </summary>
        public List<Timer> GetActiveTimers()
        {
            return this._activeTimers;
        }

        /// <summary>
        /// Walks backward so RemoveAt does not skip the next timer. Example: a timer started at 1.0
        /// is left at 0.4 by an update of 0.6; a second 0.6 clamps it to 0 and removes it, after
        /// which GetTimerValue reports 0.
        /// </summary>
        public void UpdateTimers(float dT)
        {
            for (int index = this._activeTimers.Count - 1; index >= 0; index--)
            {
                Timer timer = this._activeTimers[index];
                timer.Update(dT);
                if (timer.IsFinished())
                {
                    this._activeTimersDict.Remove(timer.Key);
                    this._activeTimers.RemoveAt(index);
                    this._timerPool.Recycle(timer);
                }
            }
        }

        /// <summary>
        /// Reset clears key and time before each timer returns to the pool. Both lookups are
        /// emptied only after the loop, so indexing stays valid.
        /// </summary>
        public void StopAllTimers()
        {
            for (int index = 0; index < this._activeTimers.Count; index++)
            {
                Timer timer = this._activeTimers[index];
                timer.Reset();
                this._timerPool.Recycle(timer);
            }

            this._activeTimers.Clear();
            this._activeTimersDict.Clear();
        }

        private static Timer OnCreateTimer()
        {
            return new Timer();
        }

        /// <summary>
        /// Starting capacities only; the collections grow past them.
        /// </summary>
        private const int kInitFloatCapacity = 64;
        private const int kInitTimerCapacity = 8;
        
        private Dictionary<string, object> _memory;

        private Dictionary<string, float> _floats;

        private Pool<Timer> _timerPool;

        private Dictionary<string, Timer> _activeTimersDict;

        private List<Timer> _activeTimers;
    }
}
