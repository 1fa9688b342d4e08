/*
 * On Start, fades the child Spine skeleton's alpha to 0 over one second. Summoned units are then
 * destroyed; others are deactivated and lose only this component. The tween is tagged with the
 * object as its id.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class SpineAlphaChange : MonoBehaviour {
    SkeletonAnimation skeletonAnimation;
    void Start () {
        skeletonAnimation = transform.GetComponentInChildren<SkeletonAnimation>();
        DOTween.To(()=> { return skeletonAnimation.skeleton.a; }, (x) => { skeletonAnimation.skeleton.a = x; }, 0f, 1f).OnComplete(()=>{
            if (GetComponent<FightUnit>().fightUnitAttribute.armyType == ArmyType.Call)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);                
                Destroy(this);
            }
        }).SetId(gameObject);
    }
	
}
