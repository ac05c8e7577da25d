/*
 * Runs one player's gold income and wave spawning each frame. It adds gold and counts down the
 * wave timers. When a wave is due, it picks random entries from the spawn pool that the fallen
 * count has unlocked and raises their pending counts. The Summon ability wrappers on that player's
 * TowerAgent2 then spawn any nonzero counts through its minion controller and clear them.
 */
using UnityEngine;
using Fury;
using System.Collections.Generic;
using Fury.Database;
using Fury.Controllers;
using Fury.Modifiers;
using Fury.Triggers;

public class WWaveManager : WaveManager {
	
	/// <summary>
	/// The new modifier hides WaveManager.instance, so this static field and the base one are
	/// separate fields.
	/// </summary>
	public static new WWaveManager instance;
	
	
	public virtual void Start () {
		base.Start();
	}
	
	public void updateAIPlayerIndex(int playerIndex) {
		
		WaveManager.WaveWrapper waveWrapper = arrayWaveWrapper[playerIndex];
		
		
		Player enemyPlayer = GameController.instance.arrayPlayer [playerIndex];
		
		TowerAgent tower = TowerAgent.getInstanceForIndex (playerIndex);
		TowerAgent2 tower2 = TowerAgent2.getInstanceForIndex (playerIndex);
		TowerAgent3 tower3 = TowerAgent3.getInstanceForIndex (playerIndex);
		int otherPlayerIndex;
		if (playerIndex == 0) {
			otherPlayerIndex = 1;	
		} else {
			otherPlayerIndex = 0;	
		}
		TowerAgent2 otherTower2 = TowerAgent2.getInstanceForIndex (otherPlayerIndex);
		
		
		
		List<KYAgent.SpawnWrapper> list = new List<KYAgent.SpawnWrapper> ();
		
		
		// Only units whose trigger is at or below the fallen count can join waves, so the pool
		// grows as the game goes on. The Harvester slot at index 0 stays, even an empty one.
		foreach (KYAgent.SpawnWrapper aWrapper in this.arraySpawnWrapper[playerIndex]) {
			if (aWrapper.unit == null || aWrapper.unit.trigger <= ResourceManager.instance.fallen) {
				list.Add (aWrapper);	
			}
		}
		
		// With no TowerAgent2 for this player, the method stops before gold, timers and waves, so
		// none of them advance.
		if (tower2 == null) {
			return;
		}
		
		//pump gold
		
		if (playerIndex == 1) {
			// Only player 1 earns passive gold here, at incomeRate per second.
			enemyPlayer.amountGold += Time.deltaTime * enemyPlayer.incomeRate;
		}
		
		
		
		waveWrapper.intervalLeft -= Time.deltaTime;
		waveWrapper.intervalCheat -= Time.deltaTime;
		waveWrapper.intervalRandyLeft -= Time.deltaTime;
		
		waveWrapper.time += Time.deltaTime;
		
		
		
		// A wave fires when the interval runs out and the tower has fewer than 20 minions. Integer
		// Random.Range excludes its upper bound, so the next interval is 5 to 19 seconds and 3 to
		// 6 picks are made. Units appear 2 units inside this player's edge, at a z from -25 to 24.
		if(waveWrapper.intervalLeft <= 0 && tower2.minionController.Minions.Count < 20)
		{
			waveWrapper.intervalLeft = Random.Range(5, 20);				
			int pickCount = Random.Range(3, 7);
			
			float initialX;
			if (playerIndex == 0) {
				initialX = LevelManager.instance.leftX + 2;	
			} else {
				initialX = LevelManager.instance.rightX - 2;	
			}
			
			int initialZ = Random.Range(-25,25);
			
			for(int j = 0; j < pickCount && list.Count > 1; ++j)
			{
				// Random.Range on ints excludes the upper bound, so this picks indexes 1 to
				// Count-1, past the Harvester slot; with no other unit nothing is picked.
				int randomIndex = Random.Range(1, list.Count);
				KYAgent.SpawnWrapper spawnWrapper = list [randomIndex];
				
				// A pick raises the count only if live minions of that name plus the pending count
				// stay below maximum. For example, with maximum 5, 3 alive and count 1, the total
				// is 4, so the count rises to 2. A second pick of the same entry totals 5 and is
				// refused.
				if (tower2.minionController.getCount (spawnWrapper.unit.name) + spawnWrapper.count < spawnWrapper.unit.maximum) {
					spawnWrapper.incrementCount ();	
				}
			}
			
			// Summon wrappers spawn their whole pending count at once, set their cooldown to count
			// times fixedCooldown and clear the count. Other abilities run through
			// AISkillInterface with no target once cooldownLeft is at or below zero.
			for (int i=0; i < tower2.listAbilityWrapper.Count; ++i) {
				KYAgent.AbilityWrapper wrapper = tower2.listAbilityWrapper[i];
				if (wrapper.abilityType == AbilityType.Summon) {
					KYAgent.SpawnAbilityWrapper spawnAbilityWrapper = wrapper as KYAgent.SpawnAbilityWrapper;
					KYAgent.SpawnWrapper spawnWrapper = spawnAbilityWrapper.spawnWrapper;
					if (spawnWrapper.count > 0) { 
						tower2.minionController.CreateSpawn(spawnWrapper.unit, 
							spawnWrapper.count, 
							new Vector3 (initialX, 0, initialZ), 
							spawnWrapper.level);
						wrapper.cooldown = spawnWrapper.count * wrapper.fixedCooldown;
						wrapper.cooldownLeft = wrapper.cooldown;
						spawnWrapper.resetCount();
					}
				} else if (wrapper.cooldownLeft <= 0) {
					(wrapper.ability as AISkillInterface).aiExecute (tower2, null);
				}
			}
		}
		
		
		alarm = false;
		
		
		return;
	}

	private void Update()
	{
		// This manager drives only player index 1.
		updateAIPlayerIndex(1);
	}
	
	
}
