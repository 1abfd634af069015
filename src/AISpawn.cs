/*
 * Places passengers taken from AIPoolManager at random points inside a rectangle of the given
 * size, centered on this object and turned with it, when the object is enabled, and returns them
 * to the pool when it is disabled. Each placement is a SpawnInfo kept in spawnList, and it is
 * linked both ways with its passenger through passenger.spawnInfo. CollisionCheck pushes a new
 * point away from listed points closer than 1 unit. passengersDestination shares out the spawned
 * passengers by running totals. BusPlayer also asks for SpawnInfos here to choose where unloaded
 * passengers stand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WelbeVel;

public class AISpawn : MonoBehaviour
{
    /// <summary>
    /// Compared against squared distances, so a value of 1 still means a distance of 1.
    /// </summary>
    public const float collisionRaduis = 1; //0.5f * 2
    public class SpawnInfo
    {
        public Passengers passenger;
        public Vector3 position;
        public Quaternion rotation;
        public AISpawn spawn;
    }

    public class PassengersDestination
    {
        public AISpawn destination;
        public int amount;
    }

    public int total = 1;

    public float randomRotation = 60;

    public Vector2 size = new Vector2();
    public List<PassengersDestination> passengersDestination = new List<PassengersDestination>();

    private List<SpawnInfo> spawnList = new List<SpawnInfo>();

	void OnEnable ()
    {
        CreateSpawns();
	}

    void OnDisable()
    {
        RemoveAllSpawns();
    }

    public List<Passengers> GetPassengers()
    {
        List<Passengers> result = new List<Passengers>();

        foreach(SpawnInfo info in spawnList)
        {
            result.Add(info.passenger);
        }

        return result;
    }
        
    public SpawnInfo CreateSpawnInfo()
    {
        SpawnInfo result = new SpawnInfo();
        Vector3 position = Vector3.zero;
        Vector2 halfSize = size / 2;
        // Yaw is this object's own yaw plus up to randomRotation degrees either way; x and z are
        // local offsets turned into world space below.
        float rotation = transform.eulerAngles.y + Random.Range(-randomRotation, randomRotation);

        position.x = Random.Range(-halfSize.x, halfSize.x);
        position.z = Random.Range(-halfSize.y, halfSize.y);

        result.spawn = this;
        result.position = transform.TransformPoint(position);
        result.rotation = Quaternion.Euler(0, rotation, 0);

        CollisionCheck(ref result);

        return result;
    }

    public SpawnInfo AttachPassengersToSpawn(SpawnInfo spawnInfo, Passengers passengers)
    {
        // A passenger still tied to another spawn is first removed from that spawn's list, so the
        // two spawns don't both hold it.
        if (passengers.spawnInfo != null && passengers.spawnInfo.spawn != this && passengers.spawnInfo != spawnInfo)
        {
            passengers.spawnInfo.spawn.DetachPassengersFromSpawn(passengers);
        }

        spawnInfo.passenger = passengers;
        passengers.spawnInfo = spawnInfo;
        spawnList.Add(spawnInfo);

        return spawnInfo;
    }

    public void DetachPassengersFromSpawn(Passengers passengers)
    {
        for (int i = 0; i < spawnList.Count; i++)
        {
            if (spawnList[i].passenger == passengers)
            {
                passengers.spawnInfo = null;
                spawnList.RemoveAt(i);
                break;
            }
        }
    }

    public void CreateSpawns()
    {
        CreateSpawns(total);
    }

    public void CreateSpawns(int value)
    {
        for (int i = 0; i < value; i++)
        {
            SpawnInfo spawnInfo = AttachPassengersToSpawn(CreateSpawnInfo(), AIPoolManager.instance.GetPassenger());
            
            spawnInfo.passenger.transform.position = spawnInfo.position;
            spawnInfo.passenger.transform.rotation = spawnInfo.rotation;

            if (passengersDestination.Count != 0)
            {
                for (int j = 0; j < passengersDestination.Count; j++)
                {
                    // Amounts are running totals: with amounts 2 and 3, passengers 0 and 1 go to
                    // the first destination, 2 to 4 go to the second, and from 5 on no destination
                    // is set here.
                    if (passengersDestination.Take(j + 1).Sum(d => d.amount) > i)
                    {
                        spawnInfo.passenger.destination = passengersDestination[j].destination;
                        break;
                    }
                }
            }
        }
    }

    void RemoveAllSpawns()
    {
        for (int i = 0; i < spawnList.Count; i++)
        {
            SpawnInfo spawnInfo = spawnList[i];

            // If the pool instance is null, passengers are not returned, but the list is still
            // cleared.
            if (AIPoolManager.instance != null)
            {
                AIPoolManager.instance.RemovePassenger(spawnInfo.passenger);
                spawnInfo.passenger.spawnInfo = null;
            }
        }

        spawnList.Clear();
    }

    void CollisionCheck(ref SpawnInfo spawnInfo)
    {
        // Only points already in spawnList count; a squared distance below collisionRaduis (1)
        // means closer than 1 unit.
        List<Vector3> collidingSpawns = new List<Vector3>();
        for (int i = 0; i < spawnList.Count; i++)
        {
            if (spawnList[i] == spawnInfo)
            {
                continue;
            }

            var otherSpawn = spawnList[i];
            var otherPosition = otherSpawn.position;

            var collisionDistance = Vector3.SqrMagnitude(spawnInfo.position - otherPosition);
            if (collisionDistance < collisionRaduis)
            {
                collidingSpawns.Add(otherPosition);
            }
        }

        if (collidingSpawns.Count == 0)
        {
            return;
        }

        Vector3 sum = new Vector3();
        Vector3 closestPoint = new Vector3();
        float closestDistance = Mathf.Infinity;

        // Each colliding point adds its unit direction away from the new point, averaged over all
        // of them. The new point is also projected onto the segments that join consecutive
        // colliding points, the last one wrapping to the first, and the nearest projection is
        // kept.
        for (int i = 0; i < collidingSpawns.Count; i++)
        {
            Vector3 direction = Vector3.Normalize(spawnInfo.position - collidingSpawns[i]);
            sum += direction / collidingSpawns.Count;

            Vector3 closestPointInLine = new Vector3();
            if (i + 1 < collidingSpawns.Count)
            {
                closestPointInLine = Math3D.ProjectPointOnLineClamp(collidingSpawns[i], collidingSpawns[i + 1], spawnInfo.position);
            }
            else
            {
                closestPointInLine = Math3D.ProjectPointOnLineClamp(collidingSpawns[i], collidingSpawns[0], spawnInfo.position);
            }



            var distance = Vector3.SqrMagnitude(spawnInfo.position - closestPointInLine);
            if (distance < closestDistance)
            {
                closestPoint = closestPointInLine;
                closestDistance = distance;
            }
        }

        sum.Normalize();
        // The point moves 1 unit from that nearest projection along the averaged away direction,
        // then is clamped back into the spawn rectangle.
        spawnInfo.position = UtilityFunctions.ClampPointInPlane(transform, size, closestPoint + (sum * collisionRaduis));
    }

    public Matrix4x4 GetBoxMaterix()
    {
        Vector3 pos = transform.position;
        // Raised by 1 so the 2-high gizmo box drawn from this matrix spans from the base up to 2
        // units above it.
        pos.y++;
        return Matrix4x4.TRS(pos, transform.rotation, Vector3.one);
    }

    private void OnDrawGizmos()
    {      
        var matrix = GetBoxMaterix();
        DebugExtension.DebugLocalCube(matrix, new Vector3(size.x, 2, size.y), Color.red);
        DebugExtension.DrawArrow(transform.position, transform.rotation * Vector3.up, Color.red);
        DebugExtension.DrawArrow(transform.position, transform.rotation * Vector3.forward, Color.red);
    }
}
