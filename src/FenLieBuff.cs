/*
 * Lets a unit split: after every effectValues[0] finished attack animations it plays SKILL01, and
 * at that animation's effect event spawns a monster from effectValues[1] beside it with the unit's
 * current hp. Complete counts attacks and calls showFenLie, which freezes the unit, saves its idle
 * animation list and listens for events; MyEvent spawns the clone, restores that list and returns
 * the unit to target search. FenLieCount is static, so the effectValues[2] split limit is shared
 * by every instance.
 */
using System;
using UnityEngine;
using Spine;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

//分裂
public class FenLieBuff : Buff
{

	/// <summary>
	/// Offsets for successive clones, used in order and wrapping after the ninth; the first clone
	/// lands at x minus 80.
	/// </summary>
	float[] dxs = new float[] {
		-80f,
		-60f,
		-40f,
		-20f,
		0f,
		20f,
		40f,
		60f,
		80f
	};

	private int indexPos;
	private int count;

	/// <summary>
	/// Incremented each time the attack threshold is reached, including times the limit then
	/// refuses a split.
	/// </summary>
	public static int FenLieCount = 0;
	private System.Collections.Generic.List<string> canNotChangeIdleListAnimationNamesCopy;

	public FenLieBuff ()
	{
	}

	protected override void BuffStart ()
	{
		// Removing and re-adding the unit's own Complete handler puts it after this one, so this
		// buff sees each finished attack first.
		targetUnit.skeletonAnimation.state.Complete += this.Complete;
		targetUnit.skeletonAnimation.state.Complete -= this.targetUnit.Complete;
		targetUnit.skeletonAnimation.state.Complete += this.targetUnit.Complete;
	}

	protected override void BuffEnd ()
	{
		this.targetUnit.skeletonAnimation.state.Complete -= this.Complete;

	}

	public void MyEvent (AnimationState state, int trackIndex, Event e)
	{
		// The steps after this block run on whichever event arrives first and unsubscribe the
		// handler, so each split yields at most one clone.
		if (e.Data.name.Equals (Define.EVENT_EFFECT_SHOW)) {
			float posy = targetUnit.myTransform.localPosition.y;
			Vector3 pos = new Vector3 (this.targetUnit.myTransform.localPosition.x + this.dxs [this.indexPos++],
				              posy, this.targetUnit.myTransform.localPosition.z);
			FightManager.GetInstance ().AddMonsterAndBoss ((int)effectValues [1], targetUnit.fightUnitAttribute.level,
				targetUnit.fightGroup.group == FightGroup.GroupType.Enemy, pos, 1, 1, false, 1);
			// The clone is read as the last unit of the target's own group after
			// AddMonsterAndBoss.
			FightUnit tmpFightUnit = targetUnit.fightGroup.fightUnits [targetUnit.fightGroup.fightUnits.Count - 1];
			tmpFightUnit.currentHp = targetUnit.currentHp;
			tmpFightUnit.InitPassiveSkill ();
			BuffManager.GetInstance ().AddOtherNoClearBuffs (tmpFightUnit);

			if (this.indexPos == this.dxs.Length)
				this.indexPos = 0;
		}
		// Puts back the list saved in showFenLie and undoes its CannotBeAttacked increment.
		this.targetUnit.canNotChangeIdleListAnimationNames = canNotChangeIdleListAnimationNamesCopy;
		targetUnit.CannotBeAttackedStateCount --;
		this.targetUnit.skeletonAnimation.state.Event -= this.MyEvent;
		this.targetUnit.changeMachineState (StateType.SearchTargetState);

	}

	public void Complete (AnimationState state, int trackIndex, int loopCount)
	{
		TrackEntry current = state.GetCurrent (trackIndex);
		string text = (current != null && current.animation != null) ? current.animation.name : string.Empty;
		if (text.Equals (Define.ATTACK)) {
			count++;
			// With effectValues[0]=3 the third attack triggers a split. Past the limit, the return
			// skips count = 0, so count grows beyond the threshold and this check no longer
			// passes.
			if (count == (int)effectValues [0]) {
				FenLieCount++;
				// With effectValues[2]=2 the third threshold raises FenLieCount to 3 and stops.
				if (FenLieCount > effectValues [2])
					return;
				showFenLie ();
				count = 0;
			}
		}
	}

	private void showFenLie ()
	{

		// Copied before Clear, since MyEvent assigns this copy back.
		canNotChangeIdleListAnimationNamesCopy = new System.Collections.Generic.List<string> (this.targetUnit.canNotChangeIdleListAnimationNames);
		this.targetUnit.canNotChangeIdleListAnimationNames.Clear ();
		this.targetUnit.changeMachineState (StateType.NoActions);
		targetUnit.CannotBeAttackedStateCount ++;
		this.targetUnit.skeletonAnimation.state.Event += new AnimationState.EventDelegate (this.MyEvent);
		this.targetUnit.skeletonAnimation.state.SetAnimation (0, Define.SKILL01, false);
	}

}
