/*
 * Shows a battle text with the source's role name and whether the source belongs to mineGroup. It
 * then takes over the target's Spine completion handler, loops idle02 and sets the idle state.
 * While active, MyComplete adds SpineAlphaChange after the dead animation. After hurt02 it replays
 * idle02 if the change to the idle state succeeds. End restores the unit's own handler.
 */
using UnityEngine;
using Spine;

public class ChaoNaiZouBuff : Buff {
	protected override void BuffStart ()
	{
		string name = sourceUnit.fightUnitAttribute.role_name;
        Define.UI_Root_mngr.show_battle_info(name, "show_text_skill_105", sourceUnit.fightGroup == Singleton<FightManager>.GetInstance().mineGroup);
		// The unit's handler is removed first, so only MyComplete reacts to finished animations.
		targetUnit.skeletonAnimation.state.Complete -= targetUnit.Complete;
		targetUnit.skeletonAnimation.state.Complete += MyComplete;
		targetUnit.skeletonAnimation.state.SetAnimation(0,"idle02",true);
		targetUnit.changeState(FightUnit.ActionState.ACTION_STATE_IDLE);
	}
	
	protected override void BuffEnd ()
	{
		// On a boss fight an enemy unit gets its handler back and the WuYunZhaoHuan state;
		// otherwise the unit only gets its handler back.
		if(Define.UI_Root_mngr.battle_mngr.combat_mngr.get_battle_type() == Define.Battle_type.Boss &&
			Singleton<FightManager>.GetInstance().enemyGroup.fightUnits.Contains(targetUnit))
		{
			resetAction();
			targetUnit.changeMachineState(StateType.WuYunZhaoHuan);
		}
		else
		{
			resetAction();
		}
	}
	
	void resetAction()
	{
		targetUnit.skeletonAnimation.state.Complete -= MyComplete;
		targetUnit.skeletonAnimation.state.Complete += targetUnit.Complete ;
	}
	
	#region 动画
    public void MyComplete(Spine.AnimationState state, int trackIndex, int loopCount){
		TrackEntry trackEntry = state.GetCurrent(trackIndex);
		// A missing track or animation gives an empty name, which matches neither branch.
		string name = trackEntry!=null && trackEntry.animation != null ? trackEntry.animation.name : string.Empty;
		if(name.Equals(Define.DEAD))
		{
			targetUnit.gameObject.AddComponent<SpineAlphaChange>();
		}
		else if(name.Equals("hurt02")&&targetUnit.changeState(FightUnit.ActionState.ACTION_STATE_IDLE))
		{
			targetUnit.skeletonAnimation.state.SetAnimation(0,"idle02",true);
		}
	}
    #endregion
}
