using UnityEngine;

/// <summary>
/// Behaves exactly as JiHanZhiYongSkill, adding no overrides.
/// </summary>
public class FuMoYiBingSkill : JiHanZhiYongSkill
{
}
