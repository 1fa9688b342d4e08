/*
 * Counts hits on the target through its be-hurt list. On every effectValues[0]th hit, it fires a
 * missile from the target at each living unit of targetGroup and restarts the count. The handler
 * returns the incoming damage unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class CiZhenBuff : Buff {
	
	int count;
	
	protected override void BuffStart ()
	{
		targetUnit.OnBeHurtList.Add(OnCiZhenDamage);
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.OnBeHurtList.Remove(OnCiZhenDamage);
	}
	
	int OnCiZhenDamage (params object[] objs)
	{
		count++;
		// With a value of 3 it fires on hits 3, 6 and 9. A value below 1 never matches, because
		// the count is already 1 when first checked.
		if(count == (int)effectValues[0])
		{
			showCiZhen();
			count = 0;
		}
		return (int)objs[0];
	}
	
	void showCiZhen()
	{
		List<FightUnit> units = targetUnit.fightGroup.targetGroup.fightUnits;
		foreach(var v in units)
		{
			if(FightRuleUtil.CheckFightUnitAlive(v))
			{
				GameObject effectObj = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path+"Skill_Effect_CiZhen");
				effectObj.transform.parent = targetUnit.hurtEffectGameObject.gameObject.transform; 
				effectObj.transform.localPosition = new Vector3(0,0,effectObj.transform.eulerAngles.y > 0 ? 1 : -1);
				// Reparenting after placement keeps the world position, so the missile is no
				// longer moved with the target.
				effectObj.transform.parent = targetUnit.myTransform.parent;
				MissileBase missile = effectObj.AddComponent<MissileBase>();
				missile.sourcesFightUnit = this.targetUnit;
				missile.targetFightUnit = v;
				missile.endEffect = "Skill_Effect_CiZhen_End";
				missile.isSkillEffect = true;
				missile.speed = 1000;
			}
		}
	}
}
