/*
 * Plays one match in the Fury framework with a HUD. Two soldiers each pick the nearest enemy dummy
 * and hit it. Units are selected by a click and by a shift-drag box. A heal ability is queued over
 * the units able to cast it, with the caster picked by distance and cooldown. Hud's drag event and
 * queue are static, so the test unhooks and clears them at the end.
 */
using System.Collections.Generic;
using System.Linq;
using Fury;
using Fury.Behaviors;
using Fury.Database;
using UnityEngine;
using Xunit;
using Unit = Fury.Behaviors.Unit;

public class FuryJobTests
{
    [Fact]
    public void G13_MatchAndControls()
    {
        FuryScene.Start();
        Assert.Equal(GameStates.Playing, Manager.Instance.GameState);
        Assert.Equal(new[] { "0 local", "1 AI" }, Manager.Instance.Commanders.Select(c => c.Index + (c.IsLocal ? " local" : " AI")));

        var hud = new GameObject("HUD").AddComponent<SimpleHUD>();
        var heal = new Ability { CastCooldown = 5 };
        var soldier = FuryScene.Type(100, new Weapon { _Damage = 10, Range = 5, PreDelay = 0.5f, PostDelay = 0.5f }, "AttackNearest");
        soldier.Abilities = new[] { heal };
        var dummy = FuryScene.Type(100, null);
        Unit a = FuryScene.Spawn(soldier, 0, 0), b = FuryScene.Spawn(soldier, 0, 2, 1);
        Unit left = FuryScene.Spawn(dummy, 1, -3), right = FuryScene.Spawn(dummy, 1, 4), far = FuryScene.Spawn(dummy, 1, 30);
        FuryScene.Frames(1);
        // a at x 0 is 3 from left and 4 from right, so it picks left; b at x 2 is 2 from right and
        // 5 from left.
        Assert.Equal(new Targetable[] { left, right }, new[] { a.Controllers.WeaponController.Target, b.Controllers.WeaponController.Target });
        Assert.Equal(UnitStates.AttackingUnit, a.State);
        FuryScene.Seconds(0.6f);
        // By 0.6 s the 0.5 s pre-delay has passed, and left has taken the 10 damage.
        Assert.Equal(90, left.Controllers.VitalityController.Health);

        FuryScene.Click(640 + 72 * 2, 360 + 72);
        Assert.Equal(new[] { b }, hud.Selection);
        var boxed = new List<Unit>();
        // Gathers into boxed the units the HUD finds inside the dragged rectangle.
        Fury.General.Action<Rect> select = rect => Hud.CalculateUnitsInRect(rect, boxed);
        Hud.OnDragComplete += select;
        Host.SetKey(KeyCode.LeftShift, true);
        FuryScene.Click(500, 300, 800, 450);
        Hud.OnDragComplete -= select;
        Assert.True(Hud.Shift);
        Host.SetKey(KeyCode.LeftShift, false);
        Assert.Equal(new[] { a, b }, boxed);

        // far is a dummy without the heal, so only a and b are queued.
        Hud.QueueAbility(heal, new[] { a, b, far });
        Assert.Equal(new[] { a, b }, Hud.QueuedAbilityCasters);
        Assert.Same(b, Hud.QueueGetCaster(new Vector3(3, 0, 0)));
        // b casts the heal and starts its 5 s cooldown, so the caster returned for (3, 0, 0)
        // becomes a, though b is nearer.
        b.Order(heal, null, Vector3.zero);
        FuryScene.Frames(1);
        Assert.Same(a, Hud.QueueGetCaster(new Vector3(3, 0, 0)));
        Hud.QueueAbility(null, null);
    }
}
