// Builds the `fury` scene: the Fury framework's sample parts in one match, which no scene of the
// game holds. A camera looks down on the field (screen point (640 + 72x, 360 + 72z) sees world
// point (x, 0, z)); units are placed in the scene and Fury seats them when the match starts; the
// healer's loot and statuses come on Fury timers; a drag prints the units in its box.
using System.Collections.Generic;
using System.Linq;
using Fury;
using Fury.Behaviors;
using Fury.Database;
using UnityEngine;
using Unit = Fury.Behaviors.Unit;

public static class FurySample
{
    public static void RegisterScenes() { Host.RegisterScene("fury", Build); }

    static void Build()
    {
        Fury.Timer.Clear();
        Level.Launch();
        LookDown();
        // The battle that unit movement reads, with no doors to keep units between.
        var controller = new GameObject("GameController");
        controller.SetActive(false);
        GameController.instance = controller.AddComponent<GameController>();
        GameController.instance.isEnd = 10;
        var hud = new GameObject("HUD");
        hud.AddComponent<SimpleHUD>();
        hud.AddComponent<InventoryManager>();
        Hud.OnDragComplete -= PrintBox;
        Hud.OnDragComplete += PrintBox;

        // A fighter with animations engages a dummy, whose loose part falls when it dies.
        GameObject dummy = Body("dummy", 0, 2);
        var part = Put("part", 0, 2, dummy).AddComponent<BoxCollider>();
        part.enabled = false;
        dummy.AddComponent<KYController>().spriteScript = dummy.AddComponent<PackedSprite>();
        Unit target = Seat(dummy, new DummyLogic { _Health = 60 }, 1);
        var sword = new Weapon { _Damage = 10, Range = 5, PreDelay = 0.5f, PostDelay = 0.5f };
        GameObject fighter = Body("fighter", -6, 2);
        fighter.AddComponent<PackedSprite>();
        Animation clips = fighter.AddComponent<Animation>();
        var animator = fighter.AddComponent<Fury.Behaviors.Animator>();
        (animator.Idle, animator.Walk, animator.Run, animator.Sprint) = (Clip("idle", clips), Clip("walk", clips), Clip("run", clips), Clip("sprint", clips));
        (animator.Attack, animator.Death) = (new[] { Clip("attack", clips) }, new[] { Clip("death", clips) });
        fighter.AddComponent<MinionLogic>().engageUnit = target;
        Seat(fighter, new Fury.Database.Unit { _Health = 100, _MoveRate = 2, _Weapon = sword }, 0);

        // A rifleman shoots the nearest enemy, its turret on the side it faces.
        GameObject rifleman = Body("rifleman", -2, -1);
        Put("sprite", -2, -1, rifleman).AddComponent<PackedSprite>();
        Put("-turret", -2, -1, rifleman);
        rifleman.AddComponent<AttackNearest>();
        rifleman.AddComponent<RifleJackLogic>();
        Seat(rifleman, new Fury.Database.Unit { _Health = 100, _MoveRate = 2, _Weapon = sword }, 0);

        // A healer loots a crate, then takes poison and a berserk run to the left.
        var crate = new GameObject("crate").AddComponent<Deposit>();
        crate.transform.position = new Vector3(6, 0, -3);
        crate.Tokens = new Token[] { new HealthPot(), new EnergyPot { EnergyType = new Energy() }, new Consumable(), new Fury.Database.Equipment { Strength = 5 } };
        Example.Watched.Add(crate.gameObject);
        GameObject healer = Body("healer", 3, -3);
        healer.AddComponent<PackedSprite>();
        healer.AddComponent<HealerLogic>();
        healer.AddComponent<UnityNavMeshAgent>().Agent = healer.AddComponent<NavMeshAgent>();
        var loot = new LootCrate { CastTime = 0.2f };
        Unit looter = Seat(healer, new Fury.Database.Unit { _Health = 100, _MoveRate = 1, Abilities = new Ability[] { loot } }, 0);
        Fury.Timer.Start(1, 0, (System.Action)(() => looter.Order(loot, crate, crate.transform.position)));
        Fury.Timer.Start(2, 0, (System.Action)(() => looter.AddStatus(new DamageOverTime { Amount = -5, Duration = 6 }, null)));
        Fury.Timer.Start(4, 0, (System.Action)(() =>
        {
            looter.AddStatus(new BerserkBuff { Duration = 3 }, null);
            looter.Order(new Vector3(-4, 0, -3));
        }));
    }

    // The main camera, looking straight down on the ground (the scene `samples` uses it too).
    internal static void LookDown()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 50, 0);
        camera.transform.eulerAngles = new Vector3(90, 0, 0);
        camera.AddComponent<Camera>();
    }

    // A watched object on the ground at (x, z) (the scene `samples` places its objects this way too).
    internal static GameObject Put(string name, float x, float z, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent) go.transform.parent = parent.transform;
        go.transform.position = new Vector3(x, 0, z);
        Example.Watched.Add(go);
        return go;
    }

    // An object placed on the field, held until Seat gives it its unit.
    static GameObject Body(string name, float x, float z)
    {
        GameObject go = Put(name, x, z);
        go.SetActive(false);
        go.AddComponent<BoxCollider>();
        return go;
    }

    // Makes the object a unit of that type and side, which Fury seats when the match starts.
    internal static Unit Seat(GameObject go, Fury.Database.Unit type, int side)
    {
        Unit unit = go.AddComponent<Unit>();
        unit.Properties = type;
        unit.OwnerIndex = side;
        go.SetActive(true);
        return unit;
    }

    static AnimationClip Clip(string name, Animation animation)
    {
        var clip = new AnimationClip { name = name };
        animation.AddClip(clip, name);
        return clip;
    }

    static void PrintBox(Rect box)
    {
        var units = new List<Unit>();
        Hud.CalculateUnitsInRect(box, units);
        Debug.Log("units in the box: " + string.Join(", ", units.Select(unit => unit.name)));
    }
}
