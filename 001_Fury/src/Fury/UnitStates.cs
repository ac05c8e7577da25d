namespace Fury
{
    /// <summary>
    /// What a unit is doing, as set by its orders: a move to a point, a chase that turns into an
    /// attack once the target is in weapon range, or an ability cast. Idle when none holds.
    /// </summary>
    public enum UnitStates
    {
        Idle,
        MovingToPosition,
        MovingToTarget,
        AttackingUnit,
        CastingAbility,
        FakeAttacking
    }
}
