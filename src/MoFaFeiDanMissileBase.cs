/*
 * A magic missile that, on hit, raises the source's magicDamageRateBuff by damageRate, applies
 * each nonzero buff id in attackActionData to a living target, deals normal attack damage and then
 * removes the rate. init loads its data and, after the spawn animation, switches to processEffect
 * and calls checkNeedRot.
 */
using UnityEngine;

public class MoFaFeiDanMissileBase : LineMissileBase
{
	public float damageRate;
	
	public string processEffect;

	public AttackActionData attackActionData;

	public override void init ()
	{
		initDatas();
		tk2dSpriteAnimator animatedSprite = GetComponentInChildren<tk2dSpriteAnimator>();
		animatedSprite.AnimationCompleted = (sprite1, clip) =>
		{
			if(!string.IsNullOrEmpty(processEffect))
			{
				animatedSprite.Play(processEffect);
			}
			checkNeedRot();
		};
	}

	public void addBuffs()
	{
		if(FightRuleUtil.CheckFightUnitAlive(targetFightUnit))
		{
			for(int i=0; i<attackActionData.buffIds.Length; i++)
			{
				if(attackActionData.buffIds[i]!=0)
				{
					// The head effect is added once per nonzero buff id. buffDatas is indexed by
					// buff id and then by the action's level.
					Util.AddBuffEffects(attackActionData.targetEffect, targetFightUnit.headEffectGameObject.transform);
					BuffManager.GetInstance().AddNewBuff(targetFightUnit, sourcesFightUnit, 
						ResourcesManager.GetInstance().buffDatas[attackActionData.buffIds[i]][attackActionData.level]);
				}
			}
		}
	}

	protected override void doDamage()
	{
		sourcesFightUnit.magicDamageRateBuff+=damageRate;
		
		// Buffs go on before the damage, while the raised magic rate is still in place.
		addBuffs();
		
		FightRuleUtil.NormalAttackDamage(sourcesFightUnit, targetFightUnit, false);
		
		sourcesFightUnit.magicDamageRateBuff-=damageRate;
	}
}
