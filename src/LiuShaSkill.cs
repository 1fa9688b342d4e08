/*
 * Works like YanQiangSkill, but raises the attacker's damageRateBuff by the first effect value
 * before damage and takes the same amount off afterwards. For example, "0.5" adds 0.5 while the
 * damage is worked out. The two overrides must both run to keep the buff balanced.
 */
using UnityEngine;
using System.Globalization;

public class LiuShaSkill : YanQiangSkill {

	public override void beforeDamage ()
	{
		attacker.damageRateBuff += float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
	}

	public override void endDamage ()
	{
		attacker.damageRateBuff -= float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
	}
}
