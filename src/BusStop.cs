using UnityEngine;

public class BusStop : ParkSpot
{
    public AISpawn AiSpawn;
    public bool enterBus;

    public float parkTimerDelay = 2f;

    protected override void GoodParked(Collider other)
    {
        base.GoodParked(other);

        timer.delay = parkTimerDelay;

        BusPlayer busOutput = other.GetComponentInParent<BusPlayer>();

        if (enterBus)
        {
            busOutput.LoadPassengers(AiSpawn.GetPassengers());
        }
        else
        {
            busOutput.UnLoadPassengers(AiSpawn);
        }
    }

    protected override void BadParked(Collider other, bool wrongDirection)
    {
        base.BadParked(other, wrongDirection);

        BusPlayer busOutput = other.GetComponentInParent<BusPlayer>();

        if (enterBus)
        {
            busOutput.CancelLoadPassengers();
        }
        else
        {
            busOutput.CancelUnLoadPassengers();
        }
    }

    protected override void NotParked()
    {
        base.NotParked();
    }
}
