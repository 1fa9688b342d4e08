/*
 * Plays a chained visual effect in two stages, and on the skill frame applies the skill's damage
 * and buffs. The effect frame spawns a first animated effect. When that animation finishes, the
 * callback destroys it and spawns a second effect, two wave sprites sliding in opposite
 * directions, and a third effect. base.DoEffectFrame is called right away and does not wait for
 * this chain to finish.
 */
using DG.Tweening;
using UnityEngine;

public class JueDuiLiLiangSkill : ActionSkill
{
	public override void DoEffectFrame()
	{
		// The effect is first parented to the attacker's attack-effect anchor to take its
		// position, then reparented to the attacker's parent so it stays at that spot rather than
		// following the attacker.
		var effect = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_JueDuiLiLiang1");  
		effect.name = effect.name + "_" + attacker.name;
		effect.transform.parent = attacker.attackEffectGameObject.transform;
		effect.transform.localPosition = new Vector3(0f, 0f, -1);
		effect.transform.parent = attacker.myTransform.parent;
		tk2dSprite effect_sprite = effect.GetComponent<tk2dSprite>();
		// If the first prefab has no tk2dSpriteAnimator, the completion callback is never set, so
		// the whole second stage never spawns.
		if(effect.GetComponent<tk2dSpriteAnimator>() != null)
		{
			// Everything below runs only once the first animation completes, and it reads attacker
			// again at that later time.
			effect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = ((sprite, clip) => 
			{  
				Util.SafeDestroy(sprite.gameObject);
				var effect1 = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_JueDuiLiLiang2");  
				effect1.name = effect1.name + "_" + attacker.name;
				effect1.transform.parent = attacker.attackEffectGameObject.transform;
				effect1.transform.localPosition = new Vector3(0f, 0f, -1);
				effect1.transform.parent = attacker.myTransform.parent;
				if(effect1.GetComponent<tk2dSpriteAnimator>() != null)
				{
					effect1.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = ((sprite1, clip1) => 
					{  
						Util.SafeDestroy(sprite1.gameObject);
					});
				}
				// Each wave moves 1800 local units over 1 second at linear speed. The left one
				// ends at x = -1800 and the right one at x = +1800.
				float distance = 1800;
				var leftGo = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_JueDuiLiLiang4");  
				leftGo.name = leftGo.name + "_" + attacker.name;
				// Unlike the other effects, the waves stay parented to the attack-effect anchor,
				// so they move relative to it.
				leftGo.transform.parent = attacker.attackEffectGameObject.transform;
				leftGo.transform.localPosition = new Vector3(0f, 0f, -1);
				leftGo.transform.DOLocalMoveX(leftGo.transform.localPosition.x - distance, 1f).OnComplete(() =>
				{  
					Util.SafeDestroy(leftGo);
				}).SetEase (Ease.Linear);
				var rightGo = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_JueDuiLiLiang4");  
				rightGo.name = rightGo.name + "_" + attacker.name;
				rightGo.transform.parent = attacker.attackEffectGameObject.transform;
				// A 180 degree turn about y mirrors the right wave so it faces the way it travels.
				rightGo.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				rightGo.transform.localPosition = new Vector3(0f, 0f, -1);
				rightGo.transform.DOLocalMoveX(rightGo.transform.localPosition.x + distance, 1f).OnComplete(() =>
				{  
					Util.SafeDestroy(rightGo);
				}).SetEase (Ease.Linear);
				var effect2 = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_JueDuiLiLiang3");  
				effect2.name = effect2.name + "_" + attacker.name;
				effect2.transform.parent = attacker.attackEffectGameObject.transform;
				// This effect sits at z = -2, one unit further along negative z than the other
				// effects, which sit at -1.
				effect2.transform.localPosition = new Vector3(0f, 0f, -2);
				effect2.transform.parent = attacker.myTransform.parent;
				if(effect2.GetComponent<tk2dSpriteAnimator>() != null)
				{
					effect2.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = ((sprite2, clip2) => 
					{  
						Util.SafeDestroy(sprite2.gameObject);
					});
				}
			});
		}                        
		// Runs in the same frame as the first spawn, before any animation has completed.
		base.DoEffectFrame();
	}

	public override void DoSkillFrame()
	{
		// Damage and buffs come from the shared helper. The effects above do not change them.
		DamageAndBuffAction();
		base.DoSkillFrame();
	}
}
