/*
 * Performs a blink strike. StartAttack saves the position, makes the attacker unattackable, adds a
 * damage rate and jumps next to a random attackable enemy. Each skill frame hits the current
 * target and jumps again until the hit count runs out, and then resetData restores everything. The
 * isActive guard lets the last frame, EndAttack and the deferred coroutine each call resetData
 * while the setup is undone only once.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class HuanJian : ActionSkill {
	/// <summary>
	/// count is effectValues[1] plus one. For example, 3 gives a count of 4: three frames each
	/// strike and decrement the count, and the fourth frame resets.
	/// </summary>
	private int count = 0;

	private Vector3 lastPos;

	private bool isActive;

	public override void StartAttack () {
		
		base.StartAttack ();
		isActive = true;
		lastPos = attacker.myTransform.localPosition;
		// The counter is incremented rather than set, so resetData removes exactly this skill's
		// share.
		attacker.CannotBeAttackedStateCount += 1;
		count = int.Parse (attackActionData.effectValues [1]) + 1;
		attacker.damageRateBuff += float.Parse (attackActionData.effectValues [0], CultureInfo.InvariantCulture);
		resetPos ();
	}

    /// <summary>
    /// Defers EndAttack by one frame. It runs on FightManager because IAttack is not a
    /// MonoBehaviour and cannot start coroutines itself.
    /// </summary>
    IEnumerator setCanBeAttack()
    {
        yield return null;
        EndAttack();
    }

    void resetPos ()
    {
        // With no enemies, or with none attackable below, the attack ends instead of jumping.
        if (attacker.fightGroup.targetGroup.fightUnits.Count <= 0)
        {
            Singleton<FightManager>.GetInstance().StartCoroutine(setCanBeAttack());
            return;
        }
        List<FightUnit> target = new List<FightUnit> ();
		foreach (FightUnit fightUnit in attacker.fightGroup.targetGroup.fightUnits) {
			if (!fightUnit.isCannotBeAttacked)
				target.Add (fightUnit);
		}

		if (target.Count > 0) {
			attacker.targetUnit = target [Random.Range (0, target.Count)];
			var targetNowPos = attacker.targetUnit.myTransform.localPosition;
			// The attacker takes the target's x and y, with z one less than the target's.
			attacker.myTransform.localPosition = new Vector3 (targetNowPos.x,targetNowPos.y,targetNowPos.z - 1f);
		} else {
            Singleton<FightManager>.GetInstance().StartCoroutine(setCanBeAttack());
        }
		
	}

	/// <summary>
	/// Each strike calls resetPos, so an empty or unattackable enemy group ends the attack before
	/// count runs down.
	/// </summary>
	public override void DoSkillFrame () {
		if (count > 1) {
			FightRuleUtil.SkillAttackDamage (attacker, attacker.targetUnit);
			ShowTargetSkillTargetEffect (attacker.targetUnit, attacker.targetUnit.hurtEffectGameObject.transform);
			resetPos ();
			count--;
		} else {
			resetData ();
		}
	}

	/// <summary>
	/// Undoes everything StartAttack set up, once per start; later calls do nothing.
	/// </summary>
	void resetData(){
		if (!isActive)
			return;
		isActive = false;
        attacker.CannotBeAttackedStateCount -= 1;
        attacker.myTransform.localPosition = lastPos;
        attacker.damageRateBuff -= float.Parse (attackActionData.effectValues [0], CultureInfo.InvariantCulture);
		attacker.idle ();
	}

	public override void EndAttack () {
		resetData ();
		base.EndAttack ();
	}
}
