/*
 * Checks Fury's core rules one at a time. It covers swept-circle collision through the internal
 * BoundingCircle type, the Animator's choice of clip by move speed and by priority, the Timer,
 * health changes scaled by statuses, the weapon's attack cycle, and unit death. Internal types and
 * private fields are reached by reflection. The two statuses below give ModifyHealth fixed
 * multipliers. Each test starts its own scene with FuryScene.Start and measures after set frames
 * or game seconds.
 */
using System;
using System.Linq;
using System.Reflection;
using Fury;
using Fury.Behaviors;
using Fury.Database;
using UnityEngine;
using Xunit;
using Animator = Fury.Behaviors.Animator;
using Unit = Fury.Behaviors.Unit;

/// <summary>
/// A status on the unit receiving a health change; its modifier multiplies the change by By.
/// </summary>
public class Armor : Status, Status.IHealthChange
{
    public float By;
    public float GetModifier(Unit target, Unit from, ChangeSource source, int baseAmount) { return By; }
}

/// <summary>
/// A status on the unit causing a health change; its modifier multiplies the change by By.
/// </summary>
public class Rage : Status, Status.IHealthChangeCaused
{
    public float By;
    public float GetModifier(Unit changer, Unit target, ChangeSource source, int baseAmount) { return By; }
}

public class FuryRulesTests
{
    static readonly Type circle = FuryScene.GameType("Fury.BoundingCircle");

    static object[] Sweep(int arity, params object[] args)
    {
        // Picks the SweepSphere overload by parameter count; reflection writes out values back
        // into args, so the result is the return value followed by each out argument in order.
        var sweep = circle.GetMethods().Single(m => m.Name == "SweepSphere" && m.GetParameters().Length == arity);
        return new[] { sweep.Invoke(null, args) }.Concat(args.Where((arg, i) => sweep.GetParameters()[i].IsOut)).ToArray();
    }

    // A mover of radius 1 from (0,0) to (10,0) against a segment, a point, then circles.
    [Fact]
    public void SweepsFindContactAndMisses()
    {
        Vector2 from = Vector2.zero, to = new Vector2(10, 0);
        // A mover of radius 1 meets the wall x = 5 when its centre reaches x = 4, a fraction 0.4
        // of the way, touching at (5, 0); a segment from y 2 to 4 stays beyond the radius, so it
        // misses with fraction 1.
        object[] wall = Sweep(7, from, to, 1f, new Vector2(5, -2), new Vector2(5, 2), null, null);
        Assert.Equal(new object[] { true, new Vector2(5, 0), 0.4f }, wall);
        Assert.Equal(new object[] { false, Vector2.zero, 1f }, Sweep(7, from, to, 1f, new Vector2(5, 2), new Vector2(5, 4), null, null));

        // A point at (5, 0) is met at the same 0.4, while one at (5, 3) is missed.
        Assert.Equal(new object[] { true, 0.4f }, Sweep(5, from, to, 1f, new Vector2(5, 0), null));
        Assert.Equal(new object[] { false, 1f }, Sweep(5, from, to, 1f, new Vector2(5, 3), null));

        // Builds a List of the internal circle type from triples (x, y, radius) and returns where
        // the mover stops.
        Vector2 Stop(params float[] circles)
        {
            var list = (System.Collections.IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(circle));
            for (int i = 0; i < circles.Length; i += 3)
                list.Add(Activator.CreateInstance(circle, new Vector2(circles[i], circles[i + 1]), circles[i + 2], null));
            return (Vector2)Sweep(4, from, to, 1f, list)[0];
        }
        // Of the circles at x 8, 5 and -5, the one at 5 is met first, when the centre reaches 5 -
        // 1 - 1 = 3.
        Assert.Equal(3f, Stop(8, 0, 1, 5, 0, 1, -5, 0, 1).x, 3);
        // A circle off the path, one behind the start and one overlapping the start all let the
        // mover reach the end.
        Assert.Equal(to, Stop(5, 5, 1, -5, 0, 1, 0.5f, 0, 1));
    }

    static string Playing(Unit unit)
    {
        // Reads the Animation's private playing field, the name of the clip it last played.
        return (string)typeof(Animation).GetField("playing", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(unit.animation);
    }

    static Unit Animated(Fury.Database.Unit type, int seat, float x)
    {
        var animator = type.Prefab.GetComponent<Animator>();
        // The prefab is shared by every unit of its type, so the clips are set only on its first
        // use.
        if (animator.Idle == null)
        {
            AnimationClip[] clips = new[] { "idle", "walk", "run", "sprint", "attack", "death" }.Select(n => new AnimationClip { name = n }).ToArray();
            (animator.Idle, animator.Walk, animator.Run, animator.Sprint) = (clips[0], clips[1], clips[2], clips[3]);
            (animator.Attack, animator.Death) = (new[] { clips[4] }, new[] { clips[5] });
        }
        return FuryScene.Spawn(type, seat, x);
    }

    [Fact]
    public void AnimatorPicksClipBySpeed()
    {
        FuryScene.Start();
        FuryScene.Game();
        var type = FuryScene.Type(100, null, "UnityEngine.Animation", "Fury.Behaviors.Animator", "Fury.UnityNavMeshAgent");
        Unit unit = Animated(type, 0, 0);
        Component agent = unit.gameObject.GetComponent(FuryScene.GameType("Fury.UnityNavMeshAgent"));
        bool Moving() { return (bool)agent.GetType().GetMethod("isMoving").Invoke(agent, null); }
        Assert.False(Moving());
        unit.Order(new Vector3(100, 0, 0));
        // Each rate is set on the type and given two frames before the clip is read; rates 0.5,
        // 1.5, 3 and 5 pick idle, walk, run and sprint.
        string Clip(float rate) { type._MoveRate = rate; FuryScene.Frames(2); return Playing(unit); }
        Assert.Equal(new[] { "idle", "walk", "run", "sprint" }, new[] { 0.5f, 1.5f, 3f, 5f }.Select(Clip));
        Assert.True(Moving());
        unit.AddStatus(new BerserkBuff(), null);
        // With BerserkBuff, rate 1.5 plays sprint, and the velocity is 4.5, three times the rate.
        Assert.Equal("sprint", Clip(1.5f));
        Assert.Equal(4.5f, unit.Controllers.MovementController.Velocity.magnitude, 3);
    }

    // An attack (priority 1) holds over moving (0) for its pre and post delay; death holds over all.
    [Fact]
    public void AnimationPriority()
    {
        FuryScene.Start();
        var type = FuryScene.Type(10, new Weapon { _Damage = 10, Range = 2, PreDelay = 0.5f, PostDelay = 0.5f }, "UnityEngine.Animation", "Fury.Behaviors.Animator");
        Unit attacker = Animated(type, 0, 0), victim = Animated(type, 1, 1);
        attacker.Order(victim);
        // The victim has 10 health and dies at the first hit at 0.5 s; at 0.8 s the attacker has
        // no target and is Idle, but its attack clip still plays through the post-delay.
        FuryScene.Seconds(0.8f);
        Assert.Equal(UnitStates.Idle, attacker.State);
        Assert.Equal(new[] { "attack", "death" }, new[] { Playing(attacker), Playing(victim) });
        FuryScene.Seconds(0.3f);
        // By 1.1 s the post-delay is over and the attacker is back to idle, while the victim stays
        // in Death.
        Assert.Equal("idle", Playing(attacker));
        Assert.Equal(AnimationStates.Death, victim.GetComponent<Animator>().CurrentState);
    }

    [Fact]
    public void TimerFiresAfterDelayForDuration()
    {
        FuryScene.Start();
        var fired = new System.Collections.Generic.List<float>();
        // Starts a timer with delay 1 and duration 0.5 that hands its tag "tick" to the callback.
        Fury.Timer.Start(1f, 0.5f, new Action<string>(tag => fired.Add(Time.realtimeSinceStartup)), "tick");
        float begin = Time.realtimeSinceStartup;
        FuryScene.Seconds(3);
        // The first firing comes 1 s after the start, to two places; the number of firings over 3
        // s is checked too.
        Assert.Equal(1f, fired.First() - begin, 2);
        Assert.Equal(16, fired.Count);
    }

    // Issue 5: -10 to a unit holding armour x1.5 from one in a rage x2 takes 30; the armour ends.
    [Fact]
    public void HealthChangesPassThroughStatusModifiers()
    {
        FuryScene.Start();
        var type = FuryScene.Type(100, null);
        Unit target = FuryScene.Spawn(type, 1, 0), changer = FuryScene.Spawn(type, 0, 1);
        target.AddStatus(new Armor { By = 1.5f, Duration = 1 }, null);
        changer.AddStatus(new Rage { By = 2 }, null);
        int Hit(Unit from) { target.ModifyHealth(-10, from, null); return target.Controllers.VitalityController.Health; }
        // -10 from the raging changer is doubled and scaled by the armour to 30, leaving 70; with
        // no changer only the armour applies, 15, leaving 55.
        Assert.Equal(new[] { 70, 55 }, new[] { Hit(changer), Hit(null) });
        FuryScene.Seconds(1.1f);
        // By 1.1 s the armour, whose duration is 1, has ended, so only the rage applies: 20,
        // leaving 35.
        Assert.Equal(35, Hit(changer));
    }

    // Issue 5: Begin -> PreDelay -> hit -> PostDelay -> Begin, while the target lives and is in range.
    [Fact]
    public void WeaponCycle()
    {
        FuryScene.Start();
        var weapon = new Weapon { _Damage = 10, Range = 2, PreDelay = 0.5f, PostDelay = 0.5f };
        // The target at x 1.5 is inside the weapon's range of 2.
        Unit attacker = FuryScene.Spawn(FuryScene.Type(100, weapon), 0, 0), target = FuryScene.Spawn(FuryScene.Type(100, null), 1, 1.5f);
        attacker.Order(target);
        FuryScene.Frames(1);
        string At(float seconds)
        {
            FuryScene.Seconds(seconds);
            return attacker.Controllers.WeaponController.State + " " + target.Controllers.VitalityController.Health;
        }
        // At 0.4 s it is still in the 0.5 s pre-delay; at 0.6 s the hit has landed and the
        // post-delay runs; at 1.1 s the next pre-delay starts; at 1.6 s the second hit has landed.
        Assert.Equal(new[] { "PreDelay 100", "PostDelay 90", "PreDelay 90", "PostDelay 80" }, new[] { 0.4f, 0.2f, 0.5f, 0.5f }.Select(At));
        target.transform.position = new Vector3(5, 0, 0);
        // Moved to x 5, the target is out of range, so the weapon returns to Begin and the
        // attacker moves toward it.
        Assert.Equal("Begin 80", At(2));
        Assert.Equal(UnitStates.MovingToTarget, attacker.State);
    }

    // Issue 5: at zero health OnUnitDead is raised, the type's OnDead runs (DummyLogic breaks the
    // dummy into its parts) and the Unit goes while its object stays.
    [Fact]
    public void DeathRaisesOnUnitDead()
    {
        FuryScene.Start();
        // A DummyLogic asset with health 20 gets a plain prefab plus an arm child whose collider
        // is disabled.
        var type = FuryScene.Asset<Fury.Database.Unit>("DummyLogic", ("_Health", 20));
        type.Prefab = FuryScene.Type(20, null).Prefab;
        var arm = new GameObject("arm");
        arm.transform.parent = type.Prefab.transform;
        arm.AddComponent<BoxCollider>().enabled = false;
        Unit dummy = FuryScene.Spawn(type, 1, 0), killer = FuryScene.Spawn(FuryScene.Type(100, null), 0, 1);
        GameObject body = dummy.gameObject;
        int id = dummy.Identifier;
        Unit corpse = null, by = null;
        Manager.Instance.OnUnitDead += (dead, from) => (corpse, by) = (dead, from);
        // 25 damage exceeds the 20 health, and the frame after it lets the death be handled.
        dummy.ModifyHealth(-25, killer, null);
        FuryScene.Frames(1);
        Assert.True(ReferenceEquals(dummy, corpse) && by == killer);
        Assert.Null(Manager.Instance.Find<Unit>(id));
        Assert.True(body && !body.GetComponent<Unit>() && !body.GetComponent<BoxCollider>());
        // The arm's collider is enabled and the arm gains a Rigidbody, which is how the dummy
        // breaks into parts.
        Assert.True(body.transform.Find("arm").GetComponent<BoxCollider>().enabled && body.transform.Find("arm").GetComponent<Rigidbody>());
    }
}
