/*
 * Plays the first easy mission from the menu and checks the course's hazards and scenery as the
 * car drives through them. The first test steers with held wheel drags into a cone and a road
 * sign, then on past the rock slide and the goats' trigger. Every tenth of a second it samples
 * what is visible into a set, so the end only needs each state to have appeared at some point. A
 * growing log of time, position and warnings is passed as the message of most assertions. The
 * second test selects car 2 before the mission loads and times the gate arm's rise and fall.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CourseTests
{
    [Fact]
    public void DrivingTheCourseHitsConeAndSignWakesRocksSwitchesFloorsAndStartsTheGoats()
    {
        using (var p = new Play())
        {
            // Gear slider at 3 with gas held, so the car is already moving forward; each later
            // Drive call advances it along the road.
            p.Do("wait 4", "click MessageConfirm", "wait 1", "click PlayEasy", "wait 1", "click EasyMission1", "wait 10", "slide GearSlider 3", "down Gas");
            CarPlayer car = GameManager.instance.currentCar;
            GameObject rockWarning = GameManager.instance.rockSlide, goatWarning = GameManager.instance.goatWarning;
            var cone = p.Get<DestructCone>("Cone");
            var sign = p.Get<DestructRoadsign>("RoadSign");
            GameObject light = sign.lightObject, hill = p.Find("HillLeft");
            // The method group maps each name to its component in Floor1..Floor3 order, matching
            // the order of the "floors" strings in the closing subset check.
            var floors = new[] { "Floor1", "Floor2", "Floor3" }.Select(p.Get<MirrorReflectionCustom>).ToArray();
            // Drive samples only goats[0]; the running and walking assertions cover every goat
            // found.
            RunningAnimal[] goats = Object.FindObjectsOfType<RunningAnimal>();
            // The sign's light, found under it, is off as lightActive says; a sign placed without a rigidbody wakes too.
            Assert.False(light.activeSelf);
            // The check is the empty exception list right after it: waking the component on a bare
            // GameObject must record nothing.
            new GameObject("BareSign").AddComponent<DestructRoadsign>();
            Assert.Empty(EngineHost.Exceptions);
            // A set collapses repeated frames, so the final Assert.Subset only requires that each
            // state occurred, not when or for how long.
            var seen = new HashSet<string>();
            string log = "";
            // Steps 0.1 s at a time and notes what the course shows.
            void Drive(double seconds)
            {
                // Rounding rather than truncating turns seconds into a step count, e.g. Drive(1.5)
                // runs 15 steps, and keeps a product a hair under a whole number from losing a
                // step.
                for (int i = 0; i < (int)System.Math.Round(seconds * 10); i++)
                {
                    p.Do("wait 0.1");
                    seen.Add("floors " + string.Join(",", floors.Select(f => f.enabled)));
                    seen.Add("hill " + hill.GetComponent<MeshRenderer>().enabled);
                    seen.Add("paused " + goats[0].stopRunning);
                    seen.Add("hidden " + !goats[0].GetComponentInChildren<SkinnedMeshRenderer>().enabled);
                    log += $"{Time.time:F1} {car.transform.position} rock {rockWarning.activeSelf} goat {goatWarning.activeSelf} {goats[0].curAnim}\n";
                }
            }

            // A swerve right: the cone's icon rises while the car is near, then the car hits the cone, which hides it.
            p.Do("drag Wheel 300 0");
            Drive(1);
            Assert.True(cone.isUp && cone.iconHolder.gameObject.activeSelf, log);
            Assert.True(cone.warningIcon.localPosition.y > -0.3f, log);
            p.Do("up Wheel");
            Drive(0.5);
            Assert.True(cone.destroyed, log);
            Assert.False(cone.iconHolder.gameObject.activeSelf);
            Assert.False(cone.warningIcon.gameObject.activeSelf);
            Assert.Equal(1, cone.GetComponent<AudioSource>().oneShotCount);
            Assert.Equal(car.maxHealth - 1, car.health);

            // A swerve left into the road sign knocks it down with its light out, and one back along the road.
            p.Do("drag Wheel -300 0");
            Drive(0.8);
            p.Do("up Wheel");
            Drive(0.3);
            p.Do("drag Wheel 300 0");
            Drive(0.6);
            p.Do("up Wheel");
            Assert.True(sign.destroyed, log);
            Assert.False(light.activeSelf);
            Assert.Equal(car.maxHealth - 2, car.health);

            // The rock slide: the warning for its 4 seconds; the rocks wake and settle while they are slow.
            Drive(1.2);
            Assert.True(rockWarning.activeSelf, log);
            RockStoppedCheck[] rocks = Object.FindObjectsOfType<RockStoppedCheck>();
            // Exactly three rocks must exist; the checks below apply to all of them.
            Assert.Equal(3, rocks.Length);
            Assert.All(rocks, r => Assert.True(r.GetComponent<ConstantForce>().enabled));
            Drive(1.5);
            Assert.All(rocks, r => Assert.False(r.GetComponent<ConstantForce>().enabled));
            // Settled rocks are expected to carry this mass once their constant force is off.
            Assert.All(rocks, r => Assert.Equal(300f, r.GetComponent<Rigidbody>().mass));

            // Into the goats' trigger: they run and their warning shows; out of it they walk again.
            Drive(1.5);
            Assert.True(rockWarning.activeSelf && goatWarning.activeSelf, log);
            Assert.All(goats, g => Assert.Equal(RunningAnimal.AnimStates.Running, g.curAnim));
            Drive(1);
            Assert.False(rockWarning.activeSelf, log);
            // Gas released and brake held so the car leaves the goats' trigger area before the
            // walking check.
            p.Do("up Gas", "down Brake");
            Drive(1.5);
            Assert.False(goatWarning.activeSelf, log);
            Assert.All(goats, g => Assert.Equal(RunningAnimal.AnimStates.Walking, g.curAnim));
            // A long idle run gives the scenery time to cycle through every floor, hill and goat
            // state listed in the subset check.
            Drive(10);
            Assert.Subset(seen, new HashSet<string> { "floors True,False,False", "floors False,True,False", "floors False,False,True", "hill False", "hill True", "paused True", "paused False", "hidden True", "hidden False" });
            Assert.Equal(car.maxHealth - 2, car.health);
            // With the default car the gate arm never lifts, unlike the bus run below.
            Assert.Equal(0f, p.Find("GateArm").transform.eulerAngles.z);
            Assert.Empty(EngineHost.Exceptions);
        }
    }

    [Fact]
    public void TheBusLiftsTheGateAndItShutsBehindWhileTheConeIconDropsAway()
    {
        using (var p = new Play())
        {
            p.Do("wait 4", "click MessageConfirm", "wait 1");
            // The car is bought and selected before PlayEasy, so the mission loads with it; the
            // BusPlayer check below confirms the swap.
            GameData.instance.purchasedCars.Add(2);
            GameData.instance.SetCar(2);
            p.Do("click PlayEasy", "wait 1", "click EasyMission1", "wait 10", "slide GearSlider 3", "down Gas");
            Transform arm = p.Find("GateArm").transform;
            var cone = p.Get<DestructCone>("Cone");
            // DeltaAngle folds eulerAngles.z from 0..360 into -180..180, so a raised arm reads -90
            // rather than 270.
            float Arm() { return Mathf.DeltaAngle(0, arm.eulerAngles.z); }

            p.Do("wait 1.2");
            Assert.True(GameManager.instance.currentCar is BusPlayer);
            Assert.True(cone.isUp && cone.iconHolder.gameObject.activeSelf);
            Assert.Equal(0f, Arm(), 1);
            p.Do("wait 1.3");
            // Part way up: the arm has left 0 but not yet reached -90.
            Assert.InRange(Arm(), -80f, -10f);
            p.Do("wait 1.6");
            Assert.Equal(-90f, Arm(), 1);
            // The bus passed without hitting the cone: its icon is lowered and hidden, and the
            // cone is not destroyed.
            Assert.False(cone.isUp || cone.iconHolder.gameObject.activeSelf || cone.destroyed);
            p.Do("wait 3");
            // Three seconds later the arm is back at 0, closed behind the bus.
            Assert.Equal(0f, Arm(), 1);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
