/*
 * Drops a projectile straight down to the target's y. On arrival, if the target lives, it deals
 * skill damage scaled by effectValues[0], plays endEffect at the target and then fades out over
 * 0.5 s before destroying itself, hit or not.
 */
using DG.Tweening;
using UnityEngine;
using System.Globalization;

public class XingHuoMissile : MonoBehaviour {
    public  FightUnit target;
    private tk2dSprite  jianyuSprite1;
    public  AttackActionData attackActionData;
    public  FightUnit   attacker;
    public  float       speed = 1000;
    // Use this for initialization
    void Start () {
		// An integer distance from 230 to 249 over the speed of 1000 gives about 0.24 s of fall.
		float time=UnityEngine.Random.Range(230, 250);
		jianyuSprite1 = GetComponent<tk2dSprite>();
		float spendTime = time/speed;
		transform.DOLocalMoveY(target.myTransform.localPosition.y, spendTime).SetEase(Ease.Linear).OnComplete(() =>
		{


            if(FightRuleUtil.CheckFightUnitAlive(target))
            {

                // Lowers damageRateBuff by one minus effectValues[0] for the single damage call,
                // then restores it, so 0.6 gives a 0.4 cut.
                attacker.damageRateBuff-=1-float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
            
                FightRuleUtil.SkillAttackDamage(attacker, target);

                attacker.damageRateBuff+=1-float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);

	            if(!string.IsNullOrEmpty(attackActionData.endEffect))
	            {
		            GameObject endEffect = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.endEffect);
		            endEffect.transform.parent = this.target.myTransform.parent;
		            endEffect.transform.eulerAngles = target.myTransform.localEulerAngles;
		            // The end effect sits at the target's position and takes the target's
		            // rotation.
		            endEffect.transform.localPosition = target.myTransform.localPosition;
		            endEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = (sprite1, clip1) => 
		            {
			            Util.SafeDestroy(endEffect, 0f);
		            };
	            }
            }

			jianyuSprite1.DOFade(0, 0.5f).OnComplete(() =>
			{
				Destroy(this.gameObject);
			});


		});
	}
}
