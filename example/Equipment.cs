// Builds the `equipment` scene (unit fusion): CollectionManager and what it is handed or finds. The
// list entries are the prefabs EquipmentButton (a list item) and EquipmentButton2 (a unit with its
// level, stars and buttons). The camera and the backdrop's collider give the pointer's place to
// the drag; labels stand for the art. World units are 100 screen pixels, the screen's centre at 0,0.
using UnityEngine;

public static class Equipment
{
    public static void RegisterScenes() { Host.RegisterScene("equipment", Build); }

    static void Build()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -100);
        camera.AddComponent<Camera>().orthographicSize = 3.6f;
        new GameObject("backdrop").AddComponent<BoxCollider>().size = new Vector3(12.8f, 7.2f, 1);

        CollectionManager fusion = new GameObject("CollectionManager").AddComponent<CollectionManager>();
        fusion.equipmentButton = Resources.Load("EquipmentButton") as GameObject;
        fusion.equipmentButton2 = Resources.Load("EquipmentButton2") as GameObject;
        fusion.scroll = new GameObject("scroll").AddComponent<UIScrollList>();
        fusion.panel = new GameObject("panel").AddComponent<UIPanel>();
        fusion.frame = new GameObject("frame");
        fusion.panelDone = new GameObject("panel_done").AddComponent<UIPanel>();
        Upgrade.Label(Upgrade.Child(fusion.panelDone.gameObject, "text"));
        Upgrade.Button(Upgrade.Child(fusion.panelDone.gameObject, "but_ok"), fusion, "onClickCancel2");
        fusion.panelMore = new GameObject("panel_more").AddComponent<UIPanel>();
        Upgrade.Label(Upgrade.Child(fusion.panelMore.gameObject, "text")).Text = "Not enough gold for this fusion.";
        fusion.panelMore.gameObject.SetActive(false);
        fusion.buttonUpgrade = Upgrade.Button(new GameObject("but_fuse"), fusion, "fuse");
        Upgrade.Button(new GameObject("but_sacrifice_all"), fusion, "onClickSacrificeAll");
        fusion.ps = new GameObject("ps").AddComponent<ParticleSystem>();

        // The list's units are at -1.5,0 and 0.7,0; material slots 0-4 in a row below them, the
        // target slot 5 up right, left of its panel.
        fusion.slots = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            fusion.slots[i] = i < 5 ? Place(new GameObject("slot" + i), -3 + 1.5f * i, -2.5f) : Place(new GameObject("slot5"), 3.5f, 1.8f);
            fusion.slots[i].AddComponent<BoxCollider>();
        }
        GameObject five = Place(new GameObject("five"), 5, 1.8f);
        foreach (string text in new[] { "name", "Level", "type_text", "exp_text", "result_text", "cost_text" })
            Upgrade.Label(Upgrade.Child(five, text));
        for (int i = 1; i <= 3; i++) Upgrade.Child(five, "star" + i).AddComponent<MeshRenderer>();
        GameObject bar = Upgrade.Child(five, "exp");
        bar.AddComponent<MeshRenderer>();
        bar.AddComponent<expbar1>();
    }

    static GameObject Place(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }
}
