/// <summary>
/// Four positions, numbered 0 to 3: head, body, foot and effect.
/// </summary>
public enum PostionType
{
	PostionType_Head = 0,
	PostionType_Body = 1,
	PostionType_Foot = 2,
	PostionType_Effect = 3,
}
