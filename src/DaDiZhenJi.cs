/*
 * Runs as ChuangXinChangMaoSkill, but beforeDamage raises the attacker's magic damage rate by
 * effectValues[0] and endDamage removes the same amount, so they must run as a pair.
 */
using UnityEngine;
using System.Globalization;

public class DaDiZhenJi : ChuangXinChangMaoSkill {

    public override void beforeDamage()
    {
        attacker.magicDamageRateBuff += float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
    }

    public override void endDamage()
    {
        attacker.magicDamageRateBuff -= float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
    }
}
