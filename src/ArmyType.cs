/// <summary>
/// What a fight unit is. The heroes are the base army that core_creature counts.
/// </summary>
public enum ArmyType
{
	Hero,
	NormalMonster,
	Boss,
	Call,
	BASE_ARMY = Hero,
}
