using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Starts a scene of the game the way the example builds it, in a fresh save folder, with the
// game's static state cleared as a new run of the program would have it.
public static class GameScene
{
    // Static fields that a new program run starts without (type, field).
    static readonly (Type type, string field)[] statics =
    {
        (typeof(LevelManager), "instance"),
        (typeof(KYDataManager), "instance"),
        (typeof(GameController), "instance"),
        (typeof(GameController), "arrayUnit"),
        (typeof(TitleController), "isFlag"),
        (typeof(TitleController), "isStar"),
        (typeof(TitleController), "loseAnyTower"),
        (typeof(TitleController), "isDestroyTower"),
        (typeof(TitleController), "killHarvester"),
        (typeof(TitleController), "deadHarvester"),
        (typeof(TitleController), "useGold"),
    };

    public static string NewSave()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    // A fresh engine and game state on the given save folder (a new one when null).
    public static void Restart(string save = null)
    {
        Example.Setup(save ?? NewSave(), 1);
        foreach (var (type, field) in statics)
            type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, null);
        DalvevanTest.ResetSdk(Path.Combine(Host.PersistentDataPath, "Dalvevan.json"));
    }

    public static void Start(string scene, string save = null)
    {
        Restart(save);
        Example.Load(scene);
    }
}
