// Builds the `samples` scene: the game's scripts that no scene holds, each on an object set up the
// way its code expects, all on Example.Watched so `show` prints what they do. The camera looks
// straight down: screen point (640 + 72 x, 360 + 72 z) sees the ground at world (x, 0, z).
using System.Linq;
using UnityEngine;

public static class Samples
{
    public static void RegisterScenes() { Host.RegisterScene("samples", Build); }

    static void Build()
    {
        Level.Launch(); // the Fury match, which seats the agent's and the tower's units
        FurySample.LookDown();

        // Top row: effects and movers.
        GameObject frost = FurySample.Put("frost", -8, 4);
        frost.transform.eulerAngles = new Vector3(0, 45, 0);
        frost.AddComponent<FrostEffect>().duration = 2;
        FurySample.Put("shake", -5, 4).AddComponent<ShakeEffect>();
        Example.Watched.Add((GameObject)Object.Instantiate(Resources.Load("overlayscreen2")));
        FurySample.Put("armageddon", -2, 4).AddComponent<ArmageddonEffect>();
        GameObject rising = FurySample.Put("bbb", 1, 4);
        rising.AddComponent<bbb>();
        FurySample.Put("dummy", 3, 4).AddComponent<dummy>().follow = rising.transform;
        FurySample.Put("cp", 5, 4).AddComponent<cp>().finalDest = new Vector3(8, 0, 4);

        // Middle row. The agent's unit comes first, so it holds back none of the agent's scripts and
        // KYAgent starts before its kkk child.
        GameObject agent = FurySample.Put("agent", -8, 0);
        FurySample.Seat(agent, new Fury.Database.Unit { _Health = 500 }, 0);
        agent.AddComponent<SkeletonAnimation>();
        agent.AddComponent<KYAgent>();
        GameObject bar = Upgrade.Child(agent, "HPBar");
        Upgrade.Child(bar, "Green").AddComponent<MeshRenderer>();
        Upgrade.Child(bar, "Red").AddComponent<MeshRenderer>();
        bar.AddComponent<HPBar>();
        FurySample.Put("kkk", -8, 0, agent).AddComponent<kkk>();
        GameObject ray = FurySample.Put("ray", -5, 0);
        ray.AddComponent<PackedSprite>().height = 2;
        ray.AddComponent<rayanimation>();
        GameObject boy = FurySample.Put("spineboy", 0, 0); // tap 640,360 to make it jump
        boy.AddComponent<BoxCollider>();
        SkeletonAnimation skeleton = boy.AddComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = new SkeletonDataAsset();
        skeleton.Initialize();
        boy.AddComponent<Spineboy>();
        Expbar exp = FurySample.Put("expbar", 3, 0).AddComponent<Expbar>();
        (exp.curr, exp.target, exp.cl, exp.tl) = (30, 80, 1, 2);
        FurySample.Put("water", 6, 0).AddComponent<MeshRenderer>().gameObject.AddComponent<Water>().Velocity = new Vector2(0.2f, 0.1f);

        // Bottom rows. The helper and the scroll read their fields in Awake.
        GameObject placed = FurySample.Put("placed", 0, -2);
        placed.SetActive(false);
        placed.AddComponent<KYPlacementHelper>().offset = 1;
        placed.SetActive(true);
        GameObject list = FurySample.Put("scroll", -5, -4);
        list.SetActive(false);
        KYScroll scroll = list.AddComponent<KYScroll>();
        (scroll.childCount, scroll.offsetX, scroll.startX, scroll.startY) = (2, 1, -5, 0);
        scroll.pageGO = Upgrade.Child(list, "page");
        Upgrade.Label(scroll.pageGO);
        list.SetActive(true);
        for (int i = 1; i <= 5; i++)
        {
            GameObject item = Upgrade.Child(list, "item" + i);
            Upgrade.Label(item).Text = "item " + i;
            scroll.addChild(item);
        }
        Upgrade.Button(Upgrade.Child(list, "but_left"), scroll, "onClickLeft");
        Upgrade.Button(Upgrade.Child(list, "but_right"), scroll, "onClickRight");
        scissor clip = FurySample.Put("clip camera", -2, -4).AddComponent<Camera>().gameObject.AddComponent<scissor>();
        (clip.x, clip.y, clip.w, clip.h) = (-0.2f, 0, 0.5f, 1);
        FurySample.Put("cfx", 1, -4).AddComponent<ParticleSystem>().gameObject.AddComponent<mycfx>();
        FurySample.Put("move", 3, -4).AddComponent<MoveSample>();
        FurySample.Put("rotate", 5, -4).AddComponent<RotateSample>();
        FurySample.Put("info", 7, -4).AddComponent<SampleInfo>();

        // The tower shows the mesh of its level; it is seated as a unit once the match starts.
        GameObject tower = FurySample.Put("tower", 7, -2);
        tower.SetActive(false);
        tower.AddComponent<BoxCollider>();
        TowerController towers = tower.AddComponent<TowerController>();
        towers.tLevel = 2;
        MeshRenderer[] meshes = new[] { "base", "lv1", "lv2", "lv3", "lv4" }.Select(n => FurySample.Put(n, 7, -2, tower).AddComponent<MeshRenderer>()).ToArray();
        (towers.towerBase, towers.towerLv1, towers.towerLv2, towers.towerLv3, towers.towerLv4) = (meshes[0], meshes[1], meshes[2], meshes[3], meshes[4]);
        FurySample.Seat(tower, new Fury.Database.Unit { _Health = 500 }, 0);
    }
}
