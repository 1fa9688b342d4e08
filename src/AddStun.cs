using UnityEngine;

/// <summary>
/// 震荡
/// </summary>
public class AddStun : Buff
{
}
