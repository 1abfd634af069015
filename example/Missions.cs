/*
 * Builds mission prefabs in code: each one gets a Mission with its time, record and reward, a
 * spawn point, a wall block, and parking spots made by Spot. Each spot is flanked by a front and a
 * back hit box from HitBox.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    public static partial class Prefabs
    {
        static Mission MissionPrefab(string name, float time, float record, int reward, System.Func<Transform, ParkSpot[]> spots)
        {
            // mission is only assigned inside the setup callback, so the returned value is set
            // only if CreatePrefab runs that callback before returning.
            Mission mission = null;
            EngineHost.CreatePrefab("Mission " + name, go =>
            {
                mission = go.Add<Mission>();
                mission.missionTime = time;
                mission.recordTime = record;
                mission.reward = reward;
                mission.spawnPoint = Build.Node("SpawnPoint", go.transform).Add<SpawnPoint>();
                mission.parkSpot = spots(go.transform);
                Build.Box(Build.Node("Wall", go.transform, new Vector3(-6, 0, 10)), new Vector3(0, 1, 0), new Vector3(3, 2, 3));
            });
            return mission;
        }

        /// <summary>A car mission with a spot at each distance straight ahead of the spawn point.</summary>
        static Mission Mission(string name, float time, float record, int reward, params float[] spotsAhead)
        {
            // Spots go on the z axis at the given distances, e.g. 10 and 20 give Spot1 at z 10 and
            // Spot2 at z 20, each 3.2 by 2 by 6.4 with hit boxes 1.8 ahead and behind.
            return MissionPrefab(name, time, record, reward, parent =>
            {
                var spots = new List<ParkSpot>();
                for (int i = 0; i < spotsAhead.Length; i++)
                {
                    spots.Add(Spot<ParkSpot>(parent, "Spot" + (i + 1), new Vector3(0, 0, spotsAhead[i]), new Vector3(3.2f, 2, 6.4f), 1.8f));
                }
                return spots.ToArray();
            });
        }

        static T Spot<T>(Transform parent, string name, Vector3 position, Vector3 size, float hitBoxAt) where T : ParkSpot
        {
            GameObject go = Build.Node(name, parent, position);
            // The box centre is raised by half its height so its base sits on the node's origin;
            // HitBox does the same with 0.5 for a height of 1.
            Build.Box(go, new Vector3(0, size.y / 2, 0), size, true);
            var spot = go.Add<T>();
            spot.meshRenderer = new[] { Build.Mesh(Build.Node("Lines", go.transform), name + " lines") };
            spot.ParkingText = Build.Node("ParkingText", go.transform, new Vector3(0, 2, 0));
            spot.ParkHitBox = new[] { HitBox(go.transform, "FrontHitBox", hitBoxAt), HitBox(go.transform, "BackHitBox", -hitBoxAt) };
            return spot;
        }

        static ParkHitBox HitBox(Transform spot, string name, float z)
        {
            GameObject go = Build.Node(name, spot, new Vector3(0, 0, z));
            Build.Box(go, new Vector3(0, 0.5f, 0), new Vector3(0.5f, 1, 0.5f), true);
            return go.Add<ParkHitBox>();
        }
    }
}
