/*
 * Drives the ad SDK end to end against the loopback ad server through DalvevanManager's public
 * calls. It covers starting a session, the one-time install report, downloading the nine GUI
 * parts, and caching, showing, clicking and closing each of the five ad kinds. Each test checks
 * the outcome in three places: the requests the server recorded, the lines the SDK logged, and the
 * GUI text the engine drew. NextRun restarts the program on the same storage folder, so
 * persistence is tested by calling Start again after it.
 */
using System.IO;
using System.Linq;
using Dalvevan;
using UnityEngine;
using Xunit;

public class DalvevanJobsTests : DalvevanTest
{
    [Fact]
    public void D1_SessionIdFromServer()
    {
        manager.SetLoggerLevel(LOGGER_LEVEL.DEBUG);
        Assert.Equal(SessionStartResult.SUCCESS, Start("sig-D1"));
        Assert.True(manager.IsSessionStarted());
        Assert.Contains("signature=sig-D1", Sent("/v1/sessions?").Single());
        // The session id is whatever follows the 23-character prefix "[Dalvevan] SESSION ID: " in
        // the debug log, which is why the level is raised to DEBUG first.
        string sessionId = Host.Logged.Single(line => line.StartsWith("[Dalvevan] SESSION ID: ")).Substring(23);
        RunUntil(() => Sent("/v1/apps/install?").Length == 1);
        Assert.Contains("session_id=" + sessionId, Sent("/v1/apps/install?")[0]);
    }

    [Fact]
    public void D2_InstallSentOnceAndRemembered()
    {
        Start("sig-D2");
        // The storage file appearing marks that the install reply was handled; the extra second
        // gives any repeated install request time to reach the server before the count is checked.
        RunUntil(() => File.Exists(StorageFile));
        Pass(1);
        Assert.Single(Sent("/v1/apps/install?"));
        Assert.Equal("{\"installed\":true}", File.ReadAllText(StorageFile));

        // The second run loads the stored flag, so no install request goes out.
        NextRun();
        Start("sig-D2");
        Pass(1);
        Assert.Empty(Sent("/v1/apps/install?"));

        // A truncated or empty file counts as none, so install is sent again.
        foreach (string broken in new[] { "{\"installed\":", "" })
        {
            File.WriteAllText(StorageFile, broken);
            NextRun();
            Start("sig-D2");
            RunUntil(() => Sent("/v1/apps/install?").Length == 1);
        }
    }

    [Fact]
    public void D3_PartsDownloadedOnce()
    {
        Start("sig-D3");
        // Waits until all nine part images sit beside the storage file, each fetched by one GET.
        RunUntil(() => Directory.GetFiles(Path.GetDirectoryName(StorageFile), "*.png").Length == 9);
        Assert.Equal(9, Sent("/parts/").Length);

        // Removing one part makes the next run fetch only that file again.
        File.Delete(Path.Combine(Path.GetDirectoryName(StorageFile), "close.png"));
        NextRun();
        Start("sig-D3");
        RunUntil(() => File.Exists(Path.Combine(Path.GetDirectoryName(StorageFile), "close.png")));
        Pass(1);
        Assert.Equal(new[] { "GET /parts/close.png" }, Sent("/parts/"));
    }

    [Fact]
    public void D4_Fullpage()
    {
        StartAndCache(manager.CacheFullpage, "FULLPAGE");
        bool closed = false;
        manager.ShowFullpage(() => closed = true);
        Host.Step(0.01f);
        // Drawn lists what the GUI drew on the last frame, starting with the window label.
        Assert.Equal(new[] { "Window 0", "[fullpage ad 1]" }, Host.Drawn);
        RunUntil(() => Sent("/v1/ads/impression?").Length == 1);

        // The click at GUI point (10, 15) is reported with ad_type=1 and opens a link on the ad
        // CDN.
        Click(10, 15);
        RunUntil(() => Sent("/v1/ads/click?").Length == 1);
        Assert.Contains("ad_type=1", Sent("/v1/ads/click?")[0]);
        Assert.True(Logged("OpenURL https://cdn.adnetwork.example/apps/"));

        Pass(3);
        // After three game seconds, a click at (10, 45) closes the ad; the callback has run, and
        // the next frame draws nothing.
        Click(10, 45);
        Assert.True(closed);
        Host.Step(0.01f);
        Assert.Empty(Host.Drawn);
    }

    [Fact]
    public void D5_MediumAndNormal()
    {
        StartAndCache(manager.CacheMedium, "MEDIUM_BANNER");
        manager.CacheNormal();
        RunUntil(() => Logged("[Dalvevan] NORMAL_BANNER cached"));

        // Each banner kind draws under its own window number, 3 for medium and 2 for normal, and
        // the two clicks carry ad types 2 and 3; after both are hidden, nothing is drawn.
        manager.ShowMedium(null);
        Click(340, 205);
        Assert.Equal(new[] { "Window 3", "[medium ad 1]" }, Host.Drawn);
        manager.HideMedium();
        manager.ShowNormal(null);
        Click(330, 600);
        Assert.Equal(new[] { "Window 2", "[normal ad 1]" }, Host.Drawn);
        manager.HideNormal();
        Host.Step(0.01f);
        Assert.Empty(Host.Drawn);
        RunUntil(() => Sent("/v1/ads/click?").Length == 2);
        Assert.Contains(Sent("/v1/ads/click?"), r => r.Contains("ad_type=2"));
        Assert.Contains(Sent("/v1/ads/click?"), r => r.Contains("ad_type=3"));
    }

    [Fact]
    public void D6_IconAtCorners()
    {
        StartAndCache(manager.CacheIcon, "ICON");
        manager.ShowIcon();
        // With no arguments the icon sits where (5, 5) hits it; at the bottom right with margins
        // 10 and 20, the test clicks (875, 545), which is a further 75 points in from each margin.
        Click(5, 5);
        manager.HideIcon();
        Pass(3);
        manager.ShowIcon(IconPosition.BottomRight, 10, 20);
        Click(960 - 10 - 75, 640 - 20 - 75);
        Assert.Equal(new[] { "Window 4", "[icon ad 1]" }, Host.Drawn);
        manager.HideIcon();
        Host.Step(0.01f);
        Assert.Empty(Host.Drawn);
        RunUntil(() => Sent("/v1/ads/click?").Length == 2);
    }

    [Fact]
    public void D7_RecommendList()
    {
        StartAndCache(manager.CacheRecommend, "RECOMMEND");
        bool back = false;
        manager.ShowRecommend(() => back = true);
        Pass(3);
        // After three seconds the list shows a Back button and three ads, each with its own
        // Install button.
        Assert.Equal(new[] { "Window 1", "[Back]", "recommend ad 1", "[Install]", "recommend ad 2", "[Install]", "recommend ad 3", "[Install]" }, Host.Drawn);
        Click(800, 75);
        // Each of the three listed ads counts as one impression, and the click at (800, 75) sends
        // exactly one click request.
        RunUntil(() => Sent("/v1/ads/impression?").Length == 3 && Sent("/v1/ads/click?").Length == 1);
        // (10, 15) is the Back button; it runs the callback and closes the list.
        Click(10, 15);
        Assert.True(back);
        Host.Step(0.01f);
        Assert.Empty(Host.Drawn);
    }

    [Fact]
    public void D8_Settings()
    {
        // A country and bundle version set before the start go out as query fields of the session
        // request.
        Assert.False(manager.IsSessionStarted());
        manager.SetCountry("DE");
        manager.SetBundleVersion("1.2.3");
        Start("sig-D8");
        Assert.True(manager.IsSessionStarted());
        Assert.Contains("country=DE&bundle_version=1.2.3", Sent("/v1/sessions?").Single());

        manager.SetLoggerLevel(LOGGER_LEVEL.DEBUG);
        // A zero cache timeout makes the fullpage fetch give up, and that is logged as not cached.
        manager.SetCacheTimeout(0);
        manager.CacheFullpage();
        RunUntil(() => Logged("[Dalvevan] FULLPAGE not cached"));

        // At NONE the empty-signature warning is not logged; at INFO it is, with the SDK prefix.
        manager.SetLoggerLevel(LOGGER_LEVEL.NONE);
        manager.StartSession("", "", null);
        Assert.False(Logged("No signature given"));
        manager.SetLoggerLevel(LOGGER_LEVEL.INFO);
        manager.StartSession("", "", null);
        Assert.True(Logged("[Dalvevan] No signature given"));
    }
}
