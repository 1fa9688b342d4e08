/*
 * Moves a projectile vertically to the attacker's y, not the target's, over a distance of 230 to
 * 249 at a speed of 1200, about 0.2 s. On arrival it destroys itself at once while a map is
 * loading. Otherwise it plays endEffect at its own position under the target's parent, then fades
 * over 0.2 s and destroys itself. It deals no damage.
 */
using DG.Tweening;
using UnityEngine;

public class XingHuoMissile1 : MonoBehaviour {
	public  FightUnit target;
	private tk2dSprite  jianyuSprite1;
	public  AttackActionData attackActionData;
	public  FightUnit   attacker;
	public  float       speed = 1200;
	// Use this for initialization
	void Start () {
		float time=UnityEngine.Random.Range(230, 250);
		jianyuSprite1 = GetComponentInChildren<tk2dSprite>();
		float spendTime = time/speed;
		transform.DOLocalMoveY(attacker.myTransform.localPosition.y, spendTime).SetEase(Ease.Linear).OnComplete(() =>
		{

			// Leaves before touching the target or spawning effects while a map loads.
			if( Define.UI_Root_mngr.is_loading_map() ){
				Destroy(this.gameObject);
				return;
			}
	            if(!string.IsNullOrEmpty(attackActionData.endEffect))
	            {
		            GameObject endEffect = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.endEffect);
		            endEffect.transform.parent = this.target.myTransform.parent;
		            endEffect.transform.eulerAngles = target.myTransform.localEulerAngles;
		            // Uses the projectile's landing spot rather than the target's position.
		            endEffect.transform.localPosition = transform.localPosition;
		            endEffect.GetComponentInChildren<tk2dSpriteAnimator>().AnimationCompleted = (sprite1, clip1) => 
		            {
			            Util.SafeDestroy(endEffect, 0f);
		            };
	            }
			
			jianyuSprite1.DOFade(0, 0.2f).OnComplete(() =>
			{
				Destroy(this.gameObject);
			});
			
			
		});
	}
}
