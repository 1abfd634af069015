using System;
using UnityEngine;

public class Mission : MonoBehaviour {
    public float missionTime; //The time the player has to complete the mission
    public float recordTime; //The record time. Should ofcourse be higher by a significant amount.
    public int reward = 500;
    public int PassengersReward = 50; //coin reward when passenger gets in
    public SpawnPoint spawnPoint; //This defines the start/spawn position of the player at the start of the mission
    public int startGearSiftArrow = 3;
    public ParkSpot[] parkSpot;
    [NonSerialized] public ParkSpotInfo[] parkSpotsInfo;
    [NonSerialized] public int currentParkSpotIndex;
    
    public ParkSpot currentParkSpot => parkSpot[currentParkSpotIndex];

    public class ParkSpotInfo
    {
        public bool activated;
        public float time;
    }
    /// <summary>
    /// Sets up this mission, this will deactivate the mission at first. And later be activated by the MissionController
    /// </summary>
    public void Awake()
    {
        gameObject.SetActive(false);

        //Setup spot holder
        Array.Resize(ref parkSpotsInfo, parkSpot.Length);

        for (var j = 0; j < parkSpotsInfo.Length; j++)
        {
            parkSpotsInfo[j] = new ParkSpotInfo();
        }
    }

    void Start()
    {
        GameHud.instance.ObjectiveProgress(currentParkSpotIndex, parkSpot.Length);
        GameHud.instance.SetSpotTarget(parkSpot[currentParkSpotIndex].transform);
    }

    /// <summary>
    /// Called by MissionController, will spawn the player's car & trailer if the player has collected one.
    /// </summary>
    public void SpawnPlayer()
    {
        //Destroy player's car if the car is being reused. aka dump level
        if (GameManager.instance.currentCar != null) Destroy(GameManager.instance.currentCar.gameObject);

        GameManager.instance.currentCar = Instantiate(GameData.instance.cars[GameData.instance.currentCarNumber], spawnPoint.transform.position, spawnPoint.transform.rotation);
        
        GameManager.instance.currentCar.SetCamera(); //This should always be below all adding/setting up car/trailer a new instance will be used if it is needed later
    }

    /// <summary>
    /// Starts the mission, nothing to do for now but activate the parking spots
    /// </summary>
    public void StartMission()
    {
        parkSpot[0].gameObject.SetActive(true);
    }

    public bool ActivateNextParkSpot()
    {
        parkSpotsInfo[currentParkSpotIndex].activated = true;
        parkSpotsInfo[currentParkSpotIndex].time = missionTime - GameHud.instance.timerUI.time;
        parkSpot[currentParkSpotIndex].gameObject.SetActive(false);
        currentParkSpotIndex++;
        GameHud.instance.ObjectiveProgress(currentParkSpotIndex, parkSpot.Length);
        
        if (currentParkSpotIndex >= parkSpot.Length)
        {
            return true;
        }

        parkSpot[currentParkSpotIndex].gameObject.SetActive(true); //unlock next spot
        GameHud.instance.SetSpotfinder(true);
        GameHud.instance.SetSpotTarget(parkSpot[currentParkSpotIndex].transform);
        return false;
    }
}
