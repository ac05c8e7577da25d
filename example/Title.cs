// Builds the `title` scene (the world map of the 21 stages): only the objects that TitleController,
// MapResource and MapAgent look up or are handed. Labels stand for the art: a marker shows its
// stars as "*", the briefing's star tabs say which stars they are.
using UnityEngine;

public static class Title
{
    /// <summary>
    /// Example.Setup finds this method by reflection and registers Build as the builder of the
    /// scene "title".
    /// </summary>
    public static void RegisterScenes() { Host.RegisterScene("title", Build); }

    static void Build()
    {
        // The MainCamera tag makes this Camera.main, whose position Example.Shown prints.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().orthographicSize = 3.6f;
        Camera overlay = Upgrade.Child(camera, "overlaycam").AddComponent<Camera>();
        overlay.enabled = false;
        camera.AddComponent<maincam>().overlaycam = overlay;
        new GameObject("levelcamera");
        new GameObject("KYAnimator").AddComponent<KYAnimator>();
        MapResource map = new GameObject("MapResource").AddComponent<MapResource>();
        Upgrade.Child(new GameObject("ruby1"), "shine").SetActive(false);
        Label(new GameObject("text_ruby"), "").gameObject.AddComponent<TextRuby>();

        TitleController title = new GameObject("title").AddComponent<TitleController>();
        GameObject levels = new GameObject("levels");
        // The markers below sit under this inactive object, so AutoSpriteControlBase.Click ignores
        // presses on them as "hidden" until something activates it.
        levels.SetActive(false);
        title.transformLevelParent = levels.transform;
        for (int level = 1; level <= 21; level++)
        {
            // The level number is the payload, so an onClickLevel that takes an int gets 7 from
            // click:levels/level7.
            GameObject marker = Button(Upgrade.Child(levels, "level" + level), title, "onClickLevel", level);
            // map.iss gives each level a 1-based index into map.vs, hence the minus one.
            marker.transform.position = map.vs[map.iss[level] - 1];
            // The stars label starts empty, and Shown skips empty texts until the game fills it
            // in.
            marker.AddComponent<flag>().stars = Label(Upgrade.Child(marker, "stars"), "");
        }
        GameObject dialog = new GameObject("dialog");
        dialog.AddComponent<PackedSprite>().width = 3;
        dialog.AddComponent<QUAVONOAgent>();
        Label(Upgrade.Child(dialog, "text"), "");

        GameObject hero = new GameObject("hero");
        hero.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        hero.AddComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load("hero") as SkeletonDataAsset;
        title.cursor = hero.AddComponent<MapAgent>();

        GameObject panel = new GameObject("panel_options");
        // While dismissed, Click ignores presses on this panel's controls and Shown leaves out its
        // texts.
        panel.AddComponent<UIPanel>().dismissed = true;
        for (int star = 1; star <= 3; star++)
        {
            // For example, 1 gives "1 star" and 2 gives "2 stars".
            string stars = star == 1 ? "1 star" : star + " stars";
            GameObject frame = Button(Upgrade.Child(panel, "frame" + star), title, "onClickStar", star);
            Label(frame, stars);
            Upgrade.Child(frame, "icon").AddComponent<PackedSprite>();
            Label(Upgrade.Child(panel, "fake" + star), stars + " (locked)");
        }
        Label(Upgrade.Child(panel, "description"), "");
        Label(Upgrade.Child(panel, "description2"), "");
        Label(Upgrade.Child(panel, "star1"), "won");
        Label(Upgrade.Child(panel, "star2"), "not won yet");
        // Transform.Find with a bare name searches direct children only, which all of these are;
        // only frame1, the descriptions and the two buttons stay visible.
        foreach (string hidden in new[] { "frame2", "frame3", "fake1", "fake2", "fake3", "star1", "star2" })
            panel.transform.Find(hidden).gameObject.SetActive(false);
        Button(Upgrade.Child(panel, "but_go"), title, "onClickGo", 0);
        Button(Upgrade.Child(panel, "but_cancel"), title, "onClickCancel", 0);

        title.text = Label(new GameObject("text_facebook"), "");
        // The names come from the handler names, so these are clickable as but_login, but_logout,
        // but_post, but_check, but_set, but_setlevel, but_delete, but_upgrade and but_equipment.
        foreach (string handler in new[] { "onClickLogin", "onClickLogout", "onClickPost", "onClickCheck", "onClickSet",
                                           "onClickSetLevel", "onClickDelete", "loadUpgrade", "loadEquipment" })
            Button(new GameObject("but_" + handler.Replace("onClick", "").Replace("load", "").ToLowerInvariant()), title, handler, 0);
    }

    static SpriteText Label(GameObject go, string text)
    {
        SpriteText label = Upgrade.Label(go);
        label.Text = text;
        return label;
    }

    // A sprite-kit button that calls the controller's handler with the payload.
    static GameObject Button(GameObject go, MonoBehaviour script, string handler, int payload)
    {
        // The payload is stored in delay, which Click passes to a handler taking an int.
        Upgrade.Button(go, script, handler).delay = payload;
        return go;
    }
}
