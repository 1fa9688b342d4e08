/*
 * A cloud follows a random unit of the mine group along x. Every attackTime seconds it drops an
 * effect that damages living units of the parent's target group within 50 units. Five of every six
 * attacks are hailstones that fall to the target's height and hit on landing. The sixth is
 * lightning, which hits when its first animation ends and then plays a second strike at the
 * target's height. Each hit adds the matching rate to the parent's damageRateBuff for just that
 * damage call.
 */
using UnityEngine;
using DG.Tweening;

public class CloudPet : MonoBehaviour
{
	public float bingbaoDamageRate;
	
	public float shandianDamageRate;

	public FightUnit fartherFightUnit;

	FightUnit fu;

	Transform targerTrans;

	public float attackTime;

	float dt;

	int bingbaoCount;

	float speed = 600;

	public float high;

	float dis = 50;

	public bool need_remove;

	/// <summary>
	/// If the mine group has no unit, the cloud tracks the parent unit instead and leaves fu null,
	/// so the death check in Update stops firing.
	/// </summary>
	public void find_new_target()
	{
		fu = FightManager.GetInstance().mineGroup.GetRandomFightUnit;
		if(fu!=null)
			targerTrans = fu.myTransform;
		else
			targerTrans = fartherFightUnit.myTransform;
	}

	void Update()
	{
		if( need_remove )
			return;
			
		if(transform != null && targerTrans != null )
		{
			dt+=Time.deltaTime;
			if(dt>=attackTime)
			{
				dt = 0;
				attack();
			}
			if(fu!=null && fu.IsDead() )
			{
				find_new_target();
			}
			// Steps 3 units per frame toward the target and stops within 3 units to avoid
			// overshooting; e.g. x = -10 gives a Translate of +3.
			float x = transform.localPosition.x - targerTrans.localPosition.x;
			if( Mathf.Abs(x) > 3  )
				transform.Translate( -3 * Mathf.Sign(x) ,0,0);
		}
	}

	void attack()
	{
		// The count runs 1 to 6: counts 1 to 5 drop hail, and the sixth resets it to zero and
		// fires lightning.
		bingbaoCount++;
		if(bingbaoCount<6)
		{
			bingbao();
		}
		else
		{
			bingbaoCount = 0;
			shandian();
		}
	}

	void bingbao()
	{
		GameObject go = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_ssbw_bingbao1");
		go.transform.parent = transform.parent;
		go.transform.localPosition = transform.localPosition;
		tk2dSpriteAnimator spriteAnimator = go.GetComponentInChildren<tk2dSpriteAnimator>();
		// Fall time is high over the speed of 600, e.g. a high of 300 gives 0.5 s, whatever the
		// real drop to the target's y.
		float time = high / speed;
		go.transform.DOLocalMoveY(targerTrans.localPosition.y, time).SetEase(Ease.Linear).OnComplete(()=>
		                                                                                             {
			spriteAnimator.Play("Skill_Effect_ssbw_bingbao2");
			// The rate is added only around checkDamage and removed right after, so the parent's
			// buff returns to its earlier value.
			fartherFightUnit.damageRateBuff+=bingbaoDamageRate;
			checkDamage(go.transform);
			fartherFightUnit.damageRateBuff-=bingbaoDamageRate;
			
			spriteAnimator.AnimationCompleted = (sprite1, clip1) =>
			{
				Util.SafeDestroy(go, 0f);
			};
		});
	}

	void checkDamage(Transform targeTransform)
	{
		// Damages every living unit in the opposing group closer than dis (50) to the effect, so
		// one drop can hit several units.
		foreach(FightUnit fu1 in fartherFightUnit.fightGroup.targetGroup.fightUnits)
		{
			if(FightRuleUtil.CheckFightUnitAlive(fu1))
			{
				if(Util.Distance(targeTransform.localPosition, fu1.myTransform.localPosition)<dis)
				{
					FightRuleUtil.SkillAttackDamage(fartherFightUnit, fu1);
				}
			}
		}
	}

	void shandian()
	{
		GameObject go = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_ssbw_shandian1");
		go.transform.parent = transform.parent;
		go.transform.localPosition = transform.localPosition;
		tk2dSpriteAnimator spriteAnimator = go.GetComponentInChildren<tk2dSpriteAnimator>();
		spriteAnimator.AnimationCompleted = (sprite1, clip1) =>
		{
			Util.SafeDestroy(go, 0f);
			fartherFightUnit.damageRateBuff+=shandianDamageRate;
			checkDamage(sprite1.transform);
			fartherFightUnit.damageRateBuff-=shandianDamageRate;

			GameObject shandian = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_ssbw_shandian2");
			shandian.transform.parent = transform.parent;
			// The second strike uses the cloud's x and z but the target's y.
			shandian.transform.localPosition = Common.set_v3(transform.localPosition.x, targerTrans.localPosition.y, transform.localPosition.z);
			tk2dSpriteAnimator spriteAnimator1 = shandian.GetComponentInChildren<tk2dSpriteAnimator>();
			spriteAnimator1.AnimationCompleted = (sprite2, clip2) =>
			{
				Util.SafeDestroy(shandian, 0f);
			};
		};
	}
}
