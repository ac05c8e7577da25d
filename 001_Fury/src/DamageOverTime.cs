/*
 * A periodic status that, every Period seconds, optionally spawns an effect attached to the
 * affected unit and changes its health by Amount.
 */
using UnityEngine;

using Fury.Database;
using Fury.Behaviors;
using Unit = Fury.Behaviors.Unit;

public class DamageOverTime : Status, Status.IPeriodic
{
    public GameObject EffectPrefab;
    public float Period = 1.0f;
    public int Amount = 10;

    float Status.IPeriodic.Period
    {
        get { return Period; }
    }

    object Status.IPeriodic.OnUpdate(object tag, Unit unit, Unit from)
    {
        if (EffectPrefab != null) {
            var tGo = GameObject.Instantiate(EffectPrefab) as GameObject;
            // The effect is placed at the centre of the unit's collider bounds and parented to it,
            // so it follows the unit.
            tGo.transform.position = unit.collider.bounds.center;
            tGo.transform.parent = unit.transform;
        }

        // Amount is passed unchanged, so its sign decides whether health goes up or down.
        unit.ModifyHealth(Amount, from, this);
        return null;
    }
}
