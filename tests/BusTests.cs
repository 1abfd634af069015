using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BusTests
{
    const int Bus = 2, Truck = 3;

    // Opens the easy level 2 mission with the given vehicle, unlocked through the game's own records.
    static Play Start(int car, string mission, Action setup = null)
    {
        var p = new Play();
        p.Do("wait 4");
        GameData.instance.SetCar(car);
        LevelManager.instance.levelRecordsEasy[1].unlocked = true;
        LevelManager.instance.levelRecordsEasy[1].missionRecord.ForEach(m => m.interactable = true);
        setup?.Invoke();
        // Seeded so runs repeat; with this seed the passenger left without a seat at first gets one after the re-park.
        UnityEngine.Random.InitState(2);
        p.Do("click PlayEasy", "wait 1", "click " + mission, "wait 7");
        Assert.Equal(GameManager.GameState.GameInProgress, GameManager.instance.state.currentState);
        return p;
    }

    static void Drive(Play p, int gear, float gas, float brake)
    {
        p.Do("slide GearSlider " + gear, "down Gas", "wait " + gas, "up Gas", "down Brake", "wait " + brake, "up Brake");
    }

    static void Until(Play p, Func<bool> done, float seconds = 15)
    {
        for (float t = 0; !done(); t += 0.1f)
        {
            Assert.True(t < seconds, "timed out");
            p.Do("wait 0.1");
        }
    }

    static Mission Current => GameManager.instance.currentMissions;

    [Fact]
    public void BusBoardsWhoFitsAtTheFirstStopAndDropsThemAtTheNext()
    {
        using Play p = Start(Bus, "EasyMission3");
        var bus = (BusPlayer)GameManager.instance.currentCar;
        AISpawn waiting = p.Get<AISpawn>("WaitingArea");
        Assert.Equal(5, waiting.GetPassengers().Count);

        Drive(p, 3, 3.8f, 1.5f);
        p.Do("slide GearSlider 0");
        Assert.Equal(BusPlayer.DoorType.Open, bus.doors[0].doorState);
        Until(p, () => bus.TotalPassengersInBus() > 0);
        Assert.True(bus.moneyEffect.moneySprite.gameObject.activeSelf);
        int inside = bus.TotalPassengersInBus();
        Assert.Equal(800 + 50 * inside, Current.reward);

        // Driving off mid-boarding: the doors close and those still outside give up their seats and go back.
        Drive(p, 3, 0.5f, 0.5f);
        Assert.Equal(BusPlayer.DoorType.Closed, bus.doors[0].doorState);
        Assert.Equal(BusPlayer.BusState.CancelLoadPassengers, bus.busState);
        Assert.Equal(4 - inside, bus.AvailableSeats());
        Assert.Equal(5 - inside, waiting.GetPassengers().Count);
        Until(p, () => waiting.GetPassengers().All(w => w.state.currentState == Passengers.State.Waiting));

        Drive(p, 1, 0.5f, 0.5f);
        p.Do("slide GearSlider 0");
        Until(p, () => bus.TotalPassengersInBus() == 4);
        Passengers left = Assert.Single(waiting.GetPassengers());
        Assert.Null(left.currentCar);
        Assert.Equal(1000, Current.reward);
        Passengers[] seated = bus.passengerSeats.Select(s => s.passenger).ToArray();
        Until(p, () => seated.All(s => s.state.currentState == Passengers.State.Sitting) && Current.currentParkSpotIndex == 1);

        // Overshooting the second stop into its bollard: the seated passengers are shocked and scream.
        Drive(p, 3, 5.7f, 1.5f);
        Assert.Equal(4, bus.health);
        Assert.All(seated, s => Assert.Equal("shocked", s.emotionIcon.sprite.name));
        Assert.All(seated, s => Assert.True(s.emotionIcon.gameObject.activeSelf));
        Assert.Equal("scream", AudioManager.instance.fxAudioSource.lastOneShot.name);

        Drive(p, 1, 0.8f, 0.5f);
        p.Do("slide GearSlider 0");
        Until(p, () => bus.TotalPassengersInBus() == 0);
        AISpawn arrival = p.Get<AISpawn>("ArrivalArea");
        Assert.Equal(seated.OrderBy(s => s.GetInstanceID()), arrival.GetPassengers().OrderBy(s => s.GetInstanceID()));
        Assert.Equal(1, Current.currentParkSpotIndex);
        // Out of P as the last ones walk off: the doors close behind them and they still reach the waiting area.
        p.Do("slide GearSlider 3");
        Until(p, () => seated.All(s => s.state.currentState == Passengers.State.Waiting));
        p.Do("slide GearSlider 0");
        Until(p, () => GameManager.instance.state.currentState == GameManager.GameState.GameOver);
        Assert.Equal(2, Current.currentParkSpotIndex);
        Assert.Equal(1000, GameData.instance.totalmoney);
    }

    [Fact]
    public void PassengerCountingTimerFillsByBoardingsAndExitsAndReplayedPassengersPayOnce()
    {
        // All four waiting passengers fit; the park timer counts passengers instead of time.
        using Play p = Start(Bus, "EasyMission3", () => ((BusStop)LevelManager.instance.levelMissionsEasy[1].missions[0].parkSpot[0]).AiSpawn.total = 4);
        ((BusParkTimer)GameHud.instance.parkTimer).countPassengers = true;
        var bus = (BusPlayer)GameManager.instance.currentCar;
        Drive(p, 3, 3.8f, 1.5f);
        p.Do("slide GearSlider 0");
        float parked = Time.time;
        Until(p, () => Current.currentParkSpotIndex == 1);
        Assert.Equal(4, bus.TotalPassengersInBus());
        Assert.True(Time.time - parked < 7, "the timer went by time");

        Drive(p, 3, 5.4f, 1.5f);
        p.Do("slide GearSlider 0");
        Until(p, () => GameManager.instance.state.currentState == GameManager.GameState.GameOver);
        Assert.Equal(0, bus.TotalPassengersInBus());
        Assert.Equal(2, Current.currentParkSpotIndex);

        // The pooled passengers come back on a replay; each boarding still pays once.
        p.Do("click CompletedReplay", "wait 8");
        Drive(p, 3, 3.8f, 1.5f);
        p.Do("slide GearSlider 0");
        Until(p, () => ((BusPlayer)GameManager.instance.currentCar).TotalPassengersInBus() == 4);
        Assert.Equal(1000, Current.reward);
    }

    [Fact]
    public void PassengerCountingTimerCompletesForALonePassenger()
    {
        using Play p = Start(Bus, "EasyMission3", () => ((BusStop)LevelManager.instance.levelMissionsEasy[1].missions[0].parkSpot[0]).AiSpawn.total = 1);
        ((BusParkTimer)GameHud.instance.parkTimer).countPassengers = true;
        Drive(p, 3, 3.8f, 1.5f);
        p.Do("slide GearSlider 0");
        Until(p, () => Current.currentParkSpotIndex == 1);
        Assert.Equal(1, ((BusPlayer)GameManager.instance.currentCar).TotalPassengersInBus());
    }

    [Fact]
    public void WaitingAreaSharesPassengersAmongDestinationsAndLetsThemGo()
    {
        using Play p = Start(Bus, "EasyMission3");
        var bus = (BusPlayer)GameManager.instance.currentCar;
        AISpawn waiting = p.Get<AISpawn>("WaitingArea"), arrival = ((BusStop)Current.parkSpot[1]).AiSpawn;
        waiting.passengersDestination.Add(new AISpawn.PassengersDestination { destination = arrival, amount = 2 });
        waiting.passengersDestination.Add(new AISpawn.PassengersDestination { destination = waiting, amount = 3 });
        waiting.enabled = false;
        waiting.enabled = true;
        Assert.Equal(2, waiting.GetPassengers().Count(w => w.destination == arrival));
        Assert.Equal(3, waiting.GetPassengers().Count(w => w.destination == waiting));

        // Handed to another spawn, a passenger leaves the one it waited at.
        Passengers moved = waiting.GetPassengers()[0];
        arrival.AttachPassengersToSpawn(arrival.CreateSpawnInfo(), moved);
        Assert.DoesNotContain(moved, waiting.GetPassengers());

        // Told to get off while still walking to the door, a passenger gives its seat back.
        Drive(p, 3, 3.8f, 1.5f);
        p.Do("slide GearSlider 0");
        Until(p, () => waiting.GetPassengers().Any(w => w.currentCar != null));
        Passengers walker = waiting.GetPassengers().First(w => w.currentCar != null);
        walker.ExitBus(arrival.CreateSpawnInfo(), 0, true);
        Assert.Null(walker.currentCar);
        Assert.Equal(1, bus.AvailableSeats());
    }

    [Fact]
    public void TruckTowsItsTrailerWhichTakesHitsRewindsAndParks()
    {
        using Play p = Start(Truck, "EasyMission4");
        CarPlayer truck = GameManager.instance.currentCar;
        GameObject trailer = truck.trailer;
        var body = trailer.GetComponent<Rigidbody>();
        Assert.Same(body, truck.GetComponent<HingeJoint>().connectedBody);
        Assert.Equal(-7, trailer.transform.position.z, 2);

        // Backing the trailer into the post behind: one hit, the truck itself never touches it.
        Drive(p, 1, 1, 1);
        Assert.Equal(5, truck.health);
        Assert.Equal(truck.transform.position.z - 7, trailer.transform.position.z, 2);

        p.Do("wait 120", "click Rewind", "wait 0.5");
        Assert.Equal(GameManager.GameState.GameRewind, GameManager.instance.state.currentState);
        Assert.True(body.isKinematic);
        p.Do("wait 2");
        Assert.Equal(GameManager.GameState.GameStartUp, GameManager.instance.state.currentState);
        Assert.False(body.isKinematic);
        Assert.Same(body, truck.GetComponent<HingeJoint>().connectedBody);

        // Out of time again: a replay brings a fresh truck and trailer; the trailer goes into the spot.
        p.Do("wait 5", "click FailedReplay", "wait 8");
        truck = GameManager.instance.currentCar;
        Assert.Equal(-7, truck.trailer.transform.position.z, 2);
        Drive(p, 3, 4.4f, 1.5f);
        p.Do("slide GearSlider 0", "wait 6");
        Assert.InRange(truck.trailer.transform.position.z, 39f, 41f);
        Assert.Equal(GameManager.GameState.GameOver, GameManager.instance.state.currentState);
        Assert.Equal(1, Current.currentParkSpotIndex);
        Assert.Equal(900, GameData.instance.totalmoney);
    }
}
