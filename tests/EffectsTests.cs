/*
 * Tests the game's small visual helpers, each a component advanced frame by frame through
 * FuryScene. They are a camera shake, a stun marker, experience bars that level up, title text
 * that splits into letters, a Spine character that jumps on a click, pooled floating texts, a
 * tower showing its level's mesh, and a paged scroll list. Pool<vt> is built as the battle builds
 * it: the prefab goes in vt.prefab so vt.createInstance can clone it. Assertions read positions,
 * active flags and names after a set number of frames or seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests
{
    /// <summary>
    /// Makes an empty object at (x, 0, 0) for an effect component to be added to.
    /// </summary>
    static GameObject Thing(string name, float x = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }

    // The battle's pool of floating texts, made from a vt prefab as GameController makes it.
    static Pool<vt> Texts(int count)
    {
        GameObject prefab = FuryScene.Prefab("vt");
        prefab.AddComponent<MeshRenderer>();
        prefab.AddComponent<PackedSprite>();
        prefab.AddComponent<vt>();
        vt.prefab = prefab;
        // The pool is returned and also stored in the game's poolVT field.
        return FuryScene.Game().poolVT = new Pool<vt>(count, vt.createInstance);
    }

    [Fact]
    public void G15_EffectsRunTheirTimelines()
    {
        FuryScene.Start();
        Pool<vt> texts = Texts(2);
        vt text = texts.retrieve();
        var shaken = Thing("camera", 2).AddComponent<ShakeEffect>();
        var stun = Thing("stun").AddComponent<StunEffect>();
        stun.duration = 0.5f;
        var bar = Thing("exp").AddComponent<expbar1>();
        bar.gameObject.AddComponent<MeshRenderer>();
        var levels = new List<string>();
        (bar.curr, bar.target, bar.cl, bar.tl) = (0.5f, 0.25f, 1, 2);
        bar.onLevelup = level => levels.Add("level " + level);
        bar.update = (curr, level) => { };
        bar.onFinish = () => levels.Add("done");
        // This bar starts at 0.5 of level 1 and aims at 0.25 of level 2, so it must pass one
        // level-up before it finishes.
        bar.start();
        var last = Thing("last").AddComponent<expbar1>();
        last.gameObject.AddComponent<MeshRenderer>();
        (last.curr, last.target, last.cl, last.tl) = (0.985f, 0.99f, 2, 2);
        (last.onLevelup, last.update, last.onFinish) = (level => levels.Add("last " + level), (curr, level) => { }, () => { });
        // This bar is already at its target level 2 and moves from 0.985 to 0.99, so it reports no
        // level-up.
        last.start();
        var title = Thing("title");
        title.AddComponent<MeshRenderer>();
        title.AddComponent<SpriteText>().Text = "AB";
        title.AddComponent<AnimateText>().d = true;
        var boy = Thing("spineboy", 0);
        boy.AddComponent<BoxCollider>();
        var skeleton = boy.AddComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = new SkeletonDataAsset();
        skeleton.Initialize();
        boy.AddComponent<Spineboy>();

        var shakes = new List<float>();
        for (int i = 0; i < 7; i++)
        {
            FuryScene.Frames(1);
            shakes.Add(shaken.transform.position.x);
        }
        // The camera object starts at x = 2, moves in steps of 0.5 out to 3.5 and back, and rests
        // at 2 after six frames.
        Assert.Equal(new[] { 2.5f, 3, 3.5f, 3, 2.5f, 2, 2 }, shakes);
        // A click at screen point (640, 360) hits the Spine boy's collider and starts its jump.
        FuryScene.Click(640, 360);
        Assert.Equal("jump", skeleton.state.Animation.Name);
        FuryScene.Seconds(0.7f);
        // After 0.7 s the floating text has risen to about y = 0.97 (to two places), and the stun,
        // whose duration is 0.5, is gone.
        Assert.Equal(0.97f, text.transform.position.y, 2);
        Assert.False(stun);
        FuryScene.Seconds(1.2f);
        Assert.Equal("walk", skeleton.state.Animation.Name);
        // Only the first bar reports a level-up, to 2, followed by its finish.
        Assert.Equal(new[] { "level 2", "done" }, levels);
        Assert.Equal(2f, shaken.transform.position.x);
        Assert.False(shaken);
        Assert.True(text.gameObject.activeSelf);
        FuryScene.Seconds(0.7f);
        // The text goes inactive between 1.9 s and 2.6 s and is back in the pool.
        Assert.False(text.gameObject.activeSelf);
        Assert.Contains(text, texts.pool);
        // The title split into its two letters once, and the letters split no further.
        FuryScene.Seconds(1.5f);
        Assert.Equal(2, Host.Objects.Count(o => o.name.StartsWith("title(Clone)")));
    }

    // The tower shows the mesh of its level; level 0 shows the base only on a base tower.
    [Fact]
    public void TowerShowsMeshOfItsLevel()
    {
        FuryScene.Start();
        var type = FuryScene.Type(500, null, "TowerController");
        var prefab = type.Prefab.GetComponent<TowerController>();
        var meshes = new[] { "base", "lv1", "lv2", "lv3", "lv4" }.Select(name => { var part = new GameObject(name); part.transform.parent = prefab.transform; return part.AddComponent<MeshRenderer>(); }).ToArray();
        (prefab.towerBase, prefab.towerLv1, prefab.towerLv2, prefab.towerLv3, prefab.towerLv4) = (meshes[0], meshes[1], meshes[2], meshes[3], meshes[4]);
        var tower = FuryScene.Spawn(type, 0, 0).GetComponent<TowerController>();
        // Sets the level and base flag, runs one frame so the tower updates, then joins the names
        // of its meshes that are still enabled.
        string Shown(int level, bool isBase)
        {
            (tower.tLevel, tower.isBase) = (level, isBase);
            FuryScene.Frames(1);
            return string.Join(",", tower.GetComponentsInChildren<MeshRenderer>().Where(r => r.enabled).Select(r => r.name));
        }
        // In this order: a base tower at level 0 shows only "base", at level 3 it shows "lv3", and
        // at level 0 as a non-base tower it still shows "lv3".
        Assert.Equal(new[] { "base", "lv3", "lv3" }, new[] { Shown(0, true), Shown(3, true), Shown(0, false) });
    }

    // A pool made with two hands them out again once put back; past them it makes more, and keeps
    // no more than two.
    [Fact]
    public void PoolReusesAndOverflows()
    {
        FuryScene.Start();
        Pool<vt> texts = Texts(2);
        // Objects waiting in the pool start inactive.
        Assert.True(texts.pool.All(t => !t.gameObject.activeSelf));
        // The third retrieve finds the pool empty and makes a new, active text.
        vt first = texts.retrieve(), second = texts.retrieve(), extra = texts.retrieve();
        Assert.DoesNotContain(extra, new[] { first, second });
        Assert.True(extra.gameObject.activeSelf);
        texts.putback(first);
        // The text just put back is the next one handed out.
        Assert.Same(first, texts.retrieve());
        foreach (var text in new[] { first, second, extra }) texts.putback(text);
        // The frame lets the destroyed third text go, so Unity's object test on it yields false.
        FuryScene.Frames(1);
        Assert.Equal(new[] { first, second }, texts.pool);
        Assert.False(extra);
    }

    // Nine items at four a page: pages 0, 1 and 2, and paging wraps around both ways.
    [Fact]
    public void ScrollPagesWrapAround()
    {
        FuryScene.Start();
        // Four children a page, two on a line, with x offset 10 and top y 100.
        var scroll = Thing("scroll").AddComponent<KYScroll>();
        (scroll.childCount, scroll.line, scroll.offsetX, scroll.startY) = (4, 2, 10, 100);
        scroll.pageGO = Thing("page");
        var label = scroll.pageGO.AddComponent<SpriteText>();
        for (int i = 0; i < 9; i++) scroll.addChild(Thing("item" + i));
        Assert.Equal(new Vector3(10, 70, -10), scroll.listChildGO[3].transform.position);
        string Page(System.Action turn)
        {
            turn();
            FuryScene.Frames(1);
            // Each page turn is followed by a frame; the result pairs the page label with the
            // numbers of the items still active, cut after the "item" prefix.
            return label.Text + ": " + string.Join(",", scroll.listChildGO.Where(g => g.activeSelf).Select(g => g.name.Substring(4)));
        }
        // From page 0, left wraps to page 2, which holds only item 8; right wraps back to 0, and
        // right again goes to 1.
        Assert.Equal(new[] { "Page 0: 0,1,2,3", "Page 2: 8", "Page 0: 0,1,2,3", "Page 1: 4,5,6,7" },
            new System.Action[] { () => { }, scroll.onClickLeft, scroll.onClickRight, scroll.onClickRight }.Select(Page));
    }
}
