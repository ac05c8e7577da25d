using System;
using System.Reflection;
using Fury;
using Fury.Behaviors;
using Fury.Database;
using UnityEngine;
using Unit = Fury.Behaviors.Unit;

// Builds Fury's objects in code as a scene holds them: a camera looking down on the ground (screen
// point (640 + 72x, 360 + 72z) sees world point (x, 0, z)), the match (Manager with a Launcher on a
// two-seat map), unit types whose prefabs wait on an inactive shelf, and the battle's
// GameController, not started, for the scripts that read it.
public static class FuryScene
{
    public const float Frame = 1f / 30;
    static GameObject shelf;

    // A fresh engine and one frame run: the Launcher hosts, fills the AI seat and starts the match.
    public static void Start()
    {
        GameScene.Restart();
        Fury.Timer.Clear();
        Host.SetScreen(1280, 720);
        var eye = new GameObject("Main Camera") { tag = "MainCamera" };
        eye.transform.position = new Vector3(0, 50, 0);
        eye.transform.rotation = Quaternion.Euler(90, 0, 0);
        eye.AddComponent<Camera>();
        shelf = new GameObject("prefabs");
        shelf.SetActive(false);
        var match = new GameObject("Fury");
        match.AddComponent<Manager>();
        var launcher = match.AddComponent<Launcher>();
        launcher.DebugOnly = false;
        launcher.Map = new Map { Commanders = new[] { Seat(CommanderTypes.Player, 0), Seat(CommanderTypes.Event, 1) } };
        Frames(1);
    }

    static Map.CommanderSlot Seat(CommanderTypes type, int index)
    {
        return new Map.CommanderSlot { CommanderType = type, IsRequired = true, DefaultIndex = index };
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Step(Frame);
    }

    public static void Seconds(float seconds) { Frames((int)Math.Round(seconds / Frame)); }

    // An object kept out of play, as a prefab is until instantiated.
    public static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.transform.parent = shelf.transform;
        return prefab;
    }

    // A unit type whose prefab holds a box collider, the given scripts (type names) and the Unit.
    public static Fury.Database.Unit Type(int health, Weapon weapon, params string[] scripts)
    {
        GameObject prefab = Prefab("unit");
        prefab.AddComponent<BoxCollider>();
        foreach (string script in scripts) Add(prefab, script);
        prefab.AddComponent<Unit>();
        return new Fury.Database.Unit { Prefab = prefab, _Health = health, _MoveRate = 2, _Weapon = weapon };
    }

    public static Unit Spawn(Fury.Database.Unit type, int seat, float x, float z = 0)
    {
        Commander owner = Manager.Instance.Commanders.First(c => c.Index == seat);
        return (Unit)Manager.Instance.CreateUnit(type, owner, new Vector3(x, 0, z));
    }

    // The battle's GameController as other scripts read it; no doors to keep units between.
    public static GameController Game()
    {
        var game = Prefab("GameController").AddComponent<GameController>();
        GameController.instance = game;
        game.isEnd = 10;
        game.coloredShader = Shader.Find("Sprite/Vertex Colored");
        return game;
    }

    // Game types that are internal to its assembly, by name.
    public static Type GameType(string name) { return typeof(Manager).Assembly.GetType(name); }

    static readonly MethodInfo addComponent = typeof(GameObject).GetMethod("AddComponent",
        BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Type) }, null);

    // Adds a script by its full type name, the game's internal ones too.
    public static Component Add(GameObject go, string type)
    {
        return (Component)addComponent.Invoke(go, new object[] { GameType(type) ?? typeof(Camera).Assembly.GetType(type) });
    }

    // A token or other asset of a game type, with fields set by name.
    public static T Asset<T>(string type, params (string field, object value)[] fields) where T : ScriptableObject
    {
        var asset = (T)Activator.CreateInstance(GameType(type));
        foreach (var (field, value) in fields) asset.GetType().GetField(field).SetValue(asset, value);
        return asset;
    }

    // Presses the left button at a screen point, moves to the other (when given), releases.
    public static void Click(float x, float y, float toX = -1, float toY = -1)
    {
        Host.SetPointer(new Vector2(x, y));
        Host.PointerDown();
        Frames(1);
        if (toX >= 0) Host.SetPointer(new Vector2(toX, toY));
        Frames(1);
        Host.PointerUp();
        Frames(1);
    }
}
