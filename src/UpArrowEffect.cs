/*
 * Rising arrow, the mirror of DownArrowEffect. It starts hidden, half its travel below its spot;
 * after delayTime it appears, slides up while fading, and is destroyed when the fade ends.
 */
using DG.Tweening;
using UnityEngine;
public class UpArrowEffect : BuffEffectBase {
    public float delayTime = 0.8f;
    public float high = 50;
    public float effectTime = 0.6f;

    // Use this for initialization
    void Start () {
        // With high 50 it starts 25 below the spot, and ShowEffect moves it to local y 25.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y  - high/2, transform.localPosition.z - 100);
        tk2dBaseSprite tksprite = GetComponent<tk2dBaseSprite>();
        tksprite.color = new Color(tksprite.color.r, tksprite.color.g, tksprite.color.b, 0);
        Invoke("ShowEffect", delayTime);
    }

    public override void ShowEffect()
    {
        tk2dBaseSprite tksprite = GetComponent<tk2dBaseSprite>();
        tksprite.color = new Color(tksprite.color.r, tksprite.color.g, tksprite.color.b, 1);
        transform.DOLocalMoveY(high / 2, effectTime).SetEase(Ease.Linear);
        tksprite.DOFade(0, effectTime + 0.1f).SetEase(Ease.InBack).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    void OnDisable()
    {
        // Stops the sprite's fade tween when disabled, so its destroy callback does not fire.
        GetComponent<tk2dBaseSprite>().DOKill();
    }
}
