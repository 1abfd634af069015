/*
 * Builds the bus and truck mission prefabs; each hands MissionPrefab a callback that places park
 * spots and obstacles under the given parent and returns the spots in driving order.
 */
using UnityEngine;

namespace Example
{
    public static partial class Prefabs
    {
        static Mission BusMission()
        {
            Mission mission = MissionPrefab("Bus", 150, 100, 800, parent =>
            {
                // The boarding stop at z 40 is the only one with enterBus set and starts with five
                // waiting passengers; the arrival stop at z 100 spawns none.
                var board = Spot<BusStop>(parent, "BusStop1", new Vector3(0, 0, 40), new Vector3(3.6f, 3, 12), 4f);
                board.enterBus = true;
                board.AiSpawn = Build.Node("WaitingArea", board.transform, new Vector3(6, 0, 1)).Add<AISpawn>();
                board.AiSpawn.total = 5;
                board.AiSpawn.size = new Vector2(2, 6);
                board.AiSpawn.transform.localRotation = Quaternion.Euler(0, -90, 0);
                var leave = Spot<BusStop>(parent, "BusStop2", new Vector3(0, 0, 100), new Vector3(3.6f, 3, 12), 4f);
                leave.AiSpawn = Build.Node("ArrivalArea", leave.transform, new Vector3(6, 0, 1)).Add<AISpawn>();
                leave.AiSpawn.total = 0;
                leave.AiSpawn.size = new Vector2(2, 6);
                Build.Box(Build.Node("Bollard", parent, new Vector3(0, 0, 108)), new Vector3(0, 0.5f, 0), Vector3.one);
                return new ParkSpot[] { board, leave };
            });
            // Set after MissionPrefab returns, and only for the bus mission.
            mission.PassengersReward = 50;
            return mission;
        }

        static Mission TruckMission()
        {
            return MissionPrefab("Truck", 120, 80, 900, parent =>
            {
                // The post stands behind the start at z -13, and the single trailer spot lies at z
                // 40.
                Build.Box(Build.Node("Post", parent, new Vector3(0, 0, -13)), new Vector3(0, 1, 0), new Vector3(1, 2, 1));
                return new[] { Spot<ParkSpot>(parent, "TrailerSpot", new Vector3(0, 0, 40), new Vector3(3.6f, 3, 9), 3f) };
            });
        }
    }
}
