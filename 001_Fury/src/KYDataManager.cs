using UnityEngine;
using System.Collections.Generic;
using LitJson;
using KYData;

/// <summary>
/// The save data: counters, the stages played, the upgrades bought and the units owned. It is
/// kept as one JSON text in PlayerPrefs and written again by save(), by each add method and when the
/// program ends.
/// </summary>
public class KYDataManager
{
    const string PrefsKey = "KYData";
    const int MaxTrooperLevel = 30;
    static KYDataManager instance;

    public DataWrapper dataWrapper;
    public List<LevelWrapper> arrayLevelWrapper;
    public List<UpgradeWrapper> arrayUpgradeWrapper;
    public List<TrooperWrapper> arrayTrooperWrapper;

    /// <summary>
    /// Loads the save data on first use; with none saved it starts a new one.
    /// </summary>
    public static KYDataManager getInstance()
    {
        if (instance == null) {
            string json = PlayerPrefs.GetString(PrefsKey, null);
            if (json == null) {
                instance = new KYDataManager();
                instance.initialize();
            } else {
                instance = JsonMapper.ToObject<KYDataManager>(json);
            }
            new GameObject("KYDataManager").AddComponent<SaveOnQuit>();
        }
        return instance;
    }

    /// <summary>
    /// Writes the save data when the program ends, so what callers changed after the last save()
    /// (stars spent, units used up) is kept too.
    /// </summary>
    class SaveOnQuit : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        void OnApplicationQuit()
        {
            if (instance != null) {
                instance.save();
            }
        }
    }

    /// <summary>
    /// A new save: no stage played, nothing bought, and the units listed in trooper_json.
    /// </summary>
    public void initialize()
    {
        dataWrapper = new DataWrapper();
        arrayLevelWrapper = new List<LevelWrapper>();
        arrayUpgradeWrapper = new List<UpgradeWrapper>();
        arrayTrooperWrapper = JsonMapper.ToObject<List<TrooperWrapper>>((Resources.Load("trooper_json") as TextAsset).text);
        save();
    }

    public void save()
    {
        PlayerPrefs.SetString(PrefsKey, JsonMapper.ToJson(this));
    }

    /// <summary>
    /// The stage the player has reached: the one after the cleared ones.
    /// </summary>
    public int currentLevel()
    {
        return arrayLevelWrapper.FindAll(level => level.star > 0).Count + 1;
    }

    /// <summary>
    /// Null for a stage never finished.
    /// </summary>
    public LevelWrapper levelNumForWrapper(int levelNum)
    {
        return arrayLevelWrapper.Find(level => level.levelNum == levelNum);
    }

    /// <summary>
    /// Records a finished stage, keeping its best stars.
    /// </summary>
    public void addLevel(int levelNum, int star)
    {
        LevelWrapper level = levelNumForWrapper(levelNum);
        if (level == null) {
            level = new LevelWrapper();
            level.levelNum = levelNum;
            arrayLevelWrapper.Add(level);
        }
        level.star = System.Math.Max(level.star, star);
        save();
    }

    /// <summary>
    /// 0 for an upgrade not bought.
    /// </summary>
    public int upgradeNameForLevel(string upgradeName)
    {
        UpgradeWrapper upgrade = arrayUpgradeWrapper.Find(u => u.name == upgradeName);
        return upgrade == null ? 0 : upgrade.level;
    }

    /// <summary>
    /// Buys the next level of the upgrade; the upgrade given is stored with that level.
    /// </summary>
    public void addUpgrade(UpgradeWrapper upgrade)
    {
        upgrade.level = upgradeNameForLevel(upgrade.name) + 1;
        arrayUpgradeWrapper.RemoveAll(u => u.name == upgrade.name);
        arrayUpgradeWrapper.Add(upgrade);
        save();
    }

    /// <summary>
    /// Stars to spend: those won in the stages plus those given, less those spent.
    /// </summary>
    public int getStarCount()
    {
        int stars = dataWrapper.starCount - dataWrapper.usedStar;
        foreach (LevelWrapper level in arrayLevelWrapper) {
            stars += level.star;
        }
        return stars;
    }

    public int xpForTrooper(TrooperWrapper trooper)
    {
        return xpForTrooper(trooper, trooper.level);
    }

    /// <summary>
    /// The exp needed to go from the level given to the next: 100 per level.
    /// </summary>
    public int xpForTrooper(TrooperWrapper trooper, int level)
    {
        return level * 100;
    }

    public void addTrooperXP(TrooperWrapper trooper, int xp)
    {
        trooper.totalxpCount += xp;
        gainXP(trooper, xp);
        save();
    }

    /// <summary>
    /// The level the unit would reach with the exp, changing nothing.
    /// </summary>
    public int fakeaddTrooperXP(TrooperWrapper trooper, int xp)
    {
        TrooperWrapper copy = new TrooperWrapper();
        copy.level = trooper.level;
        copy.xpCount = trooper.xpCount;
        gainXP(copy, xp);
        return copy.level;
    }

    /// <summary>
    /// Fusion levels a unit up to the top of its tier (10, 20, 30), where exp beyond it is lost;
    /// at a tier's top the fusion is an evolution, which raises it one level into the next tier.
    /// </summary>
    void gainXP(TrooperWrapper trooper, int xp)
    {
        if (trooper.level % 10 == 0) {
            if (trooper.level < MaxTrooperLevel) {
                trooper.level++;
            }
            return;
        }
        trooper.xpCount += xp;
        while (trooper.level % 10 != 0 && trooper.xpCount >= xpForTrooper(trooper)) {
            trooper.xpCount -= xpForTrooper(trooper);
            trooper.level++;
        }
        if (trooper.level % 10 == 0) {
            trooper.xpCount = 0;
        }
    }
}
