/*
 * Shield buff visual. After each animation pass it fades the sprite out over 0.5 s, restores full
 * alpha and plays the DunQiangBuff2 clip. The completion handler stays assigned, so the end of
 * that clip repeats the cycle.
 */
using UnityEngine;
using DG.Tweening;

public class DunQiangBuffEffect : MonoBehaviour {
    tk2dSpriteAnimator spriteAnimator;
    tk2dSprite tksprite;
    // Use this for initialization
    void Start () {
        tksprite = gameObject.GetComponent<tk2dSprite>();
        spriteAnimator = GetComponent<tk2dSpriteAnimator>();
        spriteAnimator.AnimationCompleted = (sprite, clip) =>
        {
            // The fade is tagged with the sprite as its id, so OnDestroy can kill it with
            // DOTween.Kill.
            tksprite.DOFade(0, 0.5f).OnComplete(() =>
            {
                tksprite.color = new Color(tksprite.color.r, tksprite.color.g, tksprite.color.b, 1);
                if (gameObject != null && gameObject.activeSelf)
                {
                    sprite.Play("DunQiangBuff2");
                }
            }).SetId(tksprite);
        };
    }

    void OnDestroy()
    {
        DOTween.Kill(tksprite);
        spriteAnimator.Stop();
    }
}
