using UnityEngine;

/// <summary>
/// One stage's settings, loaded as the resource "LevelAsset" + stage number: gold, harvesters,
/// the enemy's units ("name-level" pairs) and tower levels, the exp a win pays, and for each star
/// (1-3) the banned units and the missions the win must meet.
/// </summary>
public class LevelAsset : ScriptableObject
{
    public int levelNum;
    public int type;
    public string unit;
    public int initialGold;
    public int userInitialGold;
    public float rightX;
    public int harvesterCount;
    public int enemyLevel;
    public int tower1HP, tower2HP, tower3HP;
    public int exp;
    public string ban1, ban2, ban3;
    public bool loseAnyTower1, loseAnyTower2, loseAnyTower3;
    public bool isDestroyTower1, isDestroyTower2, isDestroyTower3;
    public int killHarvester1, killHarvester2, killHarvester3;
    public int deadHarvester1, deadHarvester2, deadHarvester3;
    public int useGold1, useGold2, useGold3;
}
