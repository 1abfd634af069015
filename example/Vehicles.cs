/*
 * Builds the vehicle and passenger prefabs that GameData lists. Vehicle<T> puts the shared set on
 * a prefab GameObject: physics and drive parts, the T player with health and three camera targets,
 * a recorder, ShopItem stats with a separate shop-model prefab, an off-road check, and two boxes.
 * Car, Bus and Truck each create their prefab, call Vehicle inside the CreatePrefab callback, then
 * add their own parts. Like Passenger, they return the component assigned in that callback, so
 * each returns null unless CreatePrefab runs the callback before it returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    public static partial class Prefabs
    {
        /// <summary>
        /// health goes both to the player's maxHealth and to the ShopItem, and id sets the shop
        /// stats; the shop model prefab is named after name.
        /// </summary>
        static T Vehicle<T>(GameObject go, string name, int id, bool locked, int cost, Vector3 size, float health) where T : CarPlayer
        {
            go.Add<Rigidbody>();
            go.Add<AxisCarController>();
            go.Add<Drivetrain>();
            go.Add<SoundController>();
            var car = go.Add<T>();
            car.maxHealth = health;
            car.damageHitCost = 1;
            car.gameOverHitSound = Build.Clip("crash");
            var settings = new List<CarPlayer.CameraSettings>();
            foreach (CarPlayer.CamPos pos in new[] { CarPlayer.CamPos.Back, CarPlayer.CamPos.Front, CarPlayer.CamPos.Top })
            {
                // Targets and distances follow size. For the City Car (z 4.4), the Front target
                // sits at (0, 1, 2.2) and Back and Top at (0, 1, 0). Back gets distance 6.4, Front
                // and Top 0.5; Top gets height 20, the others 2.
                settings.Add(new CarPlayer.CameraSettings
                {
                    camType = pos,
                    target = Build.Node("Cam" + pos, go.transform, new Vector3(0, 1, pos == CarPlayer.CamPos.Front ? size.z / 2 : 0)).transform,
                    distance = pos == CarPlayer.CamPos.Back ? size.z + 2 : 0.5f,
                    height = pos == CarPlayer.CamPos.Top ? 20 : 2,
                });
            }
            car.cameraSettings = settings.ToArray();
            go.Add<CarRecorder>();
            var item = go.Add<ShopItem>();
            item.itemName = name;
            item.id = id;
            item.locked = locked;
            item.softCost = cost;
            item.health = health;
            // Stats shift with id: id 0 gives engine 2, brake 4, steering 5, and the Truck (id 3)
            // gives 5, 1 and 2.
            item.engine = 2 + id;
            item.brake = 4 - id;
            item.steering = 5 - id;
            item.shopCar = EngineHost.CreatePrefab(name + " Model", model => Build.Mesh(model, name));
            // Every vehicle gets BusOffRoad with a 40 angle, not only the bus.
            go.Add<BusOffRoad>().offRoadAngle = 40;
            // Both boxes are centred at half the height, so their base sits on the vehicle's
            // origin. The Trigger node gets the full size and the Body node 95 percent of it: 1.9
            // by 1.425 by 4.18 for the City Car.
            Build.Box(Build.Node("Trigger", go.transform), new Vector3(0, size.y / 2, 0), size, true, "Car");
            Build.Box(Build.Node("Body", go.transform), new Vector3(0, size.y / 2, 0), size * 0.95f, false, "Car_Coll");
            return car;
        }

        static CarPlayer Car(string name, int id, bool locked, int cost)
        {
            CarPlayer car = null;
            // Spaces are dropped from the prefab name ("City Car" becomes "CityCar"). Health is 3
            // + id: 3 for the City Car, 4 for the Sports Car.
            EngineHost.CreatePrefab(name.Replace(" ", ""), go => car = Vehicle<CarPlayer>(go, name, id, locked, cost, new Vector3(2, 1.5f, 4.4f), 3 + id));
            return car;
        }

        static BusPlayer Bus()
        {
            BusPlayer bus = null;
            EngineHost.CreatePrefab("Bus", go =>
            {
                go.Add<Animation>();
                bus = Vehicle<BusPlayer>(go, "City Bus", 2, true, 5000, new Vector3(2.6f, 3, 10), 5);
                // One AudioSource serves both the door sounds and the money effect.
                var audio = go.Add<AudioSource>();
                bus.doors = new[]
                {
                    new BusPlayer.Door
                    {
                        // The door path starts outside the right side (x 2.2, past the body's
                        // half-width of 1.3). It steps in at x 1.1, then runs along the aisle from
                        // z 3 back to z -4.
                        openDoorClip = Build.Anim("bus door open", 0.5f),
                        closeDoorClip = Build.Anim("bus door close", 0.5f),
                        audioSource = audio,
                        openSound = Build.Clip("door open"),
                        closeSound = Build.Clip("door close"),
                        path = new[]
                        {
                            Build.Node("DoorOutside", go.transform, new Vector3(2.2f, 0, 3)).transform,
                            Build.Node("DoorStep", go.transform, new Vector3(1.1f, 0, 3)).transform,
                            Build.Node("AisleFront", go.transform, new Vector3(0, 0, 3)).transform,
                            Build.Node("AisleBack", go.transform, new Vector3(0, 0, -4)).transform,
                        },
                    },
                };
                var seats = Build.Node("Seats", go.transform);
                for (int i = 0; i < 4; i++)
                {
                    // Two columns at x -0.8 and 0.8, with a new row every 1.5 back (i / 2 is
                    // integer division). Seat1 (-0.8, 0, 0), Seat2 (0.8, 0, 0), Seat3 (-0.8, 0,
                    // -1.5), Seat4 (0.8, 0, -1.5).
                    Build.Node("Seat" + (i + 1), seats.transform, new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0, -1.5f * (i / 2)));
                }
                bus.passengerSeatsParent = seats.transform;
                // The money sprite floats 3.5 above the origin, just over the bus's 3-high body.
                var money = Build.Node("MoneyEffect", go.transform, new Vector3(0, 3.5f, 0));
                money.Add<SpriteRenderer>().sprite = Build.Sprite("money");
                bus.moneyEffect.moneySprite = money.transform;
                bus.moneyEffect.offset = 5;
                bus.moneyEffect.clip = Build.Clip("cash");
                bus.moneyEffect.audioSource = audio;
                bus.ScreamSound = Build.Clip("scream");
                // A second trigger with the bus's full size, centred at half of its 3 height.
                Build.Box(Build.Node("BusTrigger", go.transform), new Vector3(0, 1.5f, 0), new Vector3(2.6f, 3, 10), true, "BusTrigger");
            });
            return bus;
        }

        static CarPlayer Truck()
        {
            CarPlayer truck = null;
            EngineHost.CreatePrefab("Truck", go =>
            {
                truck = Vehicle<CarPlayer>(go, "Truck", 3, true, 8000, new Vector3(2.4f, 2.5f, 5), 6);
                // The anchor lies 3 behind the centre, 0.5 past the rear of the 5-long body at
                // -2.5. The trailer spawn point sits at -7.
                go.Add<HingeJoint>().anchor = new Vector3(0, 0, -3);
                var spawner = go.Add<TrailerSpawner>();
                spawner.spawnPoint = Build.Node("TrailerPoint", go.transform, new Vector3(0, 0, -7)).transform;
                spawner.trailer = EngineHost.CreatePrefab("Trailer", t =>
                {
                    t.Add<Rigidbody>();
                    t.Add<TrailerDamage>();
                    // The trailer box is 7.6 long and centred at half its 2.5 height; the trailer
                    // gets no separate trigger.
                    Build.Box(t, new Vector3(0, 1.25f, 0), new Vector3(2.4f, 2.5f, 7.6f), false, "Trailer");
                });
            });
            return truck;
        }

        static Passengers Passenger(string name)
        {
            Passengers p = null;
            // Spaces are stripped for the prefab name, for example "PassengerA".
            EngineHost.CreatePrefab(name.Replace(" ", ""), go =>
            {
                var animator = Build.Node("Model", go.transform).Add<Animator>();
                animator.layerNames = new[] { "Base Layer", "Applaus" };
                p = go.Add<Passengers>();
                p.animator = animator;
                p.audioSource = go.Add<AudioSource>();
                p.helloSound = Build.Clip("hello");
                p.GoodByeSound = Build.Clip("goodbye");
                // The icon jumps back to its local origin (Passengers.PlayEmotionEffect), so it sits at a head node's origin.
                p.emotionIcon = Build.Node("Emotion", Build.Node("Head", go.transform, new Vector3(0, 2.2f, 0)).transform).Add<SpriteRenderer>();
                p.happyIcon = Build.Sprite("happy");
                p.shockedIcon = Build.Sprite("shocked");
                p.angryIcon = Build.Sprite("angry");
                p.walkSpeed = 2;
                p.RunSpeed = 4;
            });
            return p;
        }
    }
}
