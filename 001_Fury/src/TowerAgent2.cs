/*
 * Runs each side's door tower. Start registers it per owner, hands the owner id to the
 * SummonZone's MinionController, applies the tower level buff, loads that side's wave spawn data
 * and places the HP bar above the door. Each frame it runs the door hit flash, refills health once
 * on the first living frame and updates the HP bar. It then sets isEnd to 2 when instance1 is gone
 * and to 1 when instance2 is gone, unless isEnd is 10.
 */
using UnityEngine;
using Fury.Database;
using Fury.Behaviors;
using Fury.Controllers;
using Fury;

public class TowerAgent2 : KYTowerAgent {
    public MinionController minionController;
    public static TowerAgent2 instance1;
    public static TowerAgent2 instance2;
    public float animTime;
    public bool isAnimateHit = false;
    	// Use this for initialization
    public override void Start()
    {
        base.Start();
        if (this.unit.Owner.Identifier == 0)
        {
            TowerAgent2.instance1 = this;
        }
        else
        {
            TowerAgent2.instance2 = this;
        }
        this.minionController = base.transform.Find("SummonZone").GetComponent<MinionController>();
        this.minionController.identifier = this.unit.Owner.Identifier;
        unit.AddStatus(GameController.instance.towerLevelBuff, unit);
        WaveManager.instance.loadSpawnWrapper(this.unit.Owner.Identifier);
        this.HPBar.transform.position = GameController.instance.door[this.unit.Owner.Identifier].transform.position+new Vector3(0,8,0);
        
    }
    public static TowerAgent2 getInstanceForIndex(int index)
    {
        if (index == 0)
        {
            return instance1;
        }
        return instance2;
    }
    
    /// <summary>
    /// Starts a flash only if none is running: the first swap comes about 0.01 seconds later.
    /// </summary>
    public void doHitAnim()
    {
        if(!this.isAnimateHit)
        {
            this.animTime = 0.010f;
            this.isAnimateHit = true;
        }
    }
    
    /// <summary>
    /// When the timer expires, a door in state 1 switches to state 3 for 0.2 seconds, then returns
    /// to 1 and the flash ends. In any other state the flag stays set and the check repeats every
    /// frame.
    /// </summary>
    public void animateHit()
    {
        if(this.isAnimateHit)
        {
            this.animTime -= Time.deltaTime;
            UIStateToggleBtn btn = GameController.instance.door[this.unit.Owner.Identifier];
            if(this.animTime < 0)
            {
                if(btn.StateNum == 1)
                {
                    btn.SetToggleState(3);
                    this.animTime = 0.20f;
                }
                else if (btn.StateNum == 3)
                {
                    btn.SetToggleState(1);
                    this.isAnimateHit = false;
                }
                
            }
        }
    }
	// Update is called once per frame
	public override void Update () {
        base.Update();
        this.animateHit();
        if (this.unit != null)
        {
            if(this.unit.Controllers.VitalityController.Health > 0)
            {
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
            }
        }
        // Unity's overloaded equality makes a destroyed tower compare equal to null. Losing
        // instance1 gives 2, and losing instance2 gives 1.
        if (TowerAgent2.instance1 == null && GameController.instance.isEnd != 10)
        {
            GameController.instance.isEnd = 2;
            return;
        }
        if (TowerAgent2.instance2 == null && GameController.instance.isEnd != 10)
        {
            GameController.instance.isEnd = 1;
            return;
        }
    }
}
