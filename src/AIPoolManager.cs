/*
 * Keeps a pool of inactive passenger objects cloned at random from GameData's passenger prefabs,
 * filled to GameData.maxPassengers in Awake. GetPassenger hands out the first inactive entry and
 * grows the pool when none is free. RemovePassenger resets a passenger and parks it, inactive,
 * back under the manager, and an entry is free again only after that call. OnDestroy destroys
 * every pooled object still alive, wherever it is parented.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;

public class AIPoolManager : Singleton<AIPoolManager>
{
    private List<Passengers> passengersPool = new List<Passengers>();

    protected override void Awake()
    {
        base.Awake();
        CreatePassengerPool();
    }

    public void ResetPool()
    {
        // Null slots hold passengers destroyed elsewhere. CreatePassenger appends its new object,
        // so removing the last element leaves the new object only in slot i and keeps the count
        // unchanged.
        for (int i = 0; i < passengersPool.Count; i++)
        {
            if(passengersPool[i] == null)
            {
                passengersPool[i] = CreatePassenger();
                passengersPool.RemoveAt(passengersPool.Count - 1);
            } else
            {
                RemovePassenger(passengersPool[i]);
            }
        }
    }

    public void CreatePassengerPool()
    {
        if (GameData.instance.AllPassengers.Count == 0)
        {
            Debug.LogWarning("AIPool: PassengerPrefab is Empty");
            return;
        }

        for (int i = 0; i < GameData.instance.maxPassengers; i++)
        {
            CreatePassenger();
        }
    }

    private Passengers CreatePassenger()
    {
        // The int overload of Random.Range excludes its maximum, so the index runs from 0 to Count
        // - 1.
        var index = Mathf.RoundToInt(Random.Range(0, GameData.instance.AllPassengers.Count));
        GameObject p = Instantiate(GameData.instance.AllPassengers[index].gameObject);
        p.transform.parent = transform;
        p.transform.position = Vector3.zero;
        p.transform.rotation = Quaternion.identity;
        p.SetActive(false);

        Passengers passenger = p.GetComponent<Passengers>();
        passengersPool.Add(passenger);

        return passenger;
    }

    public Passengers GetPassenger()
    {
        foreach (Passengers passenger in passengersPool)
        {
            if (passenger == null)
            {
                continue;
            }

            if (!passenger.gameObject.activeSelf)
            {
                passenger.gameObject.SetActive(true);
                return passenger;
            }
        }

        // Reached only when every live pooled passenger is active; the new one is added to the
        // pool and stays there.
        Debug.LogWarning("AIPoolManager: Made a Passenger in runtime");

        Passengers newpassenger = CreatePassenger();
        newpassenger.gameObject.SetActive(true);
        return newpassenger;
    }

    public void RemovePassenger(Passengers passengers)
    {
        if (passengers == null)
        {
            return;
        }

        passengers.ResetPassenger();
        passengers.transform.parent = transform;
        passengers.transform.position = Vector3.zero;
        passengers.transform.rotation = Quaternion.identity;
        passengers.gameObject.SetActive(false);
    }

    protected void OnDestroy()
    {
        foreach (Passengers passenger in passengersPool)
        {
            if (passenger != null)
            {
                Destroy(passenger.gameObject);
            }
        }
    }
}
