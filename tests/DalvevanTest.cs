using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Dalvevan;
using UnityEngine;
using Xunit;

[CollectionDefinition("Dalvevan")]
public class DalvevanCollection : ICollectionFixture<DalvevanServer> { }

// The ad network stand-in, started once for the SDK's tests, with every host the SDK names pointed at it.
public sealed class DalvevanServer : IDisposable
{
    public DalvevanServer()
    {
        string address = "127.0.0.1:" + StandInServers.Start();
        foreach (string host in new[] { "api.adnetwork.example", "api.staging-adnetwork.example", "api.adnetwork-jp.example", "cdn.adnetwork.example" })
        {
            Host.HostMap[host] = address;
        }
    }

    public void Dispose() { StandInServers.Stop(); }
}

// Each test starts as a fresh install of a game that adds DalvevanManager to a GameObject, on a
// 960x640 screen (the SDK's standard resolution, so GUI points are screen points).
[Collection("Dalvevan")]
public abstract class DalvevanTest
{
    static readonly string folder = Path.Combine(Path.GetTempPath(), "dalvevan-tests-" + Environment.ProcessId);
    protected static readonly string StorageFile = Path.Combine(folder, "Dalvevan.json");
    protected DalvevanManager manager;

    protected DalvevanTest()
    {
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
        NextRun();
    }

    // A new start of the program on the same files: the engine is reset, and so is the SDK's static
    // state, by reflection (Session reloads Dalvevan.json).
    protected void NextRun()
    {
        Host.PersistentDataPath = folder;
        Host.Reset();
        Host.SetScreen(960, 640);
        ResetSdk(StorageFile);
        // Requests still on their way from the run before are let in first.
        while (Host.RequestsPending > 0)
        {
            Thread.Sleep(1);
        }
        StandInServers.Requests.Clear();
        manager = new GameObject("Dalvevan").AddComponent<DalvevanManager>();
    }

    // The SDK's static state as a new run of the program has it, with its storage in that file.
    public static void ResetSdk(string storageFile)
    {
        SetStatic("Utility", "storagePath", storageFile);
        SetStatic("Constants", "apiUrl", "https://api.adnetwork.example");
        SetStatic("Constants", "countryCode", "XX");
        SetStatic("Constants", "CACHE_TIMEOUT", 5f);
        SetStatic("Device", "bundleVersion", "");
        SetStatic("Logger", "level", LOGGER_LEVEL.INFO);
        SetStatic("Session", "sessionStarted", false);
        SetStatic("Session", "sessionId", null);
        SetStatic("Session", "testingMode", false);
        SetStatic("Session", "storageSuccess", false);
        SetStatic("Session", "storage", Sdk("Utility").GetMethod("LoadStorage", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null));
    }

    protected static Type Sdk(string type) { return typeof(DalvevanManager).Assembly.GetType("Dalvevan." + type); }

    static void SetStatic(string type, string field, object value)
    {
        Sdk(type).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    // Runs frames at about real time (2 ms each), so the loopback replies meet the SDK's timeouts as
    // they would in a game, until done (10 s at most).
    protected static void RunUntil(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out");
            Host.Step(0.002f);
            Thread.Sleep(2);
        }
    }

    // Runs frames for that many game seconds.
    protected static void Pass(float seconds)
    {
        for (float time = 0; time < seconds; time += 0.1f)
        {
            Host.Step(0.1f);
        }
    }

    // A click at GUI point (x, y), counted from the top left.
    protected static void Click(float x, float y)
    {
        Host.SetPointer(new Vector2(x, Screen.height - y));
        Host.PointerDown();
        Host.Step(0.01f);
        Host.PointerUp();
        Host.Step(0.01f);
    }

    protected static string[] Sent(string path) { return StandInServers.Requests.Where(r => r.Contains(path)).ToArray(); }

    protected static bool Logged(string text) { lock (Host.Logged) return Host.Logged.Any(line => line.Contains(text)); }

    protected SessionStartResult? Start(string signature, bool staging = false)
    {
        SessionStartResult? result = null;
        manager.StartSession("", signature, staging, value => (result = value).Value);
        RunUntil(() => result != null);
        return result;
    }

    // Starts a session, caches an ad with cache and waits until it is in.
    protected void StartAndCache(Action cache, string adType)
    {
        manager.SetLoggerLevel(LOGGER_LEVEL.DEBUG);
        Assert.Equal(SessionStartResult.SUCCESS, Start("signature-" + adType));
        cache();
        RunUntil(() => Logged("[Dalvevan] " + adType + " cached"));
    }
}
