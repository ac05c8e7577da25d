/*
 * Fury ability base that only stores the Status its aura grants.
 */
using Fury.Behaviors;
using Fury.Database;
using UnityEngine;

public class PassiveAura : Ability {
	public Status auraBuff;
}
