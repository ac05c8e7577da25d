/*
 * Scene tests first write a save with Cleared, then open the title on that same folder with Title.
 * Title restarts the engine, so everything the map shows must come back from disk. Input goes
 * through Example clicks and the pointer helper Drag, and RunUntil waits on downloads. Static
 * fields of TitleController and GameController carry the chosen stage's star tier and conditions
 * to the loaded stage. The last tests call process, getBan and LevelManager directly, without
 * loading a scene.
 */
using System.Linq;
using Fury.Database;
using UnityEngine;
using Xunit;

// The world map (`title`): jobs G1, G2, G10, G11, G12 through the scene, then the rules they rest on.
public class TitleTests
{
    // A save folder where the game's save API recorded the stages (level, stars) as cleared.
    static string Cleared(params (int level, int star)[] stages)
    {
        // Records the stages through the game's own save calls and returns the folder, so Title
        // can reopen it.
        string save = GameScene.NewSave();
        GameScene.Restart(save);
        foreach (var (level, star) in stages) KYDataManager.getInstance().addLevel(level, star);
        return save;
    }

    // The title on that save, a new run of the program, after its first frames.
    static TitleController Title(string save, bool isFlag = false)
    {
        GameScene.Restart(save);
        Host.SetScreen(1280, 720);
        // Set after Restart, because Restart resets isFlag with the other statics and would
        // otherwise wipe it.
        TitleController.isFlag = isFlag;
        Example.Load("title");
        Example.Run(0.2f);
        return TitleController.instance;
    }

    static GameObject Find(string path) { return Host.Find(path); }
    static string Text(string path) { return Find(path).GetComponent<SpriteText>().Text; }
    static bool Shown(string path) { return Find(path).activeInHierarchy; }

    [Fact]
    public void G1_MapShowsClearedStagesAndHeroWalksToTheNewOne()
    {
        string save = Cleared((1, 3), (2, 2), (3, 1));
        Title(save);
        // The stars shown follow each cleared stage's count, and stage 4, the first uncleared
        // stage, shows none.
        Assert.Equal(new[] { "***", "**", "*", "" }, Enumerable.Range(1, 4).Select(l => Text("levels/level" + l + "/stars")));
        // Only one stage past the last cleared one opens.
        Assert.Equal(new[] { true, true, true, true, false, false }, Enumerable.Range(1, 6).Select(l => Shown("levels/level" + l)));
        Assert.Equal("You're here.", Text("levels/level4/dialog/text"));

        // With isFlag set, the new stage starts hidden while the hero moves from vs[5] to vs[7],
        // and after 6 s it shows with the marker.
        Title(save, isFlag: true);
        Assert.False(Shown("levels/level4"));
        Assert.NotNull(Find("levels/level3/dialog"));
        Assert.True(Find("hero").transform.position == MapResource.instance.vs[5]);
        Example.Run(6);
        Assert.True(Find("hero").transform.position == MapResource.instance.vs[7]);
        Assert.True(Shown("levels/level4"));
        Assert.Equal("You're here.", Text("levels/level4/dialog/text"));
    }

    [Fact]
    public void G2_Stage2BriefingFollowsTheSaveAndGoLoadsIt()
    {
        Title(Cleared((1, 3), (2, 2), (3, 1)));
        var asset = Resources.Load("LevelAsset2") as LevelAsset;
        Example.Click("levels/level2");
        Assert.Equal("Stage 2", Text("panel_options/description"));
        // Stage 2 won 2 stars, so tabs up to 3 open and the highest is chosen. Its tier-3
        // conditions are copied into TitleController's statics.
        Assert.Equal(3, GameController.star);
        Assert.Equal((asset.useGold3, asset.killHarvester3, asset.deadHarvester3, asset.loseAnyTower3, asset.isDestroyTower3),
            (TitleController.useGold, TitleController.killHarvester, TitleController.deadHarvester, TitleController.loseAnyTower, TitleController.isDestroyTower));
        Assert.Equal(TitleController.process(asset.ban3.Split(',')), Text("panel_options/description2"));
        Assert.True(Shown("panel_options/star2"));
        Example.Click("panel_options/frame1");
        // Choosing tab 1 switches the star and the conditions to the tier-1 fields.
        Assert.Equal((1, asset.useGold1), (GameController.star, TitleController.useGold));
        Assert.Equal(TitleController.process(asset.ban1.Split(',')), Text("panel_options/description2"));
        Assert.True(Shown("panel_options/star1"));
        Example.Click("panel_options/but_go");
        Example.Run(0.2f);
        Assert.Equal("level2", Application.loadedLevelName);
        // The chosen stage and tier reach the loaded scene through LevelManager.instance and
        // GameController.star.
        Assert.Equal((2, 1), (LevelManager.instance.level, GameController.star));
    }

    [Fact]
    public void G10_ProgressSurvivesRestartAndDeleteResetsIt()
    {
        string save = Cleared((1, 3), (2, 2));
        Title(save);
        Assert.Equal(2, KYDataManager.getInstance().levelNumForWrapper(2).star);
        Example.Click("but_delete");
        // After delete, the map points to stage 1 again.
        Example.Run(0.2f);
        Assert.Equal("Start here.", Text("levels/level1/dialog/text"));

        Title(save);
        // When the title is reopened on the same folder the list is still empty, so the delete was
        // written to the save.
        Assert.Empty(KYDataManager.getInstance().arrayLevelWrapper);
        Assert.False(Shown("levels/level2"));
    }

    [Fact]
    public void G11_TuningDownloadChangesUnitsAndStages()
    {
        Title(GameScene.NewSave());
        var griffin = Resources.Load("Griffin") as Unit;
        int health = griffin._Health;
        Example.Click("but_set");
        RunUntil(() => griffin._Health != health);
        Assert.Equal((170, 7.5f, 15, 8, 4, 4), (griffin._Health, griffin._MoveRate, griffin._Weapon._Damage, griffin._cost, griffin.maximum, griffin.trigger));
        Assert.True(Camera.main.enabled);

        var stage = Resources.Load("LevelAsset5") as LevelAsset;
        int gold = stage.initialGold;
        Example.Click("but_setlevel");
        RunUntil(() => stage.initialGold != gold);
        Assert.Equal(("Harvester-1,Swordman-1,Archer-1,Crusader-1", 26, 1), (stage.unit, stage.initialGold, stage.harvesterCount));
    }

    // Runs frames until the condition holds (a download takes real time), for at most five seconds.
    static void RunUntil(System.Func<bool> condition)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        // Stops once the condition holds or after 5000 ms, without failing, so the asserts that
        // follow report a download that never arrived. The 5 ms sleep gives real time to the
        // download between frames.
        while (!condition() && watch.ElapsedMilliseconds < 5000)
        {
            Example.Run(Example.FrameTime);
            System.Threading.Thread.Sleep(5);
        }
    }

    [Fact]
    public void G12_FacebookButtonsReachTheSignInStandIn()
    {
        Title(GameScene.NewSave());
        foreach (string button in new[] { "but_login", "but_logout", "but_post", "but_check" }) Example.Click(button);
        Assert.Equal(3, Host.Logged.Count(line => line.StartsWith("FacebookAndroid: ")));
        Assert.Equal("False", Text("text_facebook"));
    }

    [Fact]
    public void DragMovesTheCameraInsideTheMap()
    {
        TitleController title = Title(Cleared((1, 3), (2, 2), (3, 1)));
        Transform camera = Camera.main.transform;
        Assert.True(camera.position == new Vector3(-2.764f, -0.364f, -10));
        Drag(new Vector2(600, 400), new Vector2(560, 380));
        // The pointer moved (-40, -20) pixels and the camera moved (+40, +20) / 75 units, opposite
        // the drag at 75 pixels per unit.
        Assert.True(camera.position == new Vector3(-2.764f + 40 / 75f, -0.364f + 20 / 75f, -10));
        Drag(new Vector2(100, 400), new Vector2(1200, 0));
        Assert.Equal((6.4f, 3.6f), (title.w, title.h));
        // This drag would move the camera by (-1100, +400) / 75, about (-14.7, 5.3), so the camera
        // stops at x = -w and y = h.
        Assert.True(camera.position == new Vector3(-6.4f, 3.6f, -10));
    }

    // Presses, moves in steps of at most 40 pixels a frame, releases.
    static void Drag(Vector2 from, Vector2 to)
    {
        Host.SetPointer(from);
        Host.PointerDown();
        Example.Run(Example.FrameTime);
        // With steps of at most 40 pixels, the 44.7-pixel drag above takes 2 frames and the
        // 1170-pixel drag takes 30.
        int steps = (int)System.Math.Ceiling((to - from).magnitude / 40);
        for (int i = 1; i <= steps; i++)
        {
            Host.SetPointer(from + (to - from) * ((float)i / steps));
            Example.Run(Example.FrameTime);
        }
        Host.PointerUp();
        Example.Run(Example.FrameTime);
    }

    [Fact]
    public void StarTabsOpenUpToOneAboveTheStarsWon()
    {
        Title(Cleared((1, 3), (2, 2), (3, 1)));
        // Stages with 3 stars, 1 star and none open min(stars + 1, 3) tabs, that is 3, 2 and 1.
        // The highest open tab is chosen, and closed tabs show their fake object instead.
        foreach (var (level, open, chosen) in new[] { (1, 3, 3), (3, 2, 2), (4, 1, 1) })
        {
            Example.Click("levels/level" + level);
            Assert.Equal(Enumerable.Range(1, 3).Select(tab => tab <= open), Enumerable.Range(1, 3).Select(tab => Shown("panel_options/frame" + tab)));
            Assert.Equal(Enumerable.Range(1, 3).Select(tab => tab > open), Enumerable.Range(1, 3).Select(tab => Shown("panel_options/fake" + tab)));
            Assert.Equal(chosen, GameController.star);
            Assert.Equal(level == 1, Shown("panel_options/star1"));
            Assert.Equal(level != 1, Shown("panel_options/star2"));
            Example.Click("panel_options/but_cancel");
        }
    }

    // What G10 doesn't read back: rubies, exp, upgrades and units.
    [Fact]
    public void SaveKeepsEveryPartAcrossRestart()
    {
        string save = Cleared();
        KYDataManager data = KYDataManager.getInstance();
        (data.dataWrapper.rubyCount, data.dataWrapper.xpCount) = (7, 40);
        data.addUpgrade(new KYData.UpgradeWrapper { name = "Tower" });
        // 130 exp at level 1, which needs 100, gives level 2 with 30 left over.
        data.addTrooperXP(data.arrayTrooperWrapper[0], 130);

        // Restart clears KYDataManager's instance, so every value below is read back from the save
        // folder.
        GameScene.Restart(save);
        data = KYDataManager.getInstance();
        Assert.Equal((7, 40, 1), (data.dataWrapper.rubyCount, data.dataWrapper.xpCount, data.upgradeNameForLevel("Tower")));
        Assert.Equal((2, 30), (data.arrayTrooperWrapper[0].level, data.arrayTrooperWrapper[0].xpCount));
    }

    [Fact]
    public void MissionTextListsEachCondition()
    {
        (TitleController.useGold, TitleController.killHarvester, TitleController.deadHarvester) = (0, 0, -1);
        (TitleController.loseAnyTower, TitleController.isDestroyTower) = (false, false);
        // Zero gold, zero kills and -1 dead harvesters add no lines, and the single empty ban adds
        // none either, which leaves only the win line.
        Assert.Equal("\nWin the game.\n", TitleController.process(new[] { "" }));

        (TitleController.useGold, TitleController.killHarvester, TitleController.deadHarvester) = (300, 1, 0);
        (TitleController.loseAnyTower, TitleController.isDestroyTower) = (true, true);
        // With 0 dead harvesters the line reads "any", and 1 kill keeps the noun singular.
        Assert.Equal("\nWin the game.\nUse more than 300 golds in game.\nKill more than 1 harvester.\nDon't lost any harvester.\n"
            + "Don't lost any tower.\nDestroy all enemy's tower.\nDon't use Archer.\nDon't use Griffin.\n",
            TitleController.process(new[] { "Archer", "Griffin" }));

        (TitleController.useGold, TitleController.killHarvester, TitleController.deadHarvester) = (0, 2, 1);
        (TitleController.loseAnyTower, TitleController.isDestroyTower) = (false, false);
        // Counts above 1 make the noun plural, for kills and dead harvesters alike.
        Assert.Equal("\nWin the game.\nKill more than 2 harvesters.\nDon't lost more than 1 harvester.\n", TitleController.process(new[] { "" }));
        TitleController.deadHarvester = 3;
        Assert.EndsWith("Don't lost more than 3 harvesters.\n", TitleController.process(new[] { "" }));
    }

    [Fact]
    public void LevelManagerReadsTheTabsBansAndStopsTheSpawnListAtAnEmptyEntry()
    {
        GameScene.Restart();
        var asset = Resources.Load("LevelAsset3") as LevelAsset;
        (asset.ban1, asset.ban2, asset.ban3) = ("", "Priest", "Priest,Cyclops");
        // An empty ban string splits into one empty entry, not into none.
        Assert.Equal(new[] { "" }, LevelManager.getBan(3, 1));
        Assert.Equal(new[] { "Priest" }, LevelManager.getBan(3, 2));
        Assert.Equal(new[] { "Priest", "Cyclops" }, LevelManager.getBan(3, 3));

        asset.unit = "Swordman-2,,Archer-1";
        // The spawn list stops at the empty entry between the commas, so the Archer after it is
        // not read.
        Assert.Equal("Swordman", new LevelManager(3).arraySpawnWrapper.Single().name);
    }
}
