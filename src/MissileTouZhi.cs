/*
 * Throws a projectile in an arc toward a target transform. On landing it hides the projectile,
 * shakes the screen and spawns an end effect that holds a disabling field. While the field lasts,
 * each ranged unit of the opposing group is recorded once in farAttackFightUnits, with its fight,
 * move and skill locks raised. When the duration from effectValues[0] runs out, each recorded
 * unit's locks drop by one, and the effect and the missile are destroyed. This code deals no
 * damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Globalization;

public class MissileTouZhi : MonoBehaviour
{
	public AttackActionData attackActionData;
	public FightUnit sourcesFightUnit;

	public bool isSkillEffect;
	
	// 结束特效
	public string endEffect;

	public Transform targeTransform;

	Vector3 currentEulerAngles;

	Vector3 lastPos;

	protected Transform selfTransform;

	protected tk2dSprite sprite;

	public List<FightUnit> farAttackFightUnits;

	public List<FightUnit> targetFightUnits;

	private float time;

	void Start ()
	{
		init();
	}

	/// <summary>
	/// Runs every frame of the field, so units that turn up later are caught too. The Contains
	/// check raises each unit's counters only once.
	/// </summary>
	void NoAction()
	{
		List<FightUnit> fightUnits = sourcesFightUnit.fightGroup.targetGroup.GetFarAttackFightUnits();
		foreach(FightUnit fightUnit in fightUnits)
		{
			if(!farAttackFightUnits.Contains(fightUnit))
			{
				fightUnit.UnAbleFightCount ++;
				fightUnit.UnAbleMoveCount ++;
				fightUnit.UnAbleUseSkillCount ++;
				farAttackFightUnits.Add(fightUnit);
			}
		}
	}

	public virtual void init()
	{
		selfTransform = transform;
		currentEulerAngles = transform.eulerAngles;
		
		sprite = GetComponentInChildren<tk2dSprite>();
		float a = Define.MissileHigh;
		// Lands 100 units left of the target, or right of it when starting above it.
		float offsetX = -100;
		
		if(selfTransform.localPosition.y > targeTransform.localPosition.y)
		{
			a += (selfTransform.localPosition.y - targeTransform.localPosition.y) / 4;
			offsetX*=-1;
		}
		
		float xz = Mathf.Abs(selfTransform.localPosition.x - targeTransform.localPosition.x);
		float time = xz / Define.MissileMoveSpeed;
		
		// Flight time is distance over MissileMoveSpeed, kept between 0.6 and 0.8 s.
		time = Mathf.Clamp(time, 0.6f, 0.8f);
		
		Vector3 realTargetPos = new Vector3(targeTransform.localPosition.x + offsetX, targeTransform.localPosition.y, targeTransform.localPosition.z);
		
		selfTransform.DOLocalJump(realTargetPos, a, 1, time).SetEase(Ease.Linear).OnComplete(Checkout);
		
		lastPos = selfTransform.localPosition;
		StartCoroutine(checkRot());
	}

	IEnumerator checkAction(GameObject go)
	{
		// Duration in seconds, parsed with the invariant culture so that "1.5" reads the same in
		// any locale.
		time = float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
		while(true)
		{
			NoAction();
			time-=Time.deltaTime;
			if(time<=0)
			{
				// Removes exactly the one increment NoAction added per recorded unit.
				foreach(FightUnit fightUnit in farAttackFightUnits)
				{
					fightUnit.UnAbleFightCount--;
					fightUnit.UnAbleMoveCount--;
					fightUnit.UnAbleUseSkillCount--;
				}
				Destroy(go);
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}
	}

	public virtual void Checkout()
	{
		createEndEffect();
	}

	protected void createEndEffect()
	{
		StopCoroutine(checkRot());
		// The sprite is hidden, but the object stays alive to run the field coroutine.
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
		
		if(!string.IsNullOrEmpty(endEffect))
		{
			string endEffectPath = isSkillEffect ? Define.SkillEffects_Path : Define.AttackEffects_Path;
			
			Define.UI_Root_mngr.battle_mngr.shake_screen(0.5f, 10);

			GameObject go = ResourcesManager.GetInstance().CreatePrefab(endEffectPath + endEffect);
			go.transform.parent = targeTransform.parent;
			// The effect faces the thrower's spine direction, and its z becomes 1 or -1 from that
			// rotation.
			go.transform.eulerAngles = sourcesFightUnit.spineTransform.localEulerAngles;
			go.transform.localPosition = new Vector3(selfTransform.localPosition.x, selfTransform.localPosition.y, go.transform.eulerAngles.y > 0 ? 1 : -1);
				go.transform.parent = go.transform.parent;
				// The field runs only when endEffect is named.
				StartCoroutine(checkAction(go));
		}
	}

	IEnumerator checkRot()
	{
		while(true)
		{
			if(transform.localPosition.y!=lastPos.y)
			{
				Vector3 dir = selfTransform.localPosition - lastPos;
				float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
				currentEulerAngles.z = angle;
				selfTransform.eulerAngles = currentEulerAngles;
				lastPos = selfTransform.localPosition;
			}
			yield return null;
		}
	}
}
