/*
 * Keeps YeXingQuShi's behaviour, and on the effect frame also attaches a rising "NaoGui" effect to
 * each live selected target. Each effect gets a random delay, duration and height.
 */
using UnityEngine;
using System.Collections.Generic;

public class NaoGuiSkill : YeXingQuShi {

	public override void DoEffectFrame ()
	{
		List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
		foreach(FightUnit fightUnit in fightUnits)
		{
			if(FightRuleUtil.CheckFightUnitAlive(fightUnit))
			{
				GameObject effect = ResourcesManager.GetInstance().CreatePrefab(Define.Effect_Path + "NaoGui");
				// The effect is placed 0.1 below the z of the target's spine object, in the
				// target's local space.
				float height = fightUnit.spineGameObject.transform.localPosition.z - 0.1f;
				effect.transform.parent = fightUnit.myTransform;
				effect.transform.localPosition = new Vector3(0, 0, height);

				UpArrowEffect upArrowEffect = effect.GetComponent<UpArrowEffect> ();
				// The delay is a float from 0 to 1 second and the duration from 0.5 to 1 second.
				// The height is an integer from 100 to 149, since the integer range excludes 150.
				upArrowEffect.delayTime = Random.Range (0f, 1f);
				upArrowEffect.effectTime = Random.Range (0.5f, 1f);
				upArrowEffect.high = Random.Range (100, 150);
			}
		}
		base.DoEffectFrame ();
	}
}
