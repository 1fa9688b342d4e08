/*
 * Bobs the object's local y by up to 0.05 on a sine wave, keeping x as it is and holding z at its
 * starting value.
 */
using UnityEngine;

public class trail_shake : MonoBehaviour {

    float delay = 0;

    float y_origin;
    float shake_factor = 0.05f;

    float z_origin;

	// Use this for initialization
	void Start () {
        y_origin = transform.localPosition.y;
        z_origin = transform.localPosition.z;
	}
	
	// Update is called once per frame
	void Update () {
        delay += Time.deltaTime / 1.5f;

        // The angle advances 800/1.5 degrees per second, so one wave takes 0.675 s; at delay
        // 0.1125 the angle is 90 and y peaks.
        int angle = (Mathf.RoundToInt(delay * 800)) % 360;

        float y = y_origin + Mathf.Sin((angle*Mathf.PI)/180f) * shake_factor;

        transform.localPosition = Common.set_v3(transform.localPosition.x,y, z_origin);
	}
}
