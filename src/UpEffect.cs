/*
 * Floating effect that rises to local y high over 0.7 s, then fades and grows to 2.5 times its
 * scale over fadeTimne. It is destroyed timeInterval later, so with the defaults it lasts about
 * 2.5 s.
 */
using DG.Tweening;
using UnityEngine;
public class UpEffect : BuffEffectBase {
    public float timeInterval = 1f;
    public float high = 50;
    public float fadeTimne = 0.8f;
	// Use this for initialization
	void Start () {
        ShowEffect();
    }
    public override void ShowEffect()
    {
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        transform.DOLocalMoveY(high, 0.7f).OnComplete(()=>
        {
            sprite.DOFade(0, fadeTimne).OnComplete(()=>
            {
                if (gameObject != null && gameObject.activeSelf)
                {
                    Destroy(gameObject, timeInterval);
                }
            }).SetEase(Ease.InOutSine);
            sprite.DOScale(new Vector3(2.5f, 2.5f, 2.5f), fadeTimne).SetEase(Ease.InOutSine);
        }).SetEase(Ease.InOutSine);
    }
}
