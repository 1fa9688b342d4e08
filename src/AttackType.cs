/// <summary>
/// Physical is 0: callers test FightUnitAttackType == 0 for physical attackers.
/// </summary>
public enum AttackType
{
	AttackType_PhysicalAttack = 0,
	AttackType_MagiclAttack = 1,
	AttackType_Attack = AttackType_PhysicalAttack,
}
