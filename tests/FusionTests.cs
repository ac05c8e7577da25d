using System.Linq;
using KYData;
using UnityEngine;
using Xunit;

// Unit fusion (`equipment`): job G9 through the scene, then the rules it rests on and the save
// data's rules for units.
public class FusionTests
{
    // Screen points (pixels) of the list's left and right unit and of the slots.
    static readonly Vector2 Left = new Vector2(490, 360), Right = new Vector2(710, 360), Target = new Vector2(990, 540);
    static Vector2 Slot(int i) { return new Vector2(340 + 150 * i, 110); }

    static KYDataManager Data { get { return KYDataManager.getInstance(); } }

    // The fusion screen on a new save with that much gold, its units set up first.
    static CollectionManager Fusion(int gold, System.Action<System.Collections.Generic.List<TrooperWrapper>> units = null)
    {
        GameScene.Restart();
        Data.dataWrapper.xpCount = gold;
        units?.Invoke(Data.arrayTrooperWrapper);
        Example.Load("equipment");
        Host.Step(Example.FrameTime);
        return CollectionManager.instance;
    }

    // Presses the list's unit at that path and drags it from one screen point to another.
    static void Drag(string unit, Vector2 from, Vector2 to)
    {
        Host.SetPointer(from);
        Host.PointerDown();
        Example.Click(unit + "/but");
        Host.Step(Example.FrameTime);
        Host.SetPointer(to);
        Host.Step(Example.FrameTime);
        Host.PointerUp();
        Host.Step(Example.FrameTime);
    }

    static string Text(string path) { return Host.Find(path).GetComponent<SpriteText>().Text; }

    [Fact]
    public void G9_FusingSameTypeUnitsLevelsTheTargetForGoldAndSacrificePays()
    {
        CollectionManager fusion = Fusion(500);
        Assert.Equal(18, fusion.arrayButton.Count);
        Assert.Equal("LV 1", Text("scroll/8/Call_Cyclops/cost"));

        Drag("scroll/0/Call_Swordman", Left, Target);
        Drag("scroll/3/Call_Swordman", Left, Slot(0));
        Drag("scroll/6/Call_Swordman", Left, Slot(1));
        Assert.Equal("Swordman", Text("five/name"));
        Assert.Equal("FUSION", Text("five/type_text"));
        Assert.Equal("Level2", Text("five/result_text"));
        Assert.Equal("20", Text("five/cost_text"));

        Drag("scroll/0/Call_Archer", Right, Slot(2));
        Assert.Equal("Select another same type of unit.", Text("panel_done/text"));
        Assert.Equal("20", Text("five/cost_text"));

        Example.Click("but_fuse");
        Assert.Equal(480, Data.dataWrapper.xpCount);
        Example.Run(5);
        TrooperWrapper swordman = Data.arrayTrooperWrapper[0];
        Assert.Equal((2, 100, 300), (swordman.level, swordman.xpCount, swordman.totalxpCount));
        Assert.Equal("Level2", Text("five/Level"));
        Assert.Equal("100/200", Text("five/exp_text"));
        Assert.Equal(16, Data.arrayTrooperWrapper.Count);
        // The target in its slot (the dragged item, named "zombie") and its new list entry.
        Assert.Equal(("LV 2", "LV 2"), (Text("zombie/cost"), Text("scroll/0/Call_Swordman/cost")));

        Example.Click("but_sacrifice_all");
        Assert.Equal("You have gained 1600 golds", Text("panel_done/text"));
        Assert.Equal(2080, Data.dataWrapper.xpCount);
        Assert.Empty(Data.arrayTrooperWrapper);
    }

    // A target at a tier's top (10, 20) evolves with one unit of its level in slot 1; at 30 no slot opens.
    [Fact]
    public void TargetAtLevelTenEvolvesOnlyWithAnotherLevelTenUnit()
    {
        CollectionManager fusion = Fusion(500, units => { units[0].level = 10; units[6].level = 10; });
        Drag("scroll/0/Call_Swordman", Left, Target);
        Assert.Equal("EVOLUTION", Text("five/type_text"));
        Assert.Equal(new[] { false, true, false, false, false }, fusion.slots.Take(5).Select(s => s.activeSelf));

        Drag("scroll/6/Call_Swordman", Left, Slot(1));
        Assert.Equal("Select another level 10 unit.", Text("panel_done/text"));
        Drag("scroll/3/Call_Swordman", Left, Slot(1));
        Assert.Equal("Evolve", Text("five/result_text"));
        Example.Click("but_fuse");
        Example.Run(4);
        Assert.Equal(11, Data.arrayTrooperWrapper[0].level);
        Assert.Equal("FUSION", Text("five/type_text"));

        Fusion(500, units => units[0].level = 30);
        Drag("scroll/0/Call_Swordman", Left, Target);
        Assert.DoesNotContain(CollectionManager.instance.slots.Take(5), s => s.activeSelf);
    }

    // A hidden genre-2 unit first in the list leaves no container out of the list; after a unit is
    // sacrificed, a unit listed after it is still the one picked.
    [Fact]
    public void ListEntriesStayInStepAroundHiddenAndSacrificedUnits()
    {
        CollectionManager fusion = Fusion(500, units => units[0].genre = 2);
        Assert.DoesNotContain(Host.Objects, o => o.GetComponent<UIListItemContainer>() && !o.transform.parent);

        fusion.currIndex = 1;
        fusion.onClickSacrifice();
        Drag("scroll/8/Call_Cyclops", Left, Target);
        Assert.Equal("Cyclops", Text("five/name"));
    }

    [Fact]
    public void FusionWithTooLittleGoldOffersGoldAndChangesNothing()
    {
        CollectionManager fusion = Fusion(10);
        Drag("scroll/0/Call_Swordman", Left, Target);
        Drag("scroll/3/Call_Swordman", Left, Slot(0));
        Drag("scroll/6/Call_Swordman", Left, Slot(1));
        Example.Click("but_fuse");
        Example.Run(4);
        Assert.True(Host.Find("panel_more").activeSelf);
        Assert.Equal(10, Data.dataWrapper.xpCount);
        Assert.Equal(1, Data.arrayTrooperWrapper[0].level);
    }

    // Exp levels a unit within its tier (level n needs n * 100), stops at the tier's top, where
    // the next fusion evolves it one level; the preview changes nothing.
    [Fact]
    public void ExpLevelsUpWithinTierAndPreviewChangesNothing()
    {
        GameScene.Restart();
        var unit = new TrooperWrapper { level = 1, totalxpCount = 100 };
        Assert.Equal(2, Data.fakeaddTrooperXP(unit, 250));
        Assert.Equal((1, 0, 100), (unit.level, unit.xpCount, unit.totalxpCount));
        Data.addTrooperXP(unit, 250);
        Assert.Equal((2, 150, 350), (unit.level, unit.xpCount, unit.totalxpCount));
        Data.addTrooperXP(unit, 100000);
        Assert.Equal((10, 0), (unit.level, unit.xpCount));
        Assert.Equal(11, Data.fakeaddTrooperXP(unit, 0));
        Assert.Equal(30, Data.fakeaddTrooperXP(new TrooperWrapper { level = 30 }, 100));
    }
}
