/*
 * Drives stages the way a player does: Stage restarts the engine on a save, sets a 1280x720 screen
 * and loads a scene, Tap and Summon turn lane positions into screen clicks, and RunUntil advances
 * frames until a condition holds. BattleTests follows whole jobs from entering a stage to its end
 * panel, while BattleRulesTests reuses the same helpers to pin single rules such as prices,
 * income, caps and star awards. Game state is global, so every test starts with a restart and then
 * reads singletons such as GameController.instance, LevelManager.instance and the TowerAgent
 * instances. Side 0 is the player, side 1 the enemy, and palms are found on side 2.
 */
using System.Collections.Generic;
using System.Linq;
using Fury.Behaviors;
using UnityEngine;
using Xunit;

// A stage (`level<N>`): jobs G3-G7 through the scene as the example builds it, then the rules they
// rest on. The player's castle is on the right (x 40), the enemy's on the left (x -50); the camera
// looks straight down, so a tap at screen y 360 + 11.25 z lands on lane depth z.
public class BattleTests
{
    // The stage on a save (a new one when null), entered with that star tab, after its first frames.
    internal static GameController Stage(string scene, string save = null, int star = 1)
    {
        // The order matters: the restart comes first, then the screen size that the tap
        // coordinates assume, and star is set before Load so it is already in place when the scene
        // starts. The half second of frames lets the scene build itself before
        // GameController.instance is read.
        GameScene.Restart(save);
        Host.SetScreen(1280, 720);
        GameController.star = star;
        Example.Load(scene);
        Example.Run(0.5f);
        return GameController.instance;
    }

    internal static Player Me { get { return GameController.instance.arrayPlayer[0]; } }
    internal static Player Enemy { get { return GameController.instance.arrayPlayer[1]; } }
    /// <summary>
    /// Copied with ToList, so frames run later cannot change a sequence that a test is still
    /// holding while units spawn or die.
    /// </summary>
    internal static IEnumerable<Unit> Units(int side) { return Manager.Instance.Commanders[side].Units.ToList(); }
    /// <summary>
    /// Matches on the start of the name and gives the first such unit, or null when there is none;
    /// RunUntil conditions rely on that null reading as false.
    /// </summary>
    internal static Unit Find(int side, string name) { return Units(side).FirstOrDefault(u => u.name.StartsWith(name)); }
    internal static string Text(string path) { return Host.Find(path).GetComponent<SpriteText>().Text; }
    /// <summary>
    /// False both when no object is found at that path and when it is found but inactive in the
    /// hierarchy.
    /// </summary>
    internal static bool Shown(string path) { return Host.Find(path) && Host.Find(path).activeInHierarchy; }
    /// <summary>
    /// Passes no killer and no weapon, so death handlers see a null killer; the harvester test
    /// relies on that to tell such a death from a kill.
    /// </summary>
    internal static void Kill(Unit unit) { unit.ModifyHealth(-100000, null, null); }

    /// <summary>
    /// Down and up land in separate frames, with one frame after the release, so the game sees a
    /// complete press before the next call.
    /// </summary>
    internal static void Tap(float x, float y)
    {
        Host.SetPointer(new Vector2(x, y));
        Host.PointerDown();
        Example.Run(Example.FrameTime);
        Host.PointerUp();
        Example.Run(Example.FrameTime);
    }

    // Taps the summon icons (0 Swordman, 1 Archer, 2 Harvester, 3 Crusader, 4 Griffin, 5 Priest,
    // 6 Cyclops), then the field at lane depth z.
    internal static void Summon(float z, params int[] icons)
    {
        // Icons form a column at x 42, each 104 pixels below the one before: icon 0 is at y 668
        // and icon 6 (Cyclops) at 720 − 52 − 624 = 44.
        foreach (int icon in icons) Tap(42, 720 - 52 - icon * 104);
        // A lane depth of −8 gives y 360 − 90 = 270, and 12 gives 495.
        Tap(500, 360 + z * 11.25f);
    }

    // Runs frames until the condition holds, for at most that many seconds.
    internal static void RunUntil(System.Func<bool> done, float seconds)
    {
        // The condition is checked before each frame, so a condition that already holds costs no
        // frames; a timeout does not throw here, and the test fails at the Assert that follows.
        for (float t = 0; t < seconds && !done(); t += Example.FrameTime) Example.Run(Example.FrameTime);
        Assert.True(done());
    }

    [Fact]
    public void G3_Level3LoadsItsStageAndBuildsBothCastlesByTowerLevel()
    {
        string save = GameScene.NewSave();
        GameScene.Restart(save);
        // The save is opened once to add two Tower Mastery upgrades, and Stage then restarts on
        // that same save, so the upgrades must outlast the restart to show up as tower level 2.
        for (int i = 0; i < 2; i++) KYDataManager.getInstance().addUpgrade(new KYData.UpgradeWrapper { name = "Tower Mastery" });
        GameController game = Stage("level3", save);

        var asset = Resources.Load("LevelAsset3") as LevelAsset;
        LevelManager stage = LevelManager.instance;
        // LevelManager has to mirror LevelAsset3 field for field, with its level number set to 3.
        Assert.Equal((3, asset.initialGold, asset.userInitialGold, asset.harvesterCount, asset.enemyLevel),
            (stage.level, stage.initialGold, stage.userInitialGold, stage.harvesterCount, stage.enemyLevel));
        // asset.unit is a comma list of name-level pairs, such as "Swordman-1,Archer-1", and the
        // spawn list joined back in that form must match it exactly.
        Assert.Equal(asset.unit, string.Join(",", stage.arraySpawnWrapper.Select(w => w.name + "-" + w.level)));
        Assert.Equal(new[] { "Harvester", "Swordman", "Archer", "Crusader" }, WaveManager.instance.arraySpawnWrapper[1].Select(w => w.unit.name));
        // The half second that Stage runs adds income, which is why up to 1 gold above the
        // starting amount is allowed.
        Assert.InRange(Me.amountGold, asset.userInitialGold, asset.userInitialGold + 1);
        Assert.Equal((2, asset.enemyLevel), (Me.towerLevel, Enemy.towerLevel));
        Assert.Equal(new[] { "towerstoneskeleton", "towerwoodskeleton" }, game.topArcher.Select(a => a.skeletonDataAsset.name));
        Assert.Equal(new[] { "towerstoneskeleton", "towerwoodskeleton" }, game.bottomArcher.Select(a => a.skeletonDataAsset.name));
        foreach (int side in new[] { 0, 1 })
            Assert.Equal(new[] { "castle", "tower_bottom", "tower_top" }, Units(side).Where(u => u.agent is KYTowerAgent).Select(u => u.name).OrderBy(n => n));
        Assert.Equal((0, 1), (TowerAgent2.instance1.minionController.identifier, TowerAgent2.instance2.minionController.identifier));

        // The scene name and the level number differ: scene level21 loads level 4 and reads
        // LevelAsset4.
        Stage("level21");
        var stage4 = Resources.Load("LevelAsset4") as LevelAsset;
        Assert.Equal(("level21", 4, stage4.initialGold, stage4.harvesterCount), (Application.loadedLevelName, LevelManager.instance.level, LevelManager.instance.initialGold, LevelManager.instance.harvesterCount));
    }

    [Fact]
    public void G4_SummonedUnitsWalkTheLaneAndFightTheEnemyWithWeaponsSkillsAndTowers()
    {
        Stage("level1");
        var deaths = new List<(Unit corpse, Unit killer)>();
        Manager.Instance.OnUnitDead += (corpse, killer) => deaths.Add((corpse, killer));
        Example.Run(3);
        float gold = Me.amountGold;
        // Two Swordmen and a Cyclops at depth −8 cost 20 together. The 0.1 gold of slack covers
        // income earned during the eight tap frames.
        Summon(-8, 0, 0, 6);
        Assert.InRange(Me.amountGold, gold - 20, gold - 19.9f);
        Unit[] mine = Units(0).Where(u => u.agent is WalkableAgent).ToArray();
        Assert.Equal(new[] { "Cyclops", "Swordman", "Swordman" }, mine.Select(u => u.Properties.name).OrderBy(n => n));
        // New units appear near x 33, in front of the player's castle at x 40, within about half a
        // unit of the tapped depth −8 (the allowed z range is −8.5 to −5.5).
        Assert.All(mine, u => Assert.True(Mathf.Abs(u.transform.position.x - 33) < 0.5f && u.transform.position.z > -8.5f && u.transform.position.z < -5.5f));

        bool skill = false;
        // Over 30 seconds the loop records whether any walking agent has an active ability on
        // cooldown, meaning a skill was used.
        for (float t = 0; t < 30; t += Example.FrameTime)
        {
            Example.Run(Example.FrameTime);
            skill |= Host.Objects.Select(o => o.GetComponent<WalkableAgent>()).Where(a => a && a.unit)
                .Any(a => a.listAbilityWrapper.Any(w => w.abilityType == AbilityType.Active && w.cooldown > 0));
        }
        Assert.True(skill);
        Assert.Contains(deaths, d => d.corpse.Owner.Identifier == 1 && d.killer && d.killer.agent is WalkableAgent && d.killer.Owner.Identifier == 0);
        Assert.Contains(deaths, d => d.killer && d.killer.agent is KYTowerAgent && d.corpse.agent is WalkableAgent);
        // Only the cost and 0.2 gold per second over the 30 seconds are allowed for, so nothing
        // else may change the player's gold in that time.
        Assert.InRange(Me.amountGold, gold - 20 + 0.2f * 30 - 0.1f, gold - 20 + 0.2f * 30 + 0.1f);
    }

    [Fact]
    public void G5_AHarvesterChopsAPalmCarriesItHomeAndPaysItsBag()
    {
        Stage("level1");
        var palm = Units(2).OfType<ResourceUnit>().First();
        // Six upgrades take the palm to level 6 with the big3_to_big4 animation.
        for (int i = 0; i < 6; i++) palm.upgradeResource();
        Assert.Equal((6, "big3_to_big4"), (palm.level, palm.sprite.state.Animation.Name));
        Summon(12, 2);
        Unit harvester = Find(0, "Harvester");
        var agent = (HarvestingAgent)harvester.agent;
        Unit felled = null;
        Manager.Instance.OnUnitDead += (corpse, killer) => { if (killer == harvester) felled = corpse; };
        // OTWB is the state the harvester enters after chopping; by then it has made 3 chops and
        // holds a bag of 15, and the felled palm has left the resource list.
        RunUntil(() => agent.harvesterState == HarvestingAgent.HarvesterState.OTWB, 20);
        Assert.Equal((3, 15), (agent.chopCount, agent.bag));
        Assert.IsType<ResourceUnit>(felled);
        Assert.DoesNotContain(felled.Identifier, ResourceManager.instance.listResourceIdentifier);
        float gold = Me.amountGold;
        // The harvester leaves the stage, so it reads as false; the bag of 15 plus the income
        // earned meanwhile must land within 15 to 17 gold.
        RunUntil(() => !harvester, 20);
        Assert.InRange(Me.amountGold - gold, 15, 17);
        Assert.Contains(Host.Objects, o => o.name == "Text(Clone)" && o.GetComponent<SpriteText>().Text == "+15");
        // A harvester that walks home is not counted as lost.
        Assert.Equal(0, MinionController.deadHarvester[0]);
    }

    [Fact]
    public void G6_WinningTheThreeStarTabPaysStarsExpAndRubyAndLosingRecordsNoStar()
    {
        string save = GameScene.NewSave();
        GameScene.Restart(save);
        // With level 1 recorded first, the title's go button enters level 1 on star tab 3, as the
        // assertion at 524 checks.
        KYDataManager.getInstance().addLevel(1, 2);
        Example.Load("title");
        Example.Run(0.2f);
        Example.Click("levels/level1");
        Example.Click("panel_options/but_go");
        Example.Run(0.5f);
        Assert.Equal(("level1", 3), (Application.loadedLevelName, GameController.star));
        Summon(0, 0, 0, 0, 0, 0);
        // TowerAgent2.instance2 is the enemy castle, and killing it wins the stage; at 545
        // TowerAgent2.instance1, the player's castle, is killed for a loss.
        Kill(TowerAgent2.instance2.unit);
        Example.Run(8);

        KYDataManager data = KYDataManager.getInstance();
        // Raising the recorded stage to three stars pays exactly one ruby.
        Assert.Equal((3, 1), (data.levelNumForWrapper(1).star, data.dataWrapper.rubyCount));
        Assert.True(Shown("panel_victory(Clone)/starcollector/star3"));
        Assert.Equal(Vector3.one, Host.Find("panel_victory(Clone)/starcollector/star3").transform.localScale);
        int exp = data.dataWrapper.xpCount;
        Assert.InRange(exp, 101, 103);
        Assert.Equal("You've gained " + exp + " xps.", Text("panel_victory(Clone)/GoodText"));
        Assert.Contains(Host.Logged, l => l.Contains("Stage:Complete:1 3"));
        Assert.Contains("[fullpage ad 1]", Host.Drawn);
        Example.Click("panel_victory(Clone)/but/but_center");
        Example.Run(0.5f);
        Assert.Equal("title", Application.loadedLevelName);
        // The restart reloads the save from disk, proving that the experience and the ruby were
        // stored.
        GameScene.Restart(save);
        Assert.Equal((exp, 1), (KYDataManager.getInstance().dataWrapper.xpCount, KYDataManager.getInstance().dataWrapper.rubyCount));

        Stage("level2", save);
        Kill(TowerAgent2.instance1.unit);
        Example.Run(6);
        Assert.Equal(0, KYDataManager.getInstance().levelNumForWrapper(2).star);
        Assert.True(Shown("panel_victory(Clone)/lose"));
        Assert.False(Shown("panel_victory(Clone)/starcollector"));
        Assert.Equal("RESTART", Text("panel_victory(Clone)/but/but_center/ok"));
        Assert.Contains(Host.Logged, l => l.Contains("Stage:Fail:2"));
        Assert.Contains("[fullpage ad 1]", Host.Drawn);
    }

    [Fact]
    public void G7_PauseOptionsSpeedRestartAndQuit()
    {
        string save = GameScene.NewSave();
        GameController game = Stage("level1", save);
        Example.Click("but_pause(Clone)");
        // Pause stops time completely, and the second of frames that follows must not add any
        // gold.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("panel_options(Clone)/toggle_bgm"));
        float gold = Me.amountGold;
        Example.Run(1);
        Assert.Equal(gold, Me.amountGold);
        Example.Click("panel_options(Clone)/toggle_bgm");
        Example.Click("panel_options(Clone)/toggle_sfx");
        Assert.Equal(("no", "no"), (PlayerPrefs.GetString("IsMusic", "null"), PlayerPrefs.GetString("IsSound", "null")));
        Example.Click("panel_options(Clone)/but_resume");
        // Resuming brings back speed 2, not 1. From there, fast raises it to 3, and two presses of
        // slow from 2 end at 1.
        Assert.Equal((2f, false), (Time.timeScale, Shown("panel_options(Clone)/toggle_bgm")));
        Example.Click("but_fast");
        Assert.Equal(3, Time.timeScale);
        Example.Click("but_slow");
        Assert.Equal(2, Time.timeScale);
        Example.Click("but_slow");
        Example.Click("but_slow");
        Assert.Equal(1, Time.timeScale);

        Example.Click("but_pause(Clone)");
        Example.Click("panel_options(Clone)/but_restart");
        Example.Run(0.5f);
        Assert.NotSame(game, GameController.instance);
        // After a restart the GameController is a new instance, yet both toggles come back in
        // state 1 and music plays at volume 0, so the preferences written at 568 carry across.
        Assert.Equal(("level1", 1, 1), (Application.loadedLevelName, GameController.instance.btnBGM.StateNum, GameController.instance.btnSFX.StateNum));
        Assert.Contains(Host.Logged, l => l == "sfx: battlebgm at volume 0");

        Example.Click("but_pause(Clone)");
        Example.Click("panel_options(Clone)/but_close");
        // Close counts as quitting: it logs Stage:Quit and, after 3 seconds, shows the victory
        // panel with a HOME button.
        Example.Run(3);
        Assert.Contains(Host.Logged, l => l.Contains("Stage:Quit:1"));
        Assert.Equal("HOME", Text("panel_victory(Clone)/but/but_right/ok"));
        Example.Click("panel_victory(Clone)/but/but_right");
        Example.Run(0.5f);
        Assert.Equal("title", Application.loadedLevelName);
        GameScene.Restart(save);
        Assert.Equal(("no", "no"), (PlayerPrefs.GetString("IsMusic", "null"), PlayerPrefs.GetString("IsSound", "null")));
    }
}

// The rules the stage rests on.
public class BattleRulesTests
{
    static Player Me { get { return BattleTests.Me; } }
    static Player Enemy { get { return BattleTests.Enemy; } }

    // The three-star tab of a stage as the title sets it.
    static void ThreeStarTab(LevelAsset asset)
    {
        (TitleController.loseAnyTower, TitleController.isDestroyTower, TitleController.killHarvester, TitleController.deadHarvester, TitleController.useGold)
            = (asset.loseAnyTower3, asset.isDestroyTower3, asset.killHarvester3, asset.deadHarvester3, asset.useGold3);
    }

    [Fact]
    public void FailedMissionsCostOneStarAndOnlyARecordedStageRaisedToThreeGivesARuby()
    {
        string save = GameScene.NewSave();
        // On the three-star tab, a win that misses the tab's missions records 2 stars and no ruby;
        // the second run meets them, raising the same stage to 3 stars and paying a ruby.
        BattleTests.Stage("level2", save, star: 3);
        ThreeStarTab(Resources.Load("LevelAsset2") as LevelAsset);
        BattleTests.Kill(TowerAgent2.instance2.unit);
        Example.Run(6);
        Assert.Equal((2, 0), (KYDataManager.getInstance().levelNumForWrapper(2).star, KYDataManager.getInstance().dataWrapper.rubyCount));

        BattleTests.Stage("level2", save, star: 3);
        ThreeStarTab(Resources.Load("LevelAsset2") as LevelAsset);
        BattleTests.Summon(0, 0, 0, 0, 0, 0);
        // Five Swordmen add 25 to useGold, at 5 each.
        Assert.Equal(25, KYHUD.Instance.useGold);
        // With 10 gold the enemy buys a Harvester. A player Swordman kills it, which counts one
        // dead harvester for side 1.
        Enemy.amountGold = 10;
        BattleTests.RunUntil(() => BattleTests.Find(1, "Harvester"), 3);
        BattleTests.Find(1, "Harvester").ModifyHealth(-1000, BattleTests.Find(0, "Swordman"), null);
        Assert.Equal(1, MinionController.deadHarvester[1]);
        BattleTests.Kill(TowerAgent2.instance2.unit);
        Example.Run(6);
        Assert.Equal((3, 1), (KYDataManager.getInstance().levelNumForWrapper(2).star, KYDataManager.getInstance().dataWrapper.rubyCount));
    }

    [Fact]
    public void TheEnemyBuysHarvestersWithAnEscortThenUnitsUpToTheirMaximum()
    {
        BattleTests.Stage("level1");
        Enemy.amountGold = 10;
        BattleTests.RunUntil(() => BattleTests.Find(1, "Harvester"), 3);
        Assert.Equal(new[] { "Harvester", "Swordman" }, BattleTests.Units(1).Where(u => u.agent is WalkableAgent).Select(u => u.Properties.name).OrderBy(n => n));
        Assert.InRange(Enemy.amountGold, 0, 0.1f);

        Enemy.amountGold = 200;
        Example.Run(2.1f);
        var army = BattleTests.Units(1).Where(u => u.agent is WalkableAgent && u.Properties.name != "Harvester").ToList();
        // The 10 Swordmen include the escort bought earlier, which has walked on. Only the 17 new
        // units stand at the enemy spawn x −42.5, and each cost 5, leaving 115 gold, so the stop
        // at 17 comes from the unit maximum, not from gold.
        Assert.Equal((10, 8), (army.Count(u => u.Properties.name == "Swordman"), army.Count(u => u.Properties.name == "Archer")));
        Assert.Equal(17, army.Count(u => Mathf.Abs(u.transform.position.x + 42.5f) < 0.5f));
        Assert.InRange(Enemy.amountGold, 200 - 17 * 5, 200 - 17 * 5 + 1);
    }

    // Without a Harvester on the stage, an empty entry stands first in the enemy's list; it still buys units.
    [Fact]
    public void AnEnemyWithoutHarvestersStillBuysUnits()
    {
        // The edit is made after Restart and before Load. Resources hands out one shared object
        // per name, so level1 reads the edited list.
        GameScene.Restart();
        ((LevelAsset)Resources.Load("LevelAsset1")).unit = "Swordman-1,Archer-1";
        Example.Load("level1");
        Enemy.amountGold = 200;
        Example.Run(2.1f);
        Assert.Contains(BattleTests.Units(1), u => u.agent is WalkableAgent);
    }

    [Fact]
    public void TheEnemyEarnsGoldWithTime()
    {
        BattleTests.Stage("level1");
        float theirs = Enemy.amountGold;
        Example.Run(10);
        // Enemy income is about 0.3 gold per second: 3 over 10 seconds.
        Assert.InRange(Enemy.amountGold - theirs, 2.95f, 3.05f);
    }

    [Fact]
    public void HarvestersAreCappedAtThreeAndOnlyAKilledOneCountsAsLost()
    {
        BattleTests.Stage("level1");
        float gold = Me.amountGold;
        BattleTests.Summon(12, 2, 2, 2, 2);
        var harvesters = BattleTests.Units(0).Where(u => u.agent is HarvestingAgent).ToList();
        // The fourth tap buys nothing: 3 harvesters cost 9, at 3 each, and the 0.1 of slack covers
        // income earned during the taps.
        Assert.Equal(3, harvesters.Count);
        Assert.InRange(gold - Me.amountGold, 8.9f, 9);
        harvesters[0].ModifyHealth(-1000, null, null);
        // Of the two deaths, only the one with a killer, here an enemy tower, counts as lost, yet
        // both leave the harvester list, which goes from 3 to 1.
        harvesters[1].ModifyHealth(-1000, TowerAgent.instance2.unit, null);
        Assert.Equal((1, 1), (MinionController.deadHarvester[0], TowerAgent2.instance1.minionController.listHarvesterIdentifier.Count));
    }

    [Fact]
    public void StatusesStunUnitsScaleTheirDamageAndMarkPalmsHit()
    {
        BattleTests.Stage("level1");
        BattleTests.Summon(0, 0);
        Example.Run(1);
        Unit swordman = BattleTests.Find(0, "Swordman");
        swordman.AddStatus(GameController.instance.stunBuff, swordman);
        Vector3 at = swordman.transform.position;
        Example.Run(2.5f);
        // Stunned, the Swordman stays in place for 2.5 seconds and moves again within the next
        // second.
        Assert.Equal(at, swordman.transform.position);
        Example.Run(1);
        Assert.NotEqual(at, swordman.transform.position);

        var aura = Resources.Load("PassiveDamageAura") as PassiveDamageAura;
        // Ordering the tower to use the aura raises that aura's level to 1 within a tenth of a
        // second.
        TowerAgent.instance1.unit.Order(aura, null, Vector3.zero);
        Example.Run(0.1f);
        Assert.Equal(1, TowerAgent.instance1.dictionaryAuraLevel[aura.auraBuff]);
        Unit tower = TowerAgent.instance2.unit;
        tower.ModifyHealth(-10, swordman, swordman.Properties.Weapon);
        Assert.Equal(280, tower.Controllers.VitalityController.Health);

        var palm = (ResourceUnit)Manager.Instance.Find<Unit>(ResourceManager.instance.listResourceIdentifier[0]);
        palm.ModifyHealth(-10, null, null);
        Assert.Equal("small_dmg", palm.sprite.state.Animation.Name);
    }

    [Fact]
    public void AFallenTowerLeavesItsInstanceAndAWinFellsTheTowersStillStanding()
    {
        BattleTests.Stage("level1");
        BattleTests.Kill(TowerAgent.instance2.unit);
        Example.Run(0.1f);
        // A destroyed Unity object compares equal to null, so the fallen tower's instance reads as
        // null, and losing a tower alone does not end the game (isEnd stays 0).
        Assert.True(TowerAgent.instance2 == null);
        Assert.Equal(0, GameController.instance.isEnd);
        BattleTests.Kill(TowerAgent2.instance2.unit);
        Example.Run(0.1f);
        Assert.True(TowerAgent3.instance2.unit.IsDestroyed);
    }

    [Fact]
    public void ATapSelectsAnOwnTowerAndItsFallGivesBackTheCastleWithEachSummonOnce()
    {
        BattleTests.Stage("level1");
        // x 1079 with lane depth 18 (y 562.5) hits the player's TowerAgent3 tower.
        BattleTests.Tap(1079, 360 + 18 * 11.25f);
        Assert.Same(TowerAgent3.instance1, KYHUD.Instance.Selection1);
        BattleTests.Kill(TowerAgent3.instance1.unit);
        BattleTests.RunUntil(() => KYHUD.Instance.Selection1 == TowerAgent2.instance1, 5);
        // Once the tower falls, the selection returns to the castle with 7 abilities, one for each
        // summon icon from 0 to 6.
        Assert.Equal(7, KYHUD.Instance.Selection1.listAbilityWrapper.Count);
    }

    [Fact]
    public void ALevelOneSummonFightsAtLevelOneSoItsHealGivesTwo()
    {
        BattleTests.Stage("level1");
        BattleTests.Summon(0, 5);
        Example.Run(0.1f);
        Unit priest = BattleTests.Find(0, "Priest");
        priest.ModifyHealth(-10, null, null);
        priest.Properties.Abilities[0].OnEndCast(null, priest, null, Vector3.zero);
        // The heal gives 2 at level 1, so the Priest's health reads 72 after the −10 hit.
        Assert.Equal((1, 72), (priest.agent.level, priest.Controllers.VitalityController.Health));
    }

    [Fact]
    public void APalmsDeathLowersTheCountOfTheAreaItWasCountedToWhereverItStands()
    {
        BattleTests.Stage("level1");
        var palm = (ResourceUnit)Manager.Instance.Find<Unit>(ResourceManager.instance.listResourceIdentifier[0]);
        int count = ResourceManager.instance.resourceMap[palm.area];
        // Moving the palm does not change which area it counts toward: its death lowers the count
        // of the area stored in palm.area.
        palm.transform.position = Vector3.zero;
        BattleTests.Kill(palm);
        Assert.Equal(count - 1, ResourceManager.instance.resourceMap[palm.area]);
    }
}
