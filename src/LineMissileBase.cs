/*
 * Flies a projectile in a straight line from its spawn point to the target's hurt-effect point.
 * Travel time comes from the horizontal distance and moveSpeed. init runs initDatas to compute the
 * end point, angle and time, then checkNeedRot tweens either along the full line with the sprite
 * rotated or along X only, and calls Checkout on arrival.
 */
using UnityEngine;
using DG.Tweening;

public class LineMissileBase:MissileBase
{
	public Vector3 pos;
	protected float time;
	public float moveSpeed = 800;
	protected float rote;
	public bool isRote = true;
	
	public override void init()
	{
		initDatas();
		checkNeedRot();
	}
	protected void checkNeedRot()
	{
		if(isRote)
		{
			selfTransform.localEulerAngles = new Vector3(0, 0, rote);
			selfTransform.DOLocalMove(pos, time).SetEase(Ease.Linear).OnComplete(Checkout); 
		}else
		{
			selfTransform.DOLocalMoveX(pos.x, time).SetEase(Ease.Linear).OnComplete(Checkout); 
		}
	}
	
	
	protected void initDatas()
	{
		selfTransform = transform;
		selfTransform.localEulerAngles = sourcesFightUnit.spineTransform.localEulerAngles;
		sprite = GetComponentInChildren<tk2dSprite>();
		// Time uses only the horizontal gap, so 400 units at speed 800 takes 0.5 seconds even when
		// the end point is higher or lower.
		float dis = Mathf.Abs(selfTransform.localPosition.x - targetFightUnit.myTransform.localPosition.x);
		
		time = dis/moveSpeed;
		
		// The hurt-effect object is briefly put under the target's parent so its local position is
		// in this projectile's space, then put back.
		Transform temp = targetFightUnit.hurtEffectGameObject.transform.parent;
		targetFightUnit.hurtEffectGameObject.transform.parent = targetFightUnit.myTransform.parent;
		
		pos = new Vector3(targetFightUnit.hurtEffectGameObject.transform.localPosition.x, targetFightUnit.hurtEffectGameObject.transform.localPosition.y, targetFightUnit.myTransform.localPosition.z);
		
		Vector3 dir = pos - selfTransform.localPosition;
				
		// Angle in degrees toward the end point, used as the Z rotation when isRote is set.
		float angle = Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg;
		
		rote = angle;
		
		targetFightUnit.hurtEffectGameObject.transform.parent = temp;
		
		float add_x = 0;
		// A target in MoveToTarget state has the end x shifted by half its move speed, negative
		// when its spine's y rotation is above 0; the angle above was computed before this shift.
		if(targetFightUnit.GetStateType() == StateType.MoveToTarget)
		{
			add_x = targetFightUnit.MoveSpeed * 0.5f * (targetFightUnit.spineTransform.localEulerAngles.y > 0?-1:1);
		}
		pos.x += add_x;
		
		// Within the minimum show distance the sprite is made fully transparent but still flies.
		if(dis <= Define.LineMissleShowMinDistance)
		{
			sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,0);
		}
	}
}
