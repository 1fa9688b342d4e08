using UnityEngine;
using DG.Tweening;
/// <summary>
/// 冰箱
/// </summary>
public class BingXiangSkill : DunQiangSkill
{
}
