/*
 * On end, unhooks the shield handler and heals the target by any shield HP left.
 */
using UnityEngine;

public class AddHpHuDunBuff : HpHuDunBuff {

	protected override void BuffEnd ()
	{
		ShowEffect (startEffect);
		targetUnit.OnHudunList.Remove (OnHudun);
		
		if (hudunHp > 0) {
			
			FightRuleUtil.CureCaculate(hudunHp, this.targetUnit,true);
		}
	}
}
