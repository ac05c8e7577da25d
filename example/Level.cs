// Builds the stage scenes `level1`..`level21`: only the root objects that the battle's scripts look
// up or are handed. The Fury match comes first, so its seats are filled before the game's scripts
// read them; the castles, panels and units come from 001_Fury/Resources.
using Fury.Behaviors;
using Fury.Controllers;
using UnityEngine;

public static class Level
{
    public static void RegisterScenes()
    {
        for (int level = 1; level <= 21; level++) Host.RegisterScene("level" + level, Build);
    }

    // The Fury match: a Manager and a Launcher that hosts the Map's seats (the scenes `fury` and
    // `samples` start theirs this way too).
    internal static void Launch()
    {
        GameObject fury = new GameObject("Fury");
        fury.AddComponent<Manager>();
        Launcher launcher = fury.AddComponent<Launcher>();
        launcher.DebugOnly = false;
        launcher.Map = Resources.Load("Map") as Fury.Database.Map;
    }

    static void Build()
    {
        Launch();

        // The HUD is the spell panel that the controller hides when the stage ends.
        KYHUD hud = new GameObject("HUD").AddComponent<KYHUD>();
        hud.Selection = new SelectionController();
        hud.spelll = hud.gameObject;
        hud.TargetPrefab = Resources.Load("-Target") as GameObject;
        hud.RingPrefab = Resources.Load("-Ring") as GameObject;
        hud.UnitMask = 1 << 8; // the layer of the castles' and towers' colliders (castle1, castle2)

        // A camera looking straight down on the field: screen x runs along the lane, screen y across it.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(-5, 50, 0);
        camera.transform.eulerAngles = new Vector3(90, 0, 0);
        camera.AddComponent<Camera>().orthographicSize = 32;
        new GameObject("GUI camera").AddComponent<Camera>();
        new GameObject("level_art").AddComponent<BoxCollider>();
        new GameObject("KYAnimator").AddComponent<KYAnimator>();
        fakedata ads = new GameObject("fakedata").AddComponent<fakedata>();
        ads.androidSignatureKey = ads.iPhoneSignatureKey = "lane-battle";

        // Two areas where palms grow, one nearer each castle.
        GameObject resource = new GameObject("Resource");
        Area(resource, new Vector3(15, 0, 12));
        Area(resource, new Vector3(-25, 0, -12));

        // Its inspector fields are set before it wakes, as a scene's are.
        GameObject controller = new GameObject("GameController");
        controller.SetActive(false);
        GameController game = controller.AddComponent<GameController>();
        game.door = new UIStateToggleBtn[2];
        game.topArcher = new SkeletonAnimation[2];
        game.bottomArcher = new SkeletonAnimation[2];
        game.stunBuff = Resources.Load("StunBuff") as Fury.Database.Status;
        game.shieldBuff = Resources.Load("ShieldBuff") as Fury.Database.Status;
        game.stunGO = Resources.Load("-Stun") as GameObject;
        new GameObject("ResourceManager").AddComponent<ResourceManager>();
        ((GameObject)Object.Instantiate(Resources.Load("but_pause"))).GetComponent<UIButton>().scriptWithMethodToInvoke = game;
        foreach (string speed in new[] { "fast", "slow" })
        {
            UIButton button = new GameObject("but_" + speed).AddComponent<UIButton>();
            button.scriptWithMethodToInvoke = game;
            button.methodToInvoke = speed;
        }
        controller.SetActive(true);
    }

    static void Area(GameObject parent, Vector3 position)
    {
        var area = new GameObject("area");
        area.transform.parent = parent.transform;
        area.transform.position = position;
        area.transform.localScale = new Vector3(20, 1, 10);
    }
}
