/*
 * Shop writes the save through KYDataManager before it loads the scene, so each scene test starts
 * from 6 stars. Results are read back both from the scene's labels and buy button and from the
 * save data.
 */
using UnityEngine;
using Xunit;

// The star shop (`upgrade`): job G8 through the scene, then the rules it rests on and the save
// data's rules for stars and upgrades.
public class ShopTests
{
    /// <summary>
    /// Prefix for clicking an icon by its id, list position * 5 + level. Tower Mastery is first in
    /// the list, so its ids equal its levels.
    /// </summary>
    const string Icon = "bigpanel(Clone)/panel1/icon_upgradeinfo(Clone)#";

    // The shop on a save with stages 1-3 cleared with 3, 2 and 1 stars, once its panels are in.
    static UpgradeManager Shop()
    {
        GameScene.Restart();
        foreach (int level in new[] { 1, 2, 3 }) KYDataManager.getInstance().addLevel(level, 4 - level);
        Example.Load("upgrade");
        Example.Run(4);
        return Host.Find("UpgradeManager").GetComponent<UpgradeManager>();
    }

    static int Level(string upgrade) { return KYDataManager.getInstance().upgradeNameForLevel(upgrade); }

    [Fact]
    public void G8_BuyingLevelsSpendsStarsUntilTooFewAndResetClears()
    {
        UpgradeManager shop = Shop();
        Assert.Equal("Tower Mastery(Lv 1)", shop.textName.Text);
        Assert.Equal("1", shop.textCost.Text);
        for (int level = 1; level <= 3; level++)
        {
            Example.Click(Icon + level);
            // Level n costs n stars, so levels 1 to 3 spend 1 + 2 + 3 = 6, every star there is.
            Assert.Equal("" + level, shop.textCost.Text);
            Example.Click("but_buy");
            Assert.Equal(level, Level("Tower Mastery"));
        }
        Assert.Equal(0, KYDataManager.getInstance().getStarCount());
        var player = new Player();
        player.loadData();
        Assert.Equal(3, player.towerLevel);

        Example.Click(Icon + 4);
        Assert.Equal("4", shop.textCost.Text);
        // Level 4 costs 4 stars with 0 left, so buying is disabled and the click changes nothing.
        Assert.False(shop.buttonBuy.controlIsEnabled);
        Example.Click("but_buy");
        Assert.Equal(3, Level("Tower Mastery"));

        Example.Click("but_reset");
        Assert.Equal(0, Level("Tower Mastery"));
        // Reset refunds all 6 stars.
        Assert.Equal(6, KYDataManager.getInstance().getStarCount());
        Assert.Equal("Tower Mastery(Lv 1)", shop.textName.Text);
        Assert.True(shop.buttonBuy.controlIsEnabled);
    }

    // An icon's id is list position * 5 + level; only the next level to buy shows its cost.
    [Fact]
    public void IconIdGivesUpgradeAndLevelAndOnlyTheNextLevelIsForSale()
    {
        UpgradeManager shop = Shop();
        var defend = new KYData.UpgradeWrapper { name = "Defend Aura" };
        KYDataManager.getInstance().addUpgrade(defend);
        KYDataManager.getInstance().addUpgrade(defend);

        // 13 = 2 * 5 + 3: Defend Aura, third in the list, at level 3. That is the next level to
        // buy after the two levels added above.
        shop.onClickUpgrade(13);
        Assert.Equal("Defend Aura(Lv 3)", shop.textName.Text);
        Assert.Equal("3", shop.textCost.Text);
        Assert.True(shop.textCost.transform.parent.gameObject.activeSelf);
        Assert.True(shop.buttonBuy.controlIsEnabled);

        shop.onClickUpgrade(12);
        Assert.Equal("Defend Aura(Lv 2)", shop.textName.Text);
        Assert.False(shop.textCost.transform.parent.gameObject.activeSelf);
        Assert.False(shop.buttonBuy.controlIsEnabled);
    }

    [Fact]
    public void StarsToSpendAreStagesBestStarsPlusGivenLessSpent()
    {
        GameScene.Restart();
        KYDataManager data = KYDataManager.getInstance();
        // Stage 1 counts only its best result, 2. The stages give 2 + 3, plus 4 given, less 6
        // spent, which is 3. With stages 1 and 2 cleared, stage 3 is current.
        data.addLevel(1, 2);
        data.addLevel(1, 1);
        data.addLevel(2, 3);
        data.dataWrapper.starCount = 4;
        data.dataWrapper.usedStar = 6;
        Assert.Equal(3, data.getStarCount());
        Assert.Equal(3, data.currentLevel());
    }
}
