/// <summary>
/// Unit states, numbered from 0 upward in the order they are declared.
/// </summary>
public enum StateType
{
	SearchTargetState,
	MoveToTarget,
	Attacking,
	Hurt,
	Dead,
	Win,
	NoActions,
	Yunxuan,
	JiFei,
	Egg,
	ChaoNaiZou,
	WuYunZhaoHuan,
	MuChao,
}
