using UnityEngine;

/// <summary>
/// 灼烧之炎
/// </summary>
public class AddBurning : Buff
{
}
