/*
 * Each start and each interval tick adds effectValues[0] to the attack speed rate. When
 * effectValues[1] applications are reached, the target freezes once: speed drops by a further 1
 * and fighting, moving and skills are locked. For example, with a value of 3 the start counts as
 * the first application and the second tick freezes. End removes the summed speed change and, if
 * frozen, the locks.
 */
using UnityEngine;

public class BingShuangLingYuBuff : Buff{

	/**
	 * 是否已冰冻
	 */
	bool isFrozen = false;
	
	int count = 0;
	
	float processTotalEffectValue = 0f;

	protected override void BuffProcess ()
	{
		ShowEffect(processEffect);
		Process();
	}
	protected override void BuffStart ()
	{
		Process();
	}
	protected override void BuffEnd ()
	{
		
		if(isFrozen)
		{
			this.targetUnit.UnAbleFightCount-=1;
			this.targetUnit.UnAbleMoveCount-=1;
			this.targetUnit.UnAbleUseSkillCount -=1;
		}
		// The -1 applied on freeze is part of the summed value taken off here.
		targetUnit.attackSpeedRateBuff -=processTotalEffectValue;
	}
	
	void Process()
	{
		this.count ++;
		targetUnit.attackSpeedRateBuff += effectValues[0];
		processTotalEffectValue +=effectValues[0];
		if(count>=effectValues[1] && !isFrozen)
		{
			isFrozen = true;
			this.targetUnit.attackSpeedRateBuff -= 1;
			processTotalEffectValue -= 1;
			this.targetUnit.UnAbleFightCount+=1;
			this.targetUnit.UnAbleMoveCount+=1;
			this.targetUnit.UnAbleUseSkillCount +=1;
		}
	}
}
