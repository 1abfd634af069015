/*
 * Lets the Chronos recorder capture and restore the time value of the TimerUI on the same
 * GameObject, interpolating between recorded values when blending.
 */
using Chronos;
using UnityEngine;

public class TimerRecorder : Recorder<TimerRecorder.Snapshot>
{
	TimerUI timer;

    public struct Snapshot
    {
        public float time;
    }

    protected override void Awake()
    {
        timer = GetComponent<TimerUI>();
        base.Awake();
    }

    protected override Snapshot CopySnapshot()
    {
        return new Snapshot()
        {
			time = timer.time
        };
    }

    protected override void ApplySnapshot(Snapshot snapshot)
    {
		timer.time = snapshot.time;
    }

    protected override Snapshot LerpSnapshots(Snapshot from, Snapshot to, float t)
    {
        return new Snapshot()
        {
			time = Mathf.Lerp(from.time, to.time, t)
        };
    }
	
}
