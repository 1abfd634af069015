/*
 * Checks small helpers directly, without a Play host: a state machine driving its owner's
 * per-state methods, time formatting, XML string round trips, a point-in-rotated-box test and
 * segment projection. The attribute turns off parallel runs for the whole assembly, since Play
 * redirects the process-wide console and sets environment variables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Serialize;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    enum Phase { Idle, Run }

    /// <summary>
    /// There is no End_Run or Update_Idle here, and the expected calls show that a missing
    /// per-state method is passed over without error.
    /// </summary>
    class Owner
    {
        public List<string> calls = new List<string>();
        public StateMachine<Phase> machine;
        void Begin_Idle() { calls.Add("Begin_Idle"); }
        void End_Idle() { calls.Add("End_Idle"); }
        void Begin_Run() { calls.Add("Begin_Run"); }
        void Update_Run() { calls.Add("Update_Run"); }
    }

    [Fact]
    public void StateMachineRunsBeginUpdateEndInOrderAndIgnoresReentry()
    {
        var owner = new Owner();
        owner.machine = new StateMachine<Phase>(owner);
        owner.machine.SetState(Phase.Idle);
        owner.machine.SetState(Phase.Run, true);
        // Asking for Run again brings no second Begin_Run.
        owner.machine.SetState(Phase.Run);
        owner.machine.Update();
        Assert.Equal(new[] { "Begin_Idle", "End_Idle", "Begin_Run", "Update_Run", "Update_Run" }, owner.calls);
        Assert.Equal(Phase.Idle, owner.machine.oldState);
    }

    [Fact]
    public void TimerFormatsMinutesSecondsAndSixtieths()
    {
        // 65.5 seconds is 1 minute, 5 seconds, and the half second shown as 30 sixtieths.
        Assert.Equal("01:05:30", TimerUI.FormatedTimeString(65.5f));
        Assert.Equal("00:00:00", TimerUI.FormatedTimeString(-3f));
        Assert.Equal("02:05:30", UtilityFunctions.FormatedToTime(125.5f));
    }

    [Fact]
    public void SerializeToStringRoundTripsAndReturnsNullOnBadInput()
    {
        var list = new List<int> { 1, 4, 9 };
        string xml = list.XmlSerializeToString();
        Assert.Equal(list, xml.XmlDeserializeFromString<List<int>>());
        // Malformed XML yields null instead of throwing.
        Assert.Null("<not xml".XmlDeserializeFromString<List<int>>());
        Assert.Equal(string.Empty, SerializeToString.XmlSerializeToString(null));
    }

    [Fact]
    public void PointInBoxExcludesFacesAndFollowsRotation()
    {
        Matrix4x4 m = Matrix4x4.TRS(new Vector3(10, 0, 0), Quaternion.Euler(0, 90, 0), Vector3.one);
        Vector3 size = new Vector3(2, 2, 6);
        // Turned 90° about Y, the box's 6-long local z runs along world x, so 12.5 is 2.5 from the
        // centre and inside half-length 3, while z = 2.5 exceeds half-width 1.
        Assert.True(UtilityFunctions.PointInBox(m, size, new Vector3(12.5f, 0, 0)));
        Assert.False(UtilityFunctions.PointInBox(m, size, new Vector3(10, 0, 2.5f)));
        Assert.False(UtilityFunctions.InRange(1f, 0f, 1f));
    }

    [Fact]
    public void Math3DProjectsOntoTheNearestSegment()
    {
        // The point falls before the segment's start, so the projection clamps to (1,0,0).
        Assert.Equal(new Vector3(1, 0, 0), Math3D.ProjectPointOnLineClamp(Vector3.zero, new Vector3(1, 0, 0), new Vector3(3, 1, 0)));
        var points = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 4), new Vector3(4, 0, 4) };
        Math3D.LineInfo info = Math3D.ProjectPointOnLines(new Vector3(2, 0, 5), points);
        // (2,0,5) lies 1 from the second segment but about 2.24 from the first.
        Assert.Equal(2, info.lineNumber);
        Assert.Equal(new Vector3(2, 0, 4), info.collision);
    }
}
