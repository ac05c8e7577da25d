/*
 * A status whose speed modifier is always 3, whatever the source and target units.
 */
using UnityEngine;

using Fury;
using Fury.Behaviors;
using Fury.Controller;
using Fury.Database;
using Fury.Database.Entities; using Unit = Fury.Behaviors.Unit;

public class BerserkBuff : Status, Status.ISpeed {
    float Status.ISpeed.GetModifier(Unit from, Unit target) {
        return 3;
    }
}
