/*
 * Once the child tk2d animation completes, fades that sprite out over 0.3 seconds and then
 * destroys this game object.
 */
using UnityEngine;
using DG.Tweening;

public class Buff_Auto_Recycle : MonoBehaviour {

	// Use this for initialization
	void Start () {
        tk2dSpriteAnimator tksa = GetComponentInChildren<tk2dSpriteAnimator>();
        // This assignment replaces any handler already on AnimationCompleted.
        tksa.AnimationCompleted = (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) =>
        {
			tksa.GetComponent<tk2dSprite>().DOFade(0, 0.3f).OnComplete(()=>{if (gameObject != null) GameObject.Destroy(gameObject);});
        };
	}
}
