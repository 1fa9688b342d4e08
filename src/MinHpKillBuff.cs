/*
 * Watches the target's HP. Each time its HP ratio falls to the next threshold in effectValues, the
 * lowest-HP unit that GetMinHpTarget picks for the source is sent to DoDead once an effect
 * animation ends, if it is still alive. The buff clears itself after the last threshold.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MinHpKillBuff : Buff
{
    private int index;


	protected override void BuffStart()
	{
		targetUnit.OnUpdateFightHp += OnUpdateHp;
	}

	protected override void BuffEnd()
	{
		targetUnit.OnUpdateFightHp -= OnUpdateHp;
	}

    private void OnUpdateHp(params object[] objs)
    {
        // Multiplying by 1f avoids integer division. Only one threshold is passed per update: with
        // thresholds 0.5 and 0.2, falling to 45% kills once and sets index to 1; falling to 15%
        // kills again and sets index to 2, which clears the buff.
        if (targetUnit.currentHp * 1f / targetUnit.MaxHP <= effectValues[index])
        {
            ++index;
            if (index == effectValues.Length)
            {
                // ClearBuff comes before killEnemy, so the final threshold still triggers a kill.
                ClearBuff();
            }
            killEnemy();
        }
    }

    private void killEnemy()
    {
        List<FightUnit> tmpListFightUnit = TargetsSelectorUtil.GetTargets(TargetSelectType.GetMinHpTarget, sourceUnit, 0f, 0);
        if(tmpListFightUnit.Count > 0)
        {
            string roleName = targetUnit.fightUnitAttribute.role_name;
            Define.UI_Root_mngr.show_battle_info(roleName, "show_text_skill_83", targetUnit.fightGroup == Singleton<FightManager>.GetInstance().mineGroup);
            Define.UI_Root_mngr.battle_mngr.shake_screen(3, 30);
            FightUnit beseFightUnit = tmpListFightUnit[0];
            GameObject effectGo = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_ZhengFa");
            // The effect is parented to the victim to take its position, set slightly forward on
            // z, and then moved under the victim's parent with its world position kept.
            effectGo.transform.parent = beseFightUnit.myTransform;
            effectGo.transform.localPosition = new Vector3(0f, 0f, -1f);
            Audio_manager.Ins().play_se("FireSnake_sk03", 0.2f);
            tk2dSprite tksprite = effectGo.GetComponentInChildren<tk2dSprite>();
            if (tksprite.GetComponent<tk2dSpriteAnimator>() != null)
            {
                tksprite.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
                    if (FightRuleUtil.CheckFightUnitAlive(beseFightUnit))
                    {
                        beseFightUnit.fightGroup.DoDead(beseFightUnit);
                        tksprite.DOFade(0f, 0.2f).OnComplete(() => {
                            Util.SafeDestroy(sprite.gameObject, 0f);                            
                        });
                    }
                };
            }
            effectGo.transform.parent = beseFightUnit.myTransform.parent;
        }
    }
}
