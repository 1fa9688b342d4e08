/*
 * Pulses the sprite's alpha between about 0.5 and 1.2 at 0.3 per second, starting from 1.
 */
using UnityEngine;
using DG.Tweening;

public class Light_in_forest : MonoBehaviour {

    SpriteRenderer light_sp = null;

    float current_alpha = 0;
    float change_sign = 1;
    float change_speed = 0.3f;
        
	// Use this for initialization
	void Awake () {
        light_sp = GetComponent<SpriteRenderer>();
        current_alpha = 1;
	}
	
	// Update is called once per frame
	void Update () {
        current_alpha += change_sign * change_speed * Time.deltaTime;

        // The sign flips only after a bound is crossed, so alpha can overshoot by one frame's
        // step.
        if (current_alpha >= 1.2f || current_alpha <= 0.5f)
            change_sign = -1 * change_sign;

        light_sp.color = Common.set_color(1, 1, 1, current_alpha);
	}
}
