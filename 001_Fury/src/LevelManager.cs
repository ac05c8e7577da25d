/*
 * Reads one level's settings from the LevelAsset resource named by its index: gold, harvester
 * count, type, enemy level, tower HP, experience, and a spawn list parsed from "name-level"
 * entries. createInstance keeps the result in the static instance. nameForLevel looks up that
 * spawn list, while getBan reads a ban list straight from the asset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelManager
{
    public float leftX;
    public float rightX;
    public float center;
    public List<SpawnWrapper> arraySpawnWrapper;
    public int initialGold;
    public int userInitialGold;
    public static LevelManager instance;
    public int harvesterCount;

    public int level;
    public int type;

    public int enemyLevel, tower1HP, tower2HP, tower3HP;
    public int exp;

    public LevelManager(int index)
    {
        LevelAsset asset = Resources.Load("LevelAsset" + index) as LevelAsset;
        level = index;
        leftX = 31;
        rightX = -40.5f;
        // With these bounds, center is (31 + -40.5) / 2 = -4.75.
        center = (leftX+rightX)/2;
        initialGold = asset.initialGold;
        userInitialGold = asset.userInitialGold;
        harvesterCount = asset.harvesterCount;
        type = asset.type;

        string[] entries = asset.unit.Split(',');
        arraySpawnWrapper = new List<SpawnWrapper>();
        foreach (var entry in entries)
        {
            // Parsing stops at the first entry without a dash, so "a-2,x,b-1" yields only a.
            if (entry.Contains("-") == false)
                break;

            var parts = entry.Split('-');
            SpawnWrapper wrapper = new SpawnWrapper();
            wrapper.name = parts[0];
            // Any text after a second dash is dropped, and a non-numeric level makes
            // Convert.ToInt16 throw.
            wrapper.level = Convert.ToInt16(parts[1]);
            arraySpawnWrapper.Add(wrapper);

        }

        enemyLevel = asset.enemyLevel;
        tower1HP = asset.tower1HP;
        tower2HP = asset.tower2HP;
        tower3HP = asset.tower3HP;
        exp = asset.exp;


    }

    public static string[] getBan(int level, int index)
    {
        LevelAsset asset = Resources.Load("LevelAsset" + level) as LevelAsset;
        string ban;
        if (index == 1)
        {
            ban = asset.ban1;
        }
        else if (index == 2)
        {
            ban = asset.ban2;
        }
        else
        {
            ban = asset.ban3;
        }
        var banUnits = ban.Split(',');
        return banUnits;
    }

    public static void createInstance(int index)
    {
        instance = new LevelManager(index);
    }

    public int nameForLevel(string name)
    {
        foreach (var spawn in this.arraySpawnWrapper)
        {
            if (spawn.name == name)
                return spawn.level;
        }
        // The first matching entry wins, and 0 means the name has no entry.
        return 0;
    }

    public class SpawnWrapper
    {
        public string name;
        public int level;
    }

}
