/// <summary>
/// A unit's action, numbered as its PackedSprite animations: idle, move, attack, dead.
/// </summary>
public enum ActionState
{
    Neutral = 0,
    Charge = 1,
    Attack = 2,
    Dead = 3
}
