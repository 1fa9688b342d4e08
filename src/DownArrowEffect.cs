/*
 * Falling arrow. It starts invisible, half its travel above its spot; after delayTime it appears
 * and slides down while fading out, and it destroys itself when the fade ends.
 */
using DG.Tweening;
using UnityEngine;
public class DownArrowEffect : BuffEffectBase {
    public float delayTime = 0.8f;
    public float high = 50;
    public float effectTime = 0.6f;

    // Use this for initialization
    void Start () {
        // With high 50, y starts 25 above the spot and ShowEffect's tween ends at local y -25; z
        // is lowered by 100.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + high / 2, transform.localPosition.z - 100);
        tk2dBaseSprite tksprite1 = GetComponent<tk2dBaseSprite>();
        tksprite1.color = new Color(tksprite1.color.r, tksprite1.color.g, tksprite1.color.b, 0);
        // Invoke finds the method by its name string, so renaming ShowEffect breaks this call.
        Invoke("ShowEffect", delayTime);
    }

    public override void ShowEffect()
    {
        tk2dBaseSprite tksprite = GetComponent<tk2dBaseSprite>();
        tksprite.color = new Color(tksprite.color.r, tksprite.color.g, tksprite.color.b, 1);
        transform.DOLocalMoveY(-high / 2, effectTime).SetEase(Ease.Linear);
        tksprite.DOFade(0, effectTime + 0.1f).SetEase(Ease.InBack).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    void OnDisable()
    {
        // Kills tweens whose target is the sprite, such as the fade, so their callbacks do not run
        // after disable.
        GetComponent<tk2dBaseSprite>().DOKill();
    }
}
