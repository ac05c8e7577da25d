/*
 * Checks the SDK's rules at its edges. It covers session start with an empty, malformed or
 * repeated signature, the server URL picked for staging and for Japan, what each logger level lets
 * through, and that ads not cached are neither drawn nor reported. Reflection reaches the private
 * Session callback so a broken reply can be fed to it directly.
 */
using System.Reflection;
using Dalvevan;
using UnityEngine;
using Xunit;

public class DalvevanRulesTests : DalvevanTest
{
    [Fact]
    public void EmptySignatureFailsWithoutRequest()
    {
        Assert.Equal(SessionStartResult.FAILED, Start(""));
        Pass(1);
        // An empty signature fails before any request is made.
        Assert.Empty(StandInServers.Requests);
    }

    [Fact]
    public void MalformedSessionReplyFails()
    {
        var session = Sdk("Session");
        var callback = session.GetField("sessionCallback", BindingFlags.Static | BindingFlags.NonPublic);
        SessionStartResult? result = null;
        callback.SetValue(null, (SessionCallback)(value => (result = value).Value));
        // Hands the private reply handler a truncated JSON body; the result must be FAILED, with
        // no session started and the stored callback cleared.
        session.GetMethod("StartSessionCallback", BindingFlags.Static | BindingFlags.NonPublic, new[] { typeof(string) }).Invoke(null, new object[] { "{\"session_id\":" });
        Assert.Equal(SessionStartResult.FAILED, result);
        Assert.False(manager.IsSessionStarted());
        Assert.Null(callback.GetValue(null));
    }

    [Fact]
    public void SecondStartSucceedsAtOnce()
    {
        Start("sig-first");
        SessionStartResult? second = null;
        // A second start reports SUCCESS synchronously and sends no second session request, so its
        // signature goes unused.
        manager.StartSession("", "sig-second", value => (second = value).Value);
        Assert.Equal(SessionStartResult.SUCCESS, second);
        Pass(1);
        Assert.Single(Sent("/v1/sessions?"));
    }

    [Fact]
    public void StagingAndJapanChooseTheirUrl()
    {
        manager.SetLoggerLevel(LOGGER_LEVEL.DEBUG);
        Assert.Equal(SessionStartResult.SUCCESS, Start("sig-staging", staging: true));
        Assert.True(Logged("REQUEST: https://api.staging-adnetwork.example/v1/sessions?"));

        // The Japanese URL is chosen by setting country JP before the start, in a fresh run.
        NextRun();
        manager.SetLoggerLevel(LOGGER_LEVEL.DEBUG);
        manager.SetCountry("JP");
        Assert.Equal(SessionStartResult.SUCCESS, Start("sig-jp"));
        Assert.True(Logged("REQUEST: https://api.adnetwork-jp.example/v1/sessions?"));
    }

    [Fact]
    public void ReleaseLevelLogsInfoButNotDebug()
    {
        manager.SetLoggerLevel(LOGGER_LEVEL.RELEASE);
        manager.StartSession("", "", null);
        Assert.True(Logged("[Dalvevan] No signature given"));
        // The country warning is logged only at debug level, so RELEASE leaves it out.
        Assert.False(Logged("No country set yet"));
    }

    [Fact]
    public void AdNotCachedIsNotShown()
    {
        Start("sig-uncached");
        manager.ShowFullpage(null);
        manager.ShowMedium(null);
        manager.ShowNormal(null);
        manager.ShowIcon();
        manager.ShowRecommend(null);
        Pass(1);
        Assert.Empty(Host.Drawn);
        Assert.Empty(Sent("/v1/ads/"));
    }
}
