/*
 * A parking spot that, on a good park, sets the timer delay and makes the bus either load the
 * passengers standing at AiSpawn or unload them there, as enterBus selects. On a bad park it
 * cancels that same action instead.
 */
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

        BusPlayer busPlayer = other.GetComponentInParent<BusPlayer>();

        if (enterBus)
        {
            busPlayer.LoadPassengers(AiSpawn.GetPassengers());
        }
        else
        {
            busPlayer.UnLoadPassengers(AiSpawn);
        }
    }

    protected override void BadParked(Collider other, bool wrongDirection)
    {
        base.BadParked(other, wrongDirection);

        BusPlayer busPlayer = other.GetComponentInParent<BusPlayer>();

        if (enterBus)
        {
            busPlayer.CancelLoadPassengers();
        }
        else
        {
            busPlayer.CancelUnLoadPassengers();
        }
    }

    protected override void NotParked()
    {
        base.NotParked();
    }
}
