using UnityEngine;
/// <summary>
/// 中毒
/// </summary>
public class AddPosion : Buff
{
}
