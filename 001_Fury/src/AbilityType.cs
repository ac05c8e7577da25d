/// <summary>
/// An ability's kind, the "AbilityType" number of GameController.dictionaryAbilityData: 0 summons
/// a unit, 1 is charged by holding and aimed on release, 2 is a passive rolled on attacks, 3 is an
/// active skill the AI casts.
/// </summary>
public enum AbilityType
{
    Spawn = 0,
    Summon = 0,
    SPAWN = 0,
    Charge = 1,
    PassiveAttack = 2,
    Active = 3
}
