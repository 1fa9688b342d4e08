/*
 * Each skill frame in which the opposing group is alive rolls one of three actions: summon a unit
 * beside the attacker, fire a ground missile that damages every living enemy near where it stops,
 * or lob a missile at one chosen target. Both missiles use DOTween moves whose completion
 * callbacks apply damage and play a tk2d explosion clip that destroys the effect when it ends.
 * base.DoSkillFrame runs after whichever branch was taken.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ZhaoHuanChengChongSkill : ActionSkill {
	private int indexPos = 0;
	private float[] dxs = new float[] { -30,-20,-10,10,20,30};
	private float dis = 100;

	public override void DoSkillFrame() {
		if (!this.attacker.fightGroup.targetGroup.IsLive()) {
			return;
		}
		// Integer Random.Range excludes the max, so r is 1..99: 1..32 summons, 33..65 fires the
		// ground missile, 66..99 fires the arc missile.
		int r = Random.Range (1,100);
		if (r > 0 && r < 33) {
			Vector3 pos = attacker.myTransform.localPosition;
			float dy = pos.y;
			Vector3 cpos = attacker.myTransform.localPosition;
			// Offsets cycle through dxs (-30, -20, -10, 10, 20, 30) and wrap back to the first via
			// the reset below.
			float dx = cpos.x + dxs [indexPos++];
			Vector3 p = new Vector3(dx ,dy,attacker.myTransform.localPosition.z);
			Singleton<FightManager>.GetInstance().AddMonsterAndBoss(int.Parse(attackActionData.effectValues[0]),attackActionData.level,attacker.fightGroup.group == FightGroup.GroupType.Enemy,p);
			// Assumes AddMonsterAndBoss appended the new unit to the end of the attacker's own
			// group list.
			FightUnit fightUnit = attacker.fightGroup.fightUnits[attacker.fightGroup.fightUnits.Count-1];
			fightUnit.InitPassiveSkill ();
			fightUnit.fightUnitAttribute.armyType = ArmyType.Call;

			if (attacker.chidlFightUnits == null) {
				attacker.chidlFightUnits = new List<FightUnit> ();
			}
			// Parent and child links are set on both sides.
			attacker.chidlFightUnits.Add (fightUnit);
			fightUnit.fartherFightUnit = attacker;
			Singleton<BuffManager>.GetInstance().AddOtherNoClearBuffs (fightUnit);
			if (indexPos == dxs.Length) {
				indexPos = 0;
			}
		} else if (r >= 33 && r < 66) {
			GameObject missileGO = Singleton<ResourcesManager>.GetInstance().CreatePrefab (Define.SkillEffects_Path + "Skill_Effect_ZiBao1");
			// Zero local position under the effect anchor, then reparenting (which keeps world
			// position), places the missile at the anchor in the attacker's parent space; y and z
			// are then reset to the attacker's, with z one step forward.
			missileGO.transform.parent = attacker.attackEffectGameObject.transform;
			missileGO.transform.eulerAngles = attacker.spineTransform.localEulerAngles;
			missileGO.transform.localPosition = Vector3.zero;
			missileGO.transform.parent = attacker.myTransform.parent;
			missileGO.transform.localPosition = new Vector3 (missileGO.transform.localPosition.x, attacker.myTransform.localPosition.y, attacker.myTransform.localPosition.z - 1);
			FightUnit fightUnit =attacker.fightGroup.targetGroup.FirstUnit;
			Vector3 pos = fightUnit.myTransform.localPosition;
			float distanceToGoal = pos.x ;
			// Flies along x to the first target's x in one second, then damages every living
			// target within 100 of the missile.
			missileGO.transform.DOLocalMoveX (distanceToGoal, 1, false).SetEase (Ease.Linear).OnComplete (delegate {
				for(int i=0;i<attacker.fightGroup.targetGroup.fightUnits.Count;i++){
					FightUnit target = attacker.fightGroup.targetGroup.fightUnits[i];
					if((FightRuleUtil.CheckFightUnitAlive(target) && Util.Distance(missileGO.transform.localPosition , target.myTransform.localPosition)< this.dis)){
						FightRuleUtil.SkillAttackDamage(attacker,target);
					}
				}
				missileGO.GetComponent<tk2dSpriteAnimator>().Play("Skill_Effect_ZiBao2");
				missileGO.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
					Util.SafeDestroy(sprite.gameObject);
				};
			});
		} else { 
			GameObject missileGO = Singleton<ResourcesManager>.GetInstance().CreatePrefab (Define.SkillEffects_Path + "Skill_Effect_FeiZiBao1");
			missileGO.transform.parent = attacker.hurtEffectGameObject.transform;
			missileGO.transform.eulerAngles = attacker.spineTransform.localEulerAngles;

			missileGO.transform.localPosition = Vector3.zero;
			missileGO.transform.parent = attacker.myTransform.parent;
			// Falls back to a random unit of the target group when the far-attack selection finds
			// none.
			List<FightUnit> cl = TargetsSelectorUtil.GetTargets(TargetSelectType.GetFarAttackTargets, attacker, attackActionData.range, attackActionData.targetCount);
			FightUnit target = null;
			if (cl.Count == 0) {
				target = attacker.fightGroup.targetGroup.GetRandomFightUnit;
			} else {
				target = cl[Random.Range (0,cl.Count)];
			}
			float MissileHigh = Define.MissileHigh;
			// This local dis hides the field; it is the horizontal gap at launch and later serves
			// as the hit radius.
			float dis = Mathf.Abs(missileGO.transform.localPosition.x - target.myTransform.localPosition.x);
			float MissileMoveSpeed = Define.MissileMoveSpeed;
			// Flight time is gap over speed clamped to 0.6..1 s; gaps under MinDistance use
			// 0.5..0.6 s and scale jump height by gap/MinDistance, e.g. half the distance gives
			// half the height, floored at MissileLowestHigh.
			float speedt = dis / MissileMoveSpeed;
			speedt = Mathf.Clamp (speedt, 0.6f, 1f);
			if (dis < Define.MinDistance) {
				speedt = Mathf.Clamp (speedt, 0.5f, 0.6f);
				MissileHigh *= dis / Define.MinDistance;
				MissileHigh = Mathf.Clamp (MissileHigh, Define.MissileLowestHigh, MissileHigh);
			}
			// The hurt anchor is moved under the missile's parent only to read its position in
			// that space, then put back.
			Transform rt = target.hurtEffectGameObject.transform.parent;
			target.hurtEffectGameObject.transform.parent = target.myTransform.parent;
			Vector3 endV = new Vector3 (target.hurtEffectGameObject.transform.localPosition.x
				, target.hurtEffectGameObject.transform.localPosition.y
				, target.myTransform.localPosition.z);
			target.hurtEffectGameObject.transform.parent = rt;
			// The end point is shifted between 2 and 4 units toward negative x and raised 5 to 10
			// units.
			endV.x += Random.Range (-2f, -4f);
			endV.y += Random.Range (5f, 10f);
			float f = 0;
			// Leads a moving target by half its MoveSpeed, negative when its facing y rotation is
			// above zero.
			if (target.GetStateType () == StateType.MoveToTarget) {
				f = target.MoveSpeed * 0.5f * (target.spineTransform.localEulerAngles.y >  0 ? -1 : 1);
			}
			endV.x += f;
			missileGO.transform.DOLocalJump (endV, MissileHigh, 1, speedt).SetEase (Ease.Linear).OnComplete (() => {
				if ((FightRuleUtil.CheckFightUnitAlive(target) && Util.Distance(missileGO.transform.localPosition , target.myTransform.localPosition)< dis)) {
					FightRuleUtil.SkillAttackDamage (attacker, target);
				}
				missileGO.GetComponent<tk2dSpriteAnimator> ().Play ("Skill_Effect_FeiZiBao2");
				missileGO.GetComponent<tk2dSpriteAnimator> ().AnimationCompleted = delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
					Util.SafeDestroy (sprite.gameObject);
				};
			});
		}
		base.DoSkillFrame ();
	}
}
