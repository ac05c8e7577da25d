/*
 * Controls each side's archer tower. Start registers it as instance1 for owner 0 or instance2
 * otherwise and places its HP bar above that side's bottom archer. Each frame, while alive, it
 * refills health once, updates the HP bar and switches the archer between its attack and standby
 * animations. When it is not attacking, it picks the nearest walking enemy within 30 units from
 * its own nearby-enemy list plus that of the same side's TowerAgent2. When isEnd is 10, it only
 * orders the unit to its own position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Fury.Database;
using Fury.Behaviors;
using Fury.Controllers;
using Fury;

public class TowerAgent : KYTowerAgent {

    public static TowerAgent instance1;
    public static TowerAgent instance2;
    
    public Dictionary<Status,float> dictionaryAuraLevel = new Dictionary<Status,float>();
	// Use this for initialization
    public override void Start()
    {
        base.Start();
        if (this.unit.Owner.Identifier == 0)
        {
            TowerAgent.instance1 = this;
        }
        else
        {
            TowerAgent.instance2 = this;
        }
        this.HPBar.transform.position = GameController.instance.bottomArcher[unit.Owner.Identifier].transform.position+new Vector3(0,15,0);
    }
    /// <summary>
    /// Any index other than 0 returns instance2.
    /// </summary>
    public static TowerAgent getInstanceForIndex(int index)
    {
        if (index == 0)
        {
            return instance1;
        }
        return instance2;
    }
	// Update is called once per frame
	public override void Update () {
		base.Update();
        if (GameController.instance.isEnd == 10)
        {
            unit.Order(this.transform.position);
            return;
        }
        if (this.unit != null)
        {
            if(this.unit.Controllers.VitalityController.Health > 0)
            {
                // On the first living frame health is raised to maximum once; isBah keeps it from
                // repeating.
                if (!this.isBah)
                {
                    this.unit.Controllers.VitalityController.Health = this.unit.Controllers.VitalityController.MaxHealth;
                    this.isBah = true;
                }
                if(HPBar)
                {
                    VitalityController vitalityController = this.unit.Controllers.VitalityController;
                    float health = vitalityController.Health;
                    float maxHealth = vitalityController.MaxHealth;
                    this.HPBar.percent = health / maxHealth;
                }
                if (this.unit.State == UnitStates.AttackingUnit)
                {
                    SkeletonAnimation skeletonAnimation = GameController.instance.bottomArcher[this.unit.Owner.Identifier];
                    if (isWeaponAttacking())
                    {
                        // Animations are set only when not already playing, so they are not
                        // restarted each frame.
                        if (skeletonAnimation.state.Animation == null || skeletonAnimation.state.Animation.Name != "attack")
                        {
                            skeletonAnimation.state.SetAnimation("attack", false);
                        }
                    }
                    else if (isWeaponCD())
                    {
                        if (skeletonAnimation.state.Animation == null || skeletonAnimation.state.Animation.Name != "standby")
                        {
                            skeletonAnimation.state.SetAnimation("standby", false);
                        }
                    }
                }
                if (this.unit.State != UnitStates.AttackingUnit)
                {
                    float nearestDistance = 30;
                    float distance;
                    Fury.Behaviors.Unit target = null;

                    List<KYAgent> list = new List<KYAgent>();
                    list.AddRange(this.arrayNearbyEnemyAgent);
                    // Needs the same owner's TowerAgent2 to be registered.
                    list.AddRange(TowerAgent2.getInstanceForIndex(this.unit.Owner.Identifier).arrayNearbyEnemyAgent);
                    foreach (KYAgent current in list)
                    {
                        WalkableAgent walkableAgent = current as WalkableAgent;
                        distance = (this.transform.position - current.transform.position).magnitude;
                        // Non-walking agents are skipped, and the strict comparison keeps the
                        // first of equally near enemies.
                        if (walkableAgent != null && distance < nearestDistance)
                        {
                            target = current.unit;
                            nearestDistance = distance;
                        }
                    }
                    // A new order is issued only when the nearest target differs from the current
                    // one.
                    if (target != null && this.unit.Controllers.WeaponController.Target != target)
                    {
                        this.unit.Order(target);
                    }
                }
                else
                {
                    // While attacking, a target more than 30 units away makes the tower order
                    // itself to its own position.
                    if ((this.unit.Controllers.WeaponController.Target.transform.position - this.transform.position).magnitude > 30)
                    {
                        unit.Order(this.transform.position);
                    }
                }
            }
        }
    }
}
