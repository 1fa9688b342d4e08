/*
 * Launches the target into the air and locks its fighting, moving and skill use until the buff
 * ends. A Boss is put into the Yunxuan state for effectValues[1] seconds instead. Any other unit
 * gets an effect prefab and the JiFei state. End lifts the three locks, sends the unit back to
 * target search and destroys the effect for non-bosses.
 */
using UnityEngine;

public class BeatFlyBuff : Buff {
	
	private GameObject go;
	
	protected override void BuffStart ()
	{
		// A unit that can't be controlled drops the buff at once. BuffEnd makes the same check, so
		// the counters are never decremented for it.
		if(!IsCanControled())
		{
			ClearBuff();
			return;
		}
		
		targetUnit.UnAbleFightCount+=1;
		targetUnit.UnAbleMoveCount+=1;
		targetUnit.UnAbleUseSkillCount +=1;
		if(this.targetUnit.fightUnitAttribute.armyType == ArmyType.Boss)
		{
			this.targetUnit.changeMachineState(StateType.Yunxuan);
			// Replaces the end time set by init, so a boss stays stunned for effectValues[1]
			// seconds from now.
			totalLastTime = Time.time+this.effectValues[1];
			remainTime = this.effectValues[1];
		}
		else
		{
			go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path+"Skill_Effect_KuangFeng2");
			go.transform.parent = targetUnit.hurtEffectGameObject.transform;
			go.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
			go.transform.localPosition = new Vector3(0,0,targetUnit.spineGameObject.transform.parent.localPosition.z-1);
			// Reparenting after placement keeps the world position, so the effect stays where it
			// was placed instead of following the unit.
			go.transform.parent = targetUnit.myTransform.parent;
			this.targetUnit.changeMachineState(StateType.JiFei);
		}
	}
	
	protected override void BuffEnd ()
	{
		
		if(!IsCanControled())
		{
			return;
		}
		targetUnit.UnAbleFightCount-=1;
		targetUnit.UnAbleMoveCount-=1;
		targetUnit.UnAbleUseSkillCount -=1;
		this.targetUnit.changeMachineState(StateType.SearchTargetState);
		if(this.targetUnit.fightUnitAttribute.armyType != ArmyType.Boss)
		{
			Util.SafeDestroy(go, 0);
		}
	}
	
}
