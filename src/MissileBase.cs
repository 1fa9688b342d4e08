/*
 * Flies a projectile to a target unit in one DOTween jump arc, then damages the target on landing
 * if it is alive and close enough. init, run from Start, works out the arc height, flight time and
 * aim point. It starts the tween with Checkout as its completion handler and starts checkRot to
 * turn the sprite along its path. The sprite starts transparent and shows once the missile first
 * moves vertically. Subclasses override init, checkRot, Checkout or doDamage to change parts of
 * this path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MissileBase : MonoBehaviour
{
	public FightUnit sourcesFightUnit;

	public FightUnit targetFightUnit;

	public bool isSkillEffect;
	
	// 结束特效
	public string endEffect;

	public float speed;

	Vector3 currentEulerAngles;

	Vector3 lastPos;

	protected Transform selfTransform;

	public tk2dSprite sprite;

	public float damageRate;

	public float magicDamageRate;

	public float high;//移动高度

	void Start ()
	{
		init();
	}

	public virtual void init()
	{
		selfTransform = transform;
		currentEulerAngles = transform.eulerAngles;

		sprite = GetComponentInChildren<tk2dSprite>();
		float a = Define.MissileHigh;
		// The arc grows by a quarter of any drop down to the target, e.g. starting 80 units above
		// adds 20 to MissileHigh.
		if(selfTransform.localPosition.y > targetFightUnit.myTransform.localPosition.y)
		{
			a += (selfTransform.localPosition.y - targetFightUnit.myTransform.localPosition.y) / 4;
		}

		float xz = Mathf.Abs(selfTransform.localPosition.x - targetFightUnit.myTransform.localPosition.x);

		// A speed of zero means "use the default", which also keeps the division below from
		// failing.
		if(speed == 0)
		{
			speed = Define.MissileMoveSpeed;
		}

		float time = xz / speed;

		// Flight time is distance over speed, kept between 0.6 and 1 second.
		time = Mathf.Clamp(time, 0.6f, 1);

		// time is already at least 0.6 here, so this clamp fixes it at 0.6 s. The height is scaled
		// by the share of MinDistance covered, e.g. half the distance halves it, but it stays at
		// least MissileLowestHigh.
		if(xz < Define.MinDistance)
		{
			time = Mathf.Clamp(time, 0.5f, 0.6f);
			a *= xz / Define.MinDistance;
			a = Mathf.Clamp(a, Define.MissileLowestHigh, a);
		}

		// Briefly reparents the hurt effect under the target's parent to read its local position
		// in the missile's space, then puts it back.
		Transform t = targetFightUnit.hurtEffectGameObject.transform.parent;

		targetFightUnit.hurtEffectGameObject.transform.parent = targetFightUnit.myTransform.parent;

		Vector3 v3 = new Vector3(targetFightUnit.hurtEffectGameObject.transform.localPosition.x, 
			targetFightUnit.hurtEffectGameObject.transform.localPosition.y,
			targetFightUnit.myTransform.localPosition.z);

		targetFightUnit.hurtEffectGameObject.transform.parent = t;

		// A small random offset on x and 5 to 10 units upward keeps repeated shots from landing on
		// one point.
		v3.x += Random.Range(-2f, -4f);
		v3.y += Random.Range(5f, 10f);

		float tmpX = 0;

		// Leads a moving target by half its MoveSpeed, capped at the gap before it reaches its own
		// target's range. E.g. a speed of 100 gives 50, cut to 30 if it is 30 units short. The
		// sign follows the spine's y rotation.
		if(targetFightUnit.GetStateType()==StateType.MoveToTarget)
		{
			tmpX = targetFightUnit.MoveSpeed*0.5f;
			if(targetFightUnit.targetUnit!= null)
			{
			float l = Mathf.Abs(targetFightUnit.targetUnit.myTransform.localPosition.x - v3.x) - targetFightUnit.targetUnit.fightUnitAttribute.range;
			l = Mathf.Max(l,0);

			tmpX = Mathf.Min(tmpX, l);
			}

			tmpX *= targetFightUnit.spineTransform.localEulerAngles.y > 0 ? -1 : 1;
		}

		v3.x+=tmpX;		
		
		// One jump of height a over time, with linear easing, and Checkout runs on arrival.
		selfTransform.DOLocalJump(v3, a, 1, time).SetEase(Ease.Linear).OnComplete(Checkout);

		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
		lastPos = selfTransform.localPosition;
		StartCoroutine(checkRot());
	}

	public virtual void Checkout()
	{
		// The end effect and damage happen only on a hit, but the missile is destroyed either way.
		if(checkHit())
		{
			sprite = GetComponentInChildren<tk2dSprite>();
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);

			createEndEffect();

			//如果目标在攻击范围内， 进行伤害执行
			doDamage();
		}

		Destroy(gameObject);
	}

	protected bool checkHit()
	{
		// A hit needs a living target within its width of the missile's landing point.
		if(targetFightUnit!=null&&!targetFightUnit.IsDead() 
			&& Util.Distance(selfTransform.localPosition, targetFightUnit.myTransform.localPosition)<targetFightUnit.fightUnitAttribute.width)
		{
			return true;
		}

		return false;
	}

	protected void createEndEffect()
	{
		if(!string.IsNullOrEmpty(endEffect))
		{
			string endEffectPath = isSkillEffect ? Define.SkillEffects_Path : Define.AttackEffects_Path;
			GameObject effectGameObject = ResourcesManager.GetInstance().CreatePrefab(endEffectPath + endEffect);
			effectGameObject.transform.parent = targetFightUnit.myTransform.parent;
			// The effect's z is 1 or -1, depending on its own y rotation. It is then parented to
			// the target's spine so that it follows the unit.
			effectGameObject.transform.localPosition = new Vector3(selfTransform.localPosition.x, selfTransform.localPosition.y, effectGameObject.transform.eulerAngles.y > 0 ? 1 : -1);
			effectGameObject.transform.parent = targetFightUnit.spineTransform;

			effectGameObject.GetComponentInChildren<tk2dSpriteAnimator>().AnimationCompleted = (sprite, clip) => 
			{
				Util.SafeDestroy(effectGameObject, 0f);
			};
		}
	}

	protected virtual void doDamage()
	{
		// Physical damageRate alone raises damageRateBuff, and magicDamageRate alone raises
		// magicDamageRateBuff, each only for the one damage call. If both or neither are set, no
		// rate is added.
		if(damageRate!=0&&magicDamageRate==0)
		{
			sourcesFightUnit.damageRateBuff += damageRate;
			FightRuleUtil.NormalAttackDamage(sourcesFightUnit, targetFightUnit, false);
			sourcesFightUnit.damageRateBuff -= damageRate;
		}
		else if(magicDamageRate!=0 && damageRate==0)
		{
			sourcesFightUnit.magicDamageRateBuff += magicDamageRate;
			FightRuleUtil.NormalAttackDamage(sourcesFightUnit, targetFightUnit, false);
			sourcesFightUnit.magicDamageRateBuff-=magicDamageRate;
		}
		else
		{
			FightRuleUtil.NormalAttackDamage(sourcesFightUnit, targetFightUnit, false);
		}
	}

	public virtual IEnumerator checkRot()
	{
		while(true)
		{
			// Rotates only while y changes, using the angle of the step since the last frame, e.g.
			// a step of (10, 10) gives 45 degrees. The loop runs until the object is destroyed.
			if(transform.localPosition.y!=lastPos.y)
			{
				Vector3 dir = selfTransform.localPosition - lastPos;
				float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
				currentEulerAngles.z = angle;
				selfTransform.localEulerAngles = currentEulerAngles;
				lastPos = selfTransform.localPosition;
				if(sprite.color.a != 1)
				{
					sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
				}
			}
			yield return null;
		}
	}
}
