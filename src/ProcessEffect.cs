/*
 * Short-lived visual that destroys its object timeInterval seconds (0.3 by default) after it is
 * enabled.
 */
using UnityEngine;
using DG.Tweening;


/*处理buff时候的效果
 */
public class ProcessEffect : BuffEffectBase {
    public float timeInterval = 0.3f;

    void OnEnable()
    {
        ShowEffect();
    }

    public override void ShowEffect()
    {
        Invoke("HideEffect", timeInterval);
    }

    public override void HideEffect()
    {
        Destroy(gameObject);
    }

}
