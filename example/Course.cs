using UnityEngine;
using B = Example.Build;

namespace Example
{
    /// <summary>
    /// The course pieces of the game scene, along the road that every mission drives (x = 0, +z): a cone and a
    /// road sign beside the road, a bus gate, a rock slide, floor reflections, a tunnel and a goat crossing past
    /// the last bus stop; and the presentation pieces of the HUD and the menus.
    /// </summary>
    public static class Course
    {
        public static void Build()
        {
            var root = new GameObject("Course").transform;
            Cone(root, new Vector3(2.5f, 0, 10));
            Gate(root, 22);
            RoadSign(root, new Vector3(-2.5f, 0, 28));
            Floors(root);
            RockSlide(root, 46);
            Goats(root, 88);

            var windmill = B.Node("Windmill", root, new Vector3(12, 0, 30));
            B.Mesh(windmill, "windmill");
            var blades = B.Node("Blades", windmill.transform, new Vector3(0, 6, -0.5f));
            B.Mesh(blades, "windmill blades");
            var rotator = blades.Add<ObjectRotator>();
            rotator.target = windmill.transform;
            rotator.speed = new Vector3(0, 0, 2);
            var sign = B.Node("GoatSign", root, new Vector3(3.5f, 2.5f, 76));
            sign.Add<SpriteRenderer>().sprite = B.Sprite("goat sign");
            sign.Add<LookAtCamera>();
            var bystander = B.Node("Bystander", root, new Vector3(-4, 0, 62));
            bystander.Add<Animator>();
            bystander.Add<Character>();

            // The HUD and menus of GameScene: the warnings swing and pulse, the pedals tilt, the video buttons bounce.
            GameManager game = Object.FindObjectOfType<GameManager>();
            B.Label("GoatWarningText", game.goatWarning.transform, "Goats on the road!", 640, 550);
            B.Label("RockSlideWarningText", game.rockSlide.transform, "Rock slide!", 640, 550);
            var wobble = game.goatWarning.Add<WobbleUI>();
            wobble.scale = new Vector3(0, 12, 0);
            wobble.speed = 4;
            var pulse = game.rockSlide.Add<ScaleWobble>();
            pulse.startScale = Vector3.one;
            pulse.pulseScale = 0.15f;
            pulse.speed = 6;
            foreach (MonoBehaviour pedal in Object.FindObjectsOfType<GasButton>())
            {
                pedal.gameObject.Add<RotateUI>();
            }
            foreach (MonoBehaviour pedal in Object.FindObjectsOfType<BreakButton>())
            {
                pedal.gameObject.Add<RotateUI>();
            }
            Object.FindObjectOfType<VideoRewardButton>().gameObject.Add<BouncyButtons>().buttontype = BouncyButtons.ButtonType.money;
            Object.FindObjectOfType<WachtAdRewindButton>().gameObject.Add<BouncyButtons>().buttontype = BouncyButtons.ButtonType.rewindCoins;
        }

        /// <summary>A destructible with its rigidbody, hit sound and solid box.</summary>
        static GameObject Destructible(Transform root, string name, Vector3 position, Vector3 size, string sound)
        {
            var go = B.Node(name, root, position);
            go.Add<Rigidbody>();
            go.Add<AudioSource>().clip = B.Clip(sound);
            B.Box(go, new Vector3(0, size.y / 2, 0), size);
            B.Mesh(go, name.ToLowerInvariant());
            return go;
        }

        /// <summary>A cone whose warning icon rises while a car is within its trigger.</summary>
        static void Cone(Transform root, Vector3 position)
        {
            var go = Destructible(root, "Cone", position, new Vector3(0.6f, 0.8f, 0.6f), "cone hit");
            B.Box(go, new Vector3(-0.5f, 1, 0), new Vector3(3, 2, 10), true);
            var cone = go.Add<DestructCone>();
            cone.iconHolder = B.Node("IconHolder", go.transform, new Vector3(0, 1, 0)).transform;
            var icon = B.Node("WarningIcon", cone.iconHolder);
            icon.Add<SpriteRenderer>().sprite = B.Sprite("cone warning");
            icon.Add<FaceCamera>();
            cone.warningIcon = icon.transform;
        }

        /// <summary>A road sign whose light (first child of its first child) goes dark when hit.</summary>
        static void RoadSign(Transform root, Vector3 position)
        {
            var go = Destructible(root, "RoadSign", position, new Vector3(0.4f, 2.5f, 0.4f), "sign hit");
            go.Add<DestructRoadsign>();
            var board = B.Node("SignBoard", go.transform, new Vector3(0, 2.2f, 0));
            B.Mesh(board, "sign board");
            board.Add<RandomTexture>().textures = new[] { new Texture { name = "sign curve" }, new Texture { name = "sign goats" }, new Texture { name = "sign rocks" } };
            B.Mesh(B.Node("SignLight", board.transform, new Vector3(0, 0.4f, 0.1f)), "sign light");
        }

        /// <summary>A barrier arm over the road that the bus's BusTrigger lifts (the trigger is long enough for the bus to leave
        /// after the arm is up); no collider, so cars drive through.</summary>
        static void Gate(Transform root, float z)
        {
            var go = B.Node("BusGate", root, new Vector3(0, 0, z));
            B.Box(go, new Vector3(0, 1.5f, 6), new Vector3(4, 3, 24), true);
            B.Mesh(B.Node("GatePost", go.transform, new Vector3(3.5f, 0, 0)), "gate post");
            var arm = B.Node("GateArm", go.transform, new Vector3(3.5f, 1.2f, 0));
            B.Mesh(B.Node("Boom", arm.transform, new Vector3(-3.5f, 0, 0)), "gate boom");
            go.Add<GateOpener>().gate = arm.transform;
        }

        /// <summary>Three reflecting floors that triggers across the road switch, and a tunnel that hides the hills.</summary>
        static void Floors(Transform root)
        {
            var floors = new MirrorReflectionCustom[3];
            for (int i = 0; i < 3; i++)
            {
                var floor = B.Node("Floor" + (i + 1), root, new Vector3(6, 0, 20 + 30 * i));
                B.Mesh(floor, "floor " + (i + 1));
                floors[i] = floor.Add<MirrorReflectionCustom>();
            }
            float[] at = { 3, 36, 66 };
            for (int i = 0; i < 3; i++)
            {
                var trigger = B.Node("Floor" + (i + 1) + "Trigger", root, new Vector3(0, 0, at[i]));
                B.Box(trigger, new Vector3(0, 1.5f, 0), new Vector3(8, 3, 1), true);
                var activator = trigger.Add<FloorActivator>();
                activator.floorOne = floors[0];
                activator.floorTwo = floors[1];
                activator.floorThree = floors[2];
                activator.FloorToActivate = i + 1;
            }
            var tunnel = B.Node("Tunnel", root, new Vector3(0, 0, 52));
            B.Mesh(tunnel, "tunnel");
            B.Box(tunnel, new Vector3(0, 1.5f, 0), new Vector3(8, 3, 8), true);
            tunnel.Add<FloorDesactivator>().objectsToDisable = new[]
            {
                B.Mesh(B.Node("HillLeft", root, new Vector3(-15, 0, 52)), "hill"),
                B.Mesh(B.Node("HillRight", root, new Vector3(15, 0, 52)), "hill"),
            };
        }

        /// <summary>Rocks up the hill left of the road (inactive until the slide) and a trigger across the road.</summary>
        static void RockSlide(Transform root, float z)
        {
            var go = B.Node("RockSlide", root, new Vector3(-11, 0, z));
            var slide = go.Add<RockSlide>();
            slide.warningTime = 4;
            slide.rocks = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                var rock = B.Node("Rock" + (i + 1), go.transform, new Vector3(i - 1, 4 + i, 3 * i - 3));
                rock.SetActive(false);
                rock.Add<Rigidbody>().mass = 50;
                rock.Add<ConstantForce>().force = new Vector3(400, -200, 0);
                rock.Add<RockStoppedCheck>();
                B.Box(rock, Vector3.zero, new Vector3(1.2f, 1.2f, 1.2f));
                B.Mesh(rock, "rock");
                slide.rocks[i] = rock;
            }
            var trigger = B.Node("RockSlideTrigger", go.transform, new Vector3(11, 0, 0));
            B.Box(trigger, new Vector3(0, 1.5f, 0), new Vector3(8, 3, 2), true);
            trigger.Add<RockSlideTrigger>();
        }

        /// <summary>Two goats crossing the road at z + 27 and z + 30; they run while a car is in the trigger at z.</summary>
        static void Goats(Transform root, float z)
        {
            var go = B.Node("Goats", root, new Vector3(0, 0, z));
            B.Box(go, new Vector3(0, 1.5f, 0), new Vector3(12, 3, 16), true);
            var group = go.Add<SetRunningState>();
            group.activeTimeMin = 4;
            group.activeTimeMax = 8;
            group.pauseTimeMin = 3;
            group.pauseTimeMax = 5;
            for (int i = 0; i < 2; i++)
            {
                float side = i == 0 ? 1 : -1, across = z + 27 + 3 * i;
                var from = B.Node("Goat" + (i + 1) + "From", root, new Vector3(-10 * side, 0, across)).transform;
                var to = B.Node("Goat" + (i + 1) + "To", root, new Vector3(10 * side, 0, across)).transform;
                var goat = B.Node("Goat" + (i + 1), go.transform);
                goat.transform.position = from.position;
                B.Box(goat, new Vector3(0, 0.5f, 0), new Vector3(0.6f, 1, 1.2f));
                B.Node("Model", goat.transform).Add<SkinnedMeshRenderer>().sharedMaterial = B.Material("goat");
                goat.Add<AudioSource>();
                var anim = goat.Add<Animation>();
                var animal = goat.Add<RunningAnimal>();
                animal.animClips = new[] { B.Anim("goat run", 0.6f), B.Anim("goat walk") };
                foreach (AnimationClip clip in animal.animClips)
                {
                    anim.AddClip(clip, clip.name);
                }
                animal.wayPointList = new[] { from, to };
                animal.runSpeeds = new[] { 5f, 2f };
                animal.delayMin = 1;
                animal.delayMax = 3;
                animal.animalSounds = new[] { B.Clip("bleat"), B.Clip("bleat high") };
            }
        }
    }
}
