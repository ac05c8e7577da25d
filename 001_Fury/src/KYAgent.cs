/*
 * Attaches AI state to a Fury unit. At Start it picks a sprite wrapper: the packed sprite if it is
 * enabled, otherwise Spine. It then builds ability wrappers from
 * GameController.dictionaryAbilityData and finds the child HPBar. Update counts every wrapper's
 * cooldown down each frame. The add and remove methods keep the nearby ally and enemy lists
 * two-way between pairs of agents. Nested wrappers read costs and cooldowns from the table and put
 * both sprite systems behind the same DoAnim and setWinding calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Fury.Behaviors;
using Fury.Controllers;
using Fury.Database;
public class KYAgent : MonoBehaviour {
	// Unity related stuff
	public Fury.Behaviors.Unit unit;
	public bool isBah;
	public KYAgent.SpriteWrapper sprite;
	public float bah;
	public Fury.Database.ChangeSource DamageSource;
	public Vector3 prevPosition;
	public int stuckCount;
	public bool isBoss;
			
	// Decision-making related stuff
	public List<KYAgent> arrayNearbyAllyAgent = new List<KYAgent>();
	public List<KYAgent> arrayNearbyEnemyAgent = new List<KYAgent>();
	public float decisionInterval = 0.1f;
	public float decisionLeft = 1f;
	
	public List<KYAgent.AbilityWrapper> listAbilityWrapper = new List<KYAgent.AbilityWrapper>();
	public int level = 1;

	public HPBar HPBar;
	
	public virtual void  Start (){
		// A level of 0 is raised to 1, so an agent never starts at level zero.
		if(level == 0)
		{
			level = 1;
		}
		unit = GetComponent<Fury.Behaviors.Unit>();

		PackedSprite ps = GetComponentInChildren<PackedSprite>();
		// A disabled PackedSprite is passed over for a Spine skeleton. If neither is found, sprite
		// stays null.
		if (ps != null && ps.enabled) {
			sprite = new KYAgent.PackedSpriteWrapper(ps);
		} else {
			SkeletonAnimation ss = GetComponentInChildren<SkeletonAnimation>();
			if (ss != null) {
				sprite = new KYAgent.SpineSpriteWrapper(ss);
			}
		}
		
		// decisionLeft is reset to the interval here, so its field initializer only holds until
		// Start runs.
		decisionLeft = decisionInterval;
		
		KYAgent.AbilityWrapper abilityWrapper = null;
		// Each ability name must be a key in GameController.dictionaryAbilityData, or the indexer
		// throws. Spawn abilities are wrapped only when the owner's player entry has isPlayer
		// false. Every other type is always wrapped.
		foreach (Fury.Database.Ability ab in this.unit.Properties.Abilities) {
			Dictionary<string, int> d = GameController.dictionaryAbilityData[ab.name];
			AbilityType abilityType = (AbilityType)d["AbilityType"];
			if(abilityType == AbilityType.Spawn){
				if(!GameController.instance.arrayPlayer[unit.Owner.Identifier].isPlayer)
				{
					abilityWrapper = new KYAgent.SpawnAbilityWrapper(ab);
					this.listAbilityWrapper.Add(abilityWrapper);
				}
			}else{
				abilityWrapper = new KYAgent.AbilityWrapper(ab);
				this.listAbilityWrapper.Add(abilityWrapper);
			}
		}
		// Throws if the object has no child named HPBar.
		this.HPBar = this.transform.Find("HPBar").gameObject.GetComponent<HPBar>();
	}
	
	
	public virtual void Update () {
		foreach (KYAgent.AbilityWrapper abilityWrapper in listAbilityWrapper) {
			// cooldownLeft is not clamped, so it keeps falling below zero while an ability goes
			// unused.
			abilityWrapper.cooldownLeft -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Matches by reference and returns null for an ability that Start skipped, such as a spawn
	/// ability on a player-owned unit.
	/// </summary>
	public KYAgent.AbilityWrapper abilityForAbilityWrapper(Fury.Database.Ability ability)
	{
		foreach (KYAgent.AbilityWrapper abilityWrapper in listAbilityWrapper) {
			if (abilityWrapper.ability == ability) {
				return abilityWrapper;
			}
		}
		return null;
	}

	public void addToNearbyAllyAgent(KYAgent agent)
	{
		// Removing before adding keeps each agent in the list at most once, and the mirrored calls
		// on the other agent keep the relation two-way. For example, calling
		// A.addToNearbyAllyAgent(B) twice leaves A's list as [B] and B's list as [A].
		arrayNearbyAllyAgent.Remove(agent);
		arrayNearbyAllyAgent.Add(agent);
		agent.arrayNearbyAllyAgent.Remove(this);
		agent.arrayNearbyAllyAgent.Add(this);
	}
	
	public void removeFromNearbyAllyAgent(KYAgent agent)
	{
		arrayNearbyAllyAgent.Remove(agent);
		agent.arrayNearbyAllyAgent.Remove(this);
	}
	
	public void addToNearbyEnemyAgent(KYAgent agent)
	{
		arrayNearbyEnemyAgent.Remove(agent);
		arrayNearbyEnemyAgent.Add(agent);
		agent.arrayNearbyEnemyAgent.Remove(this);
		agent.arrayNearbyEnemyAgent.Add(this);
	}
	
	public void removeFromNearbyEnemyAgent(KYAgent agent)
	{
		arrayNearbyEnemyAgent.Remove(agent);
		agent.arrayNearbyEnemyAgent.Remove(this);
	}
	
	public bool isWeaponAttacking()
	{
		// Only the PreDelay state counts as attacking.
		if (unit.Controllers.WeaponController.State == WeaponController.States.PreDelay) {
			return true;
		}
		return false;
	}
	
	public KYAgent.AbilityWrapper abilityNameForAbilityWrapper(string abilityName)
	{
		foreach (KYAgent.AbilityWrapper abilityWrapper in listAbilityWrapper) {
			// Uses a substring match, so the first wrapper whose ability name contains abilityName
			// wins.
			if (abilityWrapper.ability.Name.Contains(abilityName)) {
				return abilityWrapper;
			}
		}
		return null;
	}
	
	public bool isWeaponCD()
	{
		// Returns true whenever the movement controller reports that the unit is not moving.
		if (unit.Controllers.MovementController.isMoving()) {
			return false;
		}
		return true;
	}
	
	public class AbilityWrapper
	{
		public Fury.Database.Ability ability;
		public AbilityType abilityType;
		public float cost;
		public float cooldown;
		public float cooldownLeft;
		public float fixedCooldown;
		public int level = 1;
		public Dictionary<string, int> dictionaryAbilityData;
		public AbilityWrapper()
		{
		}
		
		public AbilityWrapper(Fury.Database.Ability ability)
		{
			// The int table values become floats. cooldown and cooldownLeft both start from the
			// CooldownLeft entry, while fixedCooldown takes Cooldown. Only entries whose key
			// contains "Val" are copied into dictionaryAbilityData.
			Dictionary<string, int> d = GameController.dictionaryAbilityData[ability.name];
			this.ability = ability;
			this.cost = d["GoldCost"];
			this.fixedCooldown = d["Cooldown"];
			this.cooldown = d["CooldownLeft"];
			this.cooldownLeft = d["CooldownLeft"];
			this.abilityType = (AbilityType)d["AbilityType"];
			this.dictionaryAbilityData = new Dictionary<string, int>();
			string abilityVal = "Val";
			foreach (KeyValuePair<string, int> pair in d)
			{
				if(pair.Key.Contains(abilityVal))
				{
					this.dictionaryAbilityData.Add(pair.Key, pair.Value);
				}
			}
		}
	}
	
	public class SpawnWrapper
	{
		public Fury.Database.Unit unit;
		public int count;
		public int level;
		
		public SpawnWrapper()
		{
		}

		public void incrementCount()
		{
			this.count ++;
		}
		
		public void resetCount()
		{
			this.count = 0;
		}
	}
	
	public class SpawnAbilityWrapper : KYAgent.AbilityWrapper
	{
		public KYAgent.SpawnWrapper spawnWrapper;
		public SpawnAbilityWrapper()
		{
		}
		
		public SpawnAbilityWrapper(Fury.Database.Ability ability) : base(ability)
		{
			// Loads the spawned unit's asset from Resources under the name KYHUD derives from the
			// ability name. The as cast leaves unit null if the asset is not a Fury.Database.Unit.
			string unitName = KYHUD.abilityNameForUnitName(ability.name);
			Fury.Database.Unit unit = Resources.Load(unitName) as Fury.Database.Unit;
			this.spawnWrapper = new KYAgent.SpawnWrapper();
			this.spawnWrapper.unit = unit;
			this.spawnWrapper.resetCount();
		}
		
		/// <summary>
		/// Copies only ability, cooldowns and cost. abilityType, the data dictionary and
		/// spawnWrapper keep their defaults, so spawnWrapper is null.
		/// </summary>
		public SpawnAbilityWrapper(KYAgent.AbilityWrapper abilityWrapper)
		{
			this.ability = abilityWrapper.ability;
			this.cooldown = abilityWrapper.cooldown;
			this.cooldownLeft = abilityWrapper.cooldownLeft;
			this.fixedCooldown = abilityWrapper.fixedCooldown;
			this.cost = abilityWrapper.cost;
		}
	}
	
	public class SpriteWrapper
	{
		/// <summary>
		/// Only the Spine wrapper stores the last winding passed to setWinding; the packed wrapper
		/// leaves this field at 0.
		/// </summary>
		public int winding;
		public SpriteWrapper()
		{
		}
		
		public virtual void DoAnim(int index, bool isLoop = true) { /* override me plzz */ }
		public virtual void DoAnim(string animName, bool isLoop = true) { /* override me plzz */ }
		public virtual void setWinding(int winding) { /* override me plzz */ }
	}
	
	public class PackedSpriteWrapper : KYAgent.SpriteWrapper
	{
		public PackedSprite sprite;
		
		public PackedSpriteWrapper(PackedSprite sprite)
		{
			this.sprite = sprite;
		}
		
		/// <summary>
		/// isLoop is ignored here. The string DoAnim is not overridden for packed sprites, so
		/// calling it does nothing.
		/// </summary>
		public override void DoAnim(int index, bool isLoop = true) {
			sprite.DoAnim(index);
		}

		public override void setWinding(int winding)
		{
			// The int is cast straight to SpriteRoot.WINDING_ORDER.
			this.sprite.winding = (SpriteRoot.WINDING_ORDER)winding;
		}
	}
	
	public class SpineSpriteWrapper : KYAgent.SpriteWrapper
	{
		static Vector3 v3CW = new Vector3(1f, 1f, 1f);
		static Vector3 v3CCW = new Vector3(-1f, 1f, 1f);
		/// <summary>
		/// Index order for DoAnim(int): 0 standby, 1 move, 2 attack, 3 dead, 4 critical. An index
		/// outside 0 to 4 throws.
		/// </summary>
		static string[] arrayAnimationName = new string[] { "standby", "move", "attack", "dead", "critical" };
		
		public SkeletonAnimation sprite;
		
		public SpineSpriteWrapper(SkeletonAnimation sprite)
		{
			this.sprite = sprite;
		}
		
		public override void DoAnim(int index, bool isLoop = true) {
			// Setting the animation is skipped when the named animation is already current, so
			// calling this every frame does not restart it.
			if (this.sprite.state.Animation == null || this.sprite.state.Animation.Name != arrayAnimationName[index]) {
				sprite.state.SetAnimation(arrayAnimationName[index], isLoop);
			}
		}

		public override void DoAnim(string animName, bool isLoop = true) {
			if (this.sprite.state.Animation == null || this.sprite.state.Animation.Name != animName) {
				sprite.state.SetAnimation(animName, isLoop);
			}
		}
		
		public override void setWinding(int winding)
		{
			// Winding 0 keeps the normal scale; any other value mirrors the sprite on x.
			this.sprite.transform.localScale = winding == 0 ? v3CW : v3CCW;
			this.winding = winding;
		}
	}
}
