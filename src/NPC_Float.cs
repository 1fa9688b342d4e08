/*
 * Moves the object's local y to y_target and back forever, linearly over 1 second each way, and
 * stops the tween on disable.
 */
using UnityEngine;
using DG.Tweening;

public class NPC_Float : MonoBehaviour {

    public float y_target;
	// Use this for initialization
	void Start () {
        transform.DOLocalMoveY(y_target, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
	}

    void OnDisable() {
        transform.DOKill();
    }
}
