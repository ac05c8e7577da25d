using UnityEngine;
using System.Collections.Generic;
using Fury;
using Fury.Behaviors;

/// <summary>
/// A castle's summon zone (the "SummonZone" child of its TowerAgent2), for the side its tower
/// sets in identifier. It spawns the side's minions at a level, keeps the living ones and their
/// harvesters, counts the side's harvesters that are killed, and each frame tells the side's agents which
/// allies and enemies are within SightRange of them.
/// </summary>
public class MinionController : MonoBehaviour
{
    // The towers' targeting range, the farthest that the readers of the nearby lists look.
    const float SightRange = 30f;
    // Minions spawned together stand this far apart along z.
    const float SpawnSpacing = 2f;

    /// <summary>
    /// Harvesters of side 0 and of side 1 killed in this stage.
    /// </summary>
    public static int[] deadHarvester = new int[2];

    public int identifier;
    public List<Unit> Minions = new List<Unit>();
    public List<int> listHarvesterIdentifier = new List<int>();

    void Awake()
    {
        deadHarvester = new int[2];
    }

    void Start()
    {
        Manager.Instance.OnUnitDead += OnUnitDead;
    }

    void Update()
    {
        if (Manager.Instance.GameState != GameStates.Playing) {
            return;
        }
        List<KYAgent> allies = agents(identifier);
        List<KYAgent> enemies = agents(1 - identifier);
        foreach (KYAgent agent in allies) {
            // The dead leave the lists here, not as they die: skills go through these lists while
            // their hits kill.
            agent.arrayNearbyAllyAgent.RemoveAll(gone);
            agent.arrayNearbyEnemyAgent.RemoveAll(gone);
            foreach (KYAgent ally in allies) {
                if (ally != agent) {
                    see(agent, ally, true);
                }
            }
            foreach (KYAgent enemy in enemies) {
                see(agent, enemy, false);
            }
        }
    }

    public void CreateSpawn(Fury.Database.Unit unit, int count, Vector3 position, int level)
    {
        for (int i = 0; i < count; i++) {
            Unit minion = Manager.Instance.CreateUnit(unit, commander(identifier), position + new Vector3(0, 0, i * SpawnSpacing)) as Unit;
            minion.agent.level = level;
            Minions.Add(minion);
            if (minion.gameObject.tag == "harvester") {
                listHarvesterIdentifier.Add(minion.Identifier);
            }
        }
    }

    /// <summary>
    /// Living minions spawned from the unit of that name.
    /// </summary>
    public int getCount(string unitName)
    {
        return Minions.FindAll(minion => minion.Properties.name == unitName).Count;
    }

    void OnUnitDead(Unit corpse, Unit killer)
    {
        if (corpse.Owner.Identifier != identifier) {
            return;
        }
        Minions.Remove(corpse);
        // A harvester that delivers its load ends itself (no killer); only one killed counts.
        if (listHarvesterIdentifier.Remove(corpse.Identifier) && killer) {
            deadHarvester[identifier]++;
        }
    }

    static Commander commander(int side)
    {
        return Manager.Instance.Commanders.First(c => c.Identifier == side);
    }

    static bool gone(KYAgent agent)
    {
        return !agent || !agent.unit || agent.unit.IsDestroyed;
    }

    /// <summary>
    /// The agents of a side's living units that have started (their unit is set).
    /// </summary>
    static List<KYAgent> agents(int side)
    {
        List<KYAgent> list = new List<KYAgent>();
        foreach (Unit unit in commander(side).Units) {
            if (unit.agent != null && unit.agent.unit) {
                list.Add(unit.agent);
            }
        }
        return list;
    }

    /// <summary>
    /// Adds the other agent to the agent's nearby allies or enemies when it is within SightRange,
    /// and removes it when it is not (both lists are kept mutual by KYAgent).
    /// </summary>
    static void see(KYAgent agent, KYAgent other, bool isAlly)
    {
        bool near = (agent.transform.position - other.transform.position).magnitude < SightRange;
        List<KYAgent> nearby = isAlly ? agent.arrayNearbyAllyAgent : agent.arrayNearbyEnemyAgent;
        if (near == nearby.Contains(other)) {
            return;
        }
        if (isAlly) {
            if (near) {
                agent.addToNearbyAllyAgent(other);
            } else {
                agent.removeFromNearbyAllyAgent(other);
            }
        } else if (near) {
            agent.addToNearbyEnemyAgent(other);
        } else {
            agent.removeFromNearbyEnemyAgent(other);
        }
    }
}
