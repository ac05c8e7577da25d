// Builds the `upgrade` scene (the star shop): UpgradeManager and what it is handed. The manager
// makes the shop's panels and level icons itself from the bigpanel and icon_upgradeinfo prefabs.
using UnityEngine;

public static class Upgrade
{
    public static void RegisterScenes() { Host.RegisterScene("upgrade", Build); }

    static void Build()
    {
        UpgradeManager shop = new GameObject("UpgradeManager").AddComponent<UpgradeManager>();
        shop.iconUpgrade = new GameObject("icon_upgrade").AddComponent<UIStateToggleBtn>();
        shop.textName = Label(new GameObject("text_name"));
        shop.textDescription = Label(new GameObject("text_description"));
        shop.textCost = Label(Child(new GameObject("cost_in_stars"), "text"));
        shop.buttonBuy = Button(new GameObject("but_buy"), shop, "onClickPurchase");
        Button(new GameObject("but_reset"), shop, "onClickReset");
        Button(new GameObject("but_back"), shop, "onClickBack");
        shop.frame = new GameObject("frame");
        shop.ps = new GameObject("ps").AddComponent<ParticleSystem>();
    }

    internal static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    internal static SpriteText Label(GameObject go) { return go.AddComponent<SpriteText>(); }

    // A sprite-kit button that calls the script's handler.
    internal static UIButton Button(GameObject go, MonoBehaviour script, string handler)
    {
        UIButton button = go.AddComponent<UIButton>();
        button.scriptWithMethodToInvoke = script;
        button.methodToInvoke = handler;
        return button;
    }
}
