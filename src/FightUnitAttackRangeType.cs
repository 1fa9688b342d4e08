/// <summary>
/// Exposes AttackRangeType.Melee under the name MELEE_ATTACK for code that uses that name.
/// </summary>
public static class FightUnitAttackRangeType
{
	public const AttackRangeType MELEE_ATTACK = AttackRangeType.Melee;
}
