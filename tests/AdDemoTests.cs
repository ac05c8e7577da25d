using UnityEngine;
using Xunit;

// D9: the SDK's demo panel (scene TSManager), pressed where TSManager draws its buttons.
public class AdDemoTests
{
    [Fact]
    public void PanelButtonsDriveTheSdk()
    {
        GameScene.Start("TSManager");
        Example.Run(Example.FrameTime);
        Press("Start Session");
        Assert.Contains(Host.Logged, line => line.StartsWith("[Dalvevan] SESSION ID: "));
        Press("Cache Fullpage");
        Press("Show Fullpage");
        Assert.Contains("[fullpage ad 1]", Host.Drawn);

        Example.Run(3);
        Press("Close");
        Assert.Contains("CALLBACK from fullpage hide", Host.Logged);
        Assert.DoesNotContain("Window 0", Host.Drawn);
        Assert.Contains("[Show Fullpage]", Host.Drawn);
    }

    // A click on the button of that caption where it was drawn last frame, then a frame more.
    static void Press(string caption)
    {
        Host.SetPointer(Host.Buttons[caption]);
        Host.PointerDown();
        Example.Run(Example.FrameTime);
        Host.PointerUp();
        Example.Run(2 * Example.FrameTime);
    }
}
