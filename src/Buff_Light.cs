/*
 * Fades light_sp out over 0.3 s, then after a further 0.5 s fades sp over 0.3 s and destroys the
 * object, about 1.1 s in all.
 */
using UnityEngine;
using DG.Tweening;

public class Buff_Light : MonoBehaviour {
    public tk2dSprite light_sp;
    public tk2dSprite sp;

	// Use this for initialization
	void Start () {
        light_sp.DOFade(0, 0.3f).OnComplete(() => {
            sp.DOFade(0, 0.3f).SetDelay(0.5f).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        });
	}

    /// <summary>
    /// Stops both fades so their callbacks do not run after the object is disabled.
    /// </summary>
    void OnDisable() {
        light_sp.DOKill();
        sp.DOKill();
    }
}
