// Stand-in for Chronos' Recorder<T>: records snapshots while the global clock runs forward, replays them lerped while it runs backwards.
using System.Collections.Generic;
using UnityEngine;

namespace Chronos
{
    public abstract class Recorder<TSnapshot> : MonoBehaviour
    {
        public float recordingInterval = 0.5f;

        [System.NonSerialized] GlobalClock clock;
        [System.NonSerialized] readonly List<float> times = new List<float>();
        [System.NonSerialized] readonly List<TSnapshot> snapshots = new List<TSnapshot>();
        [System.NonSerialized] float localTime;
        [System.NonSerialized] bool rewinding;

        protected virtual void Awake()
        {
        }

        protected abstract TSnapshot CopySnapshot();

        protected abstract void ApplySnapshot(TSnapshot snapshot);

        protected abstract TSnapshot LerpSnapshots(TSnapshot from, TSnapshot to, float t);

        protected virtual void Update()
        {
            if (clock == null)
            {
                // Follows only the first GlobalClock found in the scene, whereas a Chronos
                // recorder takes its time from its object's Timeline.
                clock = FindObjectOfType<GlobalClock>();
                if (clock == null)
                {
                    return;
                }
            }
            float delta = Time.deltaTime * clock.localTimeScale;
            if (delta > 0f)
            {
                rewinding = false;
                DropAfter(localTime, 0);
                if (times.Count == 0)
                {
                    Record();
                }
                localTime += delta;
                if (localTime - times[times.Count - 1] >= recordingInterval)
                {
                    Record();
                }
            }
            else if (delta < 0f && times.Count > 0)
            {
                if (!rewinding)
                {
                    rewinding = true;
                    if (localTime > times[times.Count - 1])
                    {
                        Record();
                    }
                }
                localTime = Mathf.Max(localTime + delta, times[0]);
                // Keep the first snapshot newer than the local time: it bounds the interpolation.
                DropAfter(localTime, 1);
                int last = times.Count - 1;
                if (last == 0 || times[last] <= localTime)
                {
                    ApplySnapshot(snapshots[last]);
                    return;
                }
                float span = times[last] - times[last - 1];
                float t = span > 0f ? (localTime - times[last - 1]) / span : 1f;
                ApplySnapshot(LerpSnapshots(snapshots[last - 1], snapshots[last], t));
            }
        }

        void Record()
        {
            times.Add(localTime);
            snapshots.Add(CopySnapshot());
        }

        void DropAfter(float time, int keep)
        {
            while (times.Count > 0 && times[times.Count - 1] > time && (keep == 0 || (times.Count > 1 && times[times.Count - 2] > time)))
            {
                times.RemoveAt(times.Count - 1);
                snapshots.RemoveAt(snapshots.Count - 1);
            }
        }
    }
}
