using UnityEngine;

/// <summary>
/// 冰冻
/// </summary>
public class AddFreezen : Buff
{
}
