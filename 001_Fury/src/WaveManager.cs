/*
 * Runs the computer opponent each frame for player 1. It adds gold, watches which of its towers is
 * under attack, and every interval buys random units from its tower's spawn abilities, then
 * releases all queued units at the lane edge. arraySpawnWrapper[index] must be filled by
 * loadSpawnWrapper before the first update, because the step iterates it directly. Index 0 of each
 * list is always the Harvester slot, real or placeholder, and random picks start at 1 to skip it.
 */
using System.Collections.Generic;
using System;

public class WaveManager : UnityEngine.MonoBehaviour
{

    /// <summary>
    /// Set during updateAIPlayerIndex when the engaged tower is below half health, and cleared at
    /// the end of that same call; while set, it lets the buy step spend freely.
    /// </summary>
    public bool alarm;
    /// <summary>
    /// Per-player timers: interval is the regular buy period, intervalLeft counts down to the next
    /// buy, intervalRandyLeft counts down to an extra single random spawn, and time adds up elapsed
    /// seconds.
    /// </summary>
    public class WaveWrapper
    {

        public float interval;
        public float intervalLeft;
        public float intervalCheat;
        public float intervalRandyLeft;
        public float time;

    }

    public static WaveManager instance;

    public WaveWrapper[] arrayWaveWrapper;
    /// <summary>
    /// Exclusive upper bound for Random.Range in the buy step, so rolls run from 0 to 9.
    /// </summary>
    public int denominator;

    public List<KYAgent.SpawnWrapper>[] arraySpawnWrapper;

    public WaveManager()
    {

        // Both arrays are sized for exactly two players, indices 0 and 1.
        arrayWaveWrapper = new WaveWrapper[2];

        denominator = 10;

        arraySpawnWrapper = new List<KYAgent.SpawnWrapper>[2];

    }

    public virtual void Start()
    {

        instance = this;

        // Player 0 is flagged as the player and loads its data; only player 1's timers are set up
        // below, because Update drives only index 1.
        GameController.instance.arrayPlayer[0].isPlayer = true;
        GameController.instance.arrayPlayer[0].loadData();

        arrayWaveWrapper[1] = new WaveWrapper();
        arrayWaveWrapper[1].interval = 2;
        arrayWaveWrapper[1].intervalLeft = 0;
        // The first random spawn comes after 15 seconds, while intervalLeft at 0 lets the regular
        // buy run on the first frame.
        arrayWaveWrapper[1].intervalRandyLeft = 15;

    }

    public void loadSpawnWrapper(int index)
    {

        List<KYAgent.SpawnWrapper> listSpawnWrapper = new List<KYAgent.SpawnWrapper>();

        TowerAgent2 towerAgent2 = TowerAgent2.getInstanceForIndex(index);
        // Leaves the player's list unchanged when the tower or its minion controller is missing.
        if (!towerAgent2 || towerAgent2 == null || towerAgent2.minionController == null)
        {

            return;

        }
        foreach (KYAgent.AbilityWrapper abilityWrapper in towerAgent2.listAbilityWrapper)
        {

            if (abilityWrapper is KYAgent.SpawnAbilityWrapper)
            {

                KYAgent.SpawnWrapper spawnWrapper = (abilityWrapper as KYAgent.SpawnAbilityWrapper).spawnWrapper;

                // Only units with a positive level from LevelManager are offered, and that level
                // is later passed to CreateSpawn.
                int level = LevelManager.instance.nameForLevel(spawnWrapper.unit.name);

                if (level > 0)
                {
                    spawnWrapper.level = level;
                    if (spawnWrapper.unit.name == "Harvester")
                    {

                        // A Harvester goes to the front so it holds index 0.
                        listSpawnWrapper.Insert(0, spawnWrapper);

                    }
                    else
                    {

                        listSpawnWrapper.Add(spawnWrapper);

                    }
                }
            }
        }

        // With no Harvester offered, a unitless SpawnWrapper takes index 0, so buyable units
        // always start at index 1.
        if (spawnNameForSpawnWrapper(listSpawnWrapper, "Harvester") == null)
        {
            listSpawnWrapper.Insert(0, new KYAgent.SpawnWrapper());

        }

        arraySpawnWrapper[index] = listSpawnWrapper;

    }

    /// <summary>
    /// Returns the first entry whose unit name contains name, or null; unitless placeholders never
    /// match, so a list without a real Harvester gives null for "Harvester".
    /// </summary>
    public KYAgent.SpawnWrapper spawnNameForSpawnWrapper(List<KYAgent.SpawnWrapper> array, string name)
    {

        foreach (KYAgent.SpawnWrapper sw in array)
        {

            if (sw.unit != null && sw.unit.name.Contains(name))
            {

                return sw;

            }
        }

        return null;

    }

    public void updateAIPlayerIndex(int playerIndex)
    {

        WaveWrapper waveWrapper = arrayWaveWrapper[playerIndex];

        Player player = GameController.instance.arrayPlayer[playerIndex];

        var towerAgent = TowerAgent.getInstanceForIndex(playerIndex);

        var towerAgent2 = TowerAgent2.getInstanceForIndex(playerIndex);

        var towerAgent3 = TowerAgent3.getInstanceForIndex(playerIndex);

        int enemyIndex = 0;

        if (playerIndex == 0)
        {

            enemyIndex = 1;

        }
        else
        {

            enemyIndex = 0;

        }

        var enemyTowerAgent2 = TowerAgent2.getInstanceForIndex(enemyIndex);

        var listSpawnWrapper = new List<KYAgent.SpawnWrapper>();

        string debug = string.Empty;

        //check fallen and count
        foreach (KYAgent.SpawnWrapper sw in arraySpawnWrapper[playerIndex])
        {

            // An empty Harvester placeholder has no unit to check; it keeps index 0 for the picks
            // below.
            if (sw.unit == null)
            {
                listSpawnWrapper.Add(sw);
                continue;
            }

            // A unit qualifies once the fallen count reaches its trigger, or at any time when the
            // list has three or fewer entries, but only while fewer than its maximum are alive.
            if (sw.unit.trigger <= ResourceManager.instance.fallen || arraySpawnWrapper[playerIndex].Count <= 3)
            {
                if (towerAgent2 && towerAgent2.minionController.getCount(sw.unit.name) < sw.unit.maximum)
                {

                    listSpawnWrapper.Add(sw);

                    continue;

                }

            }

            debug += sw.unit.name + ":" + sw.unit.trigger + ":" + ResourceManager.instance.fallen;

        }

        // Without the tower the step ends here, before any timer or gold changes.
        if (!towerAgent2)
        {

            return;

        }
        // Only player 1 earns passive income, scaled by frame time; for example, incomeRate 2 adds
        // 2 gold per second.
        if (playerIndex == 1)
        {
            player.amountGold += UnityEngine.Time.deltaTime * player.incomeRate;
        }

        waveWrapper.intervalLeft -= UnityEngine.Time.deltaTime;
        waveWrapper.intervalRandyLeft -= UnityEngine.Time.deltaTime;

        waveWrapper.time += UnityEngine.Time.deltaTime;

        int z = 0;

        // The first tower with enemies nearby sets the spawn depth z, checked in the order second
        // tower, third, then first, and raises alarm when that tower is below half health.
        if (towerAgent2.arrayNearbyEnemyAgent.Count > 0)
        {

            z = (int)TowerAgent2.instance2.transform.position.z;

            if (towerAgent2.unit.Controllers.VitalityController.HealthPercentage < 0.5f)
            {

                alarm = true;
            }

        } else if (towerAgent3 != null && towerAgent3.arrayNearbyEnemyAgent.Count > 0)
        {

            z = (int)towerAgent3.transform.position.z;

            if (towerAgent3.unit.Controllers.VitalityController.HealthPercentage < 0.5f)
            {

                alarm = true;
            }

        } else if (towerAgent != null && towerAgent.arrayNearbyEnemyAgent.Count > 0)
        {

            z = (int)towerAgent.transform.position.z;

            if (towerAgent.unit.Controllers.VitalityController.HealthPercentage < 0.5f)
            {

                alarm = true;
            }
        }

        // The extra random spawn waits until every Harvester the level allows is alive and at
        // least one buyable unit exists beside index 0.
        if (waveWrapper.intervalRandyLeft <= 0 && towerAgent2.minionController.listHarvesterIdentifier.Count == LevelManager.instance.harvesterCount && listSpawnWrapper.Count > 1)
        {
            //random spawn

            int i = UnityEngine.Random.Range(1, listSpawnWrapper.Count);

            // Integer Random.Range excludes its upper bound, so with four entries i is 1, 2 or 3
            // and never the Harvester slot.
            KYAgent.SpawnWrapper sw = listSpawnWrapper[i];

            // Priest and Crusader are never picked here; a pick that is skipped retries after 30
            // seconds instead of 15.
            if (sw.unit.cost < player.amountGold && !sw.unit.name.Contains("Priest") && !sw.unit.name.Contains("Crusader"))
            {

                sw.incrementCount();

                player.amountGold = player.amountGold - sw.unit.cost;

                float startX = 0f;

                if (playerIndex == 0)
                {

                    startX = LevelManager.instance.leftX + 2;

                }
                else
                {

                    startX = LevelManager.instance.rightX - 2;

                }

                // This spawn ignores the tower depth and uses a random lane z from -25 to 24.
                z = UnityEngine.Random.Range(-25, 25);

                towerAgent2.minionController.CreateSpawn(sw.unit, sw.count, new UnityEngine.Vector3(startX, 0, z), sw.level);

                sw.resetCount();

                waveWrapper.intervalRandyLeft = 15;

            }
            else
            {
                waveWrapper.intervalRandyLeft = 30;
            }

        }

        // Regular buy step, run every interval seconds; with 5 gold or less the timer still resets
        // but nothing is bought.
        if (waveWrapper.intervalLeft <= 0)
        {

            //reset interval

            waveWrapper.intervalLeft = waveWrapper.interval;

            if (player.amountGold > 5)
            {

                //get number;

                int d = UnityEngine.Random.Range(0, denominator);


                float startX = 0f;

                if (playerIndex == 0)
                {

                    startX = LevelManager.instance.leftX + 2;

                }
                else
                {

                    startX = LevelManager.instance.rightX - 2;

                }

                // spawnIndex stays -1 throughout this step, so the == 0 test below is false and cd
                // stays 0.
                int spawnIndex = -1;

                bool isHarvester = false;

                // Harvester branch: taken when no Harvester is queued or alive, at least one
                // resource exists, and gold is at least 10.
                if (spawnNameForSpawnWrapper(listSpawnWrapper, "Harvester") != null && spawnNameForSpawnWrapper(listSpawnWrapper, "Harvester").count + towerAgent2.minionController.listHarvesterIdentifier.Count == 0 && ResourceManager.instance.listResourceIdentifier.Count >= 1 && player.amountGold >= 10)
                {

                    //harvester

                    KYAgent.SpawnWrapper sw = spawnNameForSpawnWrapper(listSpawnWrapper, "Harvester");

                    sw.count = LevelManager.instance.harvesterCount;
                    // Harvester cost is charged twice and gold is clamped at zero; for example,
                    // cost 8 with 12 gold leaves 0.
                    player.amountGold = player.amountGold - sw.unit.cost * 2;
                    if (player.amountGold < 0)
                    {
                        player.amountGold = 0;
                    }

                    // One escort is queued too: a Crusader if one is offered, otherwise a
                    // Swordman.
                    sw = spawnNameForSpawnWrapper(listSpawnWrapper, "Crusader");

                    if (sw != null)
                    {
                        sw.count = 1;
                        player.amountGold = player.amountGold - sw.unit.cost;
                        if (player.amountGold < 0)
                        {
                            player.amountGold = 0;
                        }
                    }
                    else
                    {
                        sw = spawnNameForSpawnWrapper(listSpawnWrapper, "Swordman");
                        if (sw != null)
                        {
                            sw.count = 1;
                            player.amountGold = player.amountGold - sw.unit.cost;
                            if (player.amountGold < 0)
                            {
                                player.amountGold = 0;
                            }
                        }
                    }
                    var fury = Fury.Behaviors.Manager.Instance;

                    Fury.Behaviors.Unit resUnit = null;
                    Fury.Behaviors.Unit nearestResource = null;

                    var nearestDistance = 99999f;

                    // Picks the resource whose x is closest to the tower, so the group spawns at
                    // that resource's depth.
                    foreach (int rid in ResourceManager.instance.listResourceIdentifier)
                    {

                        resUnit = fury.Find<Fury.Behaviors.Unit>(rid);

                        if (resUnit)
                        {

                            var distanceX = UnityEngine.Mathf.Abs(resUnit.transform.position.x - towerAgent2.transform.position.x);
                            if (distanceX < nearestDistance)
                            {
                                nearestResource = resUnit;
                                nearestDistance = distanceX;
                            }
                        }
                    }

                    isHarvester = true;
                    z = (int)nearestResource.transform.position.z;

                }
                else if (towerAgent2 != null && towerAgent2.arrayNearbyEnemyAgent.Count > 0)
                {

                    z = (int)TowerAgent2.instance2.transform.position.z;

                }
                else if (towerAgent3 != null && towerAgent3.arrayNearbyEnemyAgent.Count > 0)
                {

                    z = (int)towerAgent3.transform.position.z;

                }
                else if (towerAgent != null && towerAgent.arrayNearbyEnemyAgent.Count > 0)
                {

                    z = (int)towerAgent.transform.position.z;

                }
                else
                {

                    z = UnityEngine.Random.Range(-25, 25);

                }

                // A copy, so dropping units that reached their maximum does not change
                // listSpawnWrapper.
                var buyList = new List<KYAgent.SpawnWrapper>(listSpawnWrapper);



                // Buying needs more than 15 gold or an alarm, and on a harvester step the loop
                // exits at once.
                if (spawnIndex == 0 || player.amountGold > 15 || alarm)
                {

                    // Keeps buying random units until a pick is unaffordable or only index 0
                    // remains. Each buy adds one to the queue and subtracts its cost, and a unit
                    // leaves the copy once alive plus queued reaches its maximum.
                    while (buyList.Count > 1)
                    {

                        if (isHarvester)
                        {

                            break;

                        }

                        int i = UnityEngine.Random.Range(1, buyList.Count);


                        KYAgent.SpawnWrapper sw = buyList[i];

                        int cd = 0;

                        if (spawnIndex >= 0)
                        {
                            cd = (3 - spawnIndex) * 5;
                        }

                        if (sw.unit.cost < player.amountGold)
                        {

                            if (cd < player.amountGold || alarm)
                            {

                                sw.incrementCount();
                                player.amountGold = player.amountGold - sw.unit.cost;

                                if (towerAgent2.minionController.getCount(sw.unit.name) + sw.count >= sw.unit.maximum)
                                {

                                    buyList.Remove(sw);

                                }

                                continue;
                            }

                        }
                        break;
                    }

                }

                // Releases every queued spawn ability at the lane edge and depth z, then sends
                // each non-spawn ability that is off cooldown through its AI entry point with no
                // target.
                foreach (KYAgent.AbilityWrapper abilityWrapper in towerAgent2.listAbilityWrapper)
                {

                    if (abilityWrapper.abilityType == AbilityType.SPAWN)
                    {

                        KYAgent.SpawnWrapper sw = (abilityWrapper as KYAgent.SpawnAbilityWrapper).spawnWrapper;
                        if (sw.count > 0)
                        {

                            towerAgent2.minionController.CreateSpawn(sw.unit, sw.count, new UnityEngine.Vector3(startX, 0, z), sw.level);


                            // Cooldown grows with group size; for example, 3 units with
                            // fixedCooldown 4 give 12.
                            abilityWrapper.cooldown = sw.count * abilityWrapper.fixedCooldown;
                            abilityWrapper.cooldownLeft = abilityWrapper.cooldown;

                            sw.resetCount();
                        }

                    }
                    else
                    {

                        if (abilityWrapper.cooldownLeft <= 0)
                        {

                            (abilityWrapper.ability as AISkillInterface).aiExecute(towerAgent2, null);

                        }
                    }
                }

            }
        }

        // Cleared on each step, so the next frame's buying needs a fresh alarm.
        alarm = false;

    }

    /// <summary>
    /// Only player 1 is driven here, once per frame.
    /// </summary>
    private void Update()
    {

        updateAIPlayerIndex(1);

    }

}
