/*
 * Drops a rain of arrows. The skill frame starts a coroutine on FightManager that, effectValues[1]
 * times at 0.15-second intervals, picks the first selected unit. It drops a start-effect prefab
 * above that unit and turns it into a missile. CreateMissile is virtual, so a subclass can attach
 * a different missile component.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class JianYu : ActionSkill {

	public JianYu(){
	}

    private FightUnit getRandomTarget()
    {
        List<FightUnit> targets = TargetsSelectorUtil.GetTargets(
                attackActionData.targetSelectType,
                attacker,
                attackActionData.range,
                attackActionData.targetCount);
        if (targets.Count == 0)
        {
            return null;
        }
        return targets[0];
    }

	IEnumerator createArrow() {
		int count = int.Parse (attackActionData.effectValues [1]);
		for (int i = 0; i < count; i++) {
			// Stops early when the attacker's current target is alive but that target's group no
			// longer counts as live.
			if (FightRuleUtil.CheckFightUnitAlive(attacker.targetUnit) && !attacker.targetUnit.fightGroup.IsLive())
            {
                yield break;
            }
            FightUnit target = getRandomTarget();
            // A null or destroyed target skips this arrow, but the 0.15-second wait and the loop
            // count still apply.
            if (target && FightRuleUtil.CheckFightUnitAlive(target)) {
				// The integer overload of Random.Range excludes the max. The arrow starts 230 to
				// 249 above the target, -10 to 9 off in x, and one less in z.
				float high = UnityEngine.Random.Range (230, 250);
				GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
				go.transform.parent = attacker.myTransform.parent;
				go.transform.localPosition = new Vector3 (target.myTransform.localPosition.x + UnityEngine.Random.Range (-10, 10), target.myTransform.localPosition.y + high, target.myTransform.localPosition.z - 1f);
				CreateMissile (go, target);
			}
			yield return new WaitForSeconds (0.15f);
		}
	}

    public virtual void CreateMissile(GameObject go,FightUnit target) {
		JianYuMissile missile = go.AddComponent<JianYuMissile> ();
		missile.target = target;
		missile.attacker = attacker;
		missile.attackActionData = attackActionData;
	}

	public override void DoSkillFrame () {
		Singleton<FightManager>.GetInstance().StartCoroutine (createArrow());
		base.DoSkillFrame ();
	}
}
