/*
 * Destroys its own object when its tk2d animation finishes; assigning with = replaces any earlier
 * completion handler.
 */
using UnityEngine;

public class AnimationBuffDisEffect : MonoBehaviour {

    // Use this for initialization
    void Start () {
        gameObject.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = (sprite, clip) => {
            Destroy(gameObject);
        };
    }
}
