/// <summary>
/// Range kinds Near, Far and AllScreen; Melee and AttackRange_Short are aliases with Near's value.
/// </summary>
public enum AttackRangeType
{
	Near = 0,
	Far = 1,
	AllScreen = 2,
	Melee = Near,
	AttackRange_Short = Near,
}
