/*
 * Lets the Chronos recorder capture and restore a car's health. CopySnapshot reads it from the
 * CarPlayer on the same GameObject, ApplySnapshot writes it back, and LerpSnapshots blends two
 * recorded values.
 */
using Chronos;
using UnityEngine;

public class CarRecorder : Recorder<CarRecorder.Snapshot>
{
	CarPlayer carPlayer;

    public struct Snapshot
    {
        public float health;
    }

    protected override void Awake()
    {
        carPlayer = GetComponent<CarPlayer>();
        base.Awake();
    }

    protected override Snapshot CopySnapshot()
    {
        return new Snapshot()
        {
            health = carPlayer.health
        };
    }

    protected override void ApplySnapshot(Snapshot snapshot)
    {
        carPlayer.health = snapshot.health;
    }

    protected override Snapshot LerpSnapshots(Snapshot from, Snapshot to, float t)
    {
        return new Snapshot()
        {
            health = Mathf.Lerp(from.health, to.health, t)
        };
    }
	
}
