/*
 * Behaves exactly as DunQiangSkill, adding no overrides.
 */
using UnityEngine;

public class JingZhunSkill : DunQiangSkill
{

}
