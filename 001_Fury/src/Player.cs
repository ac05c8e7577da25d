/// <summary>
/// player. different level of player resource.
/// </summary>
public class Player {

	// for now, my money, 
	public float amountGold;
	public float prevAmountGold;
	public float incomeRate;
	public bool isPlayer;

	public int towerLevel = 0;
	public int levelBuff = 1;

	public int damageAuraLevel = 0;
	public int defendAuraLevel = 0;

	public int resourceBountyLevel = 1;
	public int harvesterLevel = 0;
	public int harvesterCount = 2;

	/// <summary>
	/// Overwrites the defaults with upgrade levels looked up by name. amountGold, incomeRate,
	/// levelBuff and resourceBountyLevel keep their current values.
	/// </summary>
	public void loadData() {
		KYDataManager manager = KYDataManager.getInstance();

		towerLevel = manager.upgradeNameForLevel("Tower Mastery");

		damageAuraLevel = manager.upgradeNameForLevel("Damage Aura");
		defendAuraLevel = manager.upgradeNameForLevel("Defend Aura");

		harvesterLevel = manager.upgradeNameForLevel("Harvester Level");
		// Two harvesters are the base, e.g. upgrade level 1 gives 3.
		harvesterCount = manager.upgradeNameForLevel("Harvester Count") + 2;
	}
}
