/*
 * Drives Fury's loot and item use in a scene built by FuryScene. A hero whose type carries the
 * loot ability is ordered at a Deposit crate, the crate's tokens move into the hero's stacks, and
 * Counts reads them back as one number per stack. G14 then uses and equips those items through HUD
 * clicks at screen points, and the second test checks how looted stacks merge with the ones
 * already held.
 */
using System.Linq;
using System.Reflection;
using Fury.Behaviors;
using Fury.Controllers;
using Fury.Database;
using UnityEngine;
using Xunit;
using Unit = Fury.Behaviors.Unit;

public class ItemsTests
{
    static Ability Loot()
    {
        // A 0.2 s cast fits inside the waits after each loot order: 0.5 s is 15 frames and 0.3 s
        // is 9 frames at 30 a second.
        return FuryScene.Asset<Ability>("LootCrate", ("CastTime", 0.2f));
    }

    // A crate holding one of each token, as a scene places it.
    static Deposit Crate(params Token[] tokens)
    {
        var crate = new GameObject("crate").AddComponent<Deposit>();
        crate.transform.position = new Vector3(-3, 0, 0);
        crate.Tokens = tokens;
        FuryScene.Frames(1);
        return crate;
    }

    static string Counts(Targetable holder)
    {
        // Takes the first state byte of each stack, in stack order, so the G14 loot reads "1 1 1".
        return string.Join(" ", holder.Controllers.TokenController.Stacks.Select(s => s.States[0]));
    }

    [Fact]
    public void G14_LootUseAndEquip()
    {
        FuryScene.Start();
        var hud = new GameObject("HUD");
        hud.AddComponent<SimpleHUD>();
        FuryScene.Add(hud, "InventoryManager");
        var energy = new Energy();
        Token potion = FuryScene.Asset<Token>("HealthPot"), tonic = FuryScene.Asset<Token>("EnergyPot", ("EnergyType", energy));
        var sword = new Fury.Database.Equipment { Strength = 5 };
        var weapon = FuryScene.Asset<Weapon>("WarriorWeapon", ("_Damage", 10), ("Range", 3f), ("PreDelay", 0.1f), ("PostDelay", 1f));
        var heroType = FuryScene.Type(100, weapon);
        heroType.Abilities = new[] { Loot() };
        Unit hero = FuryScene.Spawn(heroType, 0, 0), foe = FuryScene.Spawn(FuryScene.Type(1000, null), 1, 2);
        Deposit crate = Crate(potion, tonic, sword);
        hero.Order(heroType.Abilities[0], crate, crate.transform.position);
        FuryScene.Seconds(0.5f);
        // Unity's bool conversion is false for a destroyed object, so this checks that the crate
        // is gone after the loot.
        Assert.False(crate);
        Assert.Equal("1 1 1", Counts(hero));

        // Screen point (640, 360) sees world point (0, 0, 0), which is where the hero stands.
        FuryScene.Click(640, 360);
        hero.ModifyHealth(-60, null, null);
        // The stack slots sit at x 1226, 1171 and 1116, in stack order. The 60 damage leaves 40
        // health, so the 90 below means the potion restored 50.
        FuryScene.Click(1226, 54);
        FuryScene.Click(1226 - 55, 54);
        Assert.Equal(90, hero.Controllers.VitalityController.Health);
        var energies = (System.Collections.IDictionary)typeof(VitalityController).GetField("Energies", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hero.Controllers.VitalityController);
        Assert.Equal(50, energies[energy]);
        Assert.Equal(new[] { "0", "0", "1" }, hud.GetComponentsInChildren<GUIText>().Select(t => t.text));
        // A request that came from another machine is refused, even for this player's unit.
        hud.AddComponent<NetworkView>().RPC("UseStack", RPCMode.Server, hero.Identifier, hero.Controllers.TokenController.Stacks.Last().Identifier);
        Assert.Equal("0 0 1", Counts(hero));

        hero.Order(foe);
        FuryScene.Seconds(0.5f);
        Assert.Equal(985, foe.Controllers.VitalityController.Health);
        FuryScene.Click(1226 - 110, 54);
        FuryScene.Seconds(1);
        Assert.Equal("0 0 0", Counts(hero));
        Assert.Equal(975, foe.Controllers.VitalityController.Health);
    }

    // A looted consumable adds its count to the one held, up to 255; equipment comes as a stack of
    // its own.
    [Fact]
    public void LootMergesConsumableStacksCappedAt255()
    {
        FuryScene.Start();
        var potion = FuryScene.Asset<Token>("HealthPot");
        var sword = new Fury.Database.Equipment();
        var heroType = FuryScene.Type(100, null);
        heroType.Abilities = new[] { Loot() };
        Unit hero = FuryScene.Spawn(heroType, 0, 0);
        hero.CreateTokenStack(potion, new byte[] { 200 });
        hero.CreateTokenStack(sword, new byte[] { 0 });
        Deposit crate = Crate(potion, sword);
        // Sets the crate's potion count to 100. Looting then gives 200 + 100, capped at 255, and
        // the looted sword stays a stack of its own at 1, hence "255 0 1".
        Manager.Instance.ModifyStackState(crate.Identifier, crate.Controllers.TokenController.Stacks[0].Identifier, 0, 100, Manager.Empty);
        hero.Order(heroType.Abilities[0], crate, crate.transform.position);
        FuryScene.Seconds(0.3f);
        Assert.Equal("255 0 1", Counts(hero));
    }
}
