using Fury.Behaviors;
using Fury.Database; using Unit = Fury.Behaviors.Unit;

/// <summary>
/// Calls kenaHit on a ResourceUnit target whenever its health changes, returning a modifier of 1.
/// </summary>
public class ResourceBuff : Status, Status.IHealthChange {
	
	float Status.IHealthChange.GetModifier(Unit target, Unit from, ChangeSource weapon, int baseAmount) {
		(target as ResourceUnit).kenaHit();
		return 1f;
	}
}
