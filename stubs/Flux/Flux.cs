// Stands in for the Flux cutscene plugin's sequence and event (namespace Flux). A playing FSequence
// advances its time after Update (scaled time) and triggers each FEvent below it once the time
// reaches the event's start time; Pause keeps the time, Stop rewinds to the start.
using System.Collections.Generic;
using UnityEngine;

namespace Flux
{
    public class FSequence : MonoBehaviour
    {
        static readonly List<FSequence> playing = new List<FSequence>();

        float time;
        readonly HashSet<FEvent> triggered = new HashSet<FEvent>();

        static FSequence()
        {
            FrameLoop.UpdateStep += Step;
            FrameLoop.Resetting += playing.Clear;
        }

        public void Play()
        {
            if (!playing.Contains(this)) playing.Add(this);
        }

        public void Pause() => playing.Remove(this);

        public void Stop()
        {
            playing.Remove(this);
            time = 0;
            triggered.Clear();
        }

        static void Step()
        {
            playing.RemoveAll(s => s == null);
            foreach (FSequence s in playing.ToArray())
            {
                if (!s.enabled || !s.gameObject.activeInHierarchy) continue;
                s.time += Time.deltaTime;
                foreach (FEvent e in s.GetComponentsInChildren<FEvent>())
                {
                    if (e._startTime > s.time || !s.triggered.Add(e)) continue;
                    try
                    {
                        e.Trigger(s.time - e._startTime);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
            }
        }
    }

    /// <summary>An event on a sequence's timeline, acting on its owner's transform.</summary>
    public class FEvent : MonoBehaviour
    {
        [SerializeField] Transform _owner;
        [SerializeField] internal float _startTime;

        public Transform Owner => _owner;

        internal void Trigger(float timeSinceTrigger) => OnTrigger(timeSinceTrigger);

        protected virtual void OnTrigger(float timeSinceTrigger) { }
    }
}
