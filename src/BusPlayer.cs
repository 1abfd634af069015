/*
 * Extends CarPlayer with the bus's passenger handling: seats built from the children of
 * passengerSeatsParent, doors with animation clips, sounds and walk paths, and a money pop-up
 * tween. BusStop drives LoadPassengers, UnLoadPassengers and their cancel methods. Each of them
 * records busState, so a repeated call of the same kind returns early until a call of another kind
 * changes it. Passengers raise OnEnterCar and OnExitCar, which the bus relays through OnEnterBus
 * and OnExitBus; on entering, it also adds mission reward and plays the money effect. A passenger
 * counts as inside only while its parent is passengerSeatsParent itself. Gear changes open or
 * close all doors, and damage sets the passengers inside to Shocked.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using WelbeVel;

public class BusPlayer : CarPlayer
{
    [System.Serializable]
    public class MoneyEffect
    {
        public Transform moneySprite;
        public float offset;
        public AudioClip clip;
        public AudioSource audioSource;

        public float delay = .7f;
        public float duration = .7f;
        public Ease ease = Ease.OutElastic;
        [System.NonSerialized] public Vector3 oldlocation;
        [System.NonSerialized] public Tweener tween;
    }

    public enum BusState
    {
        None,
        LoadPassengers,
        UnloadPassengers,
        CancelUnLoadPassengers,
        CancelLoadPassengers,
    }

    public class Seat
    {
        public Transform transform;
        public Passengers passenger;
    }

    public enum DoorType
    {
        Closed, Open,
    }

    [System.Serializable]
    public class Door
    {
        public Animation doorAnimObj;
        public AnimationClip openDoorClip;
        public AnimationClip closeDoorClip;
        public AudioSource audioSource;
        public AudioClip openSound;
        public AudioClip closeSound;
        public Transform[] path;

        /// <summary>
        /// Starts as Closed, the enum's default, and within this class is changed only by OpenDoor
        /// and CloseDoor.
        /// </summary>
        public DoorType doorState { get; set; }
    }

    public BusState busState { get; private set; }

    [Header("Bus Settings")]
    public MoneyEffect moneyEffect;

    public Transform passengerSeatsParent;
    public Seat[] passengerSeats;

    public Door[] doors;

    public System.Action OnEnterBus, OnExitBus;

    public AudioClip ScreamSound;

    protected override void Awake()
    {
        base.Awake();

        InitializeDoors();
        InitializePassengerSeats();
        InitializeMoneyEffect();

    }

    public void PlayMoneyEffect()
    {
        if (moneyEffect == null)
            return;

        if (moneyEffect.moneySprite == null)
            return;
        
        moneyEffect.moneySprite.gameObject.SetActive(true);

        // A new tween starts only when none exists or the last one has stopped, so a passenger
        // boarding during the animation doesn't restart it.
        if(moneyEffect.tween == null)
        {
            PlayMoneyTween();
        } else 
        {
            if(!moneyEffect.tween.IsPlaying())
            {
                PlayMoneyTween();
            }
        }

        if (moneyEffect.audioSource != null && moneyEffect.clip != null)
        {
            moneyEffect.audioSource.PlayOneShot(moneyEffect.clip);
        }
    }

    protected void OnPassengerExitBus()
    {       
        if (OnExitBus != null)
        {
            OnExitBus();
        }
    }

    protected void OnPassengerEnterBus()
    {
        if (OnEnterBus != null)
        {
            OnEnterBus();
        }

        PlayMoneyEffect();
        // Each boarding passenger adds PassengersReward to the current mission's reward.
        GameManager.instance.currentMissions.reward += GameManager.instance.currentMissions.PassengersReward;
    }

    public void CancelLoadPassengers()
    {
        if (busState == BusState.CancelLoadPassengers)
        {
            return;
        }

        if (passengerSeats == null)
        {
            return;
        }

        foreach (Seat seat in passengerSeats)
        {
            // Only passengers still on their way in, not yet parented to passengerSeatsParent, are
            // turned back and have their seats freed; passengers already inside stay.
            if (seat.passenger != null && seat.passenger.transform.parent != passengerSeatsParent)
            {
                seat.passenger.CancelEnterBus();
                seat.passenger.OnEnterCar -= OnPassengerEnterBus;
                seat.passenger = null;
            }
        }

        busState = BusState.CancelLoadPassengers;
    }

    public void LoadPassengers(List<Passengers> passengers)
    {
        // Only a second load in a row is ignored; after any other state, loading starts again.
        if (passengers.Count == 0 || busState == BusState.LoadPassengers)
        {
            return;
        }
        
        List<PassengersInfo> passengersInfos = new List<PassengersInfo>();

        foreach (Passengers p in passengers)
        {
            if (p == null)
            {
                continue;
            }

            // Removing the handler before adding it keeps a single subscription even when the same
            // passenger is loaded again.
            p.OnEnterCar -= OnPassengerEnterBus;
            p.OnEnterCar += OnPassengerEnterBus;

            Vector3 position = p.transform.position;
            Door door = GetNearestDoor(position);

            PassengersInfo info = new PassengersInfo();
            // Distance is squared and measured to the first point of the nearest door's path; only
            // the resulting order matters.
            info.distance = Vector3.SqrMagnitude(door.path[0].position - position);
            info.passenger = p;
            info.door = door;

            passengersInfos.Add(info);
        }

        passengersInfos = passengersInfos.OrderBy((a) => a.distance).ToList();

        // The nearest passenger goes first with no one ahead. Each later one receives the previous
        // passenger and that passenger's door, forming a queue: with A, B and C sorted in that
        // order, B follows A using A's door, and C follows B using B's door.
        passengersInfos[0].passenger.EnterBus(this, passengersInfos[0].door, null);

        for(int i = 1; i < passengersInfos.Count; i++)
        {
            passengersInfos[i].passenger.EnterBus(
                this,
                passengersInfos[i - 1].door, 
                passengersInfos[i - 1].passenger);
        }

        busState = BusState.LoadPassengers;
    }

    public void CancelUnLoadPassengers()
    {
        // Unloading can only be cancelled while the first door is open, which is the same door
        // UnLoadPassengers uses.
        if (doors[0].doorState == DoorType.Closed || busState == BusState.CancelUnLoadPassengers)
        {
            return;
        }

        if (passengerSeats == null)
        {
            return;
        }

        foreach (Seat seat in passengerSeats)
        {
            // The opposite test to CancelLoadPassengers: only passengers still parented to
            // passengerSeatsParent are told to cancel exiting, and their seats keep them.
            if (seat.passenger != null && seat.passenger.transform.parent == passengerSeatsParent)
            {
                seat.passenger.CancelExitBus();
                seat.passenger.OnExitCar -= OnPassengerExitBus;
            }
        }

        busState = BusState.CancelUnLoadPassengers;
    }

    public void UnLoadPassengers(AISpawn spawn, bool unloadAll = false)
    {
        if (busState == BusState.UnloadPassengers)
        {
            return;
        }

        List<PassengersInfo> spawnInfos = new List<PassengersInfo>();
        List<PassengersInfo> remaininformation = new List<PassengersInfo>();

        // Unloading uses only the first door.
        Door door = doors[0];

        foreach (Seat seat in passengerSeats)
        {
            if (seat.passenger != null)
            {
                seat.passenger.OnExitCar += OnPassengerExitBus;

                // One target point is made at the stop's spawn for each occupied seat, so both
                // lists have the same length and index i pairs them.
                AISpawn.SpawnInfo info = spawn.CreateSpawnInfo();
                PassengersInfo pinfo = new PassengersInfo();
                pinfo.spawnInfo = info;
                pinfo.distance = Vector3.SqrMagnitude(door.path[0].position - info.position);
                spawnInfos.Add(pinfo);

                pinfo = new PassengersInfo();
                pinfo.distance = Vector3.SqrMagnitude(door.path[0].position - seat.passenger.transform.position);
                pinfo.passenger = seat.passenger;
                remaininformation.Add(pinfo);
            }
        }

        // Spawn points are sorted farthest from the door first and passengers nearest first, so
        // the first passenger out walks to the farthest spot. Exits are staggered by 0.25 s, for
        // example 0, 0.25 and 0.5 s for three passengers.
        spawnInfos = spawnInfos.OrderByDescending(a => a.distance).ToList();
        remaininformation = remaininformation.OrderBy(a => a.distance).ToList();

        for (int i = 0; i < remaininformation.Count; i++)
        {
            remaininformation[i].passenger.ExitBus(spawnInfos[i].spawnInfo, i * .25f, unloadAll);
        }

        busState = BusState.UnloadPassengers;

    }

    public int TotalPassengersInBus()
    {
        if (passengerSeats == null)
        {
            return 0;
        }

        int value = 0;
        foreach (Seat seat in passengerSeats)
        {
            if (seat.passenger != null && seat.passenger.transform.parent == passengerSeatsParent)
            {
                value++;
            }
        }

        return value;
    }

    /// <summary>
    /// Empty seats are skipped, so a bus with no passengers counts as all aboard.
    /// </summary>
    public bool AllPassengersAreInTheBus()
    {
        foreach (Seat seat in passengerSeats)
        {
            if (seat.passenger == null)
            {
                continue;
            }

            if (seat.passenger.transform.parent != passengerSeatsParent)
            {
                return false;
            }
        }

        return true;
    }

    public void SetEmotion(Passengers.Emotion NewEmote)
    {
        if(passengerSeats == null)
        {
            return;
        }

        foreach (Seat seat in passengerSeats)
        {
            if (seat.passenger != null && seat.passenger.transform.parent == passengerSeatsParent)
            {
                seat.passenger.SetEmotion(NewEmote, true);
            }
        }
    }

    public int AvailableSeats()
    {
        if (passengerSeats == null)
        {
            return 0;
        }

        int value = 0;
        foreach (Seat seat in passengerSeats)
        {
            // Unlike TotalPassengersInBus, this ignores parenting: a seat is taken as soon as it
            // holds a passenger reference.
            if (seat.passenger == null)
            {
                value++;
            }
        }

        return value;
    }
    
    public int TotalSeats()
    {
        if (passengerSeats != null)
        {
            return passengerSeats.Length;
        }

        return 0;
    }

    #region Doors

    public Door GetNearestDoor(Vector3 Position)
    {
        Door nearestDoor = null;
        float distance = float.MaxValue;

        foreach (Door door in doors)
        {
            // Squared distance to each door's first path point. On a tie the earlier door wins,
            // and with no doors the result is null.
            float d = Vector3.SqrMagnitude(door.path[0].position - Position);
            if (d < distance)
            {
                distance = Vector3.SqrMagnitude(door.path[0].position - Position);
                nearestDoor = door;
            }
        }

        return nearestDoor;
    }

    #endregion

    #region Seats

    public void AttachToSeat(Seat seat, Passengers passenger)
    {
        seat.passenger = passenger;
        // Position is zeroed locally under the seat, but rotation is set in world space to
        // identity.
        passenger.transform.parent = seat.transform;
        passenger.transform.localPosition = Vector3.zero;
        passenger.transform.rotation = Quaternion.identity;
    }

    public void DetachToSeat(Seat seat, Passengers passenger)
    {
        seat.passenger = null;
        // The world pose is saved before unparenting and written back afterwards, so the passenger
        // does not jump.
        Vector3 position = passenger.transform.position;
        Quaternion rotation = passenger.transform.rotation;
        passenger.transform.parent = null;
        passenger.transform.position = position;
        passenger.transform.rotation = rotation;
    }

    public Seat GetRandomSitPlace()
    {
        List<Seat> freeSeats = new List<Seat>();
        for (int i = 0; i < passengerSeats.Length; i++)
        {
            if (passengerSeats[i].passenger == null)
            {
                freeSeats.Add(passengerSeats[i]);
            }
        }

        if (freeSeats.Count == 0)
        {
            return null;
        }

        // The int overload of Random.Range excludes its maximum, so every free seat can be chosen.
        var index = Mathf.RoundToInt(UnityEngine.Random.Range(0, freeSeats.Count));
        return freeSeats[index];
    }

    #endregion

    #region Animations

    public void OpenAllDoors()
    {
        for (int i = 0; i < doors.Length; i++)
        {
            OpenDoor(i);
        }
    }

    public void CloseAllDoors()
    {
        for (int i = 0; i < doors.Length; i++)
        {
            CloseDoor(i);
        }
    }

    public void OpenDoor(int index)
    {
        if (doors == null)
        {
            return;
        }

        if (doors[index].doorAnimObj == null)
        {
            return;
        }

        Door door = doors[index];

        // Only a closed door is animated and sounded, so OpenAllDoors can be called repeatedly
        // without replaying clips.
        if (door.doorState == DoorType.Closed)
        {
            // The clip name matches the one registered in InitializeDoors.
            door.doorAnimObj.Play("OpenDoor");
            door.doorState = DoorType.Open;

            PlayDoorSound(door, door.openSound);
        }
    }

    public void CloseDoor(int index)
    {
        if (doors == null)
        {
            return;
        }

        if (doors[index].doorAnimObj == null)
        {
            return;
        }

        Door door = doors[index];

        if (door.doorState == DoorType.Open)
        {
            door.doorAnimObj.Play("CloseDoor");
            door.doorState = DoorType.Closed;

            PlayDoorSound(door, door.closeSound);
        }
    }

    #endregion

    #region Private Functions

    void InitializeMoneyEffect()
    {
        if (moneyEffect != null)
        {

            if (moneyEffect.moneySprite != null)
            {
                // Stored so that every tween starts from the sprite's original spot.
                moneyEffect.oldlocation = moneyEffect.moneySprite.localPosition;
                moneyEffect.moneySprite.gameObject.SetActive(false);

                if (moneyEffect.audioSource != null)
                {
                    moneyEffect.audioSource.playOnAwake = false;
                }
            }
        }
    }

    void PlayMoneyTween()
    {
        // Resets the sprite to the stored position so each play rises from the same place. The
        // tween moves it to local Y offset after the delay, and OnMoneyEffectComplete then hides
        // it.
        moneyEffect.moneySprite.transform.localPosition = moneyEffect.oldlocation;

        moneyEffect.moneySprite.gameObject.SetActive(true);
        moneyEffect.tween = moneyEffect.moneySprite
            .DOLocalMoveY(moneyEffect.offset, moneyEffect.duration)
            .SetEase(moneyEffect.ease)
            .SetDelay(moneyEffect.delay)
            .OnComplete(OnMoneyEffectComplete);
    }

    void OnMoneyEffectComplete()
    {
        if (moneyEffect == null)
            return;

        if (moneyEffect.moneySprite == null)
            return;

        moneyEffect.moneySprite.gameObject.SetActive(false);
    }

    void InitializePassengerSeats()
    {
        if (passengerSeatsParent == null)
        {
            return;
        }

        int childCount = passengerSeatsParent.childCount;
        // The array is resized to the number of child transforms and every element is replaced
        // with a fresh Seat, so after Awake the seats start empty and follow the children in
        // order.
        Array.Resize(ref passengerSeats, childCount);

        for (int i = 0; i < childCount; i++)
        {
            Seat seat = new Seat();
            seat.transform = passengerSeatsParent.GetChild(i).transform;
            passengerSeats[i] = seat;
        }
    }

    void PlayDoorSound(Door door, AudioClip clip)
    {
        if (door.audioSource != null)
        {
            door.audioSource.PlayOneShot(clip);
        }
    }

    void InitializeDoors()
    {
        foreach (Door door in doors)
        {

            if (door.doorAnimObj == null)
            {
                // A door without its own Animation falls back to the one on this object.
                door.doorAnimObj = GetComponent<Animation>();
            }

            if (door == null)
            {
                continue;
            }

            // Clips are added under the names OpenDoor and CloseDoor, which OpenDoor(int) and
            // CloseDoor(int) play. Automatic play is turned off so no clip runs on load.
            door.doorAnimObj.playAutomatically = false;

            if (door.closeDoorClip != null)
            {
                door.doorAnimObj.AddClip(door.closeDoorClip, "CloseDoor");
            }

            if (door.openDoorClip != null)
            {
                door.doorAnimObj.AddClip(door.openDoorClip, "OpenDoor");
            }
        }
    }

    private void OnDrawGizmos()
    {
        foreach (Door door in doors)
        {
            // Draws each door's walk path segment by segment and skips any segment with a missing
            // point.
            for (int i = 0; i < door.path.Length - 1; i++)
            {
                if (door.path[i] != null && door.path[i + 1] != null)
                {
                    Debug.DrawLine(door.path[i].position, door.path[i + 1].position);
                }

            }
        }
    }

    #endregion
    public override void GearChanged(int gear)
    {
        base.GearChanged(gear);

        // Gear 0 opens every door; any other gear closes them.
        if (gear == 0)
        {
            OpenAllDoors();
        }
        else
        {
            CloseAllDoors();
        }

    }

    public override void SetDamage(float value)
    {
        base.SetDamage(value);
        SetEmotion(Passengers.Emotion.Shocked);

        // The scream plays only if at least one passenger is counted as inside.
        if(TotalPassengersInBus() != 0)
        {
            AudioManager.instance.PlayOneShot(ScreamSound, 1f, AudioManager.AudioType.FX);
        }              
    }

    /// <summary>
    /// Temporary record used for sorting in LoadPassengers and UnLoadPassengers; each use fills
    /// only the fields it needs.
    /// </summary>
    public class PassengersInfo
    {
        public float distance;
        public Passengers passenger;
        public AISpawn.SpawnInfo spawnInfo;
        public Door door;
    }
}
