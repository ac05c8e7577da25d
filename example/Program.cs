// The host's part (the engine's side, which no registry serves): sets the engine stand-in's
// settings, starts the server stand-ins, registers the scene builders, loads the scene named on the
// command line, runs its frames with the scripted input and prints what the game logs and shows.
//
//   dotnet run --project example -- <scene> [--seconds N] [--save DIR] [--seed N] [action@time ...]
//
// Actions, each at a time in seconds from the start:
//   click:<path>          presses the UI control at that object path (e.g. click:but_pause);
//                         <path>#<n> is the n-th of several objects at that path
//   tap:<x>,<y>           presses and releases the pointer at a screen point (origin bottom left)
//   button:<caption>      presses and releases the pointer on the GUI button of that caption
//   drag:<x>,<y>:<x>,<y>  presses at the first point, moves to the second over half a second, releases
//   hold:<path>:<x>,<y>:<x>,<y>  drags the same way, pressing the UI control at that path at the first point
//   key:<KeyCode>         holds a key for one frame
//   show                  prints the texts on screen
//   quit                  ends the program as a user closing it (OnApplicationQuit)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Example
{
    public const float FrameTime = 1f / 30;
    static readonly string[] namedHosts =
    {
        "api.adnetwork.example", "api.staging-adnetwork.example", "api.adnetwork-jp.example",
        "cdn.adnetwork.example", "game-server.example"
    };

    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- <scene> [--seconds N] [--save DIR] [--seed N] [action@time ...]");
            return 2;
        }
        float seconds = 10;
        string save = Path.Combine(Path.GetTempPath(), "game-save");
        int seed = 1;
        var script = new List<KeyValuePair<float, string>>();
        for (int i = 1; i < args.Length; i++)
        {
            if (args[i] == "--seconds") seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
            else if (args[i] == "--save") save = args[++i];
            else if (args[i] == "--seed") seed = int.Parse(args[++i]);
            else
            {
                int at = args[i].LastIndexOf('@');
                script.Add(new KeyValuePair<float, string>(float.Parse(args[i].Substring(at + 1), CultureInfo.InvariantCulture), args[i].Substring(0, at)));
            }
        }
        Setup(save, seed);
        Load(args[0]);
        var timeline = new List<KeyValuePair<float, Action>>();
        foreach (var step in script) Plan(step.Key, step.Value, timeline);
        for (float time = 0; time < seconds && !quit; time += FrameTime)
        {
            foreach (var due in timeline.Where(a => a.Key >= time && a.Key < time + FrameTime).ToList()) due.Value();
            Frame();
        }
        if (!quit) Host.Quit();
        Console.WriteLine(Shown());
        return 0;
    }

    static bool quit;

    // Objects whose scripts the scenes `fury` and `samples` show at work; `show` describes each.
    public static readonly List<GameObject> Watched = new List<GameObject>();

    // Sets the engine's settings and starts the server stand-ins; scenes register themselves
    // (each builder class has a static RegisterScenes method).
    public static void Setup(string saveFolder, int seed)
    {
        Host.Reset();
        Host.DataFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        Host.PersistentDataPath = saveFolder;
        Host.Seed(seed);
        Watched.Clear();
        int port = StandInServers.Start();
        foreach (string name in namedHosts) Host.HostMap[name] = "127.0.0.1:" + port;
        foreach (var type in typeof(Example).Assembly.GetTypes())
            type.GetMethod("RegisterScenes", BindingFlags.Public | BindingFlags.Static)?.Invoke(null, null);
    }

    // Loads a scene and runs the frame that builds it.
    public static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Host.Step(0);
    }

    public static void Run(float seconds)
    {
        for (float time = 0; time < seconds; time += FrameTime) Frame();
    }

    // Runs one frame, then lets the requests sent reach their reply: loopback answers within a frame.
    static void Frame()
    {
        Host.Step(FrameTime);
        while (Host.RequestsPending > 0) Thread.Sleep(1);
    }

    // Presses the UI control at that object path ("<path>#<n>": the n-th object at that path).
    public static void Click(string path)
    {
        string[] at = path.Split('#');
        GameObject go = at.Length == 1 ? Host.Find(path) : Host.Objects.Where(o => PathOf(o.transform) == at[0]).ElementAtOrDefault(int.Parse(at[1]) - 1);
        if (go == null) Debug.LogError("No object " + path);
        else go.GetComponent<AutoSpriteControlBase>().Click();
    }

    // Puts one scripted action on the timeline, as what happens frame by frame.
    static void Plan(float at, string action, List<KeyValuePair<float, Action>> timeline)
    {
        void At(float time, Action act) { timeline.Add(new KeyValuePair<float, Action>(time, act)); }
        string[] parts = action.Split(new[] { ':' }, 2);
        string argument = parts.Length > 1 ? parts[1] : "";
        At(at, () => Console.WriteLine("> " + action + " @" + at.ToString(CultureInfo.InvariantCulture)));
        switch (parts[0])
        {
            case "click": At(at, () => Click(argument)); break;
            case "tap":
                At(at, () => { Host.SetPointer(Point(argument)); Host.PointerDown(); });
                At(at + FrameTime, () => Host.PointerUp());
                break;
            case "button":
                At(at, () => { if (Host.Buttons.TryGetValue(argument, out Vector2 point)) { Host.SetPointer(point); Host.PointerDown(); } else Debug.LogError("No button " + argument); });
                At(at + FrameTime, () => Host.PointerUp());
                break;
            case "drag":
            case "hold":
                string[] ends = argument.Split(':');
                Vector2 from = Point(ends[ends.Length - 2]), to = Point(ends[ends.Length - 1]);
                At(at, () => { Host.SetPointer(from); Host.PointerDown(); if (parts[0] == "hold") Click(ends[0]); });
                for (int i = 1; i <= 15; i++)
                {
                    Vector2 point = from + (to - from) * (i / 15f);
                    At(at + i * FrameTime, () => Host.SetPointer(point));
                }
                At(at + 16 * FrameTime, () => Host.PointerUp());
                break;
            case "key":
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), argument);
                At(at, () => Host.SetKey(key, true));
                At(at + FrameTime, () => Host.SetKey(key, false));
                break;
            case "show": At(at, () => Console.WriteLine(Shown())); break;
            case "quit": At(at, () => { Host.Quit(); quit = true; }); break;
            default: Console.WriteLine("unknown action " + action); break;
        }
    }

    static Vector2 Point(string text)
    {
        string[] xy = text.Split(',');
        return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
    }

    // The texts on screen: where the main camera looks, every SpriteText shown with its object
    // path (and scale, when not 1), then what GUI drew.
    public static string Shown()
    {
        var lines = new List<string> { "--- on screen in " + Application.loadedLevelName };
        if (Camera.main) lines.Add(string.Format(CultureInfo.InvariantCulture, "camera at {0:0.##}, {1:0.##}", Camera.main.transform.position.x, Camera.main.transform.position.y));
        foreach (var go in Host.Objects.Where(o => o.activeInHierarchy && !UIPanel.Dismissed(o)))
        {
            var text = go.GetComponent<SpriteText>();
            Vector3 scale = go.transform.localScale;
            if (text && !string.IsNullOrEmpty(text.Text))
                lines.Add(PathOf(go.transform) + ": " + text.Text + (scale == Vector3.one ? "" : string.Format(CultureInfo.InvariantCulture, " (scale {0:0.##})", scale.x)));
        }
        if (Time.timeScale != 1) lines.Add("time runs at x" + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        lines.AddRange(Watched.Select(Describe));
        // A battle's gold (GameController hides its label), units (their sprites) and the texts its HUD draws.
        for (int side = 0; GameController.instance && GameController.instance.arrayPlayer[1] != null && side < 2; side++)
            lines.Add(string.Format(CultureInfo.InvariantCulture, "gold of side {0}: {1:0.#}", side, GameController.instance.arrayPlayer[side].amountGold));
        foreach (var unit in Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Fury.Behaviors.Unit>()).Where(u => u && u.Owner != null))
            lines.Add(string.Format(CultureInfo.InvariantCulture, "unit {0} of side {1}: health {2}/{3} at {4:0.#}, {5:0.#}, {6}", unit.name, unit.Owner.Identifier,
                unit.Controllers.VitalityController.Health, unit.Controllers.VitalityController.MaxHealth, unit.transform.position.x, unit.transform.position.z, unit.State));
        foreach (var text in Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<GUIText>()).Where(t => t && t.enabled))
            lines.Add("hud: " + text.text);
        lines.AddRange(Host.Drawn.Select(d => "gui: " + d));
        return string.Join(Environment.NewLine, lines);
    }

    // A watched object: its transform and what its scripts set on its renderer, camera, sprite or animation.
    static string Describe(GameObject go)
    {
        if (!go) return go.name + ": destroyed";
        Transform t = go.transform;
        var parts = new List<string> { "at " + Format(t.position), "rotation " + Format(t.eulerAngles), "scale " + Format(t.localScale) };
        if (!go.activeInHierarchy) parts.Add("inactive");
        if (go.GetComponent<Renderer>() is Renderer renderer && renderer)
        {
            Color c = renderer.material.color;
            Vector2 offset = renderer.material.mainTextureOffset;
            parts.Add(string.Format(CultureInfo.InvariantCulture, "renderer {0}, colour ({1:0.##}, {2:0.##}, {3:0.##}, {4:0.##})", renderer.enabled ? "on" : "off", c.r, c.g, c.b, c.a));
            if (offset.x != 0 || offset.y != 0) parts.Add(string.Format(CultureInfo.InvariantCulture, "texture offset ({0:0.##}, {1:0.##})", offset.x, offset.y));
        }
        if (go.GetComponent<Camera>() is Camera camera && camera)
            parts.Add(string.Format(CultureInfo.InvariantCulture, "camera rect ({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height));
        if (go.GetComponent<SkeletonAnimation>() is SkeletonAnimation skeleton && skeleton && skeleton.state?.Animation != null)
            parts.Add("clip " + skeleton.state.Animation.Name);
        if (go.GetComponent<Fury.Behaviors.Animator>() is Fury.Behaviors.Animator animator && animator)
        {
            var clips = new[] { animator.Idle, animator.Walk, animator.Run, animator.Sprint }.Concat(animator.Attack).Concat(animator.Death);
            Animation animation = go.GetComponent<Animation>();
            parts.Add("animator " + animator.CurrentState + ", playing " + clips.FirstOrDefault(clip => clip && animation.IsPlaying(clip.name))?.name);
        }
        if (go.GetComponent<Collider>() is Collider collider && collider && !collider.enabled) parts.Add("collider off");
        if (go.GetComponent<Rigidbody>()) parts.Add("rigidbody");
        if (go.GetComponent<SpriteRoot>() is SpriteRoot sprite && sprite)
            parts.Add(sprite.winding == SpriteRoot.WINDING_ORDER.CW ? "faces left" : "faces right");
        return PathOf(t) + ": " + string.Join(", ", parts);
    }

    static string Format(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z); }

    static string PathOf(Transform t) { return t.parent ? PathOf(t.parent) + "/" + t.gameObject.name : t.gameObject.name; }
}
