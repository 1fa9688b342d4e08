/*
 * A shield buff that also drives a charge-and-fire sequence. BuffStart freezes the unit, plays
 * SKILL03, swaps the unit's Spine Event and Complete handlers for MyEvent and MyComplete, and
 * creates a shield and a charge effect one frame later. When SKILL03 finishes, SKILL04 loops and
 * after 5 seconds SKILL05 plays; its attack event deals skill damage to every live opposing unit,
 * with a bonus that depends on whether the shield still holds. When SKILL05 finishes the unit's
 * own handlers return. A shield broken before the shot cuts straight to SKILL05 instead of
 * clearing the buff.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using DarkTonic.MasterAudio;
using Spine;
using UnityEngine;
using Thinksquirrel.CoreGame;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

//曲速引擎，充能营地
public class GuangQiuHuDunBuff : HpHuDunBuff
{
	/// <summary>
	/// Effects created in createBall; BuffEnd destroys each one.
	/// </summary>
	List<GameObject> effects = new List<GameObject> ();

	protected override void BuffStart ()
	{
		targetUnit.changeMachineState (StateType.NoActions);
		targetUnit.attack (Define.SKILL03, false);
		targetUnit.skeletonAnimation.state.Event -= targetUnit.Event;
		targetUnit.skeletonAnimation.state.Event += this.MyEvent;
		targetUnit.skeletonAnimation.state.Complete -= targetUnit.Complete;
		targetUnit.skeletonAnimation.state.Complete += this.MyComplete;
		StartCoroutine (createBall ());
		base.BuffStart ();
	}

	IEnumerator createBall ()
	{
		yield return null;
		GameObject dungo = ResourcesManager.GetInstance ().CreatePrefab (Define.SkillEffects_Path + "Skill_Effect_JiJiaLongHuDun");
		// Parenting to the hurt point first places the effect there; reparenting to the unit's
		// parent keeps that world position without following the unit.
		dungo.transform.parent = targetUnit.hurtEffectGameObject.transform;
		dungo.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
		dungo.transform.localPosition = Vector3.zero;
		dungo.transform.parent = targetUnit.myTransform.parent;
		effects.Add (dungo);
		go = ResourcesManager.GetInstance ().CreatePrefab (Define.SkillEffects_Path + "Skill_Effect_ChongNeng1");
		go.transform.parent = targetUnit.attackEffectGameObject.transform;
		go.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
		go.transform.localPosition = new Vector3 (0, 0, -1f);
		go.transform.parent = targetUnit.myTransform.parent;
		spriteAnimator = go.GetComponent<tk2dSpriteAnimator> ();
		// When the first charge clip ends, ChongNeng2 takes over.
		go.GetComponent<tk2dSpriteAnimator> ().AnimationCompleted = (sprite, clip) => {
			go.GetComponent<tk2dSpriteAnimator> ().Play ("Skill_Effect_ChongNeng2");
		};
		effects.Add (go);
	}

	//动画播放完成调用函数
	public void MyComplete (AnimationState state, int trackIndex, int loopCount)
	{
		TrackEntry current = state.GetCurrent (trackIndex);
		string text = (current != null && current.animation != null) ? current.animation.name : string.Empty;
		if (text.Equals (Define.DEAD)) { 
			targetUnit.gameObject.AddComponent<SpineAlphaChange> ();

		} else if (text.Equals (Define.SKILL03)) {
			// SKILL04 loops while charging; shoot ends the charge after 5 seconds.
			targetUnit.skeletonAnimation.state.SetAnimation (0, Define.SKILL04, true);
			shootRoutine = shoot ();
			StartCoroutine (shootRoutine);
		} else if (text.Equals (Define.SKILL05)) {
			// This branch is the only place in this class where the unit's own handlers and search
			// state come back.
			targetUnit.changeMachineState (StateType.SearchTargetState);
			targetUnit.skeletonAnimation.state.Event += targetUnit.Event;
			targetUnit.skeletonAnimation.state.Event -= this.MyEvent;
			targetUnit.skeletonAnimation.state.Complete += targetUnit.Complete;
			targetUnit.skeletonAnimation.state.Complete -= this.MyComplete;
		}
	}

	//播放动画-帧事件
	public void MyEvent (AnimationState state, int trackIndex, Event e)
	{
		if (e.Data.name.Equals (Define.EVENT_SKILL_ATTACK)) {
			// After the shot, a shield break goes through the normal clear path in doHurt.
			isShot = true;
			float damageRate = 0;
			// Intact shield uses effectValues[1], broken uses effectValues[2]; a rate of 0.5
			// raises damageRateBuff by 0.5 for these hits.
			if (hudunHp > 0) {
				damageRate = effectValues [1];
				spriteAnimator.Play ("Skill_Effect_ChongNeng3");
			} else {
				damageRate = effectValues [2];
				spriteAnimator.Play ("Skill_Effect_ChongNeng4");
			}
			spriteAnimator.AnimationCompleted = (sprite, clip) => {
				sprite.gameObject.SafeDestroy ();
			};

			targetUnit.damageRateBuff += damageRate;
			if (targetUnit.fightGroup.targetGroup.IsLive ()) {
				foreach (FightUnit f in targetUnit.fightGroup.targetGroup.fightUnits) {
					if (FightRuleUtil.CheckFightUnitAlive (f)) {
						FightRuleUtil.SkillAttackDamage (targetUnit, f);
					}
				}
			}
			// Removing the rate right after the loop limits it to these SkillAttackDamage calls.
			targetUnit.damageRateBuff -= damageRate;
		}
	}

	//播放冲能动画5秒后开始发射
	IEnumerator shoot ()
	{
		yield return new WaitForSeconds (5);
		targetUnit.skeletonAnimation.state.SetAnimation (0, Define.SKILL05, false);
	}

	protected override void BuffEnd ()
	{
		// disHuDun removes the absorb handler in place of base.BuffEnd.
		disHuDun ();
		foreach (GameObject go in effects) {
			go.SafeDestroy ();
		}
	}

	private void disHuDun ()
	{
		// Finds the first object of that instantiated name in the scene, plays its default clip
		// and destroys it when done.
		if (GameObject.Find ("Skill_Effect_JiJiaLongHuDun(Clone)")) {
			tk2dSpriteAnimator effect = GameObject.Find ("Skill_Effect_JiJiaLongHuDun(Clone)").GetComponent<tk2dSpriteAnimator> ();
			if (effect) {
				effect.Play ();
				effect.AnimationCompleted = (sprite, clip) => {
					effect.gameObject.SafeDestroy ();
				};
			}
		}
		targetUnit.OnHudunList.Remove (OnHudun);
	}

	public override void doHurt ()
	{
		// Before the shot, a broken shield skips the rest of the charge: SKILL05 plays now and the
		// pending shoot wait is stopped so it cannot start SKILL05 again.
		if (!isShot) {
			targetUnit.skeletonAnimation.state.SetAnimation (0, Define.SKILL05, false);
			disHuDun ();
			if (shootRoutine != null)
				StopCoroutine (shootRoutine);
		} else {
			base.doHurt ();
		}
	}
		
	tk2dSpriteAnimator spriteAnimator;
	GameObject go;
	private bool isShot;
	/// <summary>
	/// Kept so doHurt can stop the pending 5-second wait.
	/// </summary>
	private IEnumerator shootRoutine;
}
