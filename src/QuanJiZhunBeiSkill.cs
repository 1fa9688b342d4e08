/*
 * Works like ChuangXinChangMaoSkill, but StartAttack first shows a battle info text with the
 * attacker's role name. It then locks the attacker into the no-actions state and marks SKILL02 as
 * an animation the idle list may not replace. Finally it plays the action and subscribes the skill
 * and effect frame handlers directly.
 */
using UnityEngine;

public class QuanJiZhunBeiSkill : ChuangXinChangMaoSkill
{
    public override void StartAttack()
    {
	    string name = attacker.fightUnitAttribute.role_name;
	    // The last argument is true when the attacker belongs to the player's group.
	    Define.UI_Root_mngr.show_battle_info(name,"show_text_skill_104",(attacker.fightGroup == Singleton<FightManager>.GetInstance().mineGroup));

	    attacker.changeMachineState(StateType.NoActions);
        attacker.canNotChangeIdleListAnimationNames.Add(Define.SKILL02);
        // The true flag is passed here, while the normal and missile attacks pass false.
        attacker.attack(attackActionData.actionName, true);
        // base.StartAttack is not called, so the only setup is what this method does itself.
        attacker.SkillFrameHandler += DoSkillFrame;
        attacker.EffectFrameHandler += DoEffectFrame;
    }
}
